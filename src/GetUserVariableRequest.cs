/*
 * Carries a list of names as a type that implements the Sfs2X SerializableSFSType interface,
 * stored in an untyped ArrayList. The IList<string> property copies that list on every read and
 * every write. The Java-style getUserVariables and setUserVariables pass the same ArrayList
 * reference in and out without copying.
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
                    public class GetUserVariableRequest : SerializableSFSType
                    {
                        /// <summary>
                        /// Null after the parameterless constructor. Every element must be a
                        /// string, or reads through UserVariables fail.
                        /// </summary>
                        private System.Collections.ArrayList userVariables;

                        public GetUserVariableRequest()
                        {
                        }

                        public GetUserVariableRequest(System.Collections.ArrayList userVariables)
                        {
                            this.userVariables = userVariables;
                        }

                        public IList<string> UserVariables
                        {
                            // Builds a new List<string> on each read, so edits to the result never
                            // reach this object. Enumerable.Cast throws on a null field or on any
                            // element that is not a string.
                            get { return System.Linq.Enumerable.ToList<string>(System.Linq.Enumerable.Cast<string>(userVariables)); }
                            // Copies value into a fresh ArrayList, so later edits to the caller's
                            // list are not seen here. A null value throws.
                            set { userVariables = new System.Collections.ArrayList(System.Linq.Enumerable.ToList<string>(value)); }
                        }

                        public System.Collections.ArrayList getUserVariables()
                        {
                            return userVariables;
                        }

                        public void setUserVariables(System.Collections.ArrayList value)
                        {
                            userVariables = value;
                        }
                    }
                }
            }
        }
    }
}
