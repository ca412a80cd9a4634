/*
 * Base for tutorial steps that point at a UI element. Entry stores the animator and can lock the
 * screen through the tutorial controller, and exit unlocks it. Subclasses use the helpers to lift
 * an element out of its place and to fire the pass trigger.
 */
namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    using com.telrania.zonk.king.view.ftue;
    using UnityEngine;

    public class UiComponentGuide : StateMachineBehaviour
    {
        protected ITutorialController TutorialController;
        [SerializeField] private bool _lockScreen = true;
        [SerializeField] private string _passTrigger = "PassStep";

        /// <summary>
        /// Only one lifted element is tracked; Unbubble restores whichever element was lifted last,
        /// whatever object it is given.
        /// </summary>
        private Transform _transform;

        private Transform _parent;
        private Animator _animator;

        private int _sibling;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _animator = animator;

            TutorialController = animator.GetComponent<ITutorialController>();
            if (_lockScreen)
            {
                TutorialController.LockScreen();
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (_lockScreen)
            {
                TutorialController.UnlockScreen();
            }
        }

        protected void BubbleGameObject(GameObject gameObject)
        {
            _transform = gameObject.transform;
            _parent = _transform.parent;
            _sibling = _transform.GetSiblingIndex();
            // World position is kept, so the element does not move on screen, and as the last
            // child of the animator's object it draws above the rest.
            _transform.SetParent(_animator.transform, true);
            _transform.SetAsLastSibling();
        }

        protected void UnbubbleGameObject(GameObject gameObject)
        {
            _transform.SetParent(_parent, true);
            _transform.SetSiblingIndex(_sibling);
        }

        /// <summary>
        /// OnStateEnter must run first, because it stores the animator used here.
        /// </summary>
        protected void PassCurrentStep()
        {
            _animator.SetTrigger(_passTrigger);
        }
    }
}
