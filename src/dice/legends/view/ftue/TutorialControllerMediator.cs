/*
 * Connects a tutorial controller view to the tutorial service. Checkpoints the view reports are
 * stored as animator state hashes under the view's name. Completion sends a Tutor_Pass_ analytics
 * event and then marks the tutorial as passed. Handlers are subscribed in OnRegister and removed
 * in OnRemove.
 */
using com.telrania.zonk.king.service.ftue;
using GoogleAnalytics;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.ftue
{
    public class TutorialControllerMediator : EventMediator
    {
        [Inject]
        public global::com.telrania.zonk.king.view.ftue.TutorialController View { get; set; }

        [Inject]
        public ITutorialService TutorialService { get; set; }

        public override void OnRegister()
        {
            View.Completed += OnCompleted;
            View.CheckpointReached += OnCheckpointReached;
        }

        private void OnCheckpointReached(int stateNameHash)
        {
            TutorialService.SetTutorialState(View.Name, stateNameHash);
        }

        public override void OnRemove()
        {
            View.Completed -= OnCompleted;
            View.CheckpointReached -= OnCheckpointReached;
        }

        private void OnCompleted()
        {
            Client.SendEventHit("FTUE", "Tutor_Pass_" + View.Name, string.Empty);
            TutorialService.PassTutorial(View.Name);
        }
    }
}
