/*
 * Triggers fired on IGameplayStateMachine to move between GameplayState values, including
 * restoring and reverting a transition.
 */
namespace com.telrania.zonk.king.model.game.api {
    public enum GameplayTrigger {
        SwitchPlayer,
        RollDice,
        GameReady,
        CollectDice,
        Farkle,
        OutOfTurns,
        FinishGame,
        ExitTime,
        Synchronize,
        Restore,
        RevertTransition
    }
}
