/*
 * Round-end dialog that shows the player's score, their 1-based place and how many more players
 * must finish. SetCurrentPosition updates only the place as the standings change, and the object
 * overload unboxes a Settings from the widget system.
 */
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.tournament.round.components {
	public class FinishTournamentRoundDialog : AnimatedDialog, IWidget {
		public class Settings {
			public Settings(int score, int position, int players) {
				Score = score;
				Position = position;
				PlayersNum = players;
			}

			public int Score { get; private set; }
			public int Position { get; private set; }
			public int PlayersNum { get; private set; }
		}

		[SerializeField] private TextMeshProUGUI _score = default;
		[SerializeField] private TextMeshProUGUI _position = default;
		[SerializeField] private TextMeshProUGUI _playersNum = default;

		public void Setup(Settings settings) {
			_score.text = settings.Score.ToString("N0");
			// Position is zero-based, so 0 is shown as "- 1 -".
			_position.text = "- " + (settings.Position + 1) + " -";
			// The count is wrapped in a TextMeshPro yellow color tag.
			_playersNum.text = "Wait for <color=\"yellow\">" + settings.PlayersNum +
			                   "</color> more players\nto get the final result";
		}

		public void SetCurrentPosition(int position) {
			_position.text = "- " + (position + 1) + " -";
		}

		public void Setup(object data) {
			Setup((Settings) data);
		}
	}
}
