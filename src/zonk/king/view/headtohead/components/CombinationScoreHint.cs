/*
 * Shows a combination's score with group separators, or a question mark when the score is zero or
 * negative.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.headtohead.components
{
	public class CombinationScoreHint : MonoBehaviour {
		[SerializeField] private Text _textField = null;

		public void SetScore(int score) {
			_textField.text = (score > 0) ? score.ToString("N0") : "?";
		}

	}
}
