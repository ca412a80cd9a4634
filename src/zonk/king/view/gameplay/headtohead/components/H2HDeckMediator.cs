/*
 * In head-to-head play, clicks on selected dice deselect them only during the player's Turn. While
 * observing, an extra subscription also removes dice from the view when the model deselects them.
 */
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.view.gameplay.components;

namespace com.telrania.zonk.king.view.gameplay.headtohead.components {
	public class H2HDeckMediator : DeckMediator {
		[Inject]
		public IGameplayStateMachine GameplayStateMachine { get; set; }

		public override void OnRegister() {
			base.OnRegister();

			GameplayStateMachine.Configure(GameplayState.Turn)
				.OnEntry(() => View.DiceClick += OnDiceClick)
				.OnExit(() => View.DiceClick -= OnDiceClick);

			GameplayStateMachine.Configure(GameplayState.Observe)
				.OnEntry(() => GameplayModel.DieDeselected += OnDieDeselected)
				.OnExit(() => GameplayModel.DieDeselected -= OnDieDeselected);
		}
	}
}
