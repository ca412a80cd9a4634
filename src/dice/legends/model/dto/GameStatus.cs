/*
 * Lifecycle phases of a game, from PREPARE through waiting for client readiness to STARTED and
 * FINISH.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum GameStatus {
        PREPARE,
        WAIT_CLIENT_READY,
        PREPARE_STARTED,
        STARTED,
        FINISH
    }
}
