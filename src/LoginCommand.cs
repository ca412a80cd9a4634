/*
 * Bundles a user's identity fields, an auth token, two enum-typed codes and a list of
 * OptionParameter entries as an Sfs2X serializable type. The two codes are held as raw ints. C#
 * enum properties cast those ints on every access, while the Java-style getters and setters expose
 * the ints directly. The options list is copied by the IList<OptionParameter> property but shared
 * by reference through getOptions and setOptions. Either constructor fills all nine fields at
 * once.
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
                    public class LoginCommand : SerializableSFSType
                    {
                        /// <summary>
                        /// All six string fields are null after the parameterless constructor. None
                        /// of them is parsed or checked, so a birthday or email in any format is
                        /// stored as is.
                        /// </summary>
                        private string socialNumberId;
                        private string firstName;
                        private string lastName;
                        private string birthday;
                        private string email;
                        private string authToken;
                        /// <summary>
                        /// Kept as int rather than GenderType, so a value read back through
                        /// getGenderType is the enum's underlying number.
                        /// </summary>
                        private int genderType;
                        /// <summary>
                        /// Also stored as a plain int. The SocialNetworkType property converts it
                        /// on each read and write.
                        /// </summary>
                        private int socialNetworkType;
                        /// <summary>
                        /// Null by default. Elements must be OptionParameter instances for the
                        /// Options property to read them.
                        /// </summary>
                        private System.Collections.ArrayList options;

                        public LoginCommand()
                        {
                        }

                        /// <summary>
                        /// Casts each enum argument to its underlying int. An enum member whose
                        /// value is 2 is stored as 2.
                        /// </summary>
                        public LoginCommand(string socialNumberId, string firstName, string lastName, string birthday, string email, string authToken, GenderType genderType, SocialNetworkType socialNetworkType, System.Collections.ArrayList options)
                        {
                            this.socialNumberId = socialNumberId;
                            this.firstName = firstName;
                            this.lastName = lastName;
                            this.birthday = birthday;
                            this.email = email;
                            this.authToken = authToken;
                            this.genderType = (int) genderType;
                            this.socialNetworkType = (int) socialNetworkType;
                            this.options = options;
                        }

                        /// <summary>
                        /// Stores the two codes exactly as passed, even values that match no enum
                        /// member. GenderType then returns such a value unchanged, so 99 reads back
                        /// as (GenderType)99 with no error.
                        /// </summary>
                        public LoginCommand(string socialNumberId, string firstName, string lastName, string birthday, string email, string authToken, int genderType, int socialNetworkType, System.Collections.ArrayList options)
                        {
                            this.socialNumberId = socialNumberId;
                            this.firstName = firstName;
                            this.lastName = lastName;
                            this.birthday = birthday;
                            this.email = email;
                            this.authToken = authToken;
                            this.genderType = genderType;
                            this.socialNetworkType = socialNetworkType;
                            this.options = options;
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

                        public string Email
                        {
                            get { return email; }
                            set { email = value; }
                        }

                        public string AuthToken
                        {
                            get { return authToken; }
                            set { authToken = value; }
                        }

                        /// <summary>
                        /// The cast never validates, so any int in the field comes back as an enum
                        /// value, whether or not a named member matches it.
                        /// </summary>
                        public GenderType GenderType
                        {
                            get { return (GenderType) genderType; }
                            set { genderType = (int) value; }
                        }

                        /// <summary>
                        /// Same conversion rule as GenderType, applied to the social network code.
                        /// </summary>
                        public SocialNetworkType SocialNetworkType
                        {
                            get { return (SocialNetworkType) socialNetworkType; }
                            set { socialNetworkType = (int) value; }
                        }

                        public IList<OptionParameter> Options
                        {
                            // Builds a new List<OptionParameter> on each read, so changes to it do
                            // not alter this command. A null field or an element of another type
                            // throws.
                            get { return System.Linq.Enumerable.ToList<OptionParameter>(System.Linq.Enumerable.Cast<OptionParameter>(options)); }
                            // Copies the given list into a new ArrayList. A null value throws
                            // ArgumentNullException.
                            set { options = new System.Collections.ArrayList(System.Linq.Enumerable.ToList<OptionParameter>(value)); }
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

                    public string getEmail()
                    {
                        return email;
                    }

                    public void setEmail(string value)
                    {
                        email = value;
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
                    /// Returns the raw int without casting, which is the same number the enum
                    /// property converts.
                    /// </summary>
                    public int getGenderType()
                    {
                        return genderType;
                    }

                    /// <summary>
                    /// Accepts any int, with no check against GenderType members.
                    /// </summary>
                    public void setGenderType(int value)
                    {
                        genderType = value;
                    }

                    public int getSocialNetworkType()
                    {
                        return socialNetworkType;
                    }

                    /// <summary>
                    /// Like setGenderType, any int is stored as is.
                    /// </summary>
                    public void setSocialNetworkType(int value)
                    {
                        socialNetworkType = value;
                    }

                    /// <summary>
                    /// Returns the stored ArrayList itself, so adding to it changes this command.
                    /// This differs from Options, which always copies.
                    /// </summary>
                    public System.Collections.ArrayList getOptions()
                    {
                        return options;
                    }

                    /// <summary>
                    /// Stores the reference, so later edits to the caller's list show up here.
                    /// </summary>
                    public void setOptions(System.Collections.ArrayList value)
                    {
                        options = value;
                    }}
                }
            }
        }
    }
}
