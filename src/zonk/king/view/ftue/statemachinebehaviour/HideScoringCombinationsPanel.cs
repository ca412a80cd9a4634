/*
 * On entering its state, finds the first CombinationsPanel in the scene and switches its toggle
 * off; nothing turns it back on when the state ends.
 */
using com.telrania.zonk.king.view.gameplay.common.components;
using UnityEngine;

namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    public class HideScoringCombinationsPanel : StateMachineBehaviour
    {
        private CombinationsPanel _panel;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _panel = FindObjectOfType<CombinationsPanel>();
            _panel.Toggle.isOn = false;
        }
    }
}
