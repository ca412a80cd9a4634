/*
 * Holds a page number together with GameTemplate entries kept in an ArrayList. The typed
 * GameTemplates property casts every element on read, so a non-GameTemplate entry throws
 * InvalidCastException there, whereas getGameTemplates returns the raw ArrayList without any
 * check.
 */
using System.Collections;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GameTemplatePageResponse : SerializableSFSType {
		private ArrayList gameTemplates;
		private int page;
		
		public GameTemplatePageResponse() {}
		
		public GameTemplatePageResponse(ArrayList gameTemplates, int page) {
			this.gameTemplates = gameTemplates;
			this.page = page;
		}

		public System.Collections.Generic.IList<GameTemplate> GameTemplates { 
			get { return gameTemplates.Cast<GameTemplate>().ToList(); } 
			set { this.gameTemplates = new ArrayList(value.ToList()); }
		}
		public int Page { 
			get { return page; } 
			set { this.page = value; }
		}

		public ArrayList getGameTemplates() { 
			return gameTemplates; 
		}
		
		public void setGameTemplates(ArrayList value) { 
			this.gameTemplates = value;
		}
		
		public int getPage() { 
			return page; 
		}
		
		public void setPage(int value) { 
			this.page = value;
		}
	}
}
