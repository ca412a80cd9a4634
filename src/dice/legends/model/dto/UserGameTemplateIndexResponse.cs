/*
 * Returns an int totalSize and an int templateIndex, each through a property and a get/set pair
 * over one field, both 0 after the empty constructor.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class UserGameTemplateIndexResponse : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private int totalSize;
        private int templateIndex;

        public UserGameTemplateIndexResponse()
        {
        }

        /// <summary>
        /// The order is totalSize then templateIndex, and both are int, so a swap compiles. Nothing
        /// here checks that the index is below the size: index 5 with size 3 is stored as given.
        /// </summary>
        public UserGameTemplateIndexResponse(int totalSize, int templateIndex)
        {
            this.totalSize = totalSize;
            this.templateIndex = templateIndex;
        }

        public int TotalSize
        {
            get { return totalSize; }
            set { totalSize = value; }
        }

        public int TemplateIndex
        {
            get { return templateIndex; }
            set { templateIndex = value; }
        }

        public int getTotalSize()
        {
            return this.totalSize;
        }

        public void setTotalSize(int value)
        {
            this.totalSize = value;
        }

        public int getTemplateIndex()
        {
            return this.templateIndex;
        }

        public void setTemplateIndex(int value)
        {
            this.templateIndex = value;
        }
    }
}
