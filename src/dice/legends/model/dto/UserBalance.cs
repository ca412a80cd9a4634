/*
 * Snapshot of a user's balance: double chips, int level and long experience, each behind a
 * property and a get/set method pair on the same field. All three are zero after the empty
 * constructor.
 */
namespace com.telrania.dice.legends.model.dto
{
    public class UserBalance : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        /// <summary>
        /// Chips is double, so fractional amounts survive. Experience is long, so it can exceed the
        /// int limit of 2,147,483,647 that level has.
        /// </summary>
        private double chips;
        private int level;
        private long experience;

        public UserBalance()
        {
        }

        public UserBalance(double chips, int level, long experience)
        {
            this.chips = chips;
            this.level = level;
            this.experience = experience;
        }

        public double Chips
        {
            get { return chips; }
            set { chips = value; }
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public long Experience
        {
            get { return experience; }
            set { experience = value; }
        }

        public double getChips()
        {
            return this.chips;
        }

        public void setChips(double value)
        {
            this.chips = value;
        }

        public int getLevel()
        {
            return this.level;
        }

        public void setLevel(int value)
        {
            this.level = value;
        }

        public long getExperience()
        {
            return this.experience;
        }

        public void setExperience(long value)
        {
            this.experience = value;
        }
    }
}
