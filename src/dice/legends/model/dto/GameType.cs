/*
 * The three game modes: H2H, tournament and jackpot.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum GameType {
        H2H,
        TOURNAMENT,
        JACKPOT
    }
}
