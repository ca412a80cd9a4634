/*
 * Switches the social proxy to Guest and returns at once if Guest is already active. Otherwise the
 * command stays retained until PlatformChanged fires, then unsubscribes and releases, so a
 * following command waits for the switch.
 */
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social
{
    public class SocialSelectGuestCommand : Command
    {
        [Inject] public ISocialPlatformProxy PlatformProxy { get; set; }

        public override void Execute()
        {
            if (PlatformProxy.ActivePlatformType == PlatformType.Guest)
                return;

            Retain();
            // Subscribing before SelectPlatform also catches a change event raised during the call
            // itself.
            PlatformProxy.PlatformChanged += OnPlatformChanged;
            PlatformProxy.SelectPlatform(PlatformType.Guest);
        }

        private void OnPlatformChanged()
        {
            PlatformProxy.PlatformChanged -= OnPlatformChanged;
            Release();
        }
    }
}
