/*
 * Lists the game's states; NULL is 0, so it is the default value.
 */
namespace AppConst {
    public enum GAMESTATE {
        NULL, LOAD, READY, PLAY, PAUSE, OVER, CLEAR, SKIN, SETTING, END
    }
}
