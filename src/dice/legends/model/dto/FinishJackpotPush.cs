/*
 * Carries one GameTemplate as a serializable push message; the property and get/set methods share
 * one field, and the template is held by reference, so later changes to that object are visible
 * through this message.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class FinishJackpotPush : SerializableSFSType {
		private GameTemplate gameTemplate;
		
		public FinishJackpotPush() {}
		
		public FinishJackpotPush(GameTemplate gameTemplate) {
			this.gameTemplate = gameTemplate;
		}

		public GameTemplate GameTemplate { 
			get { return gameTemplate; } 
			set { this.gameTemplate = value; }
		}

		public GameTemplate getGameTemplate() { 
			return gameTemplate; 
		}
		
		public void setGameTemplate(GameTemplate value) { 
			this.gameTemplate = value;
		}
	}
}
