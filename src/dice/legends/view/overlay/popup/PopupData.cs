using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;

namespace com.telrania.dice.legends.view.overlay.popup
{
    /// <summary>
    /// A popup to show: the widget, the registry naming its prefab and bundle, the data its
    /// IWidget.Setup gets, and how the screen behind it is locked.
    /// </summary>
    public class PopupData
    {
        public readonly Widget Name;
        public readonly IAssetRegistry Registry;
        public readonly object Data;
        public readonly PopupContainer.ScreenLockType LockType;

        public PopupData(Widget name, IAssetRegistry registry, object data = null,
            PopupContainer.ScreenLockType lockType = PopupContainer.ScreenLockType.Tint)
        {
            Name = name;
            Registry = registry;
            Data = data;
            LockType = lockType;
        }
    }
}
