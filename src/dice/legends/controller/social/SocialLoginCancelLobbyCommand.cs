/*
 * Fires the Cancel trigger on the injected Facebook connect state machine when run, and does
 * nothing else.
 */
using com.telrania.dice.legends.service.userservice.platform.facebook;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social
{
    public class SocialLoginCancelLobbyCommand : EventCommand
    {
        [Inject] public FacebookConnectFsm ConnectFsm { get; set; }
        
        public override void Execute()
        {
            ConnectFsm.Fire(FacebookConnectFsm.FbTrigger.Cancel);
        }
    }
}
