/*
 * Describes a user's social profile: the network type, the id on that network, first and last
 * name, and an avatar string. The network type is stored as an int and converted at the edges. The
 * enum constructor and the SocialNetworkType property cast to and from the enum, while the int
 * constructor and getSocialNetworkType/setSocialNetworkType pass the raw number. The other values
 * each have a property and a get/set pair over one field.
 */
using System;

namespace com.telrania.dice.legends.model.dto
{
    public class UserProfile : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        /// <summary>
        /// Kept as int so the raw methods and the enum property share one value. Any int is
        /// accepted, and reading one with no matching enum member through the property still casts
        /// without error, yielding an unnamed enum value.
        /// </summary>
        private int socialNetworkType;
        private String socialNumberId;
        private String firstName;
        private String lastName;
        private String avatar;

        public UserProfile()
        {
        }

        public UserProfile(SocialNetworkType socialNetworkType, String socialNumberId, String firstName, String lastName, String avatar)
        {
            this.socialNetworkType = (int)socialNetworkType;
            this.socialNumberId = socialNumberId;
            this.firstName = firstName;
            this.lastName = lastName;
            this.avatar = avatar;
        }
        
        /// <summary>
        /// Works like the enum overload but takes the number directly and stores it with no check
        /// that it names a defined member.
        /// </summary>
        public UserProfile(int socialNetworkType, String socialNumberId, String firstName, String lastName, String avatar)
        {
            this.socialNetworkType = socialNetworkType;
            this.socialNumberId = socialNumberId;
            this.firstName = firstName;
            this.lastName = lastName;
            this.avatar = avatar;
        }

        public SocialNetworkType SocialNetworkType
        {
            get { return (SocialNetworkType)socialNetworkType; }
            set { socialNetworkType = (int)value; }
        }

        public String SocialNumberId
        {
            get { return socialNumberId; }
            set { socialNumberId = value; }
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

        public int getSocialNetworkType()
        {
            return this.socialNetworkType;
        }

        public void setSocialNetworkType(int value)
        {
            this.socialNetworkType = value;
        }

        public String getSocialNumberId()
        {
            return this.socialNumberId;
        }

        public void setSocialNumberId(String value)
        {
            this.socialNumberId = value;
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

        public String getAvatar()
        {
            return this.avatar;
        }

        public void setAvatar(String value)
        {
            this.avatar = value;
        }
    }
}
