/*
 * Pairs two ints, a type code and a result, as an Sfs2X serializable type. Each value has a C#
 * property and a Java-style getter and setter that share its field.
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
                    public class MegaBonus : SerializableSFSType
                    {
                        /// <summary>
                        /// Both ints default to 0. Nothing ties the result to the type or limits
                        /// either value's range.
                        /// </summary>
                        private int megaBonusType;
                        private int megaBonusResult;

                        public MegaBonus()
                        {
                        }

                        /// <summary>
                        /// Takes two ints in the order type then result. Swapping them still
                        /// compiles and silently exchanges the meanings.
                        /// </summary>
                        public MegaBonus(int megaBonusType, int megaBonusResult)
                        {
                            this.megaBonusType = megaBonusType;
                            this.megaBonusResult = megaBonusResult;
                        }

                        public int MegaBonusType
                        {
                            get { return megaBonusType; }
                            set { megaBonusType = value; }
                        }

                        public int MegaBonusResult
                        {
                            get { return megaBonusResult; }
                            set { megaBonusResult = value; }
                        }

                        /// <summary>
                        /// Returns the same field as the MegaBonusType property.
                        /// </summary>
                        public int getMegaBonusType()
                        {
                            return megaBonusType;
                        }

                        public void setMegaBonusType(int value)
                        {
                            megaBonusType = value;
                        }

                        /// <summary>
                        /// Returns the same field as the MegaBonusResult property.
                        /// </summary>
                        public int getMegaBonusResult()
                        {
                            return megaBonusResult;
                        }

                        public void setMegaBonusResult(int value)
                        {
                            megaBonusResult = value;
                        }
                    }
                }
            }
        }
    }
}
