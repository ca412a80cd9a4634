/*
 * Holds UserRating entries in an ArrayList. Each read of TopUserRating casts and copies the whole
 * list, so repeated reads in a loop build a new List every time; getTopUserRating returns the
 * stored list directly.
 */
using System.Collections;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GetTopRatingTournamentResponse : SerializableSFSType {
		private ArrayList topUserRating;
		
		public GetTopRatingTournamentResponse() {}
		
		public GetTopRatingTournamentResponse(ArrayList topUserRating) {
			this.topUserRating = topUserRating;
		}

		public System.Collections.Generic.IList<UserRating> TopUserRating { 
			get { return topUserRating.Cast<UserRating>().ToList(); } 
			set { this.topUserRating = new ArrayList(value.ToList()); }
		}

		public ArrayList getTopUserRating() { 
			return topUserRating; 
		}
		
		public void setTopUserRating(ArrayList value) { 
			this.topUserRating = value;
		}
	}
}
