/*
 * Defines the jackpot transition table, starting in Entrance. GameReady leads to Turn and
 * FinishGame to Finish. Farkle exits, once its time is up, to a state chosen from the player's
 * status, and Turn moves to Synchronization. Synchronization picks its next state from the
 * collect-dice and roll-dice triggers, or returns to the previous state.
 */
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.game.jackpot;
using strange.extensions.context.api;
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.zonk.king.model.game.jackpot
{
	public class JackpotStateMachine : GameplayStateMachine
	{
	    public JackpotStateMachine() : base(GameplayState.Entrance)
	    {
	    }

        [Inject] public JackpotFarkleExitTimeTrigger FarkleExitTrigger { get; set; }
        [Inject] public JackpotCollectDiceTrigger CollectDiceTrigger { get; set; }
		[Inject] public RollDiceTrigger RollDiceTrigger { get; set; }

		/// <summary>
		/// Runs after injection because the rules capture the injected triggers' methods; a null
		/// trigger would fail here.
		/// </summary>
		[PostConstruct]
		public void Configure()
		{
            Configure(GameplayState.Entrance)
                .Permit(GameplayTrigger.GameReady, GameplayState.Turn)
                .Permit(GameplayTrigger.FinishGame, GameplayState.Finish);
            // The lambda reads StateTime each time ExitTime fires, so the transition is allowed
            // only once Farkle has lasted the configured exit time.
            Configure(GameplayState.Farkle)
				.PermitDynamicIf(GameplayTrigger.ExitTime, FarkleExitTrigger.GetDestinationState, () => FarkleExitTrigger.Guard(StateTime));
			Configure(GameplayState.Turn)
                .Permit(GameplayTrigger.Synchronize, GameplayState.Synchronization);
            // Each destination is computed when the trigger fires, not fixed in the table.
            Configure(GameplayState.Synchronization)
                .PermitDynamic(GameplayTrigger.CollectDice, CollectDiceTrigger.GetDestinationState)
			 	.PermitDynamic(GameplayTrigger.RollDice, RollDiceTrigger.GetDestinationState)
                .PermitDynamic(GameplayTrigger.RevertTransition, GetPreviousState);
		}
	}
}
