/*
 * Version tags; V1 is the only member and so also the default value.
 */
namespace com.telrania.dice.legends.model.dto {
    public enum VersionType {
        V1
    }
}
