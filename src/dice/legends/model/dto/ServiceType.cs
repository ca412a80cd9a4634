/*
 * Server-side services a request is addressed to; every send and every handler registration on
 * IRemoteService takes one.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum ServiceType {
        LOGIN,
        LOBBY,
        PROFILE,
        H2H,
        TOURNAMENT,
        JACKPOT,
        GAME_PLAY,
        ACCOUNT,
        BONUS,
        GIFT
    }
}
