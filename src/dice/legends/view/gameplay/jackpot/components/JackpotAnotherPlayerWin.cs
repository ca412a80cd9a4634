/*
 * Shows a jackpot-won notice with the winner's name and avatar and the new jackpot amount.
 */
using com.telrania.zonk.king.view.common.components;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot.components
{
	public class JackpotAnotherPlayerWin : strange.extensions.mediation.impl.View
	{
		[SerializeField]
		private UserImage _userImage;

		[SerializeField]
		private TextMeshProUGUI _userName;

		[SerializeField]
		private TextMeshProUGUI _jackpot;

		public void SetPayload(string playerName, double newJackpot)
		{
			_userName.text = playerName;
			// N0 rounds to whole units and groups thousands, so 1234567.8 shows as "1,234,568" in
			// en-US.
			_jackpot.text = newJackpot.ToString("N0");
		}

		public void SetImage(Texture2D texture)
		{
			_userImage.SetTexture(texture);
		}
	}
}
