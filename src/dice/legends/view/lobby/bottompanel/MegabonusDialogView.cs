/*
 * Setup writes the mega bonus amount into the result text, and the close button hides the dialog.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    /// <summary>
    /// Shows the mega bonus won with an hourly bonus; Setup expects the MegaBonus.
    /// </summary>
    public class MegabonusDialogView : AnimatedDialog, IWidget
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private TextMeshProUGUI _result;

        protected override void Awake()
        {
            base.Awake();
            _closeButton.onClick.AddListener(Hide);
        }

        public void Setup(object data)
        {
            // data must be a MegaBonus, or the cast throws. N0 groups thousands without decimals,
            // so 1234567 shows as 1,234,567 under an English culture.
            _result.text = ((MegaBonus) data).MegaBonusResult.ToString("N0");
        }
    }
}
