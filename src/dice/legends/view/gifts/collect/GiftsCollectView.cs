/*
 * Shows the gifts the player can collect. It builds one item view for each daily gift or coupon
 * and switches among a spinner, a no-permissions panel, an empty-list panel and a footer. Items
 * report back through their CanRemove event into CheckAllCollected, which destroys the whole list
 * once every item is collected. IsListLoading stays true from construction until AddGifts runs, so
 * SetState shows the spinner in the General state until coupons arrive. The daily limit is
 * remembered and written into the footer again whenever the state is reapplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gift.dto;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class GiftsCollectView : View, IGiftsState
    {
        [SerializeField] private GameObject _tabButton;
        [SerializeField] private RectTransform _giftsToCollectContainer;
        [SerializeField] private GiftCollectItemView _giftCollectItemPrefab;
        [SerializeField] private DailyGiftItemView _DailyGiftPrefab;
        [SerializeField] private GameObject _noPermissionsContent;
        [SerializeField] private GameObject _noGiftsToCollect;
        [SerializeField] private GameObject _footer;
        [SerializeField] private TextMeshProUGUI _footerText;
        [SerializeField] private GameObject _spinner;
        [SerializeField] private GameObject _collectCountObject;
        [SerializeField] private TextMeshProUGUI _collectCountText;
        /// <summary>
        /// Holds both daily-gift items and coupon items; CheckAllCollected empties it only when
        /// none is left uncollected.
        /// </summary>
        private readonly IList<IGiftItemView> _gifts = new List<IGiftItemView>();
        /// <summary>
        /// Last daily limit passed to SetLimit, kept so SetState can refresh the footer text after
        /// the view becomes active.
        /// </summary>
        private long _limit;
        
        public GiftsCollectView()
        {
            IsListLoading = true;
        }
        
        public bool IsActive { get; private set; }
        public bool IsListLoading { get; private set; }
        public GiftUserState UserState { get; private set; }

        /// <summary>
        /// The object is activated before SetState so that SetLimit, which only writes text while
        /// active, refreshes the footer.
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

        /// <summary>
        /// Each state sets every panel's visibility. In General with loading finished, an empty
        /// list shows the empty panel and a non-empty one shows the footer, never both.
        /// </summary>
        public void SetState(GiftUserState userState)
        {
            UserState = userState;
            SetLimit(_limit);
            
            switch (userState)
            {
                case GiftUserState.NoPermissions:
                    _noPermissionsContent.SetActive(true);
                    _footer.SetActive(false);
                    _noGiftsToCollect.SetActive(false);
                    _spinner.SetActive(false);
                    break;
                case GiftUserState.Sa:
                    _noPermissionsContent.SetActive(false);
                    _footer.SetActive(false);
                    _noGiftsToCollect.SetActive(false);
                    _spinner.SetActive(false);
                    break;
                case GiftUserState.General:
                    _noPermissionsContent.SetActive(false);
                    _spinner.SetActive(IsListLoading);
                    _noGiftsToCollect.SetActive(!IsListLoading && _gifts.Count == 0);
                    _footer.SetActive(!IsListLoading && _gifts.Count > 0);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(userState), userState, null);
            }
        }

        /// <summary>
        /// Footer text is only written while the object is active; when inactive, the value is just
        /// stored and applied by the next SetState.
        /// </summary>
        public void SetLimit(long dailyLimit)
        {
            _limit = dailyLimit;
            if (gameObject.activeSelf)
            {
                _footerText.text = $"Collect {dailyLimit} gifts max each day";
            }
        }

        /// <summary>
        /// Daily gifts are inserted at sibling index 0, so they sit above any coupons; adding
        /// several puts the last one of the batch on top. This does not clear IsListLoading.
        /// </summary>
        public void AddDailyGifts(IEnumerable<DailyGift> gifts)
        {
            foreach (var gift in gifts)
            {
                var giftItem = Instantiate(_DailyGiftPrefab);
                var itemView = giftItem.GetComponent<DailyGiftItemView>();
                itemView.CanRemove += CheckAllCollected;
                itemView.Setup(gift);
                giftItem.transform.SetParent(_giftsToCollectContainer, false);
                giftItem.transform.SetSiblingIndex(0);
                _gifts.Add(itemView);
            }

            _footer.SetActive(true);
            SetLimit(_limit);

            // With an empty input and an empty list, this hides the footer again that was just
            // shown.
            CheckAllCollected();
        }

        /// <summary>
        /// Clears the loading flag and spinner before adding, so a later SetState in General no
        /// longer shows the spinner.
        /// </summary>
        public void AddGifts(IEnumerable<CouponInfo> gifts)
        {
            Debug.LogWarning($"AddGifts: {gifts.Count()}, {gifts}, {_gifts.Count}");
            
            // Alternates per coupon: the first gets false, the second true, the third false, and
            // so on.
            var isOdd = false;
            _noGiftsToCollect.SetActive(false);
            IsListLoading = false;
            _spinner.SetActive(false);
            foreach (var gift in gifts)
            {
                var giftItem = Instantiate(_giftCollectItemPrefab);
                var itemView = giftItem.GetComponent<GiftCollectItemView>();
                itemView.CanRemove += CheckAllCollected;
                itemView.Setup(gift, isOdd);
                giftItem.transform.SetParent(_giftsToCollectContainer, false);
                _gifts.Add(itemView);
                isOdd = !isOdd;
            }

            _footer.SetActive(true);
            SetLimit(_limit);

            // For zero coupons and no daily gifts, the footer shown above is hidden here and the
            // empty panel appears in General.
            CheckAllCollected();
        }

        /// <summary>
        /// Updates the optional count badge, which may be left unassigned. Zero or negative counts
        /// hide the badge.
        /// </summary>
        public void GiftsCountUpdate(int count)
        {
            if (_collectCountObject == null)
            {
                return;
            }
 
            if (count > 0)
            {
                _collectCountObject.SetActive(true);
                _collectCountText.text = count.ToString();
                
                return;
            }
            
            _collectCountObject.SetActive(false);
        }

        /// <summary>
        /// Event handler for every item's CanRemove, also called after each batch is added.
        /// </summary>
        public void CheckAllCollected()
        {
            // Any is false on an empty list, so an empty list falls through to the cleanup path.
            if (_gifts.Any(g => !g.IsCollected))
            {
                _noGiftsToCollect.SetActive(false);
                return;
            }
            
            // Handlers are unsubscribed before each item's GameObject is destroyed, then the list
            // is cleared.
            foreach (var gift in _gifts)
            {
                gift.CanRemove -= CheckAllCollected;
                Destroy(gift.gameObject);
            }
                
            _gifts.Clear();
            _footer.SetActive(false);
            // In NoPermissions or Sa the empty panel stays hidden, matching SetState.
            if (UserState == GiftUserState.General)
            {
                _noGiftsToCollect.SetActive(true);
            }
        }
    }
}
