/*
 * Lobby signals; ScrollLobby is the only one.
 */
namespace com.telrania.dice.legends.view.lobby {
    public enum SignalType {
        ScrollLobby
    }
}
