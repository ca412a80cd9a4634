/*
 * Wraps one ErrorData result for an Sfs2X serializable response. The Result property and the
 * Java-style accessors read and write the same field.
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
                    public class H2hSearchGameResponse : SerializableSFSType
                    {
                        /// <summary>
                        /// Null until it is set. Every accessor returns the stored reference
                        /// itself, not a copy.
                        /// </summary>
                        private ErrorData result;

                        public H2hSearchGameResponse()
                        {
                        }

                        /// <summary>
                        /// Stores the given reference unchanged, including null.
                        /// </summary>
                        public H2hSearchGameResponse(ErrorData result)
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
