/*
 * Holds LeaderBoard entries in an ArrayList field. The typed property builds a fresh List on each
 * read and copies into a new ArrayList on each write, while getLeaderBoards/setLeaderBoards hand
 * over the stored ArrayList itself, by reference.
 */
using System.Collections;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GameLeaderBoardResponse : SerializableSFSType {
		private ArrayList leaderBoards;
		
		public GameLeaderBoardResponse() {}
		
		public GameLeaderBoardResponse(ArrayList leaderBoards) {
			this.leaderBoards = leaderBoards;
		}

		public System.Collections.Generic.IList<LeaderBoard> LeaderBoards { 
			get { return leaderBoards.Cast<LeaderBoard>().ToList(); } 
			set { this.leaderBoards = new ArrayList(value.ToList()); }
		}

		public ArrayList getLeaderBoards() { 
			return leaderBoards; 
		}
		
		public void setLeaderBoards(ArrayList value) { 
			this.leaderBoards = value;
		}
	}
}
