/*
 * Holds DailyGift entries in an ArrayList; the Gifts property gives a fresh typed copy on each
 * read, while getGifts/setGifts share the stored ArrayList by reference.
 */
using System.Collections;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GetDailyGiftResponse : SerializableSFSType {
		private ArrayList gifts;
		
		public GetDailyGiftResponse() {}
		
		public GetDailyGiftResponse(ArrayList gifts) {
			this.gifts = gifts;
		}

		public System.Collections.Generic.IList<DailyGift> Gifts { 
			get { return gifts.Cast<DailyGift>().ToList(); } 
			set { this.gifts = new ArrayList(value.ToList()); }
		}

		public ArrayList getGifts() { 
			return gifts; 
		}
		
		public void setGifts(ArrayList value) { 
			this.gifts = value;
		}
	}
}
