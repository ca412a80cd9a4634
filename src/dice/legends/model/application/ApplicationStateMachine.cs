/*
 * Tracks the application's coarse state in a Stateless machine that starts in Preloader, and turns
 * scene changes into signals. A SceneTransition carrying a Scene dispatches LoadScene with that
 * scene, while Return dispatches UnloadScene. Configure runs as a post-construct step because the
 * entry actions bind the injected signals.
 */
using strange.extensions.signal.impl;
using Stateless;

namespace com.telrania.dice.legends.model.application
{
    public class ApplicationStateMachine : StateMachine<ApplicationStateMachine.State, ApplicationStateMachine.Trigger>
    {
        /// <summary>
        /// The parameterised form of SceneTransition; firing it from Idle with, say, Scene.Login
        /// enters Loading and passes Login to LoadScene.
        /// </summary>
        public readonly TriggerWithParameters<Scene> SceneTransitionTrigger = new TriggerWithParameters<Scene>(Trigger.SceneTransition);

        [Inject(ApplicationContext.SignalType.LoadScene)]
        public Signal<Scene> LoadScene { get; set; }

        [Inject(ApplicationContext.SignalType.UnloadScene)]
        public Signal UnloadScene { get; set; }

        public ApplicationStateMachine() : base(State.Preloader)
        {
        }

        [PostConstruct]
        public void Configure()
        {
            Configure(State.Preloader)
                .Permit(Trigger.Complete, State.Idle);

            Configure(State.Idle)
                .Permit(Trigger.Pause, State.Paused)
                .Permit(Trigger.SceneTransition, State.Loading)
                .Permit(Trigger.Return, State.Loading);

            // Pause works as a toggle: fired from Idle it enters Paused, and fired from Paused it
            // returns to Idle.
            Configure(State.Paused)
                .Permit(Trigger.Pause, State.Idle);

            // Loading is left only through Complete; Stateless throws on any other trigger that is
            // not permitted here.
            Configure(State.Loading)
                .OnEntryFrom(SceneTransitionTrigger, LoadScene.Dispatch)
                .OnEntryFrom(Trigger.Return, UnloadScene.Dispatch)
                .Permit(Trigger.Complete, State.Idle);
        }
        

        public enum State
        {
            Preloader,
            Loading,
            Idle,
            Paused
        }

        public enum Trigger
        {
            Pause,
            SceneTransition,
            Complete,
            Return
        } 
    }
}
