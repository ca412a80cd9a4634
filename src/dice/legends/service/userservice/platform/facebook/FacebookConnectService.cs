/*
 * Attaches the visible side of the Facebook connect flow to FacebookConnectFsm. Start adds entry
 * and exit actions that show and hide popups and dispatch the merge command. The popups' callbacks
 * fire Complete or Cancel back into the machine. Start has to run before triggers reach these
 * states, or the transitions happen with no popups; calling it twice adds each action twice.
 */
using com.telrania.zonk.king.service.userservice.api;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.common.widgets;
using strange.extensions.signal.impl;
using com.telrania.dice.legends.view.common.components.api;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using com.telrania.zonk.king.view.common.components;
using com.telrania.zonk.king.view.facebook;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.controller.social.facebook;

namespace com.telrania.dice.legends.service.userservice.platform.facebook  {

    public class FacebookConnectService : IFacebookConnectService {

        [Inject]
        public FacebookConnectFsm Fsm { get; set; }

        [Inject]
        public Signal<PopupData> ShowPopupSignal { get; set; }

        [Inject]
        public Signal<Widget> HidePopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }
        
        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }
        
        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        public void Start() {

            // Adds to the configuration made in the FSM constructor rather than replacing it, so
            // the FSM's own entry actions, such as recording _transitState, still run.
            Fsm.Configure(FacebookConnectFsm.FbState.ConnectPopup)
                    .OnEntry(OnConnectEntry)
                    .OnExit(OnConnectExit);

            Fsm.Configure(FacebookConnectFsm.FbState.ReminderPopup)
                .OnEntry(OnReminderEntry)
                .OnExit(OnReminderExit);

            // The FSM's own entry action already moves this state on to Idle, so no exit action
            // hides this popup.
            Fsm.Configure(FacebookConnectFsm.FbState.LeaderboardPopup)
                .OnEntry(() => ShowPopupSignal.Dispatch(new PopupData(Widget.LeaderboardPopup, PopupAssetRegistry, null, PopupContainer.ScreenLockType.Tint)));
            
            Fsm.Configure(FacebookConnectFsm.FbState.GiftsPopup)
                .OnEntry(() => ShowPopupSignal.Dispatch(new PopupData(Widget.GiftsPopup, PopupAssetRegistry, null, PopupContainer.ScreenLockType.Tint)));

            Fsm.Configure(FacebookConnectFsm.FbState.Connecting)
                .OnEntry(OnConnectingEntry);

            Fsm.Configure(FacebookConnectFsm.FbState.BonusPopup)
                .OnEntry(OnBonusPopupEntry);

            Fsm.Configure(FacebookConnectFsm.FbState.ErrorPopup)
                .OnEntry(OnErrorEntry);
        }

        #region Connect

        private void OnConnectEntry() {
            // When accounts were merged before, the popup is skipped and Complete moves straight
            // to Connecting. OnConnectExit still dispatches a hide for the popup that was never
            // shown.
            if (PersistentStorage.HasKey(DataKey.IsAlreadyMerged)) {
                FireComplete();
            }
            else {
                // The view is given FireComplete and FireCancel, which move the machine to
                // Connecting or back to the saved source state.
                ShowPopupSignal.Dispatch(new PopupData(Widget.FbConnect, PopupAssetRegistry, new FbConnectView.Settings(FireComplete, FireCancel), PopupContainer.ScreenLockType.Tint));
            }
        }

        /// <summary>
        /// Runs on each exit from ConnectPopup, whether by Complete or Cancel, so the popup is
        /// hidden before the next state's entry action shows anything.
        /// </summary>
        private void OnConnectExit() {
            HidePopupSignal.Dispatch(Widget.FbConnect);
        }

        #endregion

        #region Reminder

        private void OnReminderEntry() {
            ShowPopupSignal.Dispatch(new PopupData(Widget.FbReminder, PopupAssetRegistry, new FbConnectView.Settings(FireComplete, FireCancel), PopupContainer.ScreenLockType.Tint));
        }

        private void OnReminderExit() {
            HidePopupSignal.Dispatch(Widget.FbReminder);
        }

        #endregion

        #region Connecting

        private void OnConnectingEntry() {
            // Only dispatches the command type on the cross-context dispatcher. The machine stays
            // in Connecting until Complete, Cancel, GotBonus or Error is fired from elsewhere.
            Dispatcher.Dispatch(typeof(FbMergeAccountCommand));
        }

        private void OnBonusPopupEntry() {
            // Complete from this popup returns the machine to _sourceState.
            ShowPopupSignal.Dispatch(new PopupData(Widget.FbSuccess, PopupAssetRegistry, new FbSuccessView.Settings(-1, FireComplete), PopupContainer.ScreenLockType.Tint));
        }

        private void OnErrorEntry() {
            // Complete returns to _transitState, which reopens the popup that led to Connecting so
            // the user can try again.
            ShowPopupSignal.Dispatch(new PopupData(Widget.ErrorPopup, PopupAssetRegistry, new ErrorDialog.Settings(Widget.ErrorPopup, "Oops\nAn error occurred!", FireComplete), PopupContainer.ScreenLockType.Tint));
        }

        #endregion

        private void FireComplete() {
            Fsm.Fire(FacebookConnectFsm.FbTrigger.Complete);
        }

        private void FireCancel() {
            Fsm.Fire(FacebookConnectFsm.FbTrigger.Cancel);
        }
    }
}
