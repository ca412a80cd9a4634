/*
 * Facebook implementation of ISocialPlatform that supports only authentication; every other
 * platform member throws NotSupportedException. The constructor starts FB.Init, passing the stored
 * auth response when the local user already has AccountData, and the caller's InitDelegate learns
 * when init finishes. Authenticate hands login to the local user. On success it loads the profile
 * before reporting; in every case it raises LoginSuccess, LoginFailed or LoginCanceled to match
 * the outcome. The local user must implement IFacebookLocalUser, because LocalUser casts it.
 */
using System;
using com.telrania.zonk.king.service.userservice.api;
using UnityEngine.SocialPlatforms;
using Facebook.Unity;
using com.telrania.dice.legends.service.userservice.api.facebook;

namespace com.telrania.dice.legends.service.userservice.platform.facebook {

    public class FacebookPlatform : ISocialPlatform, ISocialPlatformNotifier {

        public event Action LoginSuccess;
        public event Action LoginFailed;
        public event Action LoginCanceled;

        public FacebookPlatform(InitDelegate callback, ILocalUser localUser) {

            // A null argument gives a fresh FacebookLocalUser with no AccountData, which takes the
            // plain FB.Init path below.
            this.localUser = localUser ?? new FacebookLocalUser();
            
            if (LocalUser.AccountData == null) {
                FB.Init(callback);
            }
            else {
                FB.Init(callback, null, LocalUser.AccountData.AuthResponse);
            }
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) {
            throw new NotSupportedException();
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            throw new NotSupportedException();
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) {
            throw new NotSupportedException();
        }

        public void LoadAchievements(Action<IAchievement[]> callback) {
            throw new NotSupportedException();
        }

        public IAchievement CreateAchievement() {
            throw new NotSupportedException();
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            throw new NotSupportedException();
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback) {
            throw new NotSupportedException();
        }

        public ILeaderboard CreateLeaderboard() {
            throw new NotSupportedException();
        }

        public void ShowAchievementsUI() {
            throw new NotSupportedException();
        }

        public void ShowLeaderboardUI() {
            throw new NotSupportedException();
        }

        public void Authenticate(ILocalUser user, Action<bool> callback) {
            // The passed user replaces the current one, so it must also implement
            // IFacebookLocalUser or the cast in LocalUser fails inside Authenticated.
            localUser = user;
            localUser.Authenticate(done => Authenticated(done, callback));
        }

        private void Authenticated(bool done, Action<bool> callback) {
            
            if (done) {
                // Login success and the callback wait for profile data; the handler removes itself,
                // so a later login does not raise the event again.
                Action onUserData = null;
                onUserData = () => {
                    LocalUser.UserDataReceived -= onUserData;
                    if (LoginSuccess != null) {
                        LoginSuccess();
                    }
                    // Reports the user's authenticated flag as it stands once the profile has
                    // arrived, not the done flag.
                    callback(localUser.authenticated);
                };
                LocalUser.UserDataReceived += onUserData;
                // The handler is subscribed before the load starts so a quick reply is not missed.
                // If the profile request returns an error, FacebookLocalUser throws and neither
                // LoginSuccess nor the callback runs.
                LocalUser.LoadUserProfile();
            }
            else {       

                // user has cancelled an operation
                if (LocalUser.ErrorString == FacebookLocalUser.AuthCancel) {
                    if (LoginCanceled != null) {
                        LoginCanceled();
                    }
                }
                else {
                    if (LoginFailed != null) {
                        LoginFailed();
                    }
                }

                // Both a cancel and a failure report false to the caller, after the matching
                // event.
                callback(false);
            }
        }

        public void LoadFriends(ILocalUser user, Action<bool> callback) {
            throw new NotSupportedException();
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback) {
            throw new NotSupportedException();
        }

        public bool GetLoading(ILeaderboard board) {
            throw new NotSupportedException();
        }

        public ILocalUser localUser { get; private set; }

        /// <summary>
        /// A checked cast, so a localUser that is not an IFacebookLocalUser throws
        /// InvalidCastException here.
        /// </summary>
        public IFacebookLocalUser LocalUser { get { return (IFacebookLocalUser) localUser; } }
    }
}
