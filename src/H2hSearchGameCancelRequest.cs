/*
 * Holds one int template id for an Sfs2X serializable request. The TemplateId property and the
 * Java-style getter and setter share the single field.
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
                    public class H2hSearchGameCancelRequest : SerializableSFSType
                    {
                        /// <summary>
                        /// Declared as int, so ids are limited to the int range. The field stays 0
                        /// when the parameterless constructor is used.
                        /// </summary>
                        private int templateId;

                        public H2hSearchGameCancelRequest()
                        {
                        }

                        /// <summary>
                        /// Stores the id as given, with no check for zero or negative values.
                        /// </summary>
                        public H2hSearchGameCancelRequest(int templateId)
                        {
                            this.templateId = templateId;
                        }

                        public int TemplateId
                        {
                            get { return templateId; }
                            set { templateId = value; }
                        }

                        public int getTemplateId()
                        {
                            return templateId;
                        }

                        public void setTemplateId(int value)
                        {
                            templateId = value;
                        }
                    }
                }
            }
        }
    }
}
