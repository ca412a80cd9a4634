/*
 * Starts the Facebook connect service, then completes the MainLobby timer with true. Both steps
 * run synchronously, and the command finishes when Execute returns.
 */
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.service.userservice.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social.facebook
{
	public class FbStartConnectServiceCommand : Command
	{
        [Inject] public IFacebookConnectService ConnectService { get; set; }

        public override void Execute()
        {
            ConnectService.Start();
            TimeTracker.CompleteTimer(TimeTracker.Elements.MainLobby, true);
        }
	}
}
