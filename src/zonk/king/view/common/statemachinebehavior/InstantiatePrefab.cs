/*
 * On entering its animator state, clones each serialized prefab and parents the copies under the
 * animator's object; leaving the state does nothing.
 */
using System.Linq;
using UnityEngine;

namespace com.telrania.zonk.king.view.common.statemachinebehavior
{
    public class InstantiatePrefab : StateMachineBehaviour
    {
        [SerializeField]
        private Object[] _prefab;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Select is lazy, so each copy is created only as the loop below reaches it, and each
            // cast expects a GameObject.
            var prefabs = _prefab.Select(p => (GameObject) Instantiate(p));
            foreach (var p in prefabs)
            {
                // Passing false keeps the copy's local position, rotation and scale, placing it
                // relative to the animator's object.
                p.transform.SetParent(animator.transform, false);
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
