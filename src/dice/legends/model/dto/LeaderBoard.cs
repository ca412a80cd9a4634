/*
 * Plain SmartFox-serializable record of one leaderboard row. Each field is a private backing value
 * behind a get/set property with no checks, so whatever the serializer or a caller sets is read
 * back unchanged, nulls included.
 */
using System;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    /// <summary>
    /// One leaderboard row: a player's names, avatar, level and chip balance.
    /// </summary>
    public class LeaderBoard : SerializableSFSType
    {
        /// <summary>
        /// A long, so ids beyond the int range fit.
        /// </summary>
        private long userId;
        private String firstName;
        private String lastName;
        private String avatar;
        private int level;
        /// <summary>
        /// A double, so fractional or very large chip amounts are carried as they are.
        /// </summary>
        private double balance;

        public long UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public String FirstName
        {
            get { return firstName; }
            set { firstName = value; }
        }

        public String LastName
        {
            get { return lastName; }
            set { lastName = value; }
        }

        public String Avatar
        {
            get { return avatar; }
            set { avatar = value; }
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public double Balance
        {
            get { return balance; }
            set { balance = value; }
        }
    }
}
