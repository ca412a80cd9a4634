/*
 * Keys for room-wide game state: status, current player, dice and selected dice, winner, jackpot
 * feed, last winner and balance, turn timer, end limits by round or score, score panel and finish
 * type.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum GameRoomVariable {
        GAME_STATUS,
        CURRENT_PLAYER,
        DICE,
        SELECTED_DICE,
        WINNER_PLAYER,
        JACKPOT_LIVE_FEED,
        JACKPOT_LAST_WINNER,
        JACKPOT_BALANCE,
        TURN_TIME_LIMIT,
        TURN_TIMER_START,
        FINISH_MAX_ROUND,
        FINISH_MAX_SCORE,
        SCORE_PANEL,
        FINISH_TYPE
    }
}
