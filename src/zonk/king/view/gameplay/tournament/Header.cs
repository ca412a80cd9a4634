/*
 * Header view that writes the selected game template's title into its text field.
 */
using com.telrania.dice.legends.model.dto;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.gameplay.tournament {
	public class Header : View {
		[SerializeField] private TextMeshProUGUI _title = default;

		public void SetTemplate(GameTemplate template) {
			_title.text = template.Title;
		}
	}
}
