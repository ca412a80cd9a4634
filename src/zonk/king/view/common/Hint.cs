/*
 * Displays the given text in its TextMeshPro field.
 */
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.common {
	public class Hint : MonoBehaviour {
		[SerializeField] private TextMeshProUGUI _textField;

		public void Setup(string text) {
			_textField.text = text;
		}
	}
}
