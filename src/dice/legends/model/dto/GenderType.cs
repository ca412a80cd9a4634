/*
 * Gender values; UNKNOWN is the first member, so it is the default value 0.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum GenderType {
        UNKNOWN,
        FEMALE,
        MALE
    }
}
