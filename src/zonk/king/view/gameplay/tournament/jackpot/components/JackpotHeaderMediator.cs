/*
 * Keeps the jackpot header in sync: the mediator writes the template's rules and its Win as the
 * starting pot, then forwards every JackpotChanged value from the gameplay model straight to the
 * view's SetJackpot, and it unsubscribes on removal.
 */
using com.telrania.dice.legends.view.gameplay.jackpot;
using com.telrania.zonk.king.model.tournament.api;
using strange.extensions.mediation.impl;
using com.telrania.dice.legends.model.lobby.api;
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.tournament.jackpot.components {
	public class JackpotHeaderMediator : EventMediator {
		[Inject] public JackpotHeaderView View { get; set; }
		[Inject] public ILobbyModel LobbyModel { get; set; }
		[Inject] public IJackpotGameplayModel GameplayModel { get; set; }

		public override void OnRegister() {
			var gameTemplate = LobbyModel.SelectedGame;
			View.SetRules(gameTemplate.PointToWin, gameTemplate.RoundNumber);
			View.SetJackpot(gameTemplate.Win);
			GameplayModel.JackpotChanged += View.SetJackpot;
		}

		public override void OnRemove() {
			GameplayModel.JackpotChanged -= View.SetJackpot;
		}
	}

	public class JackpotHeaderView : View {
		[SerializeField] private TextMeshProUGUI _currentPot = default;
		[SerializeField] private TextMeshProUGUI _description = default;
		[SerializeField] private string _rulesText = default;

		public void SetJackpot(double value) {
			// N0 rounds and groups by the current culture, so 12345.6 shows as 12,346 under en-US.
			_currentPot.text = value.ToString("N0");
		}

		public void SetRules(int points, int turns) {
			// _rulesText fills {0} with the grouped point target and {1} with the raw turn count.
			_description.text = string.Format(_rulesText, points.ToString("N0"), turns);
		}
	}
}
