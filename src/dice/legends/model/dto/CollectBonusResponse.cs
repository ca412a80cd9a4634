/*
 * Bundles a double bonus amount, an int next-collection value, a MegaBonus object and an ErrorData
 * result into one serializable reply. Each value lives in one private field reached through both a
 * property and a get/set method pair, so either style sees the same data, and nothing here
 * converts or checks the numbers.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class CollectBonusResponse : SerializableSFSType {
		private double collectBonus;
		private int nextCollectBonus;
		/// <summary>
		/// Reference fields stay null after the empty constructor, so readers must expect a missing
		/// MegaBonus or result until one is assigned.
		/// </summary>
		private MegaBonus megaBonus;
		private ErrorData result;
		
		public CollectBonusResponse() {}
		
		public CollectBonusResponse(double collectBonus, int nextCollectBonus, 
			MegaBonus megaBonus, ErrorData result) {
			this.collectBonus = collectBonus;
			this.nextCollectBonus = nextCollectBonus;
			this.megaBonus = megaBonus;
			this.result = result;
		}

		public double CollectBonus { 
			get { return collectBonus; } 
			set { this.collectBonus = value; }
		}
		public int NextCollectBonus { 
			get { return nextCollectBonus; } 
			set { this.nextCollectBonus = value; }
		}
		public MegaBonus MegaBonus { 
			get { return megaBonus; } 
			set { this.megaBonus = value; }
		}
		public ErrorData Result { 
			get { return result; } 
			set { this.result = value; }
		}

		public double getCollectBonus() { 
			return collectBonus; 
		}
		
		public void setCollectBonus(double value) { 
			this.collectBonus = value;
		}
		
		public int getNextCollectBonus() { 
			return nextCollectBonus; 
		}
		
		public void setNextCollectBonus(int value) { 
			this.nextCollectBonus = value;
		}
		
		public MegaBonus getMegaBonus() { 
			return megaBonus; 
		}
		
		public void setMegaBonus(MegaBonus value) { 
			this.megaBonus = value;
		}
		
		public ErrorData getResult() { 
			return result; 
		}
		
		public void setResult(ErrorData value) { 
			this.result = value;
		}
	}
}
