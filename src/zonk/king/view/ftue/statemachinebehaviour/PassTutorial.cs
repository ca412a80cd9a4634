/*
 * Entering this state marks the tutorial finished by calling Complete on the ITutorialController
 * next to the animator.
 */
using UnityEngine;

namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    public class PassTutorial : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var controller = animator.GetComponent<ITutorialController>();
            controller.Complete();
        }
    }
}
