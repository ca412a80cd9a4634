/*
 * Defines the tournament's gameplay transitions, starting in Entrance. Turn re-enters itself on
 * CollectDice and can leave for Synchronization, Farkle, Observe or Finish. Synchronization
 * decides where RollDice and RevertTransition lead only when they fire. Farkle returns to Turn
 * only after enough state time has passed. Finish accepts only a Farkle re-entry.
 */
using com.telrania.dice.legends.model.game.common;
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.dice.legends.model.game.tournament
{
    public class TournamentStateMachine : GameplayStateMachine
    {
        [Inject]
        public RollDiceTrigger RollDiceTrigger { get; set; }

        public TournamentStateMachine() : base(GameplayState.Entrance)
        {
            Configure(GameplayState.Entrance)
                .Permit(GameplayTrigger.GameReady, GameplayState.Turn);

            Configure(GameplayState.Turn)
                .PermitReentry(GameplayTrigger.CollectDice)
                .Permit(GameplayTrigger.Synchronize, GameplayState.Synchronization)
                .Permit(GameplayTrigger.Farkle, GameplayState.Farkle)
                .Permit(GameplayTrigger.OutOfTurns, GameplayState.Observe)
                .Permit(GameplayTrigger.FinishGame, GameplayState.Finish);

            Configure(GameplayState.Synchronization)
                .Permit(GameplayTrigger.CollectDice, GameplayState.Turn)
                .PermitDynamic(GameplayTrigger.RollDice, () => RollDiceTrigger.GetDestinationState())
                .PermitDynamic(GameplayTrigger.RevertTransition, GetPreviousState)
                .Permit(GameplayTrigger.OutOfTurns, GameplayState.Observe)
                .Permit(GameplayTrigger.FinishGame, GameplayState.Finish);

            Configure(GameplayState.Farkle)
                .PermitIf(GameplayTrigger.ExitTime, GameplayState.Turn, () => StateTime >= 2.5f)
                .Permit(GameplayTrigger.OutOfTurns, GameplayState.Observe)
                .Permit(GameplayTrigger.FinishGame, GameplayState.Finish);
            
            // Observe ends only on FinishGame; Farkle and SwitchPlayer re-enter it.
            Configure(GameplayState.Observe)
                .PermitReentry(GameplayTrigger.Farkle)
                .PermitReentry(GameplayTrigger.SwitchPlayer)
                .Permit(GameplayTrigger.FinishGame, GameplayState.Finish);

            Configure(GameplayState.Finish)
                .PermitReentry(GameplayTrigger.Farkle);
        }
    }
}
