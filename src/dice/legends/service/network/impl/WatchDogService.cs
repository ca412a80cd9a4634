/*
 * Watches the game server connection and, when it is lost, offers the player a choice to reconnect
 * or quit. Start and Stop add and remove the ConnectionLost subscription, and _isRunning makes
 * repeated calls do nothing. On loss, the head-to-head and jackpot result popups are hidden and a
 * dialog is shown. Reconnect locks the screen with the preloader, dispatches the reconnect command
 * and waits for ConnectionEstablish to hide the preloader again. Each choice also sends an
 * analytics event.
 */
namespace com.telrania.dice.legends.service.network.impl
{
    using com.telrania.dice.legends.controller.network;
    using com.telrania.dice.legends.service.network.api;
    using com.telrania.dice.legends.util;
    using com.telrania.dice.legends.view.common.components.api;
    using com.telrania.dice.legends.view.common.widgets;
    using com.telrania.dice.legends.view.overlay;
    using com.telrania.dice.legends.view.overlay.popup;
    using com.telrania.zonk.king.service.network.api;
    using com.telrania.zonk.king.view.common.components;
    using strange.extensions.context.api;
    using strange.extensions.dispatcher.api;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.injector.api;
    using strange.extensions.signal.impl;
    using UnityEngine;

    public class WatchDogService : IWatchDogService
    {
        #region Implementation of IWatchDogService

        /// <summary>
        /// Gets or sets IGameServer implemetation
        /// </summary>
        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public Signal<PopupData> ShowPopupSignal { get; set; }

        [Inject]
        public Signal<Widget> HidePopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        [Inject(OverlayContext.SignalType.ShowPreloader)]
        public Signal<PopupContainer.ScreenLockType> ShowPreloader { get; set; }

        [Inject(OverlayContext.SignalType.HidePreloader)]
        public Signal HidePreloader { get; set; }

        /// <summary>
        /// The guard keeps a second Start from subscribing OnConnectionLost twice, which would open
        /// two dialogs for every loss.
        /// </summary>
        public void Start()
        {
            if (_isRunning)
            {
                return;
            }

            GameServer.ConnectionLost += OnConnectionLost;

            DlLogger.LogInfo(DlLogger.LogCategory.Init, "Watch Dog started");

            _isRunning = true;
        }

        /// <summary>
        /// The guard makes Stop do nothing before Start or after an earlier Stop.
        /// </summary>
        public void Stop()
        {
            if (!_isRunning)
            {
                return;
            }

            GameServer.ConnectionLost -= OnConnectionLost;

            DlLogger.LogInfo(DlLogger.LogCategory.Init, "Watch Dog stopped");

            _isRunning = false;
        }

        #endregion

        /// <summary>
        /// True between Start and Stop; only those two methods read or change it.
        /// </summary>
        private bool _isRunning;

        private void OnConnectionLost()
        {
            GoogleAnalytics.Client.SendEventHit("Game", "Reconnect", "Connection Lost", -1, false);

            // The four result popups are closed before the dialog opens, so none of them stays
            // open alongside it.
            HidePopupSignal.Dispatch(Widget.WinHeadToHeadPopup);
            HidePopupSignal.Dispatch(Widget.LoseHeadToHeadPopup);
            HidePopupSignal.Dispatch(Widget.WinJackpotPopup);
            HidePopupSignal.Dispatch(Widget.LoseJackpotPopup);

            ShowPopupSignal.Dispatch(
               new PopupData(Widget.Dialog,
                       PopupAssetRegistry,
                       new Dialog.Settings(Widget.Dialog,
                               "Still there?",
                               "Great!\nTo keep playing, please reconnect!",
                               delegate
                               {
                                   // The Tint lock stays until OnReconnected hides it.
                                   ShowPreloader.Dispatch(PopupContainer.ScreenLockType.Tint);
                                   GoogleAnalytics.Client.SendEventHit("Game", "Reconnect", "Reconnect", -1, false);
                                   // Subscribing before the command is dispatched means
                                   // ConnectionEstablish is caught even if the command connects at
                                   // once.
                                   GameServer.ConnectionEstablish += OnReconnected;
                                   Dispatcher.Dispatch(typeof(ReconnectGameServerCommand));
                               }, 
                               delegate
                               {
                                   // On quit, the preloader covers the screen while the
                                   // application closes.
                                   ShowPreloader.Dispatch(PopupContainer.ScreenLockType.Tint);
                                   GoogleAnalytics.Client.SendEventHit("Game", "Reconnect", "Quit", -1, false);
                                   Application.Quit();
                               },
                               false),
                       PopupContainer.ScreenLockType.Tint));
        }

        /// <summary>
        /// Unsubscribes itself, so each press of Reconnect leads to one preloader hide.
        /// </summary>
        private void OnReconnected()
        {
            GameServer.ConnectionEstablish -= OnReconnected;
            HidePreloader.Dispatch();
        }
    }
}
