/*
 * Sends the user's current level as one int, reachable through CurrentUserLevel or
 * getCurrentUserLevel/setCurrentUserLevel on the same field, which is 0 until set.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class UserGameTemplateIndexRequest : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private int currentUserLevel;

        public UserGameTemplateIndexRequest()
        {
        }

        public UserGameTemplateIndexRequest(int currentUserLevel)
        {
            this.currentUserLevel = currentUserLevel;
        }

        public int CurrentUserLevel
        {
            get { return currentUserLevel; }
            set { currentUserLevel = value; }
        }

        public int getCurrentUserLevel()
        {
            return this.currentUserLevel;
        }

        public void setCurrentUserLevel(int value)
        {
            this.currentUserLevel = value;
        }
    }
}
