/*
 * Popup priorities; Low is set to 0, so Mid is 1 and High is 2.
 */
namespace com.telrania.dice.legends.view.overlay.popup {
	public enum PopupPriority {
		Low	= 0,
		Mid,
		High,
    }
}
