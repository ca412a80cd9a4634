/*
 * Holds only an ErrorData result for a search cancel, exposed through the Result property and
 * getResult/setResult on one field, and null until assigned.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class TournamentSearchGameCancelResponse : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private ErrorData result;

        public TournamentSearchGameCancelResponse()
        {
        }

        public TournamentSearchGameCancelResponse(ErrorData result)
        {
            this.result = result;
        }

        public ErrorData Result
        {
            get { return result; }
            set { result = value; }
        }

        public ErrorData getResult()
        {
            return this.result;
        }

        public void setResult(ErrorData value)
        {
            this.result = value;
        }
    }
}
