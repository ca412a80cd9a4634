/*
 * Carries a list of snIds as strings, stored in an ArrayList. SnIds builds a fresh typed copy on
 * each read and copies into a new ArrayList on write, while getSnIds/setSnIds share the stored
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.telrania.dice.legends.model.dto
{
    public class ValidateExistSnIdRequest : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private ArrayList snIds;

        public ValidateExistSnIdRequest()
        {
        }

        public ValidateExistSnIdRequest(ArrayList snIds)
        {
            this.snIds = snIds;
        }

        public IList<String> SnIds
        {
            // Each element must be a string or null, or InvalidCastException is thrown. A null
            // list, the state after the empty constructor, throws ArgumentNullException.
            get { return snIds.Cast<String>().ToList(); }
            set { snIds = new ArrayList(value.ToList()); }
        }

        public ArrayList getSnIds()
        {
            return this.snIds;
        }

        public void setSnIds(ArrayList value)
        {
            this.snIds = value;
        }
    }
}
