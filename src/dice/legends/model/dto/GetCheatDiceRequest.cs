/*
 * Sends two lists of ints, dice and cheatDice, each stored as an ArrayList of boxed values. The
 * typed properties unbox every element on read, so an element boxed as any type other than int,
 * such as a long, throws InvalidCastException; the get/set methods pass the ArrayList through as
 * it is.
 */
using System.Collections;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GetCheatDiceRequest : SerializableSFSType {
		private ArrayList dice;
		private ArrayList cheatDice;
		
		public GetCheatDiceRequest() {}
		
		public GetCheatDiceRequest(ArrayList dice, ArrayList cheatDice) {
			this.dice = dice;
			this.cheatDice = cheatDice;
		}
		
		public System.Collections.Generic.IList<int> Dice { 
			get { return dice.Cast<int>().ToList(); } 
			set { this.dice = new ArrayList(value.ToList()); }
		}
		
		public System.Collections.Generic.IList<int> CheatDice { 
			get { return cheatDice.Cast<int>().ToList(); } 
			set { this.cheatDice = new ArrayList(value.ToList()); }
		}

		public ArrayList getDice() { 
			return dice; 
		}
		
		public void setDice(ArrayList value) { 
			this.dice = value;
		}
		
		public ArrayList getCheatDice() { 
			return cheatDice; 
		}
		
		public void setCheatDice(ArrayList value) { 
			this.cheatDice = value;
		}
	}
}
