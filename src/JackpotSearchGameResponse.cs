/*
 * Wraps one ErrorData result for an Sfs2X serializable response. The Result property and the
 * Java-style accessors share the single field.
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
                    public class JackpotSearchGameResponse : SerializableSFSType
                    {
                        /// <summary>
                        /// Null until it is assigned. Every accessor returns the stored reference
                        /// rather than a copy.
                        /// </summary>
                        private ErrorData result;

                        public JackpotSearchGameResponse()
                        {
                        }

                        /// <summary>
                        /// Stores the reference as given, and null is accepted.
                        /// </summary>
                        public JackpotSearchGameResponse(ErrorData result)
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
