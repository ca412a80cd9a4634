using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.common.components
{
    public class NavigationBarView : View
    {
        [SerializeField] private Button _lobbyButton;

        public event Action LobbyClick;

        protected override void Awake()
        {
            base.Awake();
            _lobbyButton.onClick.AddListener(OnLobbyClick);
        }

        public void SetLobbyButtonEnabled(bool value)
        {
            // A button that is not interactable raises no onClick, so LobbyClick is not raised
            // either.
            _lobbyButton.interactable = value;
        }

        private void OnLobbyClick()
        {
            // With no subscriber, a click does nothing.
            if (LobbyClick != null) LobbyClick();
        }
    }
}
