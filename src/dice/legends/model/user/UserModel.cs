/*
 * Holds the signed-in user's profile and raises an event for each field when a property is set.
 * Name, image, user id and session id notify on every set, while level, coin balance and statistic
 * skip unchanged values. SetProfileData assigns fields one by one and then raises ProfileChanged.
 * ClearProfileData resets some fields to empty or -1 and raises ProfileCleared, leaving balance,
 * image, experience, User and the social profile untouched. SetLevelProgress turns experience
 * bounds into a 0-to-1 progress fraction.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using Sfs2X.Entities;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.model.user
{
    public class UserModel : IUserModel
    {
        public event Action<IUserProfile> GotSnProfile;
        public event Action<IUserModel> ProfileChanged;
        public event Action ProfileCleared;
        public event Action<UserStatistic> StatisticChanged;
        public event Action<double> BalanceChanged;
        public event Action<long> ExpirienceChanged;
        public event Action<long> SessionIdChanged;
        public event Action<long> UserIdChanged;
        public event Action<int> LevelChanged;
        public event Action<string> NameChanged;
        public event Action<Texture2D> ImageChanged;

        private long _sessionId;
        public long SessionId
        {
            get { return _sessionId; }
            set
            {
                _sessionId = value;

                if (SessionIdChanged != null) SessionIdChanged(_sessionId);
            }
        }

        private Texture2D _image;
        public Texture2D Image
        {
            get { return _image; }
            set
            {
                _image = value;

                if (ImageChanged != null) ImageChanged(_image);
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;

                if (NameChanged != null) NameChanged(_name);
            }
        }
        
        private long _userId;
        public long UserId
        {
            get { return _userId; }   
            set
            {
                _userId = value;

                if (UserIdChanged != null) UserIdChanged(_userId);
            } 
        }
        
        private int _level;
        public int Level
        {
           get { return _level; }
           set
           {
               // Setting the current level again raises no event.
               if (_level == value) return;
               _level = value;

               if (LevelChanged != null)
               {
                   LevelChanged(value);
               }
           }
        }

        private double _coinsBalance;
        public double CoinsBalance
        {
            get { return _coinsBalance; }
            set
            {
                // double.Equals treats NaN as equal to NaN, so assigning NaN twice notifies only
                // once.
                if (_coinsBalance.Equals(value)) return;
                _coinsBalance = value;

                if (BalanceChanged != null)
                {
                    BalanceChanged(value);
                }
            }
        }
        public float LevelProgress { get; private set; }
        public long Expirience { get; private set; }
        public long NextLevelExpirience { get; private set; }
        public long PreviousLevelExpirience { get; private set; }
        public User User { get; set; }
        public IUserProfile SnProfile { get; private set; }

        private UserStatistic _statistic;
        public UserStatistic Statistic
        {
            get
            {
                return _statistic;
            }
            set
            {
                // Skips the event when == reports the same statistic.
                if (_statistic == value) return;
                _statistic = value;

                if (StatisticChanged != null) StatisticChanged(value);
            }
        }

        /// <summary>
        /// Each assignment fires its own event at once, so a NameChanged handler still sees the old
        /// UserId, level and balance; ProfileChanged comes last, when every field is set.
        /// </summary>
        public void SetProfileData(long userId, long sessionId, string name, UserBalance balance, UserStatistic statistic)
        {
            Name = name;
            Statistic = statistic;
            UserId = userId;
            SessionId = sessionId;
            Level = balance.Level;
            CoinsBalance = balance.Chips;


            if (ProfileChanged != null)
            {
                ProfileChanged(this);
            }
        }

        public void ClearProfileData()
        {
            Name = string.Empty;
            Statistic = null;
            // -1 marks no user and no session; if Level is already -1, no LevelChanged is raised.
            UserId = -1;
            SessionId = -1;
            Level = -1;

            if (ProfileCleared != null)
            {
                ProfileCleared();
            }
        }

        public void SetSnProfile(IUserProfile profile)
        {
            SnProfile = profile;
            if (GotSnProfile != null) GotSnProfile(profile);
        }

        public void SetLevelProgress(long expirience, long previousLevelExpirience, long nextLevelExpirience)
        {
            // The check compares experience only, so new bounds that come with unchanged
            // experience are dropped.
            if(Expirience == expirience) return;

            Expirience = expirience;
            PreviousLevelExpirience = previousLevelExpirience;
            NextLevelExpirience = nextLevelExpirience;
            // The cast makes this float division: 150 between 100 and 300 gives 50 / 200 = 0.25.
            // Equal bounds give infinity or NaN rather than an exception.
            LevelProgress = (float) (expirience - previousLevelExpirience) / (nextLevelExpirience - previousLevelExpirience);

            if (ExpirienceChanged != null)
            {
                ExpirienceChanged(expirience);
            }
        }
    }
}
