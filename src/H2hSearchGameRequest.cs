/*
 * Holds one long template id for an Sfs2X serializable request. The TemplateId property and the
 * getTemplateId and setTemplateId methods share the single field.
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
                    public class H2hSearchGameRequest : SerializableSFSType
                    {
                        /// <summary>
                        /// A 64-bit value that defaults to 0 under the parameterless constructor.
                        /// Nothing checks its range or sign.
                        /// </summary>
                        private long templateId;

                        public H2hSearchGameRequest()
                        {
                        }

                        /// <summary>
                        /// Assigns the id directly, so an instance built here is complete without
                        /// calling a setter.
                        /// </summary>
                        public H2hSearchGameRequest(long templateId)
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
