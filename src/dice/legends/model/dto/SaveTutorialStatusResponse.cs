/*
 * Wraps one ErrorData result for the tutorial-status save, readable through the Result property or
 * getResult/setResult on the same field; it stays null when built with the empty constructor.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class SaveTutorialStatusResponse : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private ErrorData result;

        public SaveTutorialStatusResponse()
        {
        }

        public SaveTutorialStatusResponse(ErrorData result)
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
