/*
 * Setup shows either the success or the failure content and fills in amount and cost. The confirm
 * button runs the optional callback and then hides the dialog; confirm is the only way to close it
 * wired here.
 */
using System;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.pp
{
    /// <summary>
    /// Tells the outcome of a purchase; confirming calls back and closes it.
    /// </summary>
    public class PurchaseSuccessView : AnimatedDialog, IWidget
    {
        public class Settings
        {
            public readonly bool Success;
            public readonly long Amount;
            public readonly double Cost;
            public readonly Action OnConfirm;

            /// <summary>
            /// OnConfirm defaults to null, in which case confirming only hides the dialog.
            /// </summary>
            public Settings(bool success, long amount, double cost, Action onConfirm = null)
            {
                Success = success;
                Amount = amount;
                Cost = cost;
                OnConfirm = onConfirm;
            }
        }

        [SerializeField] private GameObject _successContent;
        [SerializeField] private GameObject _failContent;
        [SerializeField] private TextMeshProUGUI _amount;
        [SerializeField] private TextMeshProUGUI _cost;
        [SerializeField] private Button _confirmButton;

        private Settings _settings;

        protected override void Awake()
        {
            base.Awake();
            _confirmButton.onClick.AddListener(OnConfirm);
        }

        public void Setup(object data)
        {
            // data must be a Settings, or the cast throws. OnConfirm reads what is stored here, so
            // Setup must come before a click.
            _settings = (Settings) data;
            // Exactly one of the two contents is active, and amount and cost are filled either
            // way.
            _successContent.SetActive(_settings.Success);
            _failContent.SetActive(!_settings.Success);
            _amount.text = _settings.Amount.ToString("N0");
            _cost.text = _settings.Cost.ToString("C");
        }

        private void OnConfirm()
        {
            // The callback runs before Hide, while the dialog is still open.
            if (_settings.OnConfirm != null) _settings.OnConfirm();
            Hide();
        }
    }
}
