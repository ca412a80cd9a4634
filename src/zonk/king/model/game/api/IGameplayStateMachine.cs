/*
 * A state machine over GameplayState and GameplayTrigger built on the Stateless library. Configure
 * exposes Stateless's StateConfiguration for a state, Fire applies a trigger, IsInState checks the
 * current state, and Update takes elapsed time.
 */
namespace com.telrania.zonk.king.model.game.api {
    public interface IGameplayStateMachine {
        void Update(float deltaTime);
        void Fire(GameplayTrigger trigger);
        bool IsInState(GameplayState state);
        Stateless.StateMachine<GameplayState, GameplayTrigger>.StateConfiguration Configure(GameplayState state);
    }
}
