/*
 * How many top-rated players to ask for: the top 3 or the top 100.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum TopRatingLimitType {
        TOP_3,
        TOP_100
    }
}
