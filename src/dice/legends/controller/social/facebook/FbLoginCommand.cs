/*
 * Forwards the trigger carried as event data to the Facebook connect state machine; the payload
 * must be a boxed FbTrigger or the unboxing cast throws.
 */
using com.telrania.dice.legends.service.userservice.platform.facebook;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbLoginCommand : EventCommand
    {
        [Inject] public FacebookConnectFsm Fsm { get; set; }

        public override void Execute()
        {
            var trigger = (FacebookConnectFsm.FbTrigger)evt.data;
            Fsm.Fire(trigger);
        }
    }
}
