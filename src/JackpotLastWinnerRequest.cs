/*
 * Holds one long template id for an Sfs2X serializable request. The TemplateId property and the
 * getTemplateId and setTemplateId methods read and write the single field.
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
                    public class JackpotLastWinnerRequest : SerializableSFSType
                    {
                        /// <summary>
                        /// Stays 0 when the parameterless constructor is used. Any long, including
                        /// a negative one, is kept as given.
                        /// </summary>
                        private long templateId;

                        public JackpotLastWinnerRequest()
                        {
                        }

                        /// <summary>
                        /// Sets the only field, so no setter call is needed afterwards.
                        /// </summary>
                        public JackpotLastWinnerRequest(long templateId)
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
