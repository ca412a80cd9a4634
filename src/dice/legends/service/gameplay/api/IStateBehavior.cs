/*
 * Hooks that a state runs when it is entered and when it is left.
 */
namespace com.telrania.dice.legends.service.gameplay.api {
    public interface IStateBehavior {
        void OnEnter();
        void OnExit();
    }
}
