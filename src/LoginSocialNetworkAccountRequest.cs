/*
 * Holds a guest id together with social account details and an auth token as an Sfs2X serializable
 * request. The social network code is stored as an int. The SocialNetworkType property casts that
 * int to and from the enum, while getSocialNetworkType and setSocialNetworkType work with the raw
 * int. Two constructors differ only in taking the code as enum or int, and both set all seven
 * fields.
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
                    public class LoginSocialNetworkAccountRequest : SerializableSFSType
                    {
                        /// <summary>
                        /// Null after the parameterless constructor, like every string field below.
                        /// None of them is validated or trimmed.
                        /// </summary>
                        private string guestId;
                        private string socialNumberId;
                        private string firstName;
                        private string lastName;
                        /// <summary>
                        /// Held as a plain string. No date parsing happens, so any text is
                        /// accepted.
                        /// </summary>
                        private string birthday;
                        private string authToken;
                        /// <summary>
                        /// Stored as int so that both constructor overloads and the Java-style
                        /// accessors can share one field.
                        /// </summary>
                        private int socialNetworkType;

                        public LoginSocialNetworkAccountRequest()
                        {
                        }

                        /// <summary>
                        /// Casts the enum argument to its underlying int before storing it. All
                        /// other arguments are kept as given, and null strings are allowed.
                        /// </summary>
                        public LoginSocialNetworkAccountRequest(string guestId, string socialNumberId, string firstName, string lastName, string birthday, string authToken, SocialNetworkType socialNetworkType)
                        {
                            this.guestId = guestId;
                            this.socialNumberId = socialNumberId;
                            this.firstName = firstName;
                            this.lastName = lastName;
                            this.birthday = birthday;
                            this.authToken = authToken;
                            this.socialNetworkType = (int) socialNetworkType;
                        }

                        /// <summary>
                        /// Stores the int code unchanged, even a value that no SocialNetworkType
                        /// member has.
                        /// </summary>
                        public LoginSocialNetworkAccountRequest(string guestId, string socialNumberId, string firstName, string lastName, string birthday, string authToken, int socialNetworkType)
                        {
                            this.guestId = guestId;
                            this.socialNumberId = socialNumberId;
                            this.firstName = firstName;
                            this.lastName = lastName;
                            this.birthday = birthday;
                            this.authToken = authToken;
                            this.socialNetworkType = socialNetworkType;
                        }

                        public string GuestId
                        {
                            get { return guestId; }
                            set { guestId = value; }
                        }

                        public string SocialNumberId
                        {
                            get { return socialNumberId; }
                            set { socialNumberId = value; }
                        }

                        public string FirstName
                        {
                            get { return firstName; }
                            set { firstName = value; }
                        }

                        public string LastName
                        {
                            get { return lastName; }
                            set { lastName = value; }
                        }

                        public string Birthday
                        {
                            get { return birthday; }
                            set { birthday = value; }
                        }

                        public string AuthToken
                        {
                            get { return authToken; }
                            set { authToken = value; }
                        }

                        public SocialNetworkType SocialNetworkType
                        {
                            // Cast without validation, so an undefined int in the field comes back
                            // as an unnamed enum value instead of throwing.
                            get { return (SocialNetworkType) socialNetworkType; }
                            // Stores the enum's underlying number, the same value that
                            // getSocialNetworkType later returns.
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

                        public string getSocialNumberId()
                        {
                            return socialNumberId;
                        }

                        public void setSocialNumberId(string value)
                        {
                            socialNumberId = value;
                        }

                        public string getFirstName()
                        {
                            return firstName;
                        }

                        public void setFirstName(string value)
                        {
                            firstName = value;
                        }

                        public string getLastName()
                        {
                            return lastName;
                        }

                        public void setLastName(string value)
                        {
                            lastName = value;
                        }

                        public string getBirthday()
                        {
                            return birthday;
                        }

                        public void setBirthday(string value)
                        {
                            birthday = value;
                        }

                        public string getAuthToken()
                        {
                            return authToken;
                        }

                        public void setAuthToken(string value)
                        {
                            authToken = value;
                        }

                        /// <summary>
                        /// Returns the raw int rather than the enum, which is useful where only the
                        /// numeric code is needed.
                        /// </summary>
                        public int getSocialNetworkType()
                        {
                            return socialNetworkType;
                        }

                        /// <summary>
                        /// Any int is accepted. It is not checked against SocialNetworkType.
                        /// </summary>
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
