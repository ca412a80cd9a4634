/*
 * Runs the gifts dialog, which has two tabs (send and collect) and a row of social buttons whose
 * visibility follows the user's gift state. A mediator calls SetState first and then SetSendGifts
 * or SetCollectGifts. The tab methods pass the stored state to the chosen tab, so calling them
 * before SetState gives that tab the enum's default value. Only one tab is current at a time: a
 * switch deactivates the old tab, then sets the state on the new one and activates it. Button
 * clicks go out as the FbConnect, Invite and AskPermissions events, and every tab switch raises
 * ChangeTab so listeners can record the choice.
 */
using System;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gifts.collect;
using com.telrania.dice.legends.view.gifts.send;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gifts
{
    public class GiftsDialogView : AnimatedDialog, IWidget
    {

        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        public Toggle ToggleSend;

        [SerializeField]
        public Toggle ToggleCollect;

        [SerializeField]
        private GiftsSendView _sendContent;
        [SerializeField]
        private GiftsCollectView _collectContent;    
        [SerializeField]
        private GameObject _saContent;

        [SerializeField]
        private Button _fbConnectButton;        
        [SerializeField]
        private Button _inviteFriendsButton;        
        [SerializeField]
        private Button _permissionsButton;

        /// <summary>
        /// The active tab. It is null until the first SetSendGifts or SetCollectGifts call, and
        /// SetState forwards new states only to this tab.
        /// </summary>
        private IGiftsState _currentState;
   

        public event Action FbConnect;
        public event Action Invite;
        public event Action AskPermissions;
        public event Action<GiftsTab> ChangeTab;

        private GiftUserState _giftUserState;

        /// <summary>
        /// Runs once per dialog instance. It reports the screen to Google Analytics, wires the
        /// close button to the dialog's Hide, and wires the three social buttons to their event
        /// forwarders.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            GoogleAnalytics.Client.SendScreenHit("Window_Gifts");
            _closeButton.onClick.AddListener(Hide);
            _fbConnectButton.onClick.AddListener(OnFbConnectClick);
            _inviteFriendsButton.onClick.AddListener(OnInviteClick);
            _permissionsButton.onClick.AddListener(OnPermissionsClick);
        }

        public void SetSendGifts()
        {
            // Choosing the tab that is already current skips Deactivate, but it still reapplies
            // the state, activates the tab again and raises ChangeTab.
            if (_currentState != null && _currentState != _sendContent)
            {
                _currentState.Deactivate();
            }


            _currentState = _sendContent;
            _currentState.SetState(_giftUserState);
            _currentState.Activate();

            if (ChangeTab != null)
            {
                ChangeTab(GiftsTab.Send);
            }
        }

        public void SetCollectGifts()
        {
            if (_currentState != null && _currentState != _collectContent)
            {
                _currentState.Deactivate();
            }

            _currentState = _collectContent;
            _currentState.SetState(_giftUserState);
            _currentState.Activate();

            if (ChangeTab != null)
            {
                ChangeTab(GiftsTab.Collect);
            }
        }

        public void SetState(GiftUserState state)
        {
            _giftUserState = state;
            _saContent.SetActive(true);
            _fbConnectButton.gameObject.SetActive(true);
            _inviteFriendsButton.gameObject.SetActive(true);
            _permissionsButton.gameObject.SetActive(true);

            // Each known state shows exactly one button. Sa shows the connect button together with
            // the Sa content, NoPermissions shows the permissions button, and General shows the
            // invite button.
            switch (state)
            {
                case GiftUserState.Sa:
                    _saContent.SetActive(true);
                    _fbConnectButton.gameObject.SetActive(true);
                    _inviteFriendsButton.gameObject.SetActive(false);
                    _permissionsButton.gameObject.SetActive(false);
                    break;
                case GiftUserState.NoPermissions:
                    _saContent.SetActive(false);
                    _fbConnectButton.gameObject.SetActive(false);
                    _inviteFriendsButton.gameObject.SetActive(false);
                    _permissionsButton.gameObject.SetActive(true);
                    break;
                case GiftUserState.General:
                    _saContent.SetActive(false);
                    _fbConnectButton.gameObject.SetActive(false);
                    _inviteFriendsButton.gameObject.SetActive(true);
                    _permissionsButton.gameObject.SetActive(false);
                    break;
                // An unknown value throws before the current tab is updated, but by then the field
                // and the all-visible defaults above are already set.
                default:
                    throw new ArgumentOutOfRangeException("state", state, null);
            }

            // Keeps the open tab in step when the state changes after a tab was chosen.
            if (_currentState != null)
            {
                _currentState.SetState(state);
            }
        }

        public void SetLimits(long send, long collect)
        {
        }

        /// <summary>
        /// Each click handler raises its event only when a listener is subscribed; with no listener
        /// the click does nothing.
        /// </summary>
        private void OnFbConnectClick()
        {
            if (FbConnect != null)
            {
                FbConnect();
            }
        }
        private void OnPermissionsClick()
        {
            if (AskPermissions != null)
            {
                AskPermissions();
            }
        }
        private void OnInviteClick()
        {
            if (Invite != null)
            {
                Invite();
            }
        }

        public void Setup(object data)
        {
        }
    }
}
