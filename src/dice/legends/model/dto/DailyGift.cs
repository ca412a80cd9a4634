/*
 * Describes one gift as an amount plus a sender name and a sender avatar string, and is the
 * element type that GetDailyGiftResponse casts its list entries to. Each field is exposed twice,
 * through a property and a get/set method, both backed by the same storage.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class DailyGift : SerializableSFSType {
		/// <summary>
		/// The amount is a double, so fractional values pass through unchanged and no rounding or
		/// range check happens here.
		/// </summary>
		private double gitfAmount;
		private string senderName;
		private string senderAvatar;
		
		public DailyGift() {}
		
		public DailyGift(double gitfAmount, string senderName, string senderAvatar) {
			this.gitfAmount = gitfAmount;
			this.senderName = senderName;
			this.senderAvatar = senderAvatar;
		}

		public double GitfAmount { 
			get { return gitfAmount; } 
			set { this.gitfAmount = value; }
		}

		public string SenderName { 
			get { return senderName; } 
			set { this.senderName = value; }
		}
		public string SenderAvatar { 
			get { return senderAvatar; } 
			set { this.senderAvatar = value; }
		}

		public double getGitfAmount() { 
			return gitfAmount; 
		}
		
		public void setGitfAmount(double value) { 
			this.gitfAmount = value;
		}
		
		public string getSenderName() { 
			return senderName; 
		}
		
		public void setSenderName(string value) { 
			this.senderName = value;
		}
		
		public string getSenderAvatar() { 
			return senderAvatar; 
		}
		
		public void setSenderAvatar(string value) { 
			this.senderAvatar = value;
		}
	}
}
