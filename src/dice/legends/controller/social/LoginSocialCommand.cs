/*
 * Authenticates the local user on the injected social platform and keeps the command alive until
 * that finishes or the notifier reports failure or cancellation. Failure and cancellation mark the
 * command failed and dispatch a login event. The overridden Release detaches both notifier
 * handlers before the base release, so no exit path leaves a subscription behind.
 */
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.zonk.king.service.userservice.api;
using strange.extensions.command.impl;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.controller.social
{
    public class LoginSocialCommand : EventCommand
    {
        [Inject] public ISocialPlatform SocialPlatform { get; set; }

        [Inject] public ISocialPlatformNotifier LoginNotifier { get; set; }

        public override void Execute()
        {
            // Retain stops the command from being released when Execute returns, because
            // authentication finishes later.
            Retain();

            LoginNotifier.LoginFailed += OnLoginFail;
            LoginNotifier.LoginCanceled += OnLoginCancel;

            // The callback releases whatever its success flag says; only the notifier events mark
            // failure.
            SocialPlatform.Authenticate(SocialPlatform.localUser, auth => Release());
        }

        private void OnLoginCancel()
        {
            Fail();
            Release();

            dispatcher.Dispatch(LoginEvent.LoginCancel);
        }

        private void OnLoginFail()
        {
            Fail();
            Release();

            dispatcher.Dispatch(LoginEvent.LoginFail);
        }

        public override void Release()
        {
            LoginNotifier.LoginFailed -= OnLoginFail;
            LoginNotifier.LoginCanceled -= OnLoginCancel;
            
            base.Release();
        }
    }
}
