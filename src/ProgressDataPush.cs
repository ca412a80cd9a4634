/*
 * Carries a balance snapshot, a transaction type code, an amount, experience and level figures and
 * a list of GameTemplate entries as an Sfs2X serializable type. The transaction type is stored as
 * an int. The TransactionType property casts it to and from BalanceTransactionType, while
 * getTransactionType and setTransactionType use the raw number. The template list is copied by the
 * typed property but shared by the Java-style accessors. Two constructors differ only in whether
 * the type code arrives as an enum or an int.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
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
                    public class ProgressDataPush : SerializableSFSType
                    {
                        /// <summary>
                        /// Null by default. Accessors share this reference and never copy it.
                        /// </summary>
                        private UserBalance userBalance;
                        /// <summary>
                        /// Kept as int so that both constructor overloads and the int accessors can
                        /// write one field.
                        /// </summary>
                        private int transactionType;
                        /// <summary>
                        /// A double, so fractional amounts and negative values are stored as given,
                        /// and nothing rounds them.
                        /// </summary>
                        private double amount;
                        /// <summary>
                        /// Default 0. Nothing checks that this value is below nextExperience.
                        /// </summary>
                        private long previousExperience;
                        private int nextLevel;
                        private long nextExperience;
                        /// <summary>
                        /// Null after the parameterless constructor. Elements must be GameTemplate
                        /// instances for UnlockGameTemplate to read them.
                        /// </summary>
                        private System.Collections.ArrayList unlockGameTemplate;

                        public ProgressDataPush()
                        {
                        }

                        /// <summary>
                        /// Casts the enum to its underlying int before storing it. All other
                        /// arguments, including null references, are kept unchanged.
                        /// </summary>
                        public ProgressDataPush(UserBalance userBalance, BalanceTransactionType transactionType, double amount, long previousExperience, int nextLevel, long nextExperience, System.Collections.ArrayList unlockGameTemplate)
                        {
                            this.userBalance = userBalance;
                            this.transactionType = (int) transactionType;
                            this.amount = amount;
                            this.previousExperience = previousExperience;
                            this.nextLevel = nextLevel;
                            this.nextExperience = nextExperience;
                            this.unlockGameTemplate = unlockGameTemplate;
                        }

                        /// <summary>
                        /// Stores the int code as given, even one that no BalanceTransactionType
                        /// member has. Like the other overload, several long arguments sit side by
                        /// side, so their order must match.
                        /// </summary>
                        public ProgressDataPush(UserBalance userBalance, int transactionType, double amount, long previousExperience, int nextLevel, long nextExperience, System.Collections.ArrayList unlockGameTemplate)
                        {
                            this.userBalance = userBalance;
                            this.transactionType = transactionType;
                            this.amount = amount;
                            this.previousExperience = previousExperience;
                            this.nextLevel = nextLevel;
                            this.nextExperience = nextExperience;
                            this.unlockGameTemplate = unlockGameTemplate;
                        }

                        public UserBalance UserBalance
                        {
                            get { return userBalance; }
                            set { userBalance = value; }
                        }

                        public BalanceTransactionType TransactionType
                        {
                            // The cast never validates, so an undefined stored value comes back as
                            // an unnamed enum value.
                            get { return (BalanceTransactionType) transactionType; }
                            // Stores the enum's underlying number, which getTransactionType later
                            // returns.
                            set { transactionType = (int) value; }
                        }

                        public double Amount
                        {
                            get { return amount; }
                            set { amount = value; }
                        }

                        public long PreviousExperience
                        {
                            get { return previousExperience; }
                            set { previousExperience = value; }
                        }

                        public int NextLevel
                        {
                            get { return nextLevel; }
                            set { nextLevel = value; }
                        }

                        public long NextExperience
                        {
                            get { return nextExperience; }
                            set { nextExperience = value; }
                        }

                        public IList<GameTemplate> UnlockGameTemplate
                        {
                            // Returns a new typed list on each read, so edits to it are discarded.
                            // The read throws on a null field or on any element that is not a
                            // GameTemplate.
                            get { return System.Linq.Enumerable.ToList<GameTemplate>(System.Linq.Enumerable.Cast<GameTemplate>(unlockGameTemplate)); }
                            // Copies the given list into a fresh ArrayList. A null value throws.
                            set { unlockGameTemplate = new System.Collections.ArrayList(System.Linq.Enumerable.ToList<GameTemplate>(value)); }
                        }

                        public UserBalance getUserBalance()
                        {
                            return userBalance;
                        }

                        public void setUserBalance(UserBalance value)
                        {
                            userBalance = value;
                        }

                        /// <summary>
                        /// Returns the raw int code, without converting it to
                        /// BalanceTransactionType.
                        /// </summary>
                        public int getTransactionType()
                        {
                            return transactionType;
                        }

                        /// <summary>
                        /// Accepts any int and does not check it against the enum.
                        /// </summary>
                        public void setTransactionType(int value)
                        {
                            transactionType = value;
                        }

                        public double getAmount()
                        {
                            return amount;
                        }

                        public void setAmount(double value)
                        {
                            amount = value;
                        }

                        public long getPreviousExperience()
                        {
                            return previousExperience;
                        }

                        public void setPreviousExperience(long value)
                        {
                            previousExperience = value;
                        }

                        public int getNextLevel()
                        {
                            return nextLevel;
                        }

                        public void setNextLevel(int value)
                        {
                            nextLevel = value;
                        }

                        public long getNextExperience()
                        {
                            return nextExperience;
                        }

                        public void setNextExperience(long value)
                        {
                            nextExperience = value;
                        }

                        /// <summary>
                        /// Returns the stored ArrayList itself, so changes to it alter this push
                        /// object.
                        /// </summary>
                        public System.Collections.ArrayList getUnlockGameTemplate()
                        {
                            return unlockGameTemplate;
                        }

                        /// <summary>
                        /// Keeps the caller's reference, so the caller and this object see the same
                        /// list.
                        /// </summary>
                        public void setUnlockGameTemplate(System.Collections.ArrayList value)
                        {
                            unlockGameTemplate = value;
                        }
                    }
                }
            }
        }
    }
}
