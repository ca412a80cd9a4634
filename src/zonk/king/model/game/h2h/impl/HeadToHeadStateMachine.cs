/*
 * Defines the head-to-head flow as a hierarchical state machine starting in Matchmaking. Entrance
 * nests under Matchmaking, and Turn, Observe and Farkle nest under Gameplay, so each inherits its
 * parent's Restore, FinishGame and other transitions. Dynamic targets come from the injected
 * trigger objects, which read the gameplay model or room variables when the trigger fires. A
 * trigger a state doesn't accept is logged and turned into Restore, which recomputes the state
 * from server data.
 */
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.game.h2h;
using com.telrania.dice.legends.Assets.Scripts.model.game.h2h;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.zonk.king.model.game.h2h.impl
{
	public class HeadToHeadStateMachine : GameplayStateMachine
	{
		public HeadToHeadStateMachine () : base (GameplayState.Matchmaking)
		{
		}

		[Inject]
		public RollDiceTrigger RollDiceTrigger { get; set; }

		[Inject]
		public HeadToHeadStartGameTrigger StartGameTrigger { get; set; }

		[Inject]
		public HeadToHeadRestoreStateTrigger RestoreStateTrigger { get; set; }

		[Inject]
		public IGameplayModel GameplayModel { get; set; }

		[PostConstruct]
		public void Configure ()
		{
			Configure (GameplayState.Matchmaking)
				.PermitDynamic (GameplayTrigger.Restore, RestoreStateTrigger.GetDestinationState)
				.Permit (GameplayTrigger.FinishGame, GameplayState.Finish)
				.Permit (GameplayTrigger.GameReady, GameplayState.Entrance);

			Configure (GameplayState.Entrance)
				.SubstateOf (GameplayState.Matchmaking)
				.PermitDynamic (GameplayTrigger.SwitchPlayer, StartGameTrigger.GetDestinationState);

			Configure (GameplayState.Gameplay)
				.PermitDynamic (GameplayTrigger.Restore, RestoreStateTrigger.GetDestinationState)
				.Permit (GameplayTrigger.Synchronize, GameplayState.Synchronization)
				.Permit (GameplayTrigger.FinishGame, GameplayState.Finish);

			Configure (GameplayState.Synchronization)
				.Permit (GameplayTrigger.CollectDice, GameplayState.Observe)
				.Permit (GameplayTrigger.SwitchPlayer, GameplayState.Observe)
				.Permit (GameplayTrigger.FinishGame, GameplayState.Finish)
				.PermitDynamic (GameplayTrigger.RevertTransition, GetPreviousState)
				.PermitDynamic (GameplayTrigger.RollDice, RollDiceTrigger.GetDestinationState)
				.PermitDynamic (GameplayTrigger.Restore, RestoreStateTrigger.GetDestinationState);

			Configure (GameplayState.Observe)
				.SubstateOf (GameplayState.Gameplay)
				.Permit (GameplayTrigger.SwitchPlayer, GameplayState.Turn);

			Configure (GameplayState.Turn)
				.SubstateOf (GameplayState.Gameplay)
				.PermitIf (GameplayTrigger.ExitTime, GameplayState.Synchronization, () => StateTime >= GameplayModel.TurnTimeLimit / 1000)
				.Permit (GameplayTrigger.SwitchPlayer, GameplayState.Observe)
				.Permit (GameplayTrigger.Farkle, GameplayState.Farkle);

			Configure (GameplayState.Farkle)
				.SubstateOf (GameplayState.Gameplay)
				.Permit (GameplayTrigger.SwitchPlayer, GameplayState.Observe);

			// Finish swallows late FinishGame, Restore, CollectDice and RollDice; other triggers
			// reach ProcessUnhandledTrigger, whose Restore is then ignored here, so the game stays
			// finished.
			Configure (GameplayState.Finish)
				.Ignore (GameplayTrigger.FinishGame)
				.Ignore (GameplayTrigger.Restore)
				.Ignore (GameplayTrigger.CollectDice)
				.Ignore (GameplayTrigger.RollDice);

			OnUnhandledTrigger (ProcessUnhandledTrigger);
		}

		private void ProcessUnhandledTrigger (GameplayState state, GameplayTrigger trigger)
		{
			DlLogger.Log (DlLogger.LogLevel.Warning, DlLogger.LogCategory.Gameplay, string.Format ("Unhandled trigger {0} in state {1}.", trigger, state), null);
			// Each state configured above either permits Restore, inherits it from a parent, or
			// ignores it, so this fallback doesn't hit the unhandled path again.
			Fire (GameplayTrigger.Restore);
		}
	}
}
