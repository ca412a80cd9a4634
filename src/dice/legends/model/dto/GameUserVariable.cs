/*
 * Keys for per-user game state: scores, round and roll counters, dice and selected dice, status,
 * turn timer, client readiness, place and prize, profile, score panel, winner flag and balance.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum GameUserVariable {
        TOTAL_SCORE,
        ROUND_SCORE,
        ROUND_NUMBER,
        ROLL_NUMBER,
        DICE,
        SELECTED_DICE,
        GAME_STATUS,
        TURN_TIMER_START,
        CLIENT_READY,
        PLACE,
        PRIZE,
        PROFILE,
        SCORE_PANEL,
        WINNER,
        BALANCE
    }
}
