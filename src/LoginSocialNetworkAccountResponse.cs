/*
 * Carries two flags and an ErrorData result as an Sfs2X serializable response. Each value is
 * reachable through both a C# property and a Java-style accessor pair that read and write the same
 * field. The boolean getters use an is prefix.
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
                    public class LoginSocialNetworkAccountResponse : SerializableSFSType
                    {
                        /// <summary>
                        /// False after the parameterless constructor, as is provideBonus.
                        /// </summary>
                        private bool margeStatus;
                        private bool provideBonus;
                        /// <summary>
                        /// Null until it is assigned. Accessors return the stored reference without
                        /// copying it.
                        /// </summary>
                        private ErrorData result;

                        public LoginSocialNetworkAccountResponse()
                        {
                        }

                        /// <summary>
                        /// Sets all three fields at once. The two bool arguments have the same
                        /// type, so swapping them still compiles and silently exchanges the flags.
                        /// </summary>
                        public LoginSocialNetworkAccountResponse(bool margeStatus, bool provideBonus, ErrorData result)
                        {
                            this.margeStatus = margeStatus;
                            this.provideBonus = provideBonus;
                            this.result = result;
                        }

                        public bool MargeStatus
                        {
                            get { return margeStatus; }
                            set { margeStatus = value; }
                        }

                        public bool ProvideBonus
                        {
                            get { return provideBonus; }
                            set { provideBonus = value; }
                        }

                        public ErrorData Result
                        {
                            get { return result; }
                            set { result = value; }
                        }

                        /// <summary>
                        /// Returns the same value as the MargeStatus property.
                        /// </summary>
                        public bool isMargeStatus()
                        {
                            return margeStatus;
                        }

                        public void setMargeStatus(bool value)
                        {
                            margeStatus = value;
                        }

                        /// <summary>
                        /// Returns the same value as the ProvideBonus property.
                        /// </summary>
                        public bool isProvideBonus()
                        {
                            return provideBonus;
                        }

                        public void setProvideBonus(bool value)
                        {
                            provideBonus = value;
                        }

                        /// <summary>
                        /// Hands back the stored reference, so changes made through it affect this
                        /// response.
                        /// </summary>
                        public ErrorData getResult()
                        {
                            return result;
                        }

                        public void setResult(ErrorData value)
                        {
                            result = value;
                        }
                    }
                }
            }
        }
    }
}
