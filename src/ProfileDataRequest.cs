/*
 * Holds one social number id string as an Sfs2X serializable request. The SocialNumberId property
 * and the getSocialNumberId and setSocialNumberId methods read and write the same field.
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
                    public class ProfileDataRequest : SerializableSFSType
                    {
                        /// <summary>
                        /// Null after the parameterless constructor. Empty strings and any format
                        /// are accepted without checks.
                        /// </summary>
                        private string socialNumberId;

                        public ProfileDataRequest()
                        {
                        }

                        /// <summary>
                        /// Sets the only field, so no further setup is needed.
                        /// </summary>
                        public ProfileDataRequest(string socialNumberId)
                        {
                            this.socialNumberId = socialNumberId;
                        }

                        public string SocialNumberId
                        {
                            get { return socialNumberId; }
                            set { socialNumberId = value; }
                        }

                        public string getSocialNumberId()
                        {
                            return socialNumberId;
                        }

                        /// <summary>
                        /// Replaces the id with any string, including null.
                        /// </summary>
                        public void setSocialNumberId(string value)
                        {
                            socialNumberId = value;
                        }
                    }
                }
            }
        }
    }
}
