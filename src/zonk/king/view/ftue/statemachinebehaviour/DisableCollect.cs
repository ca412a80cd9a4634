/*
 * Turns off collecting on the animator's GameplayTutorial while the state is active: entry toggles
 * it off and exit toggles it on, whatever it was before.
 */
using UnityEngine;

namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    public class DisableCollect : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<GameplayTutorial>().ToggleCanCollect(false);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<GameplayTutorial>().ToggleCanCollect(true);
        }
    }
}
