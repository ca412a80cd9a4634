/*
 * Displays one friend row in the send-gift list and moves it through three visual states: send
 * button, spinner while sending, and a sent marker. Setup binds a FriendToSend and raises
 * ProfileReceived so a mediator can load the avatar. It also subscribes to the friend's Sent and
 * Cancel events, and those subscriptions are dropped when Sent fires or the object is destroyed.
 * Pressing the button raises Send with the friend's id and shows the spinner until the friend
 * reports Sent or Cancel.
 */
using System;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gifts.send {
    public class GiftSendItemView : View {
        [SerializeField] private Image _background;
        [SerializeField] private Toggle _toggle;
        [SerializeField] private Button _button;
        [SerializeField] private GameObject _giftsWereSent;
        [SerializeField] private GameObject _spinner;
        [SerializeField] private UserImage _avatar;
        [SerializeField] private TextMeshProUGUI _name;
        [SerializeField] private GameObject _userLevel;
        [SerializeField] private TextMeshProUGUI _userLevelValue;

        public event Action<IUserProfile> ProfileReceived;
        public event Action<string> Send; 
        public event Action CanRemove; 
        public FriendToSend User { get; private set; }
        /// <summary>
        /// Valid only after Setup; before it, User is null and reading this throws.
        /// </summary>
        public bool IsSent { get { return User.AlreadySent; } }

        protected override void Awake() {
            base.Awake();
            // The button stays hidden until Setup binds a user, so no send is raised from an empty
            // row.
            _button.gameObject.SetActive(false);

            _giftsWereSent.SetActive(false);
            _spinner.SetActive(false);

            _button.onClick.AddListener(OnSend);
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            // When Setup never ran there are no subscriptions to drop.
            if(User == null) return;
            User.Sent -= Sent;
            User.Cancel -= CancelSending;
        }

        private void OnSend() {
            if (null != User && Send != null )
            {
                Send(User.UserProfile.id);
                _button.gameObject.SetActive(false);
                _giftsWereSent.SetActive(false);
                _spinner.SetActive(true);
            }
        }

        public void Setup(FriendToSend user, bool odd) {

            User = user;
            if (null != ProfileReceived) {
                ProfileReceived(user.UserProfile);
            }

            _name.text = user.UserProfile.userName;

            _button.interactable = true;
            _button.gameObject.SetActive(true);
            _userLevelValue.text = user.Level.ToString();

            var color = _background.color;
            // Rows alternate: odd rows get a full background, the others an alpha of 0.001 that is
            // almost invisible.
            color.a = odd ? 1.0f : 0.001f;
            _background.color = color;

            User.Sent += Sent;
            User.Cancel += CancelSending;
            // A friend already sent to goes straight to the sent state. That also removes the
            // handlers just added and raises CanRemove.
            if (user.AlreadySent) {
                Sent();
            }
        }

        public void SetAvatar(Texture2D texture) {
            _avatar.SetTexture(texture);
        }

        /// <summary>
        /// Brings the send button back after a cancelled send; it is reached through the friend's
        /// Cancel event.
        /// </summary>
        public void CancelSending() {
            _button.gameObject.SetActive(true);
            _giftsWereSent.SetActive(false);
            _spinner.SetActive(false);
        }

        private void Sent() {
            // Unsubscribing first means a repeated Sent from the friend no longer reaches this
            // view.
            User.Sent -= Sent;
            User.Cancel -= CancelSending;
            _button.gameObject.SetActive(false);
            _giftsWereSent.SetActive(true);
            _spinner.SetActive(false);
            if (CanRemove != null) {
                CanRemove();
            }
        }
    }
}
