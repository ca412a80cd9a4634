/*
 * End-of-tournament result dialog. Setup chooses the win or loss content, shows either the prize
 * or a no-coins panel along with the ordinal place, and adds the caller's callbacks to the Lobby
 * and Replay events. Awake wires the two buttons to raise those events, with Replay carrying the
 * share toggle state. The object overload lets the widget system pass a boxed Settings.
 */
using System;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.gameplay.tournament.round.components {
	public class FinishTournamentGameDialog : AnimatedDialog, IWidget {
		public class Settings {
			public readonly long Prize;
			public readonly int Position;
			public readonly bool Won;
			public readonly Action<bool> ReplayClick;
			public readonly Action CloseClick;

			public Settings(long prize, int position, bool won, Action<bool> replayClick, Action closeClick) {
				Prize = prize;
				Position = position;
				Won = won;
				ReplayClick = replayClick;
				CloseClick = closeClick;
			}
		}

		[SerializeField] private GameObject _winContent = default;
		[SerializeField] private GameObject _lostContent = default;
		[SerializeField] private GameObject _coinsContent = default;
		[SerializeField] private GameObject _noCoinsContent = default;

		[SerializeField] private TextMeshProUGUI _winCoins = default;
		[SerializeField] private TextMeshProUGUI _placeText = default;

		[SerializeField] private Button _replayButton = default;
		[SerializeField] private Button _closeButton = default;

		[SerializeField] private Toggle _shareToggle = default;

		public event Action Lobby;

		public event Action<bool> Replay;

		public int Winner { get; private set; }

		protected override void Awake() {
			base.Awake();
			_replayButton.onClick.AddListener(OnReplayClick);
			_closeButton.onClick.AddListener(OnCloseClick);
		}

		private void OnCloseClick() {
			if (Lobby != null) Lobby();
		}

		private void OnReplayClick() {
			if (Replay != null) Replay(_shareToggle.isOn);
		}

		public void Setup(Settings settings) {
			_winContent.SetActive(settings.Won);
			_lostContent.SetActive(!settings.Won);
			// Sharing is offered only on a win; otherwise the toggle is disabled, though Replay
			// still reads its isOn value.
			_shareToggle.enabled = settings.Won;

			if (settings.Prize > 0) {
				_coinsContent.SetActive(true);
				_noCoinsContent.SetActive(false);
				_winCoins.text = settings.Prize.ToString("N0");
			} else {
				_coinsContent.SetActive(false);
				_noCoinsContent.SetActive(true);
			}

			// Position 2 gives "2'nd PLACE", while position 12 gives "12' PLACE", because the
			// suffix is empty from 10 up.
			_placeText.text = settings.Position + "'" + GetPlacePostfix(settings.Position) + " PLACE";

			Replay += settings.ReplayClick;
			Lobby += settings.CloseClick;
		}

		private string GetPlacePostfix(int place) {
			// Places below 10 get st, nd, rd or th, with 0 and negative values falling through to
			// th.
			if (place < 10)
				switch (place) {
					case 1:
						return "st";
					case 2:
						return "nd";
					case 3:
						return "rd";
					default:
						return "th";
				}
			return string.Empty;
		}

		public void Setup(object data) {
			// A non-Settings object makes this cast throw.
			Setup((Settings) data);
		}
	}
}
