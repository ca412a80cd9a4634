/*
 * Names the two bonus commands: collecting a bonus and asking which bonus is available.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum BonusCommandType {
        COLLECT_BONUS,
        AVAILABLE_BONUS
    }
}
