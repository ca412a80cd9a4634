namespace com.telrania.zonk.king.view.ftue.statemachinebehaviour
{
    using UnityEngine;

    /// <summary>
    /// Highlights a named object for a set time, then goes on to the next step.
    /// </summary>
    public class StaticElementGuide : UiComponentGuide
    {
        [SerializeField] private string _gameObjectName;
        [SerializeField] private float _exitTime;

        private GameObject _gameObject;
        private float _timeLeft;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);

            _gameObject = GameObject.Find(_gameObjectName);
            _timeLeft = _exitTime;

            BubbleGameObject(_gameObject);
        }

        /// <summary>
        /// Once the timer runs out, this passes the step once, though the state goes on updating
        /// until the animator has left it.
        /// </summary>
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            _timeLeft -= Time.deltaTime;
            if (_timeLeft > 0F) return;

            UnbubbleGameObject(_gameObject);
            PassCurrentStep();
            _timeLeft = float.PositiveInfinity;
        }
    }
}
