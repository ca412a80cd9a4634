/*
 * Carries a single status string for saving tutorial progress, with a property and a get/set pair
 * over the same field; the empty constructor leaves status null.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class SaveTutorialStatusRequest : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private string status;

        public SaveTutorialStatusRequest()
        {
        }

        public SaveTutorialStatusRequest(string status)
        {
            this.status = status;
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }

        public string getStatus()
        {
            return this.status;
        }

        public void setStatus(string value)
        {
            this.status = value;
        }
    }
}
