/*
 * Ways a game can end: a normal finish, a server zonk or server error, the user leaving or losing,
 * or a failed load.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum GameFinishType {
        NORMAL,
        SERVER_ZONK,
        SERVER_ERROR,
        USER_LEAVE,
        USER_LOST,
        LOAD_FAILED
    }
}
