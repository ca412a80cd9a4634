/*
 * Carries one free-form string as a serializable request; the Data property and the
 * getData/setData methods read and write the same field.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class ClientReadyRequest : SerializableSFSType {
		private string data;
		
		public ClientReadyRequest() {}
		
		public ClientReadyRequest(string data) {
			this.data = data;
		}

		public string Data { 
			get { return data; } 
			set { this.data = value; }
		}

		public string getData() { 
			return data; 
		}
		
		public void setData(string value) { 
			this.data = value;
		}
	}
}
