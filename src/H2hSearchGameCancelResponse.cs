/*
 * Wraps a single ErrorData result for an Sfs2X serializable response. The Result property and the
 * getResult and setResult methods all read and write the one field.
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
                    public class H2hSearchGameCancelResponse : SerializableSFSType
                    {
                        /// <summary>
                        /// Null after the parameterless constructor. The getters hand back the same
                        /// ErrorData reference without copying it, so changes made through it
                        /// affect this response.
                        /// </summary>
                        private ErrorData result;

                        public H2hSearchGameCancelResponse()
                        {
                        }

                        /// <summary>
                        /// Keeps the caller's reference, and null is accepted.
                        /// </summary>
                        public H2hSearchGameCancelResponse(ErrorData result)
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
