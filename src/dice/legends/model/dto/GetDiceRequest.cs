/*
 * Sends a list of ints stored as an ArrayList; the Dice property copies in both directions, while
 * getDice/setDice share the ArrayList itself with the caller.
 */
using System.Collections;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GetDiceRequest : SerializableSFSType {
		private ArrayList dice;
		
		public GetDiceRequest() {}
		
		public GetDiceRequest(ArrayList dice) {
			this.dice = dice;
		}
		
		public System.Collections.Generic.IList<int> Dice { 
			get { return dice.Cast<int>().ToList(); } 
			set { this.dice = new ArrayList(value.ToList()); }
		}

		public ArrayList getDice() { 
			return dice; 
		}
		
		public void setDice(ArrayList value) { 
			this.dice = value;
		}
	}
}
