/*
 * The two tabs of the gifts screen: sending gifts and collecting them.
 */
namespace com.telrania.dice.legends.service.gift.api {
    public enum GiftsTab {
        Send,
        Collect
    }
}
