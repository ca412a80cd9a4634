/*
 * In tournament play, clicks on selected dice deselect them for as long as the mediator is
 * registered.
 */
using com.telrania.zonk.king.view.gameplay.components;

namespace com.telrania.zonk.king.view.gameplay.tournament.components {
	public class TournamentDeckMediator : DeckMediator {

		public override void OnRegister() {
			base.OnRegister();

			View.DiceClick += OnDiceClick;
		}

		public override void OnRemove() {
			base.OnRemove();

			View.DiceClick -= OnDiceClick;
		}
	}
}
