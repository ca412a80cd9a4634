/*
 * Displays one daily gift row and runs its collect flow. Setup fills in the sender name and
 * amount, stores the gift and raises DailyGiftReceived. A click on collect raises Collect and
 * swaps the button for a spinner. The owner then calls Collected or CollectFailed to end the
 * spinner, and Collected raises CanRemove.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class DailyGiftItemView : View, IGiftItemView
    {
        [SerializeField]
        private Image _background;

        [SerializeField]
        private Button _collectButton;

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

        /// <summary>
        /// Null until Setup runs. The mediator checks it to tell whether the gift arrived before
        /// registration.
        /// </summary>
        public DailyGift DailyGift { get; private set; }

        public bool IsCollected { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            _collectButton.onClick.AddListener(OnCollectClick);
        }

        /// <summary>
        /// Without a Collect listener the click changes nothing, so the row never shows a spinner
        /// without Collect having been raised.
        /// </summary>
        private void OnCollectClick()
        {
            if (Collect != null)
            {
                Collect();
                _collectButton.gameObject.SetActive(false);
                _giftsWereCollected.SetActive(false);
                _spinner.SetActive(true);
            }
        }

        public event Action<DailyGift> DailyGiftReceived;
        public event Action CanRemove;
        public event Action Collect;

        /// <summary>
        /// Explicit interface member that hands the component's own GameObject to code that holds
        /// only an IGiftItemView.
        /// </summary>
        GameObject IGiftItemView.gameObject { get { return gameObject; } }

        public void Setup(DailyGift gift)
        {
            _name.text = gift.SenderName;
            // The amount uses the N0 format, so 1500 shows as 1,500 under a culture that groups
            // digits with commas.
            _giftInfo.text = string.Format("sent you {0} coins", gift.GitfAmount.ToString("N0"));

            // The gift is stored before the event fires, so handlers can read DailyGift as well as
            // the argument.
            DailyGift = gift;

            if (DailyGiftReceived != null)
                DailyGiftReceived(DailyGift);

            _spinner.gameObject.SetActive(false);
            _giftsWereCollected.gameObject.SetActive(false);
        }

        public void SetAvatar(Texture2D texture)
        {
            _avatar.SetTexture(texture);
        }
        

        /// <summary>
        /// Takes the row back from the spinner to its collect button, so a failed collect can be
        /// tried again.
        /// </summary>
        public void CollectFailed()
        {
            _collectButton.gameObject.SetActive(true);
            _spinner.SetActive(false);
        }

        /// <summary>
        /// IsCollected is set first, so a CanRemove handler already sees the row as collected.
        /// </summary>
        public void Collected()
        {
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
