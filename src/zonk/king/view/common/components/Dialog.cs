using System;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.common.components
{
    /// <summary>
    /// Message dialog with a confirm and a cancel button; each button runs its callback, if any,
    /// and hides the dialog.
    /// </summary>
    public class Dialog : AnimatedDialog, IWidget
    {
        [SerializeField] private Text _title;
        [SerializeField] private Text _message;
        [SerializeField] private Button _confirm;
        [SerializeField] private Button _cancel;

        private Settings _settings;

        protected override void Awake()
        {
            base.Awake();
            // The handlers read _settings at click time, so they use the latest Setup. Setup must
            // run before any click.
            _confirm.onClick.AddListener(() => Answer(_settings.OnConfirm));
            _cancel.onClick.AddListener(() => Answer(_settings.OnCancel));
        }

        public void Setup(object data)
        {
            // data must be a Settings, such as ErrorDialog.Settings. Any other type throws
            // InvalidCastException.
            _settings = (Settings)data;
            _title.text = _settings.Title;
            _message.text = _settings.Message;
            // The cancel button is only hidden, so a later Setup that is not confirm-only shows it
            // again.
            _cancel.gameObject.SetActive(!_settings.ConfirmOnly);
        }

        private void Answer(Action callback)
        {
            if (callback != null)
            {
                // The callback runs before Hide, while the dialog is still shown.
                callback();
            }
            Hide();
        }

        public class Settings
        {
            public readonly string Title;
            public readonly string Message;
            public readonly Action OnConfirm;
            public readonly Action OnCancel;
            /// <summary>
            /// True shows the confirm button alone.
            /// </summary>
            public readonly bool ConfirmOnly;

            public Settings(Widget name, string title, string message, Action onConfirm, Action onCancel, bool confirmOnly)
            {
                Title = title;
                Message = message;
                OnConfirm = onConfirm;
                OnCancel = onCancel;
                ConfirmOnly = confirmOnly;
            }
        }
    }
}
