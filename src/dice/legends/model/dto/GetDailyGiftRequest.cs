/*
 * Carries one social network id string as a serializable request; the property and the get/set
 * methods read and write the same field, which is null until set.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GetDailyGiftRequest : SerializableSFSType {
		private string socialNetworkId;
		
		public GetDailyGiftRequest() {}
		
		public GetDailyGiftRequest(string socialNetworkId) {
			this.socialNetworkId = socialNetworkId;
		}

		public string SocialNetworkId { 
			get { return socialNetworkId; } 
			set { this.socialNetworkId = value; }
		}

		public string getSocialNetworkId() { 
			return socialNetworkId; 
		}
		
		public void setSocialNetworkId(string value) { 
			this.socialNetworkId = value;
		}
	}
}
