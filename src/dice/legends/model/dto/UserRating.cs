/*
 * One entry of a user rating: a long userId, first and last name, a userImage string and a long
 * count. Each is held once and exposed through a property and a get/set pair. The empty
 * constructor leaves the numbers at 0 and the strings null.
 */
using System;

namespace com.telrania.dice.legends.model.dto
{
    public class UserRating : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private long userId;
        private String firstName;
        private String lastName;
        private String userImage;
        /// <summary>
        /// Count is long, so values beyond int range are kept. Nothing in this type orders or ranks
        /// entries by it.
        /// </summary>
        private long count;

        public UserRating()
        {
        }

        /// <summary>
        /// The order is userId, firstName, lastName, userImage, count. The three strings share a
        /// type, so mixing up the names and the image compiles, as does swapping the two longs.
        /// </summary>
        public UserRating(long userId, String firstName, String lastName, String userImage, long count)
        {
            this.userId = userId;
            this.firstName = firstName;
            this.lastName = lastName;
            this.userImage = userImage;
            this.count = count;
        }

        public long UserId
        {
            get{ return userId; }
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

        public String UserImage
        {
            get { return userImage; }
            set { userImage = value; }
        }

        public long Count
        {
            get { return count; }
            set { count = value; }
        }

        public long getUserId()
        {
            return this.userId;
        }

        public void setUserId(long value)
        {
            this.userId = value;
        }

        public String getFirstName()
        {
            return this.firstName;
        }

        public void setFirstName(String value)
        {
            this.firstName = value;
        }

        public String getLastName()
        {
            return this.lastName;
        }

        public void setLastName(String value)
        {
            this.lastName = value;
        }

        public String getUserImage()
        {
            return this.userImage;
        }

        public void setUserImage(String value)
        {
            this.userImage = value;
        }

        public long getCount()
        {
            return this.count;
        }

        public void setCount(long value)
        {
            this.count = value;
        }
    }
}
