/*
 * Entering the state destroys the whole GameObject the animator is on, along with every component
 * it holds.
 */
using UnityEngine;

namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    public class Destroy : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Destroy(animator.gameObject);
        }
    }
}
