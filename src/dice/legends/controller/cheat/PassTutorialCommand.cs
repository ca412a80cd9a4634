/*
 * Finishes the running tutorial at once by calling Complete on the TutorialController found in the
 * scene.
 */
using com.telrania.zonk.king.service.ftue;
using com.telrania.zonk.king.view.ftue;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.cheat {
    public class PassTutorialCommand : EventCommand {
        [Inject]
        public ITutorialService TutorialService { get; set; }

        public override void Execute() {
            // FindObjectOfType returns null when no active TutorialController exists, so one must
            // be in the loaded scene.
            var controller = Object.FindObjectOfType<TutorialController>();
            controller.Complete();
        }
    }
}
