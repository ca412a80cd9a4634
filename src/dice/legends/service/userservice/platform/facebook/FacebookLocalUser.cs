/*
 * The Facebook-backed local user. It logs in through the Facebook SDK, keeps the resulting access
 * token in AccountData, and loads the profile, picture and friend list through Graph API calls.
 * The login outcome is held in authenticated and ErrorString; ErrorString equals AuthCancel when
 * the user cancelled, which is how FacebookPlatform tells a cancel from a failure. Profile fields
 * are parsed by the FacebookUserProfile base class and announced through UserDataReceived. All
 * results arrive in SDK callbacks, so callers must wait for a callback or event before reading the
 * properties.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.service.userservice.impl;
using Facebook.MiniJSON;
using Facebook.Unity;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace com.telrania.dice.legends.service.userservice.platform.facebook {
    
    class FacebookLocalUser : FacebookUserProfile, ILocalUser, IFacebookLocalUser {
        
        public event Action UserDataReceived;
        public event Action<bool> PublishPermissionReceived;
        public event Action<IEnumerable<string>> PermissionsUpdated; 
        
        /// <summary>
        /// FacebookPlatform compares ErrorString against this value to raise LoginCanceled instead
        /// of LoginFailed.
        /// </summary>
        public const string AuthCancel = "Cancelled by User";
        private readonly string[] _readPermissions = new string[] { "public_profile", "user_friends", "email", "user_birthday" };
        private readonly string[] _publishPermissions = new string[] { "publish_actions" };

        // req param for 'GET' requests on API
        private readonly string[] _fields = {
            "email",
            "name",
            "first_name",
            "last_name",
            "gender",
            "link",
            "locale",
            "updated_time",
            "birthday",
            "timezone",
            "verified",
        };

        /// <summary>
        /// Leaves AccountData null, so FacebookPlatform initializes the SDK without a stored auth
        /// response.
        /// </summary>
        public FacebookLocalUser() {
        }

        /// <summary>
        /// Creates user in authenticated state and populates user's <see cref="accountData"/>
        /// </summary>
        public FacebookLocalUser(IAccountData accountData) {
            // Sets only the user ID and AccountData; authenticated keeps its default until
            // Authenticate runs.
            SetUserID(accountData.SocialNetworkId);
            AccountData = accountData;
        }

        public void Authenticate(Action<bool> callback) {

            // account data cahce works wrong at the first run, so instead use FB API method IsLoggedIn
            if (FB.IsLoggedIn) {
                // An existing SDK session skips the login dialog; AccountData is not refreshed on
                // this path.
                authenticated = true;
                callback(authenticated);
                return;
            }
      
            FacebookDelegate<ILoginResult> loginCallback = r => {
                
                // There are three outcomes. No error with a token means success. No error and a
                // cancel stores AuthCancel. An error stores its text. A result with no error, no
                // token and no cancel throws inside the SDK callback, and the caller's callback
                // never runs.
                if (string.IsNullOrEmpty(r.Error)) {

                    // successful login
                    if (r.AccessToken != null) {
                       
                        // Only the token details are stored here. The profile's own user ID is set
                        // later by ParseFromJson.
                        AccountData = new AccountData {
                            AuthToken = r.AccessToken.TokenString,
                            AuthResponse = r.RawResult,
                            AuthTokenExpiration = r.AccessToken.ExpirationTime,
                            SocialNetworkId = r.AccessToken.UserId
                        };

                        authenticated = true;
                    }

                    // user has cancelled an operation
                    else if (r.Cancelled) {
                        ErrorString = AuthCancel;
                        authenticated = false;
                    }

                    else {
                        throw new NotSupportedException();
                    }
                }
                else {                    
                    ErrorString = r.Error;
                    authenticated = false;
                }

                callback(authenticated);
            };

            // Asks only for the permissions in _readPermissions; loginCallback reports the result
            // once.
            FB.LogInWithReadPermissions(_readPermissions, loginCallback);
        }

        public void LoadUserProfile() {                                   
            // The request path becomes "/me?locale=en_US&fields=email,name,first_name,…,verified".
            // The two requests are independent, and UserDataReceived follows only the first, so
            // the picture may arrive before or after it.
            FB.API("/me?locale=en_US&fields=" + string.Join(",", _fields), HttpMethod.GET, OnUserDataReceived);
            FB.API("/me/picture", HttpMethod.GET, OnUserPhotoReceived);
        }

        public void RequestPublishPermission() {

            // Same outcome handling as Authenticate, but PublishPermissionReceived reports whether
            // the publish permissions were granted.
            FacebookDelegate<ILoginResult> loginCallback = r => {

                if (string.IsNullOrEmpty(r.Error)) {

                    // successful login
                    if (r.AccessToken != null) {

                        AccountData = new AccountData {
                            AuthToken = r.AccessToken.TokenString,
                            AuthResponse = r.RawResult,
                            AuthTokenExpiration = r.AccessToken.ExpirationTime,
                            SocialNetworkId = r.AccessToken.UserId
                        };

                        authenticated = true;
                    }

                    // user has cancelled an operation
                    else if (r.Cancelled) {
                        ErrorString = AuthCancel;
                        authenticated = false;
                    }

                    else {
                        throw new NotSupportedException();
                    }
                }
                else {
                    ErrorString = r.Error;
                    authenticated = false;
                }
                
                if (PublishPermissionReceived != null) {
                    // True only when login succeeded and the token's permission list holds every
                    // entry of _publishPermissions. When authenticated is false, && stops before
                    // r.AccessToken is read, since the token can be null after a cancel or error.
                    PublishPermissionReceived(authenticated && _publishPermissions.All(r.AccessToken.Permissions.Contains));
                }
            };
           
             // Unlike Authenticate, there is no FB.IsLoggedIn shortcut, so the SDK login always
             // runs.
             FB.LogInWithPublishPermissions(_publishPermissions, loginCallback);
        }

        public void LoadFriends(Action<bool> callback) 
        {
            FacebookDelegate<IGraphResult> gameFriendsCallback = (IGraphResult result) => {
                // Expects a "data" array of objects with "name" and "id"; an error response or a
                // missing key reports false and keeps the friends loaded before.
                var dict = (IDictionary) Json.Deserialize(result.RawResult);
                if (!string.IsNullOrEmpty(result.Error) || dict["data"] == null) {
                    callback(false);
                    return;
                }
                var friendList = ((IEnumerable) dict["data"]).Cast<IDictionary>();

                // Each entry becomes a plain UserProfile built from "name" and "id" with the
                // friend flag set; the new array replaces the previous one.
                friends = friendList.Select(f => new UnityEngine.SocialPlatforms.Impl.UserProfile((string)f["name"], (string)f["id"], true)).Cast<IUserProfile>().ToArray();
                callback(true);
            };

            FB.API("/me/friends", HttpMethod.GET, gameFriendsCallback);
        }

        /// <summary>
        /// Null until LoadFriends succeeds once.
        /// </summary>
        public IUserProfile[] friends { get; private set; }

        public string ErrorString { get; private set; }

        public bool authenticated { get; private set; }
        public bool underage { get; private set; }

        private void OnUserDataReceived(IGraphResult result) {
            if (!String.IsNullOrEmpty(result.Error)) {
                // Throwing here means UserDataReceived is not raised, so anything waiting on that
                // event, such as FacebookPlatform's login callback, does not run.
                throw new Exception(String.Format("Facebook Login Error: {0} -> {1}", result.Error, result.RawResult));
            }
            ParseFromJson(result.RawResult);
            if (UserDataReceived != null) {
                UserDataReceived();
            }
        }

        private void OnUserPhotoReceived(IGraphResult result) {
            if (!String.IsNullOrEmpty(result.Error)) {
                throw new Exception(result.Error);
            }
            // Replaces the null image set by the FacebookUserProfile constructor.
            SetImage(result.Texture);
        }

        public void Logout() {
            // Only ends the SDK session; authenticated, AccountData and friends keep their values.
            FB.LogOut();
        }
        
        #region IFacebookLocalUser


        public IAccountData AccountData { get; private set; }
        
        /// <summary>
        /// Reads the SDK's current token rather than AccountData, so it reflects the latest login
        /// and needs an active SDK session.
        /// </summary>
        public IEnumerable<string> Permissions { get { return AccessToken.CurrentAccessToken.Permissions; } }

        /// <summary>
        /// Explicit implementations expose the base class's parsed fields to callers that see only
        /// IFacebookLocalUser.
        /// </summary>
        string IFacebookLocalUser.FirstName { get { return FirstName; } }
        string IFacebookLocalUser.LastName { get { return LastName; } }
        string IFacebookLocalUser.Email { get { return Email; } }
        string IFacebookLocalUser.Birthday { get { return Birthday; } }
        GenderType IFacebookLocalUser.Gender { get { return Gender; } }
        
        #endregion
    }
}
