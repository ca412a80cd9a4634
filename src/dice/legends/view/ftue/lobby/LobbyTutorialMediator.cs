/*
 * Once the tutorial view is registered, runs the base mediator registration and then dispatches
 * the scroll-lobby signal with the value 0.
 */
namespace com.telrania.dice.legends.view.ftue.lobby
{
    using com.telrania.dice.legends.view.lobby;
    using strange.extensions.signal.impl;

    public class LobbyTutorialMediator : TutorialControllerMediator
    {
        [Inject(SignalType.ScrollLobby)]
        public Signal<int> ScrollLobbySignal { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            ScrollLobbySignal.Dispatch(0);
        }
    }
}
