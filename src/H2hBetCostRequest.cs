/*
 * Holds one int bet mode for an Sfs2X serializable request. The BetMode property and the
 * getBetMode and setBetMode methods read and write the same field.
 */
using Sfs2X.Protocol.Serialization;

namespace com.telrania
{
    namespace dice
    {
        namespace legends
        {
            namespace model
            {
                namespace dto
                {
                    public class H2hBetCostRequest : SerializableSFSType
                    {
                        /// <summary>
                        /// Zero after the parameterless constructor. Any int is stored unchanged,
                        /// because nothing checks its range.
                        /// </summary>
                        private int betMode;

                        public H2hBetCostRequest()
                        {
                        }

                        /// <summary>
                        /// Sets the only field, so an instance built here needs no further setup.
                        /// </summary>
                        public H2hBetCostRequest(int betMode)
                        {
                            this.betMode = betMode;
                        }

                        public int BetMode
                        {
                            get { return betMode; }
                            set { betMode = value; }
                        }

                        public int getBetMode()
                        {
                            return betMode;
                        }

                        public void setBetMode(int value)
                        {
                            betMode = value;
                        }
                    }
                }
            }
        }
    }
}
