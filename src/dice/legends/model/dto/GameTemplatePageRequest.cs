/*
 * Carries a page number and a page size as a serializable request. Both ints are stored exactly as
 * passed, with no check, so zero or negative values reach the serializer unchanged.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GameTemplatePageRequest : SerializableSFSType {
		private int page;
		private int size;
		
		public GameTemplatePageRequest() {}
		
		public GameTemplatePageRequest(int page, int size) {
			this.page = page;
			this.size = size;
		}

		public int Page { 
			get { return page; } 
			set { this.page = value; }
		}
		public int Size { 
			get { return size; } 
			set { this.size = value; }
		}

		public int getPage() { 
			return page; 
		}
		
		public void setPage(int value) { 
			this.page = value;
		}
		
		public int getSize() { 
			return size; 
		}
		
		public void setSize(int value) { 
			this.size = value;
		}
	}
}
