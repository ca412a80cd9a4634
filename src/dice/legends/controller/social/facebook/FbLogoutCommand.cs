/*
 * Asks the user to confirm disconnecting Facebook. On confirmation it logs the local Facebook user
 * out, clears the saved Facebook login data and sends a logout request to the profile service. The
 * command stays retained from the dialog onward and has two exits. Cancelling fails and releases
 * it. Confirming releases it only when the server's logout response arrives, after the handler has
 * been removed.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.service.network.api;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.view.common.components.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using com.telrania.zonk.king.view.common.components;
using com.telrania.dice.legends.view.overlay.popup;
using dl_data_key = com.telrania.dice.legends.service.persistentstorageproxy.impl.DataKey;
using dl_widget = com.telrania.dice.legends.view.common.widgets.Widget;


namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbLogoutCommand : Command
    {
        [Inject] public UnityEngine.SocialPlatforms.ISocialPlatform SocialPlatform { get; set; }

        [Inject] public IGameServer GameServer { get; set; }

        [Inject] public IPersistentStorage<dl_data_key> PersistentStorage { get; set; }

        [Inject] public Signal<PopupData> ShowPopupSignal { get; set; }

        [Inject] public IAssetRegistry PopupAssetRegistry { get; set; }

        public override void Execute()
        {
            Retain();

            // The dialog's two callbacks drive the rest of the command, so nothing else happens
            // until the user answers.
            ShowPopupSignal.Dispatch(new PopupData(
                dl_widget.Dialog,
                PopupAssetRegistry,
                new Dialog.Settings(
                    dl_widget.Dialog,
                    "Sure You want to disconnect?",
                    "You'll miss out on bonuses, free gifts\nand fun with your friends!",
                    OnConfirm,
                    OnCancel,
                    false),
                    PopupContainer.ScreenLockType.Tint));
        }

        private void OnConfirm()
        {
            // The cast assumes the platform's local user implements IFacebookLocalUser, and throws
            // otherwise.
            var userProfile = (IFacebookLocalUser)SocialPlatform.localUser;
            userProfile.Logout();
            // Local login data is removed before the server request is sent, so it is gone
            // whatever the response.
            PersistentStorage.RemoveData<object>(dl_data_key.FacebookLoginData);

            // Registering the handler before sending means the response cannot arrive unobserved.
            GameServer.AddResponseHandler<LogoutSocialNetworkAccountResponse>(ServiceType.PROFILE, OnResponse);
            GameServer.SendRequest(ServiceType.PROFILE, new LogoutSocialNetworkAccountRequest(userProfile.id, SocialNetworkType.FACEBOOK));
        }

        private void OnCancel()
        {
            // Fail marks the command failed, so a sequence containing it stops after a cancel.
            Fail();
            Release ();
        }

        private void OnResponse(LogoutSocialNetworkAccountResponse response)
        {
            // Removing the handler first makes it run once per logout request.
            GameServer.RemoveResponseHandler<LogoutSocialNetworkAccountResponse>(ServiceType.PROFILE, OnResponse);
            Release ();
        }
    }
}
