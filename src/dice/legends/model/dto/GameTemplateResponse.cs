/*
 * Wraps one GameTemplate reference in a serializable reply; the GameTemplates property and the
 * getGameTemplates/setGameTemplates methods both read and write that single field, which is null
 * until assigned.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GameTemplateResponse : SerializableSFSType {
		private GameTemplate gameTemplates;
		
		public GameTemplateResponse() {}
		
		public GameTemplateResponse(GameTemplate gameTemplates) {
			this.gameTemplates = gameTemplates;
		}

		public GameTemplate GameTemplates { 
			get { return gameTemplates; } 
			set { this.gameTemplates = value; }
		}

		public GameTemplate getGameTemplates() { 
			return gameTemplates; 
		}
		
		public void setGameTemplates(GameTemplate value) { 
			this.gameTemplates = value;
		}
	}
}
