/*
 * Holds a single ErrorData result in a serializable type; the property and the get/set methods
 * share one field, which is null until a constructor or setter assigns it.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class CollectDiceResponse : SerializableSFSType {
		private ErrorData result;
		
		public CollectDiceResponse() {}
		
		public CollectDiceResponse(ErrorData result) {
			this.result = result;
		}

		public ErrorData Result { 
			get { return result; } 
			set { this.result = value; }
		}

		public ErrorData getResult() { 
			return result; 
		}
		
		public void setResult(ErrorData value) { 
			this.result = value;
		}
	}
}
