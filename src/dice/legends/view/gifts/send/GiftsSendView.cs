/*
 * Shows the friends the player can send a gift to, one item view per friend, with panels for no
 * permissions, no friends, all gifts sent, a spinner and a footer. ShowFriends ends loading and
 * builds the items. Each item's CanRemove event calls CheckAllSent, which destroys the whole list
 * once every friend is marked sent. The friend count from the last ShowFriends is kept after the
 * items are gone, so SetState can tell "no friends" apart from "all gifts sent".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.gift.dto;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gifts.send
{
    public class GiftsSendView : View, IGiftsState
    {
        [SerializeField] private GameObject _tabButton;
        [SerializeField] private RectTransform _giftsToSendContainer;
        [SerializeField] private GiftSendItemView _giftSendItemPrefab;
        [SerializeField] private GameObject _noFriendsContent;
        [SerializeField] private GameObject _allGiftsWereSent;
        [SerializeField] private GameObject _dontHaveFriends;
        [SerializeField] private Button _giftAllButton;
        [SerializeField] private GameObject _noPermissionsContent;
        [SerializeField] private GameObject _footer;
        [SerializeField] private TextMeshProUGUI _footerText;
        [SerializeField] private GameObject _spinner;
        /// <summary>
        /// Item views still on screen; emptied only when every one is sent.
        /// </summary>
        private readonly IList<GiftSendItemView> _friends = new List<GiftSendItemView>();

        private long _limit ;
        /// <summary>
        /// Number of friends in the last ShowFriends call. It is not reset by CheckAllSent.
        /// </summary>
        private int _friendsCount;

        public GiftsSendView()
        {
            IsListLoading = true;
        }
        
        public bool IsActive { get; private set; }
        public bool IsListLoading { get; private set; }
        public GiftUserState UserState { get; private set; }

        /// <summary>
        /// Activating before SetState lets SetLimit write the footer text.
        /// </summary>
        public void Activate()
        {
            gameObject.SetActive(true);
            _tabButton.transform.SetSiblingIndex(1);
            SetState(UserState);
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }

        public void SetState(GiftUserState userState)
        {
            UserState = userState;
            SetLimit(_limit);

            switch (userState)
            {
                case GiftUserState.NoPermissions:
                    _noPermissionsContent.SetActive(true);
                    _footer.SetActive(false);
                    _dontHaveFriends.SetActive(false);
                    _allGiftsWereSent.SetActive(false);
                    _spinner.SetActive(false);
                    break;
                case GiftUserState.Sa:
                    _noPermissionsContent.SetActive(false);
                    _footer.SetActive(false);
                    _dontHaveFriends.SetActive(false);
                    _allGiftsWereSent.SetActive(false);
                    _spinner.SetActive(false);
                    break;
                // Example: 3 friends loaded and all sent leaves _friends empty with _friendsCount
                // 3, so only the all-sent panel shows. Zero friends shows only the no-friends
                // panel.
                case GiftUserState.General:
                    _noPermissionsContent.SetActive(false);
                    _spinner.SetActive(IsListLoading);
                    _footer.SetActive(!IsListLoading && _friends.Count > 0);
                    _allGiftsWereSent.SetActive(!IsListLoading && _friends.Count == 0 && _friendsCount > 0);
                    _dontHaveFriends.SetActive(!IsListLoading && _friendsCount == 0);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(userState), userState, null);
            }
            
        }

        /// <summary>
        /// The limit is stored for SetState to pass back in; the footer shows a fixed sentence that
        /// does not contain the number.
        /// </summary>
        public void SetLimit(long dailyLimit)
        {
            _limit = dailyLimit;
            if (gameObject.activeSelf)
            {
                _footerText.text = "Only 1 gift per friend each day";
            }
        }

        /// <summary>
        /// The input is enumerated twice through ToList, once to count and once to build items.
        /// </summary>
        public void ShowFriends(IEnumerable<FriendToSend> friendToSends)
        {
            _friendsCount = friendToSends.ToList().Count;
            IsListLoading = false;
            _spinner.SetActive(false);
            // With no friends outside General, the method goes on: the loop adds nothing, and
            // CheckAllSent then hides the footer without showing the all-sent panel.
            if (_friendsCount == 0 && UserState == GiftUserState.General)
            {
                _dontHaveFriends.SetActive(true);
                _footer.SetActive(false);
                return;
            }

            _dontHaveFriends.SetActive(false);
            var isOdd = false;
            foreach (var item in friendToSends.ToList())
            {
                var giftItem = Instantiate(_giftSendItemPrefab);
                giftItem.transform.SetParent(_giftsToSendContainer, false);
                var itemView = giftItem.GetComponent<GiftSendItemView>();
                _friends.Add(itemView);
                itemView.Setup(item, isOdd);
                // The handler is attached after Setup, then CheckAllSent below runs once for the
                // whole batch.
                itemView.CanRemove += CheckAllSent;
                isOdd = !isOdd;
            }

            _footer.SetActive(true);
            SetLimit(_limit);

            CheckAllSent();
        }

        /// <summary>
        /// Returns while any friend is unsent. An empty list passes straight through, hiding the
        /// footer.
        /// </summary>
        public void CheckAllSent()
        {
            if (_friends.Any(f => !f.IsSent)) return;
            
            foreach (var friend in _friends)
            {
                friend.CanRemove -= CheckAllSent;
                Destroy(friend.gameObject);
            }
                
            _friends.Clear();
            _footer.SetActive(false);
            
            if (UserState == GiftUserState.General)
            {
                _allGiftsWereSent.SetActive(true);
            }
        }
    }
}
