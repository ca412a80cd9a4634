/*
 * Turns the lobby button off while the gameplay state machine is in Entrance and back on when that
 * state is left. A lobby click dispatches ExitToLobbyCommand through the mediator's dispatcher.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.zonk.king.model.game.api;
using strange.extensions.mediation.impl;

namespace com.telrania.zonk.king.view.common.components
{
    public class IngameNavigationBarMediator : EventMediator
    {
        [Inject]
        public NavigationBarView View { get; set; }

        [Inject]
        public IGameplayStateMachine GameplayStateMachine { get; set; }

        public override void OnRegister()
        {
            View.LobbyClick += OnLobbyClick;
            GameplayStateMachine.Configure(GameplayState.Entrance)
                .OnEntry(() => View.SetLobbyButtonEnabled(false))
                .OnExit(() => View.SetLobbyButtonEnabled(true));
        }

        private void OnLobbyClick()
        {
            dispatcher.Dispatch(typeof(ExitToLobbyCommand));
        }
    }
}
