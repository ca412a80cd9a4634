/*
 * Guides the player to one game button in the lobby's game scroll. On entry, a coroutine on the
 * tutorial controller waits frame by frame for the button and its background child to exist. It
 * then swaps in a highlighted background, disables the scroll's mediator and lifts the button to
 * the top of the tutorial's hierarchy. Exit puts all three back. Any left mouse release during the
 * state passes the step.
 */
namespace com.telrania.dice.legends.view.ftue.statemachinebehaviour.lobby
{
    using System.Collections;
    using System.Linq;
    using com.telrania.dice.legends.model.dto;
    using com.telrania.dice.legends.view.lobby.gameselector;
    using com.telrania.zonk.king.view.ftue;
    using com.telrania.zonk.king.view.ftue.statemachinebehaviour;
    using UnityEngine;

    public class SelectGameGuide : UiComponentGuide
    {
        /// <summary>
        /// The button sought is the first one of this game type whose template level is 1 or lower.
        /// </summary>
        [SerializeField] private GameType _gameType;
        [SerializeField] private string _backgroundName = "Background";
        [SerializeField] private GameObject _highlightedBackground;

        private GameTemplateScroll _scroll;
        private GameTemplateButton _button;
        private GameObject _originalBackground;
        private GameObject _tutorialBackground;
        private Coroutine _highlight;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);

            _scroll = FindObjectOfType<GameTemplateScroll>();

            var controller = animator.GetComponent<TutorialController>();
            // A StateMachineBehaviour cannot run coroutines itself, so the controller on the
            // animator's object runs it; the handle is kept so exit can stop it.
            _highlight = controller.StartCoroutine(HighlightButton());
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);

            // A step passed before the button was highlighted stops the search; there is nothing to
            // put back.
            animator.GetComponent<TutorialController>().StopCoroutine(_highlight);
            if (_tutorialBackground == null)
            {
                return;
            }

            // The button goes back to its saved parent and sibling slot before the original
            // background is shown again and the copy is destroyed.
            UnbubbleGameObject(_button.gameObject);
            _originalBackground.SetActive(true);
            Destroy(_tutorialBackground);
            _scroll.GetComponent<strange.extensions.mediation.impl.Mediator>().enabled = true;
        }

        private IEnumerator HighlightButton()
        {
            // The buttons may not exist yet when the state starts, so each pass waits one frame
            // and searches again.
            while (!GetGameButton(_scroll, out _button))
            {
                yield return null;
            }

            while (!GetBackground(_button, out _originalBackground))
            {
                yield return null;
            }

            _scroll.GetComponent<strange.extensions.mediation.impl.Mediator>().enabled = false;

            _originalBackground.SetActive(false);
            _tutorialBackground = Instantiate(_highlightedBackground);
            _tutorialBackground.transform.SetParent(_originalBackground.transform.parent, false);
            // The copy takes the original's parent and sibling index, so it sits where the hidden
            // original was, in both layout and draw order.
            _tutorialBackground.transform.SetSiblingIndex(_originalBackground.transform.GetSiblingIndex());

            BubbleGameObject(_button.gameObject);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex,
            UnityEngine.Experimental.Director.AnimatorControllerPlayable controller)
        {
            // A left-button release anywhere passes the step, not only one on the button.
            if (Input.GetMouseButtonUp(0))
            {
                PassCurrentStep();
            }
        }

        private bool GetGameButton(Component container, out GameTemplateButton button)
        {
            var buttons = container.GetComponentsInChildren<GameTemplateButton>();
            button = buttons.FirstOrDefault(b => b.GameTemplate.GameType == _gameType &&
                                                 b.GameTemplate.GameLevel <= 1);
            return button != null;
        }

        private bool GetBackground(Component button, out GameObject background)
        {
            // The search includes the button's own transform and takes the first object whose name
            // exactly equals the configured name, which defaults to Background.
            background = button.GetComponentsInChildren<Transform>().Select(t => t.gameObject)
                               .FirstOrDefault(g => g.name.Equals(_backgroundName));
            return background != null;
        }
    }
}
