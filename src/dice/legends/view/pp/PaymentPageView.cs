/*
 * Builds one button per offer from a prefab inside the container and raises ItemSelected with that
 * button's offer when it is clicked. Setup takes no data; the offers arrive only through SetItems.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.payments.dto;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.pp
{
    /// <summary>
    /// The chip offers, one button each with its amount and price.
    /// </summary>
    public class PaymentPageView : AnimatedDialog, IWidget
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _itemPrefab;
        [SerializeField] private RectTransform _itemsContainer;

        public event Action<CostItem> ItemSelected;

        protected override void Awake()
        {
            base.Awake();
            _closeButton.onClick.AddListener(Hide);
        }

        public void Setup(object data)
        {
        }

        /// <summary>
        /// Replaces the shown offers; the prefab's first text shows the amount, the second the
        /// price.
        /// </summary>
        public void SetItems(IList<CostItem> items)
        {
            // Destroy is deferred to the end of the frame, so the children do not change while
            // they are enumerated here.
            foreach (Transform item in _itemsContainer)
            {
                Destroy(item.gameObject);
            }
            foreach (var costItem in items)
            {
                var button = Instantiate(_itemPrefab);
                button.transform.SetParent(_itemsContainer, false);
                var texts = button.GetComponentsInChildren<TextMeshProUGUI>();
                // The prefab needs at least two TextMeshProUGUI, taken in GetComponentsInChildren
                // order. N0 shows 50000 as 50,000, and C formats the cost in the current culture's
                // currency.
                texts[0].text = costItem.Amount.ToString("N0");
                texts[1].text = costItem.Cost.ToString("C");
                // A separate local per offer, so each button's click passes its own offer.
                var selected = costItem;
                button.onClick.AddListener(() => OnItemClick(selected));
            }
        }

        private void OnItemClick(CostItem item)
        {
            // With no subscriber, a click does nothing.
            if (ItemSelected != null) ItemSelected(item);
        }
    }
}
