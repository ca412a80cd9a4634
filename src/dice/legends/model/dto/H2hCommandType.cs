/*
 * H2H matchmaking commands: start searching for a game, or cancel the search.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum H2hCommandType {
        SEARCH_GAME,
        SEARCH_CANCEL
    }
}
