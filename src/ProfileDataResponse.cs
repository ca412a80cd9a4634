/*
 * Gathers a user's profile, statistics, balance, item list, two ids and experience and level
 * figures into one Sfs2X serializable response. Object fields are shared by reference through both
 * the C# properties and the Java-style accessors. The item list is the exception: it is copied by
 * the Items property but shared by getItems and setItems. The nine-argument constructor fills
 * every field in one call, while the parameterless one leaves references null and numbers 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania
{
    namespace dice
    {
        namespace legends
        {
            namespace model
            {
                namespace dto
                {
                    public class ProfileDataResponse : SerializableSFSType
                    {
                        /// <summary>
                        /// Null until set, as are userStatistic and userBalance. All accessors
                        /// return the stored reference, so changes made through it affect this
                        /// response.
                        /// </summary>
                        private UserProfile userProfile;
                        private UserStatistic userStatistic;
                        private UserBalance userBalance;
                        /// <summary>
                        /// Null by default. Every element must be a UserItem for the Items property
                        /// to read it.
                        /// </summary>
                        private System.Collections.ArrayList items;
                        /// <summary>
                        /// 64-bit, defaults to 0, and is never checked for range.
                        /// </summary>
                        private long sessionId;
                        private long userId;
                        /// <summary>
                        /// Experience values are long while nextLevel is int. Nothing here checks
                        /// that they are ordered, so previousExperience may exceed nextExperience.
                        /// </summary>
                        private long previousExperience;
                        /// <summary>
                        /// Zero by default and stored without bounds checks.
                        /// </summary>
                        private int nextLevel;
                        private long nextExperience;

                        public ProfileDataResponse()
                        {
                        }

                        /// <summary>
                        /// Arguments are purely positional. Four of them are long, namely
                        /// sessionId, userId, previousExperience and nextExperience. Swapping any
                        /// two of them still compiles and stores the values in the wrong fields.
                        /// </summary>
                        public ProfileDataResponse(UserProfile userProfile, UserStatistic userStatistic, UserBalance userBalance, System.Collections.ArrayList items, long sessionId, long userId, long previousExperience, int nextLevel, long nextExperience)
                        {
                            this.userProfile = userProfile;
                            this.userStatistic = userStatistic;
                            this.userBalance = userBalance;
                            this.items = items;
                            this.sessionId = sessionId;
                            this.userId = userId;
                            this.previousExperience = previousExperience;
                            this.nextLevel = nextLevel;
                            this.nextExperience = nextExperience;
                        }

                        public UserProfile UserProfile
                        {
                            get { return userProfile; }
                            set { userProfile = value; }
                        }

                        public UserStatistic UserStatistic
                        {
                            get { return userStatistic; }
                            set { userStatistic = value; }
                        }

                        public UserBalance UserBalance
                        {
                            get { return userBalance; }
                            set { userBalance = value; }
                        }

                        public IList<UserItem> Items
                        {
                            // Builds a new List<UserItem> on each read, so edits to it are not
                            // kept. A null field or a non-UserItem element throws.
                            get { return System.Linq.Enumerable.ToList<UserItem>(System.Linq.Enumerable.Cast<UserItem>(items)); }
                            // Copies the incoming list into a new ArrayList. A null value throws.
                            set { items = new System.Collections.ArrayList(System.Linq.Enumerable.ToList<UserItem>(value)); }
                        }

                        public long SessionId
                        {
                            get { return sessionId; }
                            set { sessionId = value; }
                        }

                        public long UserId
                        {
                            get { return userId; }
                            set { userId = value; }
                        }

                        public long PreviousExperience
                        {
                            get { return previousExperience; }
                            set { previousExperience = value; }
                        }

                        public int NextLevel
                        {
                            get { return nextLevel; }
                            set { nextLevel = value; }
                        }

                        public long NextExperience
                        {
                            get { return nextExperience; }
                            set { nextExperience = value; }
                        }

                        public UserProfile getUserProfile()
                        {
                            return userProfile;
                        }

                        public void setUserProfile(UserProfile value)
                        {
                            userProfile = value;
                        }

                        public UserStatistic getUserStatistic()
                        {
                            return userStatistic;
                        }

                        public void setUserStatistic(UserStatistic value)
                        {
                            userStatistic = value;
                        }

                        public UserBalance getUserBalance()
                        {
                            return userBalance;
                        }

                        public void setUserBalance(UserBalance value)
                        {
                            userBalance = value;
                        }

                        /// <summary>
                        /// Returns the raw ArrayList itself. Unlike Items, changes made through
                        /// this reference alter the response.
                        /// </summary>
                        public System.Collections.ArrayList getItems()
                        {
                            return items;
                        }

                        /// <summary>
                        /// Stores the reference without copying it, so later edits by the caller
                        /// show up here.
                        /// </summary>
                        public void setItems(System.Collections.ArrayList value)
                        {
                            items = value;
                        }

                        public long getSessionId()
                        {
                            return sessionId;
                        }

                        public void setSessionId(long value)
                        {
                            sessionId = value;
                        }

                        public long getUserId()
                        {
                            return userId;
                        }

                        public void setUserId(long value)
                        {
                            userId = value;
                        }

                        /// <summary>
                        /// Returns the same field as the PreviousExperience property.
                        /// </summary>
                        public long getPreviousExperience()
                        {
                            return previousExperience;
                        }

                        public void setPreviousExperience(long value)
                        {
                            previousExperience = value;
                        }

                        /// <summary>
                        /// Returns the int level, the same value as the NextLevel property.
                        /// </summary>
                        public int getNextLevel()
                        {
                            return nextLevel;
                        }

                        public void setNextLevel(int value)
                        {
                            nextLevel = value;
                        }

                        /// <summary>
                        /// Returns the same field as the NextExperience property.
                        /// </summary>
                        public long getNextExperience()
                        {
                            return nextExperience;
                        }

                        public void setNextExperience(long value)
                        {
                            nextExperience = value;
                        }
                    }
                }
            }
        }
    }
}
