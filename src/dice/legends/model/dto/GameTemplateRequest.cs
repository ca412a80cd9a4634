/*
 * Identifies a single game template by a long id in a serializable request; the TemplateId
 * property and the get/set methods share that one field, which is 0 after the empty constructor.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GameTemplateRequest : SerializableSFSType {
		private long templateId;
		
		public GameTemplateRequest() {}
		
		public GameTemplateRequest(long templateId) {
			this.templateId = templateId;
		}

		public long TemplateId { 
			get { return templateId; } 
			set { this.templateId = value; }
		}

		public long getTemplateId() { 
			return templateId; 
		}
		
		public void setTemplateId(long value) { 
			this.templateId = value;
		}
	}
}
