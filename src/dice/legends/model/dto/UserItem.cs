/*
 * Describes an item a user holds: a long id, an int itemCount and two strings, bundleName and
 * assertName. Each is stored once and exposed through a property and a get/set method pair. The
 * empty constructor leaves id and count at 0 and both strings null.
 */
using System;

namespace com.telrania.dice.legends.model.dto
{
    public class UserItem : Sfs2X.Protocol.Serialization.SerializableSFSType
    {
        private long id;
        private int itemCount;
        private String bundleName;
        private String assertName;

        public UserItem()
        {
        }

        /// <summary>
        /// The order is id, count, bundleName, assertName. The two strings share a type, so
        /// swapping them compiles without complaint.
        /// </summary>
        public UserItem(long id, int itemCount, String bundleName, String assertName)
        {
            this.id = id;
            this.itemCount = itemCount;
            this.bundleName = bundleName;
            this.assertName = assertName;
        }

        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// There is no range check, so zero or negative counts such as -1 are stored and returned
        /// unchanged.
        /// </summary>
        public int ItemCount
        {
            get { return itemCount; }
            set { itemCount = value; }
        }

        public String BundleName
        {
            get { return bundleName; }
            set { bundleName = value; }
        }

        public String AssertName
        {
            get { return assertName; }
            set { assertName = value; }
        }

        public long getId()
        {
            return this.id;
        }

        public void setId(long value)
        {
            this.id = value;
        }

        public int getItemCount()
        {
            return this.itemCount;
        }

        public void setItemCount(int value)
        {
            this.itemCount = value;
        }

        public String getBundleName()
        {
            return this.bundleName;
        }

        public void setBundleName(String value)
        {
            this.bundleName = value;
        }

        public String getAssertName()
        {
            return this.assertName;
        }

        public void setAssertName(String value)
        {
            this.assertName = value;
        }
    }
}
