/*
 * Shows the head-to-head goal as a "SCORE n POINTS TO WIN" caption with grouped thousands.
 */
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.headtohead.components
{
	public class H2HIngameDescriptionView : strange.extensions.mediation.impl.View
	{
		[SerializeField]
		private TextMeshProUGUI _description;

		public void SetPointsToWin(int points)
		{
			_description.text = string.Format("SCORE {0} POINTS TO WIN", points.ToString("N0"));
		}
	}
}
