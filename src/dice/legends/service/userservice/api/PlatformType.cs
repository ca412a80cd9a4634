/*
 * Login platforms: None, Guest, Facebook and GPlay; None is the zero default.
 */
namespace com.telrania.dice.legends.service.userservice.api {
    public enum PlatformType {
        None,
        Guest,
        Facebook,
        GPlay
    }
}
