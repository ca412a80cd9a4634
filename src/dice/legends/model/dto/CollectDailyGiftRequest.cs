/*
 * Carries one gift token string as a serializable request; the GitfToken property and the
 * getGitfToken/setGitfToken methods read and write the same field.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class CollectDailyGiftRequest : SerializableSFSType {
		private string gitfToken;
		
		public CollectDailyGiftRequest() {}
		
		public CollectDailyGiftRequest(string gitfToken) {
			this.gitfToken = gitfToken;
		}

		public string GitfToken { 
			get { return gitfToken; } 
			set { this.gitfToken = value; }
		}

		public string getGitfToken() { 
			return gitfToken; 
		}
		
		public void setGitfToken(string value) { 
			this.gitfToken = value;
		}
	}
}
