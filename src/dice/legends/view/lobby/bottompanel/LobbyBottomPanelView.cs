/*
 * Relays clicks on the gifts and friends buttons as plain C# events for a mediator to handle, and
 * shows a badge with the pending gift count.
 */
using System;
using TMPro;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    public class LobbyBottomPanelView : View
    {
        [SerializeField] private Button _giftsButton;
        [SerializeField] private Button _friendsButton;
        [SerializeField] private LobbyBonusPanelView _bonusPanel;
        [SerializeField] private GameObject _giftsCountObject;
        [SerializeField] private TextMeshProUGUI _giftsCountText;

        public event Action OpenGifts;
        public event Action OpenFriends;

        protected override void Awake()
        {
            base.Awake();
            // The listeners are added once in Awake and stay for the whole life of the object.
            _giftsButton.onClick.AddListener(OnGiftsClick);
            _friendsButton.onClick.AddListener(OnFriendsClick);
        }

        private void OnFriendsClick()
        {
            // With no subscriber, for example before the mediator registers, a click is simply
            // ignored.
            if (OpenFriends != null)
            {
                OpenFriends.Invoke();
            }
        }

        private void OnGiftsClick()
        {
            if (OpenGifts != null)
            {
                OpenGifts.Invoke();
            }
        }

        public void UpdateGiftsCount(int count)
        {
            // The badge is hidden when the count is zero or less. The text is still set, so it is
            // already correct when the badge shows again.
            _giftsCountObject.SetActive(count > 0);
            _giftsCountText.text = count.ToString();
        }
    }
}
