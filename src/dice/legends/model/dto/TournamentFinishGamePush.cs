/*
 * Push message for the end of a tournament game. It carries place, a double prize, the
 * RoundTemplate of the round and the GameTemplate, each with a property and a get/set method pair
 * over the same field. Both templates are stored by reference, so later changes to an assigned
 * RoundTemplate or GameTemplate show through this push too.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class TournamentFinishGamePush : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
		private int place;
		private double prize;
		private RoundTemplate gameTemplateRound;
		private GameTemplate gameTemplate;

        public TournamentFinishGamePush()
		{
		}

		/// <summary>
		/// The order is place, prize, round template, game template. The two templates have
		/// different types, so the compiler rejects passing them swapped.
		/// </summary>
		public TournamentFinishGamePush(int place, double prize, RoundTemplate gameTemplateRound, GameTemplate gameTemplate)
		{
			this.place = place;
			this.prize = prize;
			this.gameTemplateRound = gameTemplateRound;
			this.gameTemplate = gameTemplate;
		}

        public int Place
        {
			get { return place; }
			set { place = value; }
        }

        public double Prize
        {
			get { return prize; }
			set { prize = value; }
        }

        public RoundTemplate GameTemplateRound
        {
			get { return gameTemplateRound; }
			set { gameTemplateRound = value; }
        }

        public GameTemplate GameTemplate
        {
			get { return gameTemplate; }
			set { gameTemplate = value; }
        }

		public int getPlace()
		{
			return this.place;
		}

		public void setPlace(int value)
		{
			this.place = value;
		}

		public double getPrize()
		{
			return this.prize;
		}

		public void setPrize(double value)
		{
			this.prize = value;
		}

		public RoundTemplate getGameTemplateRound()
		{
			return this.gameTemplateRound;
		}

		public void setGameTemplateRound(RoundTemplate value)
		{
			this.gameTemplateRound = value;
		}

		public GameTemplate getGameTemplate()
		{
			return this.gameTemplate;
		}

		public void setGameTemplate(GameTemplate value)
		{
			this.gameTemplate = value;
		}
    }
}
