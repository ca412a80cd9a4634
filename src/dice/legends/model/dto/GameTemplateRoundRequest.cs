/*
 * Carries the long id of a game template as a serializable request; the property and get/set
 * methods share one field, and the empty constructor leaves it at 0.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GameTemplateRoundRequest : SerializableSFSType {
		private long gameTemplateId;
		
		public GameTemplateRoundRequest() {}
		
		public GameTemplateRoundRequest(long gameTemplateId) {
			this.gameTemplateId = gameTemplateId;
		}

		public long GameTemplateId { 
			get { return gameTemplateId; } 
			set { this.gameTemplateId = value; }
		}

		public long getGameTemplateId() { 
			return gameTemplateId; 
		}
		
		public void setGameTemplateId(long value) { 
			this.gameTemplateId = value;
		}
	}
}
