/*
 * Holds a string-to-int map in one Hashtable, exposing it raw through the get/set methods and as a
 * typed Dictionary through the property.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.dice.legends.model.dto
{
    public class ValidateExistSnIdResponse : SerializableSFSType
    {
        private Hashtable snIds;

        public ValidateExistSnIdResponse() { }

        public ValidateExistSnIdResponse(Hashtable snIds)
        {
            this.snIds = snIds;
        }

        public Dictionary<string, int> SnIds
        {
            get
            {
                // Builds a new Dictionary on each read, so edits to it don't reach the stored
                // table; throws if the table is null or holds a non-string key or non-int value.
                return snIds.Cast<DictionaryEntry>().ToDictionary(e => (string)e.Key, e => (int)e.Value);
            }
            set
            {
                // Copies the entries into a new Hashtable.
                snIds = new Hashtable(value);
            }
        }

        public Hashtable getSnIds()
        {
            return snIds;
        }

        public void setSnIds(Hashtable value)
        {
            snIds = value;
        }
    }
}
