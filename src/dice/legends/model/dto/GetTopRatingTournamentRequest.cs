/*
 * Carries a game template id and a rating type as a serializable request. The type is stored as an
 * int: one constructor and the TopRatingType property convert from and to the enum, while the
 * other constructor and the get/set methods use the raw number.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto {
	public class GetTopRatingTournamentRequest : SerializableSFSType {
		private long gameTemplateId;
		private int topRatingType;
		
		public GetTopRatingTournamentRequest() {}
		
		public GetTopRatingTournamentRequest(long gameTemplateId, TopRatingLimitType topRatingType) {
			this.gameTemplateId = gameTemplateId;
			this.topRatingType = (int)topRatingType;
		}
		
		/// <summary>
		/// No range check here: an int that matches no TopRatingLimitType member is stored and
		/// later read back through the property as an unnamed enum value.
		/// </summary>
		public GetTopRatingTournamentRequest(long gameTemplateId, int topRatingType) {
			this.gameTemplateId = gameTemplateId;
			this.topRatingType = topRatingType;
		}

		public long GameTemplateId { 
			get { return gameTemplateId; } 
			set { this.gameTemplateId = value; }
		}

		public TopRatingLimitType TopRatingType { 
			get { return (TopRatingLimitType)topRatingType; } 
			set { this.topRatingType = (int)value; }
		}

		public long getGameTemplateId() { 
			return gameTemplateId; 
		}
		
		public void setGameTemplateId(long value) { 
			this.gameTemplateId = value;
		}
		
		public int getTopRatingType() { 
			return topRatingType; 
		}
		
		public void setTopRatingType(int value) { 
			this.topRatingType = value;
		}
	}
}
