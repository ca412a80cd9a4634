/*
 * Returns int dice values, a zonk-combination flag and an ErrorData result in one serializable
 * reply. Dice are stored as an ArrayList of boxed ints: the Dice property unboxes and copies on
 * each read, and the get/set methods hand back the stored list itself.
 */
using System.Collections;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GetDiceResponse : SerializableSFSType {
		private ArrayList dice;
		/// <summary>
		/// Defaults to false after the empty constructor, so an unset flag reads the same as an
		/// explicit false.
		/// </summary>
		private bool zonkCombination;
		private ErrorData result;
		
		public GetDiceResponse() {}
		
		public GetDiceResponse(ArrayList dice, bool zonkCombination, ErrorData result) {
			this.dice = dice;
			this.zonkCombination = zonkCombination;
			this.result = result;
		}
		
		public System.Collections.Generic.IList<int> Dice { 
			get { return dice.Cast<int>().ToList(); } 
			set { this.dice = new ArrayList(value.ToList()); }
		}
		public bool ZonkCombination { 
			get { return zonkCombination; } 
			set { this.zonkCombination = value; }
		}
		public ErrorData Result { 
			get { return result; } 
			set { this.result = value; }
		}

		public ArrayList getDice() { 
			return dice; 
		}
		
		public void setDice(ArrayList value) { 
			this.dice = value;
		}
		
		public bool isZonkCombination() { 
			return zonkCombination; 
		}
		
		public void setZonkCombination(bool value) { 
			this.zonkCombination = value;
		}
		
		public ErrorData getResult() { 
			return result; 
		}
		
		public void setResult(ErrorData value) { 
			this.result = value;
		}
	}
}
