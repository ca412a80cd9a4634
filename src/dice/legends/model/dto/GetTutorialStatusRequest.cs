/*
 * Carries one long user id as a serializable request; the property and get/set methods share the
 * field, which is 0 after the empty constructor.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GetTutorialStatusRequest : SerializableSFSType {
		private long userId;
		
		public GetTutorialStatusRequest() {}
		
		public GetTutorialStatusRequest(long userId) {
			this.userId = userId;
		}

		public long UserId { 
			get { return userId; } 
			set { this.userId = value; }
		}

		public long getUserId() { 
			return userId; 
		}
		
		public void setUserId(long value) { 
			this.userId = value;
		}
	}
}
