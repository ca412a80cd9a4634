/*
 * Holds a string key and an untyped value as an Sfs2X serializable type. LoginCommand carries a
 * list of these entries. Each part has a property and a Java-style accessor pair over the same
 * field.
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
                    public class OptionParameter : SerializableSFSType
                    {
                        /// <summary>
                        /// Null by default. Nothing here checks for empty keys or repeated keys, so
                        /// a list of these entries can contain duplicates.
                        /// </summary>
                        private string parameterKey;
                        /// <summary>
                        /// Declared as object, so it can hold any reference, a boxed value or null.
                        /// Callers must cast it back themselves.
                        /// </summary>
                        private object parameterValue;

                        public OptionParameter()
                        {
                        }

                        /// <summary>
                        /// Stores both arguments as given without copying or validating them.
                        /// </summary>
                        public OptionParameter(string parameterKey, object parameterValue)
                        {
                            this.parameterKey = parameterKey;
                            this.parameterValue = parameterValue;
                        }

                        public string ParameterKey
                        {
                            get { return parameterKey; }
                            set { parameterKey = value; }
                        }

                        public object ParameterValue
                        {
                            get { return parameterValue; }
                            set { parameterValue = value; }
                        }

                        public string getParameterKey()
                        {
                            return parameterKey;
                        }

                        public void setParameterKey(string value)
                        {
                            parameterKey = value;
                        }

                        /// <summary>
                        /// Returns the stored object itself, so a boxed int comes back boxed and
                        /// must be cast or unboxed by the caller.
                        /// </summary>
                        public object getParameterValue()
                        {
                            return parameterValue;
                        }

                        /// <summary>
                        /// Replaces the value with any object, including one of a different type
                        /// than before.
                        /// </summary>
                        public void setParameterValue(object value)
                        {
                            parameterValue = value;
                        }
                    }
                }
            }
        }
    }
}
