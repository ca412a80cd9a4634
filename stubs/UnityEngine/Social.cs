// Stand-in for the Unity engine: the Social API interfaces as the game's platforms implement them, and the plain user profile.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }

        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);

        void LoadFriends(Action<bool> callback);

        IUserProfile[] friends { get; }

        bool authenticated { get; }
    }

    public interface IAchievement
    {
    }

    public interface IAchievementDescription
    {
    }

    public interface IScore
    {
    }

    public interface ILeaderboard
    {
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);

        void LoadAchievements(Action<IAchievement[]> callback);

        IAchievement CreateAchievement();

        void ReportScore(long score, string board, Action<bool> callback);

        void LoadScores(string leaderboardID, Action<IScore[]> callback);

        ILeaderboard CreateLeaderboard();

        void ShowAchievementsUI();

        void ShowLeaderboardUI();

        void Authenticate(ILocalUser user, Action<bool> callback);

        void LoadFriends(ILocalUser user, Action<bool> callback);

        void LoadScores(ILeaderboard board, Action<bool> callback);

        bool GetLoading(ILeaderboard board);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        private string _userName = "Uninitialized";
        private string _id = "0";

        public UserProfile()
        {
        }

        public UserProfile(string name, string id, bool friend)
        {
            // The friend flag is ignored in this stub, whereas Unity's UserProfile keeps it as
            // isFriend.
            _userName = name;
            _id = id;
        }

        public string userName { get { return _userName; } }

        public string id { get { return _id; } }

        public void SetUserName(string name)
        {
            _userName = name;
        }

        public void SetUserID(string id)
        {
            _id = id;
        }

        /// <summary>
        /// This stub drops the image, whereas Unity's UserProfile stores it and returns it from its
        /// image property.
        /// </summary>
        public void SetImage(Texture2D image)
        {
        }
    }
}
