/*
 * Holds a guest id and a social network code as an Sfs2X serializable request. The code is stored
 * as an int and cast to and from the SocialNetworkType enum by the property. getSocialNetworkType
 * and setSocialNetworkType expose the raw number.
 */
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
                    public class LogoutSocialNetworkAccountRequest : SerializableSFSType
                    {
                        /// <summary>
                        /// Null after the parameterless constructor. No format check is applied.
                        /// </summary>
                        private string guestId;
                        /// <summary>
                        /// Zero by default. The enum overload and the int overload both end up
                        /// writing this one field.
                        /// </summary>
                        private int socialNetworkType;

                        public LogoutSocialNetworkAccountRequest()
                        {
                        }

                        /// <summary>
                        /// Converts the enum to its underlying int, so an enum member with value 1
                        /// is stored as 1.
                        /// </summary>
                        public LogoutSocialNetworkAccountRequest(string guestId, SocialNetworkType socialNetworkType)
                        {
                            this.guestId = guestId;
                            this.socialNetworkType = (int) socialNetworkType;
                        }

                        /// <summary>
                        /// Stores the code as given, including values that no enum member defines.
                        /// </summary>
                        public LogoutSocialNetworkAccountRequest(string guestId, int socialNetworkType)
                        {
                            this.guestId = guestId;
                            this.socialNetworkType = socialNetworkType;
                        }

                        public string GuestId
                        {
                            get { return guestId; }
                            set { guestId = value; }
                        }

                        public SocialNetworkType SocialNetworkType
                        {
                            // The cast performs no validation, so an undefined int reads back as
                            // an unnamed enum value.
                            get { return (SocialNetworkType) socialNetworkType; }
                            set { socialNetworkType = (int) value; }
                        }

                        public string getGuestId()
                        {
                            return guestId;
                        }

                        public void setGuestId(string value)
                        {
                            guestId = value;
                        }

                        /// <summary>
                        /// Returns the stored int unchanged, with no conversion to the enum.
                        /// </summary>
                        public int getSocialNetworkType()
                        {
                            return socialNetworkType;
                        }

                        public void setSocialNetworkType(int value)
                        {
                            socialNetworkType = value;
                        }
                    }
                }
            }
        }
    }
}
