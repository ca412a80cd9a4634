/*
 * Chooses the start-up route after initial loading. With no default social platform it opens the
 * login scene and sends an install event. Otherwise it selects that platform and, once the proxy
 * reports the change, dispatches StartApplicationCommand to load the lobby. The command is
 * retained only in the second branch. It is released from the PlatformChanged handler, which
 * unsubscribes first so a later platform change does not dispatch again.
 */
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.impl;
using com.telrania.zonk.king.service.userservice.api;
using Sfs2X.Util;
using strange.extensions.command.impl;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.util;
using GoogleAnalytics;

namespace com.telrania.dice.legends.controller.application
{
    public class SelectDefaultSocialCommand : EventCommand
    {
        [Inject]
        public ApplicationStateMachine ApplicationStateMachine { get; set; }
        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }
        [Inject]
        public IPlatformFactory PlatformFactory { get; set; }
        [Inject]
        public ISocialPlatformProxy PlatformProxy { get; set; }
        [Inject]
        public IAssetProvider AssetProvider{ get; set; }

        public override void Execute()
        {
            CheckIsStoredUserProfilePresent();
        }

        private void CheckIsStoredUserProfilePresent()
        {
			TimeTracker.CompleteTimer(TimeTracker.Elements.Initial);

            var platform = PlatformFactory.GetDefaultPlatform();
            if (platform == PlatformType.None)
            {
                TimeTracker.StartTimer(TimeTracker.Elements.LoginScreen);
                // The callback only stops the login-screen timer; this branch never retains, so
                // the command does not wait for the load.
                AssetProvider.LoadSceneSilent(Scene.Login.ToString(), (() => TimeTracker.CompleteTimer(TimeTracker.Elements.LoginScreen)));
	            Client.SendEventHit("Install", "Installed");
            }
            else
            {
                Retain();
                // Subscribing before SelectPlatform means a change raised during that call still
                // reaches the handler.
                PlatformProxy.PlatformChanged += OnPlatformChanged;
                PlatformProxy.SelectPlatform(platform);
            }
        }

        private void OnPlatformChanged()
        {
            TimeTracker.StartTimer(TimeTracker.Elements.MainLobby);
            PlatformProxy.PlatformChanged -= OnPlatformChanged;
            dispatcher.Dispatch(typeof (StartApplicationCommand));
            Release();
        }
    }
}
