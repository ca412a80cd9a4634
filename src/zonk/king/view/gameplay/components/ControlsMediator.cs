/*
 * Drives the roll and save buttons from the gameplay state. Both buttons start disabled. Entering
 * Turn shakes the cup when no dice are out and enables roll if the model allows it, and while in
 * Turn each scoring change recomputes both buttons. Leaving Turn, or entering Farkle or
 * Synchronization, disables both. Button clicks and cup touches become dispatched roll or collect
 * commands.
 */
using System.Linq;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.zonk.king.model.game.api;
using strange.extensions.mediation.impl;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.gameplay.components {
	public class ControlsMediator : EventMediator {
		[Inject]
		public IGameplayModel GameplayModel { get; set; }

		[Inject]
		public IUserModel UserModel { get; set; }

		[Inject]
		public IGameplayStateMachine StateMachine { get; set; }

		[Inject]
		public ControlsBar View { get; set; }

		[Inject]
		public TableView TableView { get; set; }

		public override void OnRegister() {
			base.OnRegister();

			View.ButtonRoll.onClick.AddListener(OnButtonRoll);
			View.ButtonSave.onClick.AddListener(OnButtonSave);

			View.ButtonRoll.interactable = false;
			View.ButtonSave.interactable = false;
			TableView.TouchCup += OnTouchCup;

			StateMachine.Configure(GameplayState.Turn)
				.OnEntry(() => {
					if (GameplayModel.RoundDice.Any() == false) {
						TableView.ShakeCup();
					}
				})
				.OnEntry(() => View.ButtonRoll.interactable = GameplayModel.IsRollAvailable())
				.OnExit(() => View.ButtonRoll.interactable = false)
				.OnExit(() => View.ButtonSave.interactable = false)
				.OnEntry(() => GameplayModel.ScoringCombinationsChanged += OnDeckChanged)
				.OnExit(() => GameplayModel.ScoringCombinationsChanged -= OnDeckChanged);

			StateMachine.Configure(GameplayState.Farkle)
				.OnEntry(() => View.ButtonRoll.interactable = false)
				.OnEntry(() => View.ButtonSave.interactable = false);

			StateMachine.Configure(GameplayState.Synchronization)
				.OnEntry(() => View.ButtonRoll.interactable = false)
				.OnEntry(() => View.ButtonSave.interactable = false);
		}


		public override void OnRemove() {
			base.OnRemove();

			View.ButtonRoll.onClick.RemoveListener(OnButtonRoll);
			View.ButtonSave.onClick.RemoveListener(OnButtonSave);

			TableView.TouchCup -= OnTouchCup;
		}

		private void OnButtonSave() {
			// A save click still arrives here while save is unavailable; during a turn it plays an
			// alert instead of collecting.
			if (View.ButtonSave.interactable) {
				dispatcher.Dispatch(typeof(CollectDiceCommand));
			} else if (StateMachine.IsInState(GameplayState.Turn)) {
				View.PlayAlert();
			}
		}

		private void OnButtonRoll() {
			dispatcher.Dispatch(typeof(RollDiceCommand));
		}

		private void OnTouchCup() {
			// Touching the cup acts as a roll only when the roll button is enabled.
			if (View.ButtonRoll.interactable) {
				OnButtonRoll();
			}
		}

		protected virtual void OnDeckChanged() {
			var isComboAvailable = GameplayModel.IsDeckValid();
			// Rolling is allowed with a valid selection, or when no round dice remain.
			View.ButtonRoll.interactable = isComboAvailable || !GameplayModel.RoundDice.Any();

			var playerScore = GameplayModel.GetPlayerModel(UserModel.User).RoundScore;
			var deckScore = GameplayModel.ScoringCombinations != null ? GameplayModel.ScoringCombinations.Sum(c => c.Score) : 0;

			// Save needs a valid selection and a total of at least 300: a round score of 200 plus
			// 100 from the selection enables it, but 200 plus 50 does not.
			View.ButtonSave.interactable = isComboAvailable && playerScore + deckScore >= 300;
		}
	}
}
