/*
 * Holds score panel data: an int score, a farkle flag and an int label. Each is stored once and
 * exposed through both a property and a get/set method pair, with isFarkle for the flag. The empty
 * constructor leaves score and label at 0 and farkle false.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class ScorePanel : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private int score;
        private bool farkle;
        private int label;

        public ScorePanel()
        {
        }

        /// <summary>
        /// The order is score, farkle, label; score and label are both int, so swapping them
        /// compiles.
        /// </summary>
        public ScorePanel(int score, bool farkle, int label)
        {
            this.score = score;
            this.farkle = farkle;
            this.label = label;
        }

        public int Score
        {
            get { return score; }
            set { score = value; }
        }

        public bool Farkle
        {
            get { return farkle; }
            set { farkle = value; }
        }

        public int Label
        {
            get { return label; }
            set { label = value; }
        }

        public int getScore()
        {
            return this.score;
        }

        public void setScore(int value)
        {
            this.score = value;
        }

        public bool isFarkle()
        {
            return this.farkle;
        }

        public void setFarkle(bool value)
        {
            this.farkle = value;
        }

        public int getLabel()
        {
            return this.label;
        }

        public void setLabel(int value)
        {
            this.label = value;
        }
    }
}
