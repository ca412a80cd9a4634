/*
 * Loads the saved tutorial state and holds the command open until the tutorial service calls back.
 */
using com.telrania.zonk.king.service.ftue;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.ftue {
    public class LoadTutorialStateCommand : Command {
        [Inject]
        public ITutorialService TutorialService { get; set; }

        public override void Execute() {
            Retain();
            // Passing Release as the callback ends the command when loading finishes.
            TutorialService.LoadTutorialState( Release );
        }
    }
}
