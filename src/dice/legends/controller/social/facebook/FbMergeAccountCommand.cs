/*
 * Links the current guest account to the signed-in Facebook user. It sends the stored guest auth
 * token, the Facebook profile fields and the current access token to the profile service in one
 * login request. The command stays retained until the response arrives. On error it fires the
 * connect machine's Error trigger and fails. On success it clears local profile data and fires
 * GotBonus or Complete, depending on the server's bonus flag.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using UnityEngine;
using dl_data_key = com.telrania.dice.legends.service.persistentstorageproxy.impl.DataKey;

using strange.extensions.command.impl;
using com.telrania.dice.legends.service.userservice.platform.facebook;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbMergeAccountCommand : Command
    {
        [Inject] public IGameServer GameServer { get; set; }

        [Inject] public IUserModel UserModel { get; set; }

        [Inject] public UnityEngine.SocialPlatforms.ISocialPlatform SocialPlatform { get; set; }

        [Inject] public IPersistentStorage<dl_data_key> PersistentStorage { get; set; }

        [Inject] public FacebookConnectFsm ConnectFsm { get; set; }

        public override void Execute()
        {
            Retain();
            // The cast assumes the platform's local user is a Facebook user, and throws otherwise.
            var userProfile = (IFacebookLocalUser)SocialPlatform.localUser;
            // The guest token loaded from storage travels as the first request field, next to the
            // Facebook identity.
            var guestAuthToken = PersistentStorage.LoadData<string>(dl_data_key.GuestAuthToken);

            // Registered before sending so the response is not missed; OnResponse removes it
            // before anything else.
            GameServer.AddResponseHandler<LoginSocialNetworkAccountResponse>(ServiceType.PROFILE, OnResponse);
            GameServer.SendRequest(ServiceType.PROFILE,
		        new LoginSocialNetworkAccountRequest(
		            guestAuthToken,
		            userProfile.id,
		            userProfile.FirstName,
		            userProfile.LastName,
		            userProfile.Birthday,
		            Facebook.Unity.AccessToken.CurrentAccessToken.TokenString,
                    SocialNetworkType.FACEBOOK
		        ));
        }

        void OnResponse(LoginSocialNetworkAccountResponse response)
        {
            GameServer.RemoveResponseHandler<LoginSocialNetworkAccountResponse>(ServiceType.PROFILE, OnResponse);

            // Any non-zero error code counts as failure; only zero is success.
            if (response.Result.ErrorCode != 0)
            {
                Debug.LogError (string.Format("LoginSocialNetworkAccountResponse, errorCode: {0}, message: {1}", response.Result.ErrorCode, response.Result.ErrorMessage));
                // On error the flow shows its error popup and the sequence stops, the guest's
                // session and profile kept.
                ConnectFsm.Fire(FacebookConnectFsm.FbTrigger.Error);
                Fail();
                Release();
                return;
            }
            // Profile data is cleared only once the merge succeeded.
            UserModel.ClearProfileData();
            // ProvideBonus chooses the success trigger: true fires GotBonus, false fires Complete.
            ConnectFsm.Fire(response.ProvideBonus ? FacebookConnectFsm.FbTrigger.GotBonus : FacebookConnectFsm.FbTrigger.Complete);
            Release ();
        }
	}
}
