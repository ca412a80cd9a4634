/*
 * Asks to cancel a tournament game search identified by an int templateId and an int roundId. Each
 * is readable through a property or a get/set pair over the same field, and both are 0 after the
 * empty constructor.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class TournamentSearchGameCancelRequest : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private int templateId;
        private int roundId;

        public TournamentSearchGameCancelRequest()
        {
        }

        /// <summary>
        /// Both arguments are int, so passing them as (roundId, templateId) compiles; the order is
        /// template first. The search request pairs roundId with a long tournamentId instead.
        /// </summary>
        public TournamentSearchGameCancelRequest(int templateId, int roundId)
        {
            this.templateId = templateId;
            this.roundId = roundId;
        }

        public int TemplateId
        {
            get { return templateId; }
            set { templateId = value; }
        }

        public int RoundId
        {
            get { return roundId; }
            set { roundId = value; }
        }

        public int getTemplateId()
        {
            return this.templateId;
        }

        public void setTemplateId(int value)
        {
            this.templateId = value;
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
