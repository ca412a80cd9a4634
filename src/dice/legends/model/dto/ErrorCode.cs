/*
 * Result codes for server requests: success, a generic error, failures named by the kind of
 * request, maintenance mode and a balance error.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum ErrorCode {
        /// <summary>
        /// OK is the first member and so has the value 0, which means an ErrorCode that was never
        /// set reads as OK.
        /// </summary>
        OK,
        GENERIC_ERROR,
        SEARCH_GAME_ERROR,
        SEARCH_CANCEL_ERROR,
        ROLL_DICE_ERROR,
        COLLECT_DICE_ERROR,
        SELECTED_DICE_ERROR,
        UNSELECTED_DICE_ERROR,
        COLLECT_GIFT_ERROR,
        COLLECT_BONUS_ERROR,
        MAINTENANCE_MODE,
        BALANCE_ERROR
    }
}
