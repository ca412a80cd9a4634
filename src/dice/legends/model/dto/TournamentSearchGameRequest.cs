/*
 * Starts a tournament game search keyed by a long tournamentId and an int roundId, each exposed
 * through a property and a matching get/set pair, both 0 after the empty constructor.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class TournamentSearchGameRequest : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private long tournamentId;
        private int roundId;

        public TournamentSearchGameRequest()
        {
        }

        /// <summary>
        /// An int widens to long, so an int value fits either position; the order is tournament
        /// then round. The cancel request pairs the same roundId with an int templateId.
        /// </summary>
        public TournamentSearchGameRequest(long tournamentId, int roundId)
        {
            this.tournamentId = tournamentId;
            this.roundId = roundId;
        }

        public long TournamentId
        {
            get { return tournamentId; }
            set { tournamentId = value; }
        }

        public int RoundId
        {
            get { return roundId; }
            set { roundId = value; }
        }

        public long getTournamentId()
        {
            return this.tournamentId;
        }

        public void setTournamentId(long value)
        {
            this.tournamentId = value;
        }

        public int getRoundId()
        {
            return this.roundId;
        }

        public void setRoundId(int value)
        {
            this.roundId = value;
        }
    }
}
