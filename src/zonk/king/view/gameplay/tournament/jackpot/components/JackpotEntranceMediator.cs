/*
 * Drives the jackpot entrance screen. On registration it fills the view from the lobby's selected
 * game template and seeds the gameplay model's jackpot with the template's Win. When the context
 * view reports its animation complete, the game is started and the entrance object is destroyed.
 * The handler subscription is paired between OnRegister and OnRemove.
 */
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.view.gameplay.common;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.tournament.jackpot.components {
	public class JackpotEntranceMediator : EventMediator {
		[Inject] public JackpotEntrance View { get; set; }
		[Inject] public ILobbyModel LobbyModel { get; set; }
		[Inject] public IJackpotGameplayModel GameplayModel { get; set; }
		[Inject] public IGameplayContextView ContextView { get; set; }

		public override void OnRegister() {
			var gameTemplate = LobbyModel.SelectedGame;
			View.Setup(gameTemplate.Win, gameTemplate.PointToWin, gameTemplate.RoundNumber);

			GameplayModel.SetJackpot(gameTemplate.Win);
			ContextView.AnimationComplete += OnAnimationComplete;
		}

		public override void OnRemove() {
			ContextView.AnimationComplete -= OnAnimationComplete;
		}

		private void OnAnimationComplete() {
			GameplayModel.StartGame();
			Object.Destroy(View.gameObject);
		}
	}
}
