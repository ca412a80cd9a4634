/*
 * Wraps whichever social platform the factory supplies and forwards each ISocialPlatform call to
 * it, so the rest of the program keeps one object while the backing platform changes.
 * SelectPlatform swaps the active platform and moves the login event subscriptions from the old
 * platform to the new one. It raises PlatformChanged once the factory reports the platform
 * initialized: at once if that signal arrived during GetPlatform, and later otherwise. Login
 * outcomes from the active platform are raised again as this object's own LoginSuccess,
 * LoginFailed and LoginCanceled events. Authenticate also stores the profile in the user model and
 * asks the factory to save auth data when login succeeds.
 */
using System;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.zonk.king.service.userservice.api;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using strange.extensions.context.api;

namespace com.telrania.dice.legends.service.userservice.platform {
    public class SocialPlatform : ISocialPlatform, ISocialPlatformNotifier, ISocialPlatformProxy {

        public event Action PlatformChanged;

        /// <summary>
        /// Null after selecting PlatformType.None or before any selection. The proxy members and
        /// localUser use it without a null check, so a platform other than None must be selected
        /// before they are called.
        /// </summary>
        private ISocialPlatform _activePlatform;
        /// <summary>
        /// Set only by OnPlatformInitialized. It tells SelectPlatform whether the factory's init
        /// signal fired synchronously inside GetPlatform.
        /// </summary>
        private bool _activePlatformInitialized;

        public ILocalUser localUser {
            get { return _activePlatform.localUser; }
        }

        public PlatformType ActivePlatformType { get; private set; }

        public event Action LoginSuccess;
        public event Action LoginFailed;
        public event Action LoginCanceled;

        [Inject]
        public IPlatformFactory PlatformFactory { get; set; }

        [Inject]
        public com.telrania.dice.legends.model.user.api.IUserModel UserModel { get; set; }

        public void SelectPlatform(PlatformType platformType) {

            // do nothing when requermet platform already selected
            if (ActivePlatformType == platformType) {
                return;
            }

            // Recorded before the None branch, so the type is stored even when no platform object
            // exists.
            ActivePlatformType = platformType;

            // remove listeners if current platform is not null
            if (_activePlatform != null) {
                // The cast inside requires every platform from the factory to implement
                // ISocialPlatformNotifier; otherwise it throws InvalidCastException.
                RemovePlatformListeners();
            }

            // Reset before subscribing, so the check below sees only an init signal raised by this
            // GetPlatform call; a previous selection's handlers still waiting for its init go too.
            _activePlatformInitialized = false;
            PlatformFactory.PlatformInitialized -= OnPlatformInitialized;
            PlatformFactory.PlatformInitialized -= DispatchPlatformInitializedAsync;

            // platform factory cant create null platform
            // set null platform manually
            if (platformType == PlatformType.None) {
                _activePlatform = null;
                return;
            }

            // listen to platform initialized signal
            PlatformFactory.PlatformInitialized += OnPlatformInitialized;
            // GetPlatform may raise PlatformInitialized before it returns, which is why
            // OnPlatformInitialized is subscribed before this call.
            _activePlatform = PlatformFactory.GetPlatform(platformType);
            AddPlatformListeners();

            // if already initialized - fire event immediately
            if (_activePlatformInitialized) {
                if (PlatformChanged != null) {
                    PlatformChanged();
                }
            }
            else {
                // Waits for the factory's later signal. OnPlatformInitialized, still subscribed,
                // sets the flag, and this handler raises PlatformChanged and then removes itself.
                PlatformFactory.PlatformInitialized += DispatchPlatformInitializedAsync;
            }
        }
           
        #region Listeners

        private void AddPlatformListeners() {
            // A hard cast, so a platform that does not implement the notifier interface fails here
            // rather than silently missing login events.
            var notifier = (ISocialPlatformNotifier)_activePlatform;
            notifier.LoginSuccess += OnLoginSuccess;
            notifier.LoginFailed += OnLoginFailed;
            notifier.LoginCanceled += OnLoginCanceled;
        }

        private void RemovePlatformListeners() {
            var notifier = (ISocialPlatformNotifier)_activePlatform;
            notifier.LoginSuccess -= OnLoginSuccess;
            notifier.LoginFailed -= OnLoginFailed;
            notifier.LoginCanceled -= OnLoginCanceled;
        }

        /// <summary>
        /// These relays let subscribers keep their handlers on this object across platform
        /// switches, because only the relays are moved from one platform to the next.
        /// </summary>
        private void OnLoginSuccess() {
            if (LoginSuccess != null) {
                LoginSuccess();
            }
        }

        private void OnLoginFailed() {
            if (LoginFailed != null) {
                LoginFailed();
            }
        }

        private void OnLoginCanceled() {
            if (LoginCanceled != null) {
                LoginCanceled();
            }
        }

        /// <summary>
        /// Removes itself so it runs at most once per SelectPlatform call; the next selection
        /// resets the flag it sets.
        /// </summary>
        private void OnPlatformInitialized() {
            PlatformFactory.PlatformInitialized -= OnPlatformInitialized;
            _activePlatformInitialized = true;
        }

        private void DispatchPlatformInitializedAsync() {
            // event handler is called before the 'GetPlatform()'
            // therefore it should be dispatched asynchronously
            PlatformFactory.PlatformInitialized -= DispatchPlatformInitializedAsync;
            if (PlatformChanged != null) {
                PlatformChanged();
            }
        }
        #endregion

        #region Proxy
        /// <summary>
        /// Every proxy member forwards its arguments and callback to the active platform unchanged;
        /// what is supported depends on that platform.
        /// </summary>
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) {
            _activePlatform.LoadUsers(userIDs, callback);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            _activePlatform.ReportProgress(achievementID, progress, callback);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) {
            _activePlatform.LoadAchievementDescriptions(callback);
        }

        public void LoadAchievements(Action<IAchievement[]> callback) {
            _activePlatform.LoadAchievements(callback);
        }

        public IAchievement CreateAchievement() {
            return _activePlatform.CreateAchievement();
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            _activePlatform.ReportScore(score, board, callback);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback) {
            _activePlatform.LoadScores(leaderboardID, callback);
        }

        public ILeaderboard CreateLeaderboard() {
            return _activePlatform.CreateLeaderboard();
        }

        public void ShowAchievementsUI() {
            _activePlatform.ShowAchievementsUI();
        }

        public void ShowLeaderboardUI() {
            _activePlatform.ShowLeaderboardUI();
        }

        public void Authenticate(ILocalUser user, Action<bool> callback) {
            // Wraps the caller's callback. On success the profile is stored and auth data saved
            // before the caller hears the result; on failure only the callback runs with false.
            _activePlatform.Authenticate(user, auth => {

                if (auth) {
                    UserModel.SetSnProfile(localUser);
                    PlatformFactory.SaveAuthData(ActivePlatformType, _activePlatform);
                }

                callback(auth);
            });
        }

        public void LoadFriends(ILocalUser user, Action<bool> callback) {
            _activePlatform.LoadFriends(user, callback);
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback) {
            _activePlatform.LoadScores(board, callback);
        }

        public bool GetLoading(ILeaderboard board) {
            return _activePlatform.GetLoading(board);
        }
        #endregion

    }
}
