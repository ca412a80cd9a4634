/*
 * Dialog with connect and close buttons. Setup receives a Settings object that carries the two
 * callbacks and makes both buttons interactable again. A button click runs its callback, if one is
 * set, before hiding the dialog.
 */
using System;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.facebook
{
    public class FbConnectView : AnimatedDialog, IWidget
    {
        [SerializeField]
        private Button _connect;

        [SerializeField]
        private Button _close;

        public Action OnConnect;
        public Action OnClose;

        protected override void Awake()
        {
            base.Awake();
            _connect.onClick.AddListener(OnConnectClick);
            _close.onClick.AddListener(OnCloseClick);
        }

        private void OnConnectClick()
        {
            if (OnConnect != null)
            {
                OnConnect();
            }

            Hide();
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
            // data must be a Settings instance; unlike FbSuccessView.Setup, this method does not
            // skip null data.
            var settings = (Settings) data;
            OnConnect = settings.OnConnect;
            OnClose = settings.OnClose;
            // Both buttons are made interactable again each time the dialog is set up.
            _connect.interactable = true;
            _close.interactable = true;
        }

        /// <summary>
        /// Holds the callback pair passed to Setup; the constructor takes connect first, then
        /// close.
        /// </summary>
        public class Settings
        {
            public Action OnClose;
            public Action OnConnect;

            public Settings(Action connect, Action close)
            {
                OnConnect = connect;
                OnClose = close;
            }
        }
    }
}
