/*
 * Fills the jackpot entrance screen: the serialized rules template gets the score target with
 * grouped digits and the turn count, and the jackpot amount is shown as well.
 */
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

public class JackpotEntrance : View {
	[SerializeField] private string _textRules;
	[SerializeField] private TextMeshProUGUI _rules;
	[SerializeField] private TextMeshProUGUI _jackpot;

	public void Setup(double jackpot, int scoreToWin, int turnToWin) {
		_rules.text = string.Format(_textRules, scoreToWin.ToString("N0"), turnToWin);
		_jackpot.text = jackpot.ToString("N0");
	}
}
