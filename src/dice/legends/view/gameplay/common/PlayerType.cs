/*
 * Tells the local player apart from the opponent.
 */
namespace com.telrania.dice.legends.view.gameplay.common {
    public enum PlayerType {
        Me,
        Opponent
    }
}
