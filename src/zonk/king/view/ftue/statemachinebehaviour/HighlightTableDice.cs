/*
 * On entering its state, hands this state's serialized array of dice to the GameplayTutorial on
 * the animator's object to highlight.
 */
using UnityEngine;

namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    public class HighlightTableDice : StateMachineBehaviour
    {
        [SerializeField] private int[] _dices;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<GameplayTutorial>().HighlightTableDice(_dices);
        }
    }
}
