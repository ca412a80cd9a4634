/*
 * Pairs a gift token string with an ErrorData result in one serializable reply. Both fields are
 * reachable through a property and a get/set method pair that share storage, and both start as
 * null after the empty constructor.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class CollectDailyGiftResponse : SerializableSFSType {
		private string gitfToken;
		private ErrorData result;
		
		public CollectDailyGiftResponse() {}
		
		public CollectDailyGiftResponse(string gitfToken, ErrorData result) {
			this.gitfToken = gitfToken;
			this.result = result;
		}

		public string GitfToken { 
			get { return gitfToken; } 
			set { this.gitfToken = value; }
		}
		public ErrorData Result { 
			get { return result; } 
			set { this.result = value; }
		}

		public string getGitfToken() { 
			return gitfToken; 
		}
		
		public void setGitfToken(string value) { 
			this.gitfToken = value;
		}
		
		public ErrorData getResult() { 
			return result; 
		}
		
		public void setResult(ErrorData value) { 
			this.result = value;
		}
	}
}
