/*
 * Pairs RoundTemplate entries, held in an ArrayList, with one GameItem reference in a serializable
 * reply. Reading GameTemplatesRounds returns a new List, so adding to it leaves the stored
 * ArrayList untouched; writing it copies the given items into a new ArrayList.
 */
using System.Collections;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GameTemplateRoundResponse : SerializableSFSType {
		private ArrayList gameTemplatesRounds;
		private GameItem gameItem;
		
		public GameTemplateRoundResponse() {}
		
		public GameTemplateRoundResponse(ArrayList gameTemplatesRounds, GameItem gameItem) {
			this.gameTemplatesRounds = gameTemplatesRounds;
			this.gameItem = gameItem;
		}

		/// <summary>
		/// Reading this property before any list is set throws ArgumentNullException, because Cast
		/// is called on a null ArrayList.
		/// </summary>
		public System.Collections.Generic.IList<RoundTemplate> GameTemplatesRounds { 
			get { return gameTemplatesRounds.Cast<RoundTemplate>().ToList(); } 
			set { this.gameTemplatesRounds = new ArrayList(value.ToList()); }
		}
		public GameItem GameItem { 
			get { return gameItem; } 
			set { this.gameItem = value; }
		}

		public ArrayList getGameTemplatesRounds() { 
			return gameTemplatesRounds; 
		}
		
		public void setGameTemplatesRounds(ArrayList value) { 
			this.gameTemplatesRounds = value;
		}
		
		public GameItem getGameItem() { 
			return gameItem; 
		}
		
		public void setGameItem(GameItem value) { 
			this.gameItem = value;
		}
	}
}
