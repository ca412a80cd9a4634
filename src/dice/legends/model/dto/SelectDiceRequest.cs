/*
 * Carries one int dice value, reachable through the Dice property or getDice/setDice, which share
 * a field that is 0 until set.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class SelectDiceRequest : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private int dice;

        public SelectDiceRequest()
        {
        }

        public SelectDiceRequest(int dice)
        {
            this.dice = dice;
        }

        public int Dice
        {
            get { return dice; }
            set { dice = value; }
        }

        public int getDice()
        {
            return this.dice;
        }

        public void setDice(int value)
        {
            this.dice = value;
        }
    }
}
