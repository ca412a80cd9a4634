/*
 * Returns to the lobby by firing the application state machine's scene-transition trigger with the
 * lobby scene as its argument.
 */
using com.telrania.dice.legends.model.application;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.gameplay {
    public class ExitToLobbyCommand : Command {
        [Inject]
        public ApplicationStateMachine ApplicationStateMachine { get; set; }

        public override void Execute() {
            ApplicationStateMachine.Fire(ApplicationStateMachine.SceneTransitionTrigger, Scene.Lobby);
        }
    }
}
