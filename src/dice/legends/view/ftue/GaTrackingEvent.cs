/*
 * Animator state behaviour that sends a Google Analytics event in the FTUE category each time its
 * state is entered, named with the Tutor_ prefix, so an event name of Roll is sent as Tutor_Roll.
 */
using GoogleAnalytics;
using UnityEngine;

namespace com.telrania.dice.legends.view.ftue
{
    public class GaTrackingEvent : StateMachineBehaviour
    {
        private const string EventPrefix = "Tutor_";

        [SerializeField]
        private string _eventName;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Client.SendEventHit("FTUE", EventPrefix + _eventName, string.Empty);
        }
    }
}
