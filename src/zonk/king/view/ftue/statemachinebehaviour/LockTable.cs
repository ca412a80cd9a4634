/*
 * Blocks table input for the span of one state: entry finds the first TableViewPort and turns its
 * input off, and the saved reference lets exit turn input on for that same view port.
 */
namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    using com.telrania.zonk.king.view.gameplay.components;
    using UnityEngine;

    public class LockTable : StateMachineBehaviour
    {
        private TableViewPort _tableViewPort;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _tableViewPort = FindObjectOfType<TableViewPort>();
            _tableViewPort.ToggleInput(false);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _tableViewPort.ToggleInput(true);
        }
    }
}
