/*
 * Handles the Escape key, which Unity also reports for Android's back button, in the lobby. The
 * key opens a quit confirmation dialog through the shared popup signal, and confirming it logs out
 * of the game server before the application quits. The handler is registered on register and
 * removed on remove.
 */
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.lobby
{
    public class LobbyInputMediator : EventMediator
    {
        [Inject]
        public InputListener InputListener { get; set; }
        [Inject]
        public IGameServer GameServer { get; set; }
        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }
        [Inject]
        public Signal<PopupData> ShowPopupSignal { get; set; }

        public override void OnRegister()
        {
            InputListener.RegisterHandler(KeyCode.Escape, OnButtonBack);
        }

        public override void OnRemove()
        {
            InputListener.RemoveHandler(KeyCode.Escape, OnButtonBack);
        }

        private void OnButtonBack()
        {
            // The dialog uses the quit title and message, with Quit passed as its callback, and is
            // shown with a tinted screen lock.
            ShowPopupSignal.Dispatch(new PopupData(Widget.Dialog, PopupAssetRegistry,
                new Dialog.Settings(Widget.Dialog, "LEAVING THE APP", "Are you sure you want\nto quit the game?", Quit, null, false),
                PopupContainer.ScreenLockType.Tint));
        }

        private void Quit()
        {
            // The logout runs before quitting so the server session is closed first.
            // Application.Quit has no effect in the editor.
            GameServer.Logout();
            Application.Quit();
        }
    }
}
