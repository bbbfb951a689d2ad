// Missing game enum, written from its callers.
namespace AppConst {
    public enum GAMESTATE {
        NULL, LOAD, READY, PLAY, PAUSE, OVER, CLEAR, SKIN, SETTING, END
    }
}
