/*
 * Displays one tournament round as a toggle: SetRoundTemplate fills the round number, player
 * count, prize and cost labels and selects round 1, while the toggle state switches the labels and
 * icons between full colour and 30% opacity.
 */
using com.telrania.dice.legends.model.dto;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.tournament.components
{
	public class RoundComponent : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _labelRoundNumber;
		[SerializeField] private Image _playersIcon;
		[SerializeField] private TextMeshProUGUI _labelPlayerCount;
		[SerializeField] private Image _prizeIcon;
		[SerializeField] private TextMeshProUGUI _prizeLabel;
		[SerializeField] private TextMeshProUGUI _prizeValue;
		[SerializeField] private TextMeshProUGUI _moreValue;
		[SerializeField] private Toggle _roundsToggle;
		public Toggle Toggle { get { return _roundsToggle; } }
		public RoundTemplate Template { get; private set; }

		public void Awake()
		{
			// The listener must be attached before SetRoundTemplate sets isOn, or the styling is
			// not applied.
			_roundsToggle.onValueChanged.AddListener(OnValueChanged);
		}

		private void OnValueChanged(bool value)
		{
			if (value)
			{
				_labelRoundNumber.color = Color.white;
				_playersIcon.color = Color.white;
				_labelPlayerCount.color = Color.yellow;
				_prizeIcon.color = Color.white;
				_prizeLabel.color = Color.yellow;
				_prizeValue.color = Color.white;
				_moreValue.color = Color.white;
			}
			else
			{
				// Dimming changes only the alpha of the text, keeping its current colour, while
				// the icons become translucent white.
				Color iconColor = Color.white;
				iconColor.a = 0.3f;
				_labelRoundNumber.alpha = 0.3f;
				_playersIcon.color =iconColor;
				_labelPlayerCount.alpha = 0.3f;
				_prizeIcon.color = iconColor;
				_prizeLabel.alpha = 0.3f;
				_prizeValue.alpha = 0.3f;
				_moreValue.alpha = 0.3f;
			}
		}

		public void SetRoundTemplate(RoundTemplate template)
		{
			Template = template;

			// E.g. round 2 gives "ROUND 2 -"; N0 below groups thousands with no decimals in the
			// current culture, so 12500 becomes 12,500 in English.
			_labelRoundNumber.text = string.Format("ROUND {0} -", template.RoundNumber);
			_labelPlayerCount.text = string.Format("{0}", template.UserSize);
			_prizeValue.text = template.Prize.ToString("N0");

			// Unity's Toggle raises onValueChanged only when isOn actually changes, so a component
			// already in the matching state keeps its current styling.
			_roundsToggle.isOn = template.RoundNumber == 1;

			_moreValue.text = template.Cost.ToString("N0");
		}
	}
}
