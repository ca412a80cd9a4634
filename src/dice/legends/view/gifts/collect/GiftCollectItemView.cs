/*
 * Displays one received coupon with two possible actions: plain collect, or collect with a gift
 * back. Setup stores the coupon, shows the sender and amount, and sets the background alpha from
 * the odd flag. It also subscribes to the coupon's Collected and GiftBackSent events, which drive
 * the buttons from then on. A click raises Collect or CollectAndBack and swaps the buttons for a
 * spinner, and the coupon's Collected event later ends the spinner. OnDestroy detaches from the
 * coupon.
 */
using System;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class GiftCollectItemView : View, IGiftItemView
    {
        [SerializeField]
        private Image _background;

        [SerializeField]
        private Button _collectButton;
        [SerializeField]
        private Button _collectGiftButton;

        [SerializeField]
        private GameObject _giftsWereCollected;
        [SerializeField]
        private GameObject _spinner;

        [SerializeField]
        private UserImage _avatar;

        [SerializeField]
        private TextMeshProUGUI _name;

        [SerializeField]
        private TextMeshProUGUI _giftInfo;

        public CouponInfo Coupon { get; private set; }

        public bool IsCollected { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            _collectButton.onClick.AddListener(OnCollectClick);
            _collectGiftButton.onClick.AddListener(OnCollectGiftClick);
        }


        /// <summary>
        /// Removes the handlers that Setup added to the coupon. If there is no coupon, Setup never
        /// ran and there is nothing to remove.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Coupon == null)
            {
                return;
            }
            Coupon.Collected -= Collected;
            Coupon.GiftBackSent -= GiftBackDisallow;
        }

        /// <summary>
        /// Both click handlers need a listener and a coupon. Otherwise the click is ignored and the
        /// buttons stay as they are.
        /// </summary>
        private void OnCollectGiftClick()
        {
            if (CollectAndBack != null && Coupon != null)
            {
                CollectAndBack(Coupon);
                _collectButton.gameObject.SetActive(false);
                _collectGiftButton.gameObject.SetActive(false);
                _giftsWereCollected.SetActive(false);
                _spinner.SetActive(true);
            }
        }

        private void OnCollectClick()
        {
            if (Collect != null && Coupon != null)
            {
                Collect(Coupon.token);
                _collectButton.gameObject.SetActive(false);
                _collectGiftButton.gameObject.SetActive(false);
                _giftsWereCollected.SetActive(false);
                _spinner.SetActive(true);
            }
        }

        public event Action<CouponInfo> CouponReceived;
        public event Action CanRemove;
        public event Action<string> Collect;
        public event Action<CouponInfo> CollectAndBack;

        GameObject IGiftItemView.gameObject { get { return gameObject; } }
        
        public void Setup(CouponInfo gift, bool odd)
        {
            _name.text = gift.senderFirstName;
            // The shown amount is quantity times multiplier: a quantity of 50 with a multiplier of
            // 3 shows 150.
            _giftInfo.text = string.Format("sent you {0} coins", (gift.quantity * gift.multiplier).ToString("N0"));

            Coupon = gift;
            // The collected flag comes from the coupon, so a row built for a coupon that was
            // already collected starts out as collected.
            IsCollected = gift.AlreadyCollected;
            
            if (CouponReceived != null)
                CouponReceived(Coupon);

            Color color = _background.color;
            // Rows passed odd=true get a fully opaque background. All other rows get alpha 0.001,
            // which is almost transparent.
            color.a = odd ? 1f : 0.001f;
            _background.color = color;
            _spinner.gameObject.SetActive(false);
            _giftsWereCollected.gameObject.SetActive(false);

            Coupon.Collected += Collected;
            Coupon.GiftBackSent += GiftBackDisallow;

            // With gift-back allowed on an uncollected coupon only the combined button shows.
            // Otherwise GiftBackDisallow chooses plain collect, or no button once collected.
            if (Coupon.isGiftBackAllowed && !Coupon.AlreadyCollected)
            {
                _collectGiftButton.gameObject.SetActive(true);
                _collectButton.gameObject.SetActive(false);
            }
            else
            {
                GiftBackDisallow();
            }
        }

        /// <summary>
        /// Falls back to the plain collect button, or hides both buttons once the coupon is
        /// collected. It unsubscribes itself, so GiftBackSent switches the row only once.
        /// </summary>
        private void GiftBackDisallow()
        {
            Coupon.GiftBackSent -= GiftBackDisallow;
            if (Coupon.AlreadyCollected)
            {
                _collectGiftButton.gameObject.SetActive(false);
                _collectButton.gameObject.SetActive(false);    
            }
            else
            {
                _collectGiftButton.gameObject.SetActive(false);
                _collectButton.gameObject.SetActive(true);
            }            
        }

        public void SetAvatar(Texture2D texture)
        {
            _avatar.SetTexture(texture);
        }
        

        /// <summary>
        /// Called through the coupon's Collected event. It unsubscribes first, so the row reacts to
        /// that event only once, then marks itself collected and raises CanRemove.
        /// </summary>
        public void Collected()
        {
            Coupon.Collected -= Collected;
            IsCollected = true;
            _collectButton.gameObject.SetActive(false);
            _giftsWereCollected.SetActive(true);
            _spinner.SetActive(false);
            if (CanRemove != null)
            {
                CanRemove();
            }
        }
    }
}
