/*
 * Holds one long template id for an Sfs2X serializable request. The TemplateId property and the
 * Java-style getter and setter all use the one field.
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
                    public class JackpotLiveFeedRequest : SerializableSFSType
                    {
                        /// <summary>
                        /// Defaults to 0. The value is stored exactly as passed, with no
                        /// validation.
                        /// </summary>
                        private long templateId;

                        public JackpotLiveFeedRequest()
                        {
                        }

                        /// <summary>
                        /// Assigns the id directly, which leaves the instance fully populated.
                        /// </summary>
                        public JackpotLiveFeedRequest(long templateId)
                        {
                            this.templateId = templateId;
                        }

                        public long TemplateId
                        {
                            get { return templateId; }
                            set { templateId = value; }
                        }

                        public long getTemplateId()
                        {
                            return templateId;
                        }

                        public void setTemplateId(long value)
                        {
                            templateId = value;
                        }
                    }
                }
            }
        }
    }
}
