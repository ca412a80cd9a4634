using System;
using com.telrania.dice.legends.view.common.widgets;

namespace com.telrania.zonk.king.view.common.components
{
    /// <summary>
    /// A Dialog showing an error message with its confirm button alone.
    /// </summary>
    public class ErrorDialog : Dialog
    {
        public new class Settings : Dialog.Settings
        {
            public Settings(Widget name, string message, Action onConfirm)
                : base(name, string.Empty, message, onConfirm, null, true)
            {
            }
        }
    }
}
