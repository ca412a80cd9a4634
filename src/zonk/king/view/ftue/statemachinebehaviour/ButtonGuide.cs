/*
 * Guides a tap on one button found by GameObject name: on entry it adds a click listener that
 * passes the step and lifts the button to the top of the tutorial's hierarchy; on exit it removes
 * that listener and returns the button to its old place.
 */
namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ButtonGuide : UiComponentGuide
    {
        [SerializeField] private string _buttonName;

        private Button _button;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);

            _button = GameObject.Find(_buttonName).GetComponent<Button>();
            _button.onClick.AddListener(OnClick);

            BubbleGameObject(_button.gameObject);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            _button.onClick.RemoveListener(OnClick);
            UnbubbleGameObject(_button.gameObject);
        }

        private void OnClick()
        {
            PassCurrentStep();
        }
    }
}
