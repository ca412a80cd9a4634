using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	/// <summary>
	/// The stored tutorial status string, in the form ITutorialState.Serialize writes; empty when
	/// nothing was saved.
	/// </summary>
	public class GetTutorialStatusResponse : SerializableSFSType {
		private string status;

		public GetTutorialStatusResponse() {}

		public GetTutorialStatusResponse(string status) {
			this.status = status;
		}

		public string Status {
			get { return status; }
			set { this.status = value; }
		}
	}
}
