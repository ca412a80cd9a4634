using com.telrania.dice.legends.controller.gameplay;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace com.telrania.zonk.king.view.common.components
{
    /// <summary>
    /// The lobby button goes back to the lobby through whichever context binds ExitToLobbyCommand.
    /// </summary>
    public class NavigationBarMediator : Mediator
    {
        [Inject]
        public NavigationBarView View { get; set; }

        /// <summary>
        /// The cross-context dispatcher reaches the context that binds the command. The event key
        /// is the command's type, so the binding must use the same key.
        /// </summary>
        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        public override void OnRegister()
        {
            View.LobbyClick += OnLobbyClick;
        }

        public override void OnRemove()
        {
            // Unsubscribing stops a removed mediator from dispatching on later clicks.
            View.LobbyClick -= OnLobbyClick;
        }

        private void OnLobbyClick()
        {
            Dispatcher.Dispatch(typeof(ExitToLobbyCommand));
        }
    }
}
