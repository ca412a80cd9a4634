/*
 * Wraps one ErrorData result for an Sfs2X serializable response. The Result property and the
 * getResult and setResult methods read and write the single field.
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
                    public class LogoutSocialNetworkAccountResponse : SerializableSFSType
                    {
                        /// <summary>
                        /// Null after the parameterless constructor. Each accessor returns this
                        /// exact reference, not a copy.
                        /// </summary>
                        private ErrorData result;

                        public LogoutSocialNetworkAccountResponse()
                        {
                        }

                        /// <summary>
                        /// Keeps the given reference, and null is accepted.
                        /// </summary>
                        public LogoutSocialNetworkAccountResponse(ErrorData result)
                        {
                            this.result = result;
                        }

                        public ErrorData Result
                        {
                            get { return result; }
                            set { result = value; }
                        }

                        public ErrorData getResult()
                        {
                            return result;
                        }

                        public void setResult(ErrorData value)
                        {
                            result = value;
                        }
                    }
                }
            }
        }
    }
}
