/*
 * Holds one long template id for an Sfs2X serializable request. The TemplateId property and the
 * getTemplateId and setTemplateId methods read and write the same field.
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
                    public class JackpotSearchGameRequest : SerializableSFSType
                    {
                        /// <summary>
                        /// Zero after the parameterless constructor. No range or sign check is
                        /// applied.
                        /// </summary>
                        private long templateId;

                        public JackpotSearchGameRequest()
                        {
                        }

                        /// <summary>
                        /// Sets the only field, so the object is complete without further calls.
                        /// </summary>
                        public JackpotSearchGameRequest(long templateId)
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
