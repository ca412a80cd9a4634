/*
 * Names the two daily gift commands: fetching the list of daily gifts and collecting one.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum DailyGiftCommandType {
        GET_DAILY_GIFTS,
        COLLECT_DAILY_GIFT
    }
}
