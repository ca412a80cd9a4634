/*
 * A Stateless state machine for the Facebook connect flow. The trigger that leaves Idle decides
 * whether the flow starts with a connect popup, a reminder popup or a direct connect. Two
 * remembered states decide where Complete and Cancel lead back to. _sourceState is where the flow
 * ends up after connecting or cancelling, and _transitState is the popup an error returns to so
 * the user can try again. The Leaderboard and Gifts states fire Complete on entry and so fall back
 * to Idle. Popup actions are added later to the same configurations by FacebookConnectService.
 */
using Stateless;

namespace com.telrania.dice.legends.service.userservice.platform.facebook {

    public class FacebookConnectFsm : StateMachine<FacebookConnectFsm.FbState, FacebookConnectFsm.FbTrigger> {

        public enum FbState {
            Idle,
            ConnectPopup,
            ReminderPopup,
            Connecting,
            BonusPopup,
            ErrorPopup,
            GiftsPopup,
            LeaderboardPopup

        }

        public enum FbTrigger {
            FireAvatar,
            FireMenu,
            FireReminder,
            FireGifts,
            FireLeaderboard,
            Complete,
            Error,
            Cancel,
            GotBonus

        }

        /// <summary>
        /// Saved on leaving Idle. It is the target of Cancel from ConnectPopup and of Complete or
        /// Cancel from Connecting and BonusPopup.
        /// </summary>
        private FbState _sourceState;
        /// <summary>
        /// Set on entering ConnectPopup or ReminderPopup, or by FireGifts. Example: FireMenu →
        /// ConnectPopup → Complete → Connecting → Error → ErrorPopup → Complete returns to
        /// ConnectPopup.
        /// </summary>
        private FbState _transitState;

        public FacebookConnectFsm() : base(FbState.Idle) {

            Configure(FbState.Idle)
                .Permit(FbTrigger.FireAvatar, FbState.ConnectPopup)
                .Permit(FbTrigger.FireMenu, FbState.ConnectPopup)
                .Permit(FbTrigger.FireReminder, FbState.ReminderPopup)
                .Permit(FbTrigger.FireLeaderboard, FbState.ConnectPopup)
                .Permit(FbTrigger.FireGifts, FbState.Connecting)
                .OnExit(SaveStateOnConnecting);

            Configure(FbState.ConnectPopup)
                .OnEntry(() => _transitState = FbState.ConnectPopup)
                .Permit(FbTrigger.Complete, FbState.Connecting)
                .PermitDynamic(FbTrigger.Cancel, () => _sourceState);

            Configure(FbState.ReminderPopup)
                .OnEntry(() => _transitState = FbState.ReminderPopup)
                .Permit(FbTrigger.Complete, FbState.Connecting)
                .Permit(FbTrigger.Cancel, FbState.Idle);

            // Example: FireGifts → Connecting → Complete → GiftsPopup, whose entry fires Complete
            // → Idle.
            Configure(FbState.Connecting)
                .PermitDynamic(FbTrigger.Complete, () => _sourceState)
                .PermitDynamic(FbTrigger.Cancel, () => _sourceState)
                .Permit(FbTrigger.GotBonus, FbState.BonusPopup)
                .Permit(FbTrigger.Error, FbState.ErrorPopup);

            Configure(FbState.BonusPopup)
                .PermitDynamic(FbTrigger.Complete, () => _sourceState);

            Configure(FbState.ErrorPopup)
                .PermitDynamic(FbTrigger.Complete, () => _transitState);

            Configure(FbState.LeaderboardPopup)
                .Permit(FbTrigger.Complete, FbState.Idle)
                .OnEntry(() => Fire(FbTrigger.Complete));

            Configure(FbState.GiftsPopup)
                .Permit(FbTrigger.Complete, FbState.Idle)
                .OnEntry(() => Fire(FbTrigger.Complete));
        }
        /// <summary>
        /// Idle permits exactly the five Fire* triggers handled below, so the default branch is
        /// only reached by a trigger that leaves Idle without being handled here.
        /// </summary>
        private void SaveStateOnConnecting(StateMachine<FbState, FbTrigger>.Transition transition) {
            switch (transition.Trigger)
            {
                case FbTrigger.FireAvatar:
                case FbTrigger.FireMenu:
                case FbTrigger.FireReminder:
                    _sourceState = FbState.Idle;
                    break;
                case FbTrigger.FireGifts:
                    // FireGifts skips ConnectPopup, whose entry would otherwise set _transitState,
                    // so it is set here and an error returns to GiftsPopup.
                    _sourceState = FbState.GiftsPopup;
                    _transitState = FbState.GiftsPopup;
                    break;
                case FbTrigger.FireLeaderboard:
                    _sourceState = FbState.LeaderboardPopup;
                    break;
                default:
                    throw new System.NotSupportedException();
            }
        }
    }
}
