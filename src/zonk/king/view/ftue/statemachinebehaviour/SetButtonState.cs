/*
 * On entering its state, finds a GameObject by name and sets whether its Selectable can be used,
 * so toggles, sliders and other Selectables work as well as buttons.
 */
namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    using UnityEngine;
    using UnityEngine.UI;

    public class SetButtonState : StateMachineBehaviour
    {
        [SerializeField] private string _gameObjectName;
        [SerializeField] private bool _interactable;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var button = GameObject.Find(_gameObjectName).GetComponent<Selectable>();
            button.interactable = _interactable;
        }
    }
}
