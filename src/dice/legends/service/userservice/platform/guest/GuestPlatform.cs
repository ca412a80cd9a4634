/*
 * Provides a guest implementation of Unity's ISocialPlatform in which authentication is the only
 * working feature. Every achievement, leaderboard, score, friends and UI member throws
 * NotSupportedException. Authenticate stores the supplied user as localUser and delegates to that
 * user's own Authenticate. When the user's result arrives, it raises LoginSuccess if anyone has
 * subscribed, then passes the result to the caller's callback.
 */
using System;
using UnityEngine.SocialPlatforms;
using com.telrania.zonk.king.service.userservice.api;

namespace com.telrania.dice.legends.service.userservice.platform.guest {
	public class GuestPlatform : ISocialPlatform, ISocialPlatformNotifier {
		public event Action LoginSuccess;
		public event Action LoginFailed;
		public event Action LoginCanceled;

		public void LoadUsers (string[] userIDs, Action<IUserProfile[]> callback) {
			throw new NotSupportedException();
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			throw new NotSupportedException();
		}

		public void LoadAchievementDescriptions (Action<IAchievementDescription[]> callback) {
			throw new NotSupportedException();
		}

		public void LoadAchievements (Action<IAchievement[]> callback) {
			throw new NotSupportedException();
		}

		public IAchievement CreateAchievement () {
			throw new NotSupportedException();
		}

		public void ReportScore (long score, string board, Action<bool> callback) {
			throw new NotSupportedException();
		}

		public void LoadScores (string leaderboardID, Action<IScore[]> callback) {
			throw new NotSupportedException();
		}

		public ILeaderboard CreateLeaderboard () {
			throw new NotSupportedException();
		}

		public void ShowAchievementsUI () {
			throw new NotSupportedException();
		}

		public void ShowLeaderboardUI () {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Storing the user here makes localUser available before Authenticate is called;
		/// Authenticate replaces it with whichever user it is given.
		/// </summary>
		public GuestPlatform(ILocalUser localUser){
			this.localUser = localUser;
		}

		public ILocalUser localUser { get; private set; }

		public void Authenticate (ILocalUser user, Action<bool> callback) {
			localUser = user;
			// Handlers subscribed to LoginSuccess run before the caller's callback, inside the
			// user's completion delegate.
			localUser.Authenticate(delegate(bool b) {
				if(LoginSuccess != null){
					LoginSuccess();
				}

				// The callback is called without a null check, so callers must always pass one.
				callback(b);
			});
		}

		public void LoadFriends (ILocalUser user, Action<bool> callback) {
			throw new NotSupportedException();
		}

		public void LoadScores (ILeaderboard board, Action<bool> callback) {
			throw new NotSupportedException();
		}

		public bool GetLoading (ILeaderboard board) {
			throw new NotSupportedException();
		}
	}
}
