/*
 * Tests whether the game is in PLAY.
 */
using UnityEngine;
using UniRx;

public class GameStateChecker
{
	public static bool isStatePlay(UniRx.Unit a = new Unit()) => GameManager.instance.gameState.Value == AppConst.GAMESTATE.PLAY;
    /// <summary>
    /// The unused long argument lets this overload filter UniRx streams that emit long ticks.
    /// </summary>
    public static bool isStatePlay(long a) => GameManager.instance.gameState.Value == AppConst.GAMESTATE.PLAY;
}
