/*
 * Holds a list of byte values for an Sfs2X serializable response, kept in an untyped ArrayList.
 * The typed Variables property copies the list in both directions. The Java-style getVariables and
 * setVariables share the stored reference.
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
                    public class GetUserVariableResponse : SerializableSFSType
                    {
                        /// <summary>
                        /// Null until a constructor or setter supplies a list. Each element must be
                        /// a boxed byte for the typed property to read it.
                        /// </summary>
                        private System.Collections.ArrayList variables;

                        public GetUserVariableResponse()
                        {
                        }

                        public GetUserVariableResponse(System.Collections.ArrayList variables)
                        {
                            this.variables = variables;
                        }

                        public IList<byte> Variables
                        {
                            // Cast<byte> unboxes without converting. A boxed int 5 in the list
                            // throws InvalidCastException instead of becoming (byte)5, and a null
                            // field throws as well. Each read returns a new list.
                            get { return System.Linq.Enumerable.ToList<byte>(System.Linq.Enumerable.Cast<byte>(variables)); }
                            // Stores a copy, so later changes to the source list are not
                            // reflected. A null value throws.
                            set { variables = new System.Collections.ArrayList(System.Linq.Enumerable.ToList<byte>(value)); }
                        }

                        public System.Collections.ArrayList getVariables()
                        {
                            return variables;
                        }

                        public void setVariables(System.Collections.ArrayList value)
                        {
                            variables = value;
                        }
                    }
                }
            }
        }
    }
}
