using UnityEngine;

namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    /// <summary>
    /// Rolls the dice set in the inspector when the state is entered: the tutorial's rolls are
    /// scripted, not random.
    /// </summary>
    public class RollDice : StateMachineBehaviour
    {
        [SerializeField] private int[] _dice;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<GameplayTutorialMediator>().Roll(_dice);
        }
    }
}
