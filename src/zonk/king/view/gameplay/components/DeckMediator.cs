/*
 * Keeps the deck view in step with the gameplay model. Model events add, remove and reposition
 * selected dice, move the view to the current roll's row, and show or clear scoring hints.
 * Subscriptions are made in OnRegister and undone in OnRemove, and derived mediators decide when
 * view clicks reach OnDiceClick.
 */
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.zonk.king.model.game.api;
using strange.extensions.dispatcher.api;
using strange.extensions.mediation.impl;

namespace com.telrania.zonk.king.view.gameplay.components {
	public class DeckMediator : EventMediator {
		[Inject]
		public IScoringProcessor ScoringProcessor { get; set; }

		[Inject]
		public IGameplayModel GameplayModel { get; set; }

		[Inject]
		public DeckView View { get; set; }

		public override void OnRegister() {
			GameplayModel.Cleared += OnClearTable;
			GameplayModel.SelectedDiceChanged += View.SetSelectedDice;
			GameplayModel.DieSelected += OnDieSelected;
			GameplayModel.DieDeselected += OnDieDeselected;
			GameplayModel.ScoringCombinationsChanged += UpdateScoringCombinations;
			GameplayModel.RollNumberChange += OnRollNumberChange;
		}

		public override void OnRemove() {
			GameplayModel.Cleared -= OnClearTable;
			GameplayModel.SelectedDiceChanged -= View.SetSelectedDice;
			GameplayModel.DieSelected -= OnDieSelected;
			GameplayModel.DieDeselected -= OnDieDeselected;
			GameplayModel.ScoringCombinationsChanged -= UpdateScoringCombinations;
			GameplayModel.RollNumberChange -= OnRollNumberChange;
		}

		private void OnRollNumberChange() {
			View.SetRollNumber(GameplayModel.RollNumber);
			View.ClearHints();
		}

		private void OnClearTable() {
			View.Clear();
		}

		protected void OnDiceClick(SelectedDiceView dice) {
			// Only the model is updated here; the view changes when the model raises DieDeselected
			// and OnDieDeselected runs.
			GameplayModel.DeselectDie(dice.Face);
		}

		private void OnDieSelected(int face) {
			View.CreateDice(View.CurrentRow, face);
		}

		protected void OnDieDeselected(int face) {
			View.RemoveDie(face);
			// Removing a die leaves a gap, so the remaining dice in the row are moved back into
			// consecutive cells.
			View.ShiftDice(View.CurrentRow);
		}

		private void UpdateScoringCombinations()
		{
			if (GameplayModel.ScoringCombinations != null) {
				View.ShowScoringCombinations(GameplayModel.ScoringCombinations);
			} else {
				// With no scoring combinations, every die in the current row gets a question-mark
				// hint and the row's score label is blanked.
				View.ClearHints();
				View.TintDice();
				View.SetZeroPoints();
			}
		}
	}
}
