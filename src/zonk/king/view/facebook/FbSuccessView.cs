/*
 * Success dialog whose single OK button runs the OnClose callback, if one is set, and then hides
 * the dialog. Setup copies the close callback from a Settings object.
 */
using System;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.facebook
{
    public class FbSuccessView : AnimatedDialog, IWidget
    {
        [SerializeField]
        private Button _okBtn;

        public Action OnConnect;
        public Action OnClose;

        protected override void Awake()
        {
            base.Awake();
            _okBtn.onClick.AddListener(OnCloseClick);
        }

        private void OnCloseClick()
        {
            if (OnClose != null)
            {
                OnClose();
            }

            Hide();
        }

        public void Setup(object data)
        {
            // With null data the dialog returns early, so any OnClose set earlier stays in place.
            if (data == null)
            {
                return;
            }

            var settings = (Settings) data;
            OnClose = settings.OnClose;
        }

        public class Settings
        {
            public Action OnClose;

            /// <summary>
            /// The reward amount is kept as a read-only property next to the close callback.
            /// </summary>
            public Settings(int reward, Action close)
            {
                Reward = reward;
                OnClose = close;
            }

            public int Reward { get; private set; }
        }
    }
}
