/*
 * Shows the leaderboard dialog with filter toggles, a spinner, a logo placeholder and a list of
 * rows built from a prefab. ChangeFilter clears the rows and raises FilterChanged for the
 * mediator, which later calls SetList with the data. SetList sorts a copy of the data by level,
 * highest first, and instantiates one LeaderboarItem per entry. The invite button raises Invite or
 * Facebook depending on whether it is interactable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.zonk.king.view.gameplay.components;
using com.telrania.zonk.king.view.leaderboard;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.leaderboard {

    public class LeaderboardView : AnimatedDialog, IWidget {

        public event Action<bool> FilterChanged;
        public event Action Facebook;
        public event Action Invite;
        
        [SerializeField] private Button _closeButton;
        [SerializeField] private LeaderboarItem _itemPrefab;
        [SerializeField] private RectTransform _itemsContainer;
        [SerializeField] private GameObject _spinner;
        [SerializeField] private Toggle _toggleFriends;
        [SerializeField] private Toggle _toggleAll;
        [SerializeField] private Image _logo;
        [SerializeField] private MagicButton _inviteButton;

        /// <summary>
        /// The filter is read from the friends toggle alone; _toggleAll is not consulted.
        /// </summary>
        public bool FriendsOnly {  get { return _toggleFriends.isOn; } }
	    

        protected override void Awake() {
            base.Awake();
            // A screen hit is reported each time the dialog object wakes.
            GoogleAnalytics.Client.SendScreenHit("Window_Leaderboard");
            _closeButton.onClick.AddListener(Hide);
            _inviteButton.onClick.AddListener(OnInvite);
        }

        private void OnInvite() {
            // The button's interactable state, set by the mediator, chooses the event: Invite when
            // set, Facebook otherwise.
            if (_inviteButton.interactable) {
                if (Invite != null) {
                    Invite();
                }
            }
            else {
                if (Facebook != null) {
                    Facebook();
                }
            }
        }
         

        public void SetLogoVisible(bool enable) {
            _logo.gameObject.SetActive(enable);
        }

        public void SetInviteEnabled(bool enable) {
            _inviteButton.interactable = enable;
        }

        public void ChangeFilter(bool friends) {
            // Enumerating a RectTransform yields its direct children. Destroy takes effect at the
            // end of the frame, so removing rows here does not disturb the loop.
            foreach (RectTransform item in _itemsContainer) {
                Destroy(item.gameObject);
            }
            if (FilterChanged != null) {
                FilterChanged(friends);
            }
        }

        public void ShowPreloader(bool show) {
            _spinner.SetActive(show);
        }

        public void SetList(IList<LeaderBoard> list) {
            Debug.Log(list);
            if (FriendsOnly) {
                // Renames the toggle's GameObject with the entry count; for example, 12 entries
                // give Friends(12).
                _toggleFriends.name = String.Format("Friends({0})", list.Count);
            } else {
                _toggleAll.name = String.Format("All players({0})", list.Count);
            }
            // Each list replaces the rows shown, so a late list of a filter left behind does not
            // mix with the next one.
            foreach (RectTransform item in _itemsContainer) {
                Destroy(item.gameObject);
            }
            // Sorting a copy leaves the caller's list unchanged.
            var copy = list.ToList();
            // Sorts in descending order, so levels 5, 12, 8 become 12, 8, 5.
            copy.Sort(
                delegate(LeaderBoard lhs, LeaderBoard rhs) { return rhs.Level.CompareTo(lhs.Level); });

            for (var i = 0; i < copy.Count; i++) {
                var data = copy[i];
                var item = Instantiate(_itemPrefab);
                item.transform.SetParent(_itemsContainer, false);
                // The position after sorting drives the row's striping, and FriendsOnly decides
                // whether the balance is shown.
                item.GetComponent<LeaderboarItem>().Setup(i, data,FriendsOnly);
            }
        }

        /// <summary>
        /// Does nothing with data; the list is filled through SetList instead.
        /// </summary>
        public void Setup(object data) {
        }
    }
}
