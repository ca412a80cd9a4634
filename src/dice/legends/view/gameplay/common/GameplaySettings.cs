/*
 * Names of gameplay settings: tip delay, tip level threshold, farkle exit time and the matchmaking
 * service.
 */
namespace com.telrania.dice.legends.view.gameplay.common {
    public enum GameplaySettings {
        TipDelay, TipLevelThreshold, FarkleExitTime, MatchmakingService
    }
}
