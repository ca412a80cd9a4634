/*
 * MonoBehaviour that pairs a required Tween, used to drive the bar, with a text label showing a
 * percentage.
 */
using com.telrania.dice.legends.view.common.tween;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.common {
	[RequireComponent(typeof(Tween))]
	public class ProgressBar : MonoBehaviour {
		[SerializeField] private TextMeshProUGUI _text;

		public Tween Tween { get; private set; }

		public void Awake() {
			Tween = GetComponent<Tween>();
		}

		/// <summary>
		/// Shows the fraction at once, without animating.
		/// </summary>
		public void SetValue(float value) {
			Tween.Setup(value, value);
		}

		public float Text {
			set {
				// "P0" formats the value as a percentage with no decimals; for example, 0.456
				// shows as 46%, with spacing that follows the current culture.
				_text.text = value.ToString("P0");
			}
		}
	}
}
