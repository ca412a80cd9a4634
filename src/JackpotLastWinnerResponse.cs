/*
 * Wraps one LastWinner value for an Sfs2X serializable response. The Winner property and the
 * getWinner and setWinner methods share the one field.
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
                    public class JackpotLastWinnerResponse : SerializableSFSType
                    {
                        /// <summary>
                        /// Null after the parameterless constructor. The accessors pass the same
                        /// LastWinner reference in and out without copying.
                        /// </summary>
                        private LastWinner winner;

                        public JackpotLastWinnerResponse()
                        {
                        }

                        /// <summary>
                        /// Keeps the caller's reference, and null is allowed.
                        /// </summary>
                        public JackpotLastWinnerResponse(LastWinner winner)
                        {
                            this.winner = winner;
                        }

                        public LastWinner Winner
                        {
                            get { return winner; }
                            set { winner = value; }
                        }

                        public LastWinner getWinner()
                        {
                            return winner;
                        }

                        public void setWinner(LastWinner value)
                        {
                            winner = value;
                        }
                    }
                }
            }
        }
    }
}
