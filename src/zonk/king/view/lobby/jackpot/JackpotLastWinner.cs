/*
 * Last jackpot winner panel: Awake starts it in the empty state, SetPlayerInfo switches to the
 * user block and fills in the name, formatted win time and score, and SetImage passes a texture,
 * possibly null, to the UserImage component.
 */
using com.telrania.zonk.king.view.common.components;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using com.telrania.dice.legends.view.common.components.api;

namespace com.telrania.zonk.king.view.lobby.jackpot {
	public class JackpotLastWinner : View {
		[SerializeField] private GameObject _user = default;
		[SerializeField] private GameObject _none = default;
		[SerializeField] private TextMeshProUGUI _name = default;
		[SerializeField] private TextMeshProUGUI _time = default;
		[SerializeField] private TextMeshProUGUI _score = default;
		[SerializeField] private UserImage _userImage = default;

		protected override void Awake() {
			base.Awake();
			_user.SetActive(false);
			_none.SetActive(true);
		}

		public void SetPlayerInfo(string playerName, long timeUtc, int score) {
			_user.SetActive(true);
			_none.SetActive(false);
			_name.text = playerName;
			_time.text = JackpotWinnerTimeFormatter.Format(timeUtc);
			// A score of 15000 shows as "Score: 15,000" under an en-US culture.
			_score.text = string.Format("Score: {0:N0}", score);
		}

		public void SetImage(Texture2D texture) {
			_userImage.SetTexture(texture);
		}
	}
}
