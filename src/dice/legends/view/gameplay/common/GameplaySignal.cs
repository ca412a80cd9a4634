/*
 * Gameplay signals: highlight or clear scoring dice, game finished, and another user winning the
 * jackpot.
 */
namespace com.telrania.dice.legends.view.gameplay.common {
    public enum GameplaySignal {
        HighlightScoringDice, ClearDiceHighlights, GameFinished, AnotherUserWinJackpot
    }
}
