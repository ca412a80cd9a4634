/*
 * Logs the player into the game server and then checks that their profile reached the user
 * variables. Execute skips the work if the player is already logged in; otherwise it retains and
 * subscribes to login success and failure. It logs in either as the Facebook local user, after
 * that user's friends load, or as the plain platform user. Both paths send a shared set of device
 * and client options plus their own. A successful login stores the user, requests profile data and
 * waits for it. Failure clears the platform choice and returns to the login scene.
 */
using System.Collections;
using com.telrania.zonk.king.model.local;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.controller.network
{
    public class LoginGameServerCommand : Command
    {
        [Inject] public IGameServer GameServer { private get; set; }

        [Inject] public IUserModel UserModel { get; set; }

        [Inject(PlayerType.Me)]
        public ISfsUserProxy<GameUserVariable> UserVariableProxy { private get; set; }

        [Inject] public ISocialPlatform SocialPlatform { private get; set; }

        [Inject] public ISocialPlatformProxy PlatformProxy { private get; set; }

        [Inject] public ApplicationStateMachine ApplicationStateMachine { private get; set; }
        
        public override void Execute()
        {
            // Returning before Retain means nothing has to be released for a player who is already
            // logged in.
            if (GameServer.IsLoggedIn) return;
            Retain();

            DlLogger.LogInfo(DlLogger.LogCategory.Login, "Login process start");
            GameServer.LoginSuccess += OnSuccess;
            GameServer.LoginFail += OnFail;

            // The cast gives null for any local user that is not a Facebook user, which sends it
            // down the plain platform path.
            var facebookUser = SocialPlatform.localUser as IFacebookLocalUser;

            if (facebookUser != null)
            {
                // Login waits for the friends load so that app_friends_count can count the
                // friends; the callback's own friends argument is not used.
                facebookUser.LoadFriends(friends => Login(facebookUser));
            }
            else
            {
                Login(SocialPlatform.localUser);
            }
        }

        private void Login(IFacebookLocalUser user)
        {
            var loginData = FillLoginData();
            loginData.Add(new OptionParameter("sn_type_id", 2));
            // A failed friends load leaves no friends to count.
            loginData.Add(new OptionParameter("app_friends_count", user.friends != null ? user.friends.Length : 0));
            loginData.Add(new OptionParameter("client_type_id", 144));
            loginData.Add(new OptionParameter("platform_id", 2));
            loginData.Add(new OptionParameter("is_mobile", 1));

            // The Facebook path passes the player's names, birthday, email, gender and the current
            // Facebook access token, so that token must exist when this runs.
            GameServer.Login(user.id, new LoginCommand(user.id, user.FirstName, user.LastName, user.Birthday, user.Email,
                Facebook.Unity.AccessToken.CurrentAccessToken.TokenString, user.Gender, SocialNetworkType.FACEBOOK, loginData));
        }

        private void Login(IUserProfile user)
        {
            var loginData = FillLoginData();
            loginData.Add(new OptionParameter("sn_type_id", 5));
            loginData.Add(new OptionParameter("app_friends_count", 0));
            loginData.Add(new OptionParameter("client_type_id", 145));
            loginData.Add(new OptionParameter("platform_id", 3));
            loginData.Add(new OptionParameter("is_mobile", 1));

            // The plain platform path has only the user id and name, so the other profile fields
            // are null and the gender is unknown.
            GameServer.Login(user.id, new LoginCommand(user.id, user.userName, null, null, null, null, GenderType.UNKNOWN, SocialNetworkType.NONE, loginData));
        }

        private ArrayList FillLoginData()
        {
            // These options are shared by both login paths; each path then appends its own
            // network, client and platform values.
            return new ArrayList
            {
                new OptionParameter("carrier", null),
                new OptionParameter("game_type_id", 11),
                new OptionParameter("client_version", RuntimeConfig.Version),
                new OptionParameter("client_version_build", RuntimeConfig.VersionLabel),
                new OptionParameter("device", SystemInfo.deviceModel),
                new OptionParameter("os", SystemInfo.operatingSystem),
                new OptionParameter("tz", (byte) System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).Hours),
                new OptionParameter("user_language", LanguageHelper.SystemLanguageToIso().ToLower())
            };
        }

        private void OnFail()
        {
            // Release here also removes both login handlers, so a later login event does not reach
            // this command.
            Fail();
            Release();
            // The platform choice is cleared before the login scene is entered.
            PlatformProxy.SelectPlatform (PlatformType.None);
            ApplicationStateMachine.Fire(ApplicationStateMachine.SceneTransitionTrigger, Scene.Login);
        }

        private void OnSuccess(Sfs2X.Entities.User user)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Login,
                string.Format("Login success -> user.Id: {0}, user.Name: {1}",
                    user.Id, user.Name));
            // The user goes to both the user model and the user variable proxy; the profile check
            // below reads from that proxy.
            UserModel.User = user;
            UserVariableProxy.User = user;

            // The handler is added before the request is sent, so a response cannot arrive while
            // nothing is listening for it.
            GameServer.AddResponseHandler<ProfileDataResponse>(ServiceType.PROFILE, OnGotProfileResponse);

            GameServer.SendRequest(ServiceType.PROFILE, new ProfileDataRequest());
        }
        private void OnGotProfileResponse(ProfileDataResponse profileDataResponse)
        {
            // Removing the handler at once means it runs only once per login.
            GameServer.RemoveResponseHandler<ProfileDataResponse>(ServiceType.PROFILE, OnGotProfileResponse);

            DlLogger.LogInfo(DlLogger.LogCategory.Login,
                string.Format("ProfileDataResponse -> p.UserId: {0}",
                    profileDataResponse.UserId));

            try
            {
                // Any exception thrown while reading or casting the PROFILE data is caught below
                // and handled as a failed login.
                var profileData =
                    (ProfileDataResponse) UserVariableProxy.GetVariable<Sfs2X.Entities.Data.ISFSObject>(GameUserVariable.PROFILE).GetClass("data");

                DlLogger.LogInfo(DlLogger.LogCategory.Login,
                    string.Format(
                        "After Login -> userId: {0}",
                        profileData.UserId));
            }
            catch (System.Exception e)
            {
                Debug.LogError (string.Format ("Login Error: {0}", e));
                // OnFail releases the command itself, so the return skips the release at the end.
                OnFail ();
                return;
            }


            Release();
        }

        public override void Release()
        {
            // Removing both handlers on release keeps a finished command from reacting to later
            // login events.
            GameServer.LoginSuccess -= OnSuccess;
            GameServer.LoginFail -= OnFail;

            base.Release();
        }


    }
}
