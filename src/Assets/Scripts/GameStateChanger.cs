/*
 * Gives one static call per game state, each writing that state into
 * GameManager.instance.gameState.Value. Writing to this value is how code here signals a state
 * change. MassTracker and MoveToDest react to it through listeners they register with
 * GameManager.addGameStateListener. Every call assumes GameManager.instance has already been set.
 */
using UnityEngine;

public class GameStateChanger
{
    public static void toPlay() => GameManager.instance.gameState.Value = AppConst.GAMESTATE.PLAY;
    public static void toPause() => GameManager.instance.gameState.Value = AppConst.GAMESTATE.PAUSE;
	public static void toLoad() => GameManager.instance.gameState.Value = AppConst.GAMESTATE.LOAD;
	public static void toOver() => GameManager.instance.gameState.Value = AppConst.GAMESTATE.OVER;
	public static void toReady() => GameManager.instance.gameState.Value = AppConst.GAMESTATE.READY;
	/// <summary>
	/// MassTracker.delayedClear calls this after its two-second slow-motion pause.
	/// </summary>
	public static void toClear() => GameManager.instance.gameState.Value = AppConst.GAMESTATE.CLEAR;
	public static void toSkin() => GameManager.instance.gameState.Value = AppConst.GAMESTATE.SKIN;
	public static void toSetting() => GameManager.instance.gameState.Value = AppConst.GAMESTATE.SETTING;
	public static void toNull() => GameManager.instance.gameState.Value = AppConst.GAMESTATE.NULL;
	public static void toEnd() => GameManager.instance.gameState.Value = AppConst.GAMESTATE.END;
}
