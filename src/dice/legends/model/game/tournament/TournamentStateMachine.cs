using com.telrania.dice.legends.model.game.common;
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.dice.legends.model.game.tournament
{
    /// <summary>
    /// Starts in Matchmaking; no transitions out of Matchmaking or into Entrance are configured
    /// here.
    /// </summary>
    public class TournamentStateMachine : GameplayStateMachine
    {
        public TournamentStateMachine() : base(GameplayState.Matchmaking)
        {
            Configure(GameplayState.Entrance)
                .Permit(GameplayTrigger.GameReady, GameplayState.Turn);

            Configure(GameplayState.Turn)
                .PermitReentry(GameplayTrigger.CollectDice)
                .Permit(GameplayTrigger.Farkle, GameplayState.Farkle)
                .Permit(GameplayTrigger.OutOfTurns, GameplayState.Observe)
                .Permit(GameplayTrigger.FinishGame, GameplayState.Finish);

            // ExitTime leaves Farkle only after at least 2.5 seconds in the state; earlier
            // triggers are refused by the guard.
            Configure(GameplayState.Farkle)
                .PermitIf(GameplayTrigger.ExitTime, GameplayState.Turn, () => StateTime >= 2.5f)
                .Permit(GameplayTrigger.OutOfTurns, GameplayState.Observe)
                .Permit(GameplayTrigger.FinishGame, GameplayState.Finish);
            
            // Observe is where a player with no turns left watches others; Farkle and SwitchPlayer
            // re-enter it so its entry logic reruns per event.
            Configure(GameplayState.Observe)
                .PermitReentry(GameplayTrigger.Farkle)
                .PermitReentry(GameplayTrigger.SwitchPlayer)
                .Permit(GameplayTrigger.FinishGame, GameplayState.Finish);

            // Finish accepts only Farkle, as a reentry; every other trigger is refused here.
            Configure(GameplayState.Finish)
                .PermitReentry(GameplayTrigger.Farkle);
        }
    }
}
