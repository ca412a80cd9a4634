/*
 * Holds the selected shaker id and an ArrayList of available ids. getAvailable and setAvailable
 * hand over the stored list itself, while the Available property converts to and from a typed long
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.telrania.dice.legends.model.dto
{
    public class UserShaker : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private long selected;
        private ArrayList available;

        public UserShaker()
        {
        }

        public UserShaker(long selected, ArrayList available)
        {
            this.selected = selected;
            this.available = available;
        }

        public long Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public IList<long> Available
        {
            // Each read returns a fresh List<long>, so changing it leaves the field untouched.
            // Elements must be boxed longs, or a cast error is thrown. A null list, the state
            // after the empty constructor, throws ArgumentNullException.
            get { return available.Cast<long>().ToList(); }
            // Copies into a new ArrayList, so later edits to the caller's list do not reach this
            // object.
            set { available = new ArrayList(value.ToList()); }
        }

        public long getSelected()
        {
            return this.selected;
        }

        public void setSelected(long value)
        {
            this.selected = value;
        }

        public ArrayList getAvailable()
        {
            return this.available;
        }

        public void setAvailable(ArrayList value)
        {
            this.available = value;
        }
    }
}
