/*
 * Holds the selected dice id and an untyped ArrayList of available ids. The list is exposed raw
 * through getAvailable/setAvailable and as a typed list through the Available property.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace com.telrania.dice.legends.model.dto
{
    public class UserDice : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private long selected;
        private ArrayList available;

        public UserDice()
        {
        }

        public UserDice(long selected, ArrayList available)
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
            // Builds a new List<long> on each read, so edits to it never reach the field. Every
            // element must be a boxed long, or a boxed int throws InvalidCastException. A null
            // list, as after the empty constructor, throws ArgumentNullException.
            get { return available.Cast<long>().ToList(); }
            // Copies the given values into a new ArrayList, so the caller's list is not shared;
            // getAvailable instead returns the stored ArrayList itself.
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
