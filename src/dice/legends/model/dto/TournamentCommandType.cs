/*
 * Tournament commands: search and cancel, the matched notice, finishing a tournament game and
 * fetching the top rating.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum TournamentCommandType {
        SEARCH_GAME,
        SEARCH_CANCEL,
        MATCHED,
        TOURNAMENT_FINISH_GAME,
        GET_TOP_RATING
    }
}
