/*
 * On entering its state, asks the ITutorialController on the animator's object to save a
 * checkpoint keyed by the state's short name hash.
 */
using com.telrania.dice.legends.view.ftue;
using UnityEngine;

namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    public class Checkpoint : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var controller = animator.GetComponent<ITutorialController>();
            controller.SaveCheckpoint(stateInfo.shortNameHash);
        }
    }
}
