/*
 * Describes an item template by a long id plus bundleName and assertName strings, each exposed
 * both as a property and as a get/set method pair that share one backing field.
 */
using Sfs2X.Protocol.Serialization;
using com.telrania.dice.legends.service;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.model.dto
{
    public class GameItemTemplate : SerializableSFSType
    {
        private long id;
        private string bundleName;
        private string assertName;

        /// <summary>
        /// Leaves id at 0 and both strings null, so BundleName and AssertName read as null until
        /// something sets them.
        /// </summary>
        public GameItemTemplate ()
        {
        }

        /// <summary>
        /// Copies the three values straight into the fields with no validation, so empty strings or
        /// a zero id are kept as given.
        /// </summary>
        public GameItemTemplate (long id, string bundleName, string assertName)
        {
            this.id = id;
            this.bundleName = bundleName;
            this.assertName = assertName;
        }

        public long Id {
            get {
                return id;
            }
            set {
                id = value;
            }
        }

        public string BundleName {
            get {
                return bundleName;
            }
            set {
                bundleName = value;
            }
        }

        public string AssertName {
            get {
                return assertName;
            }
            set {
                assertName = value;
            }
        }
        public long getId()
        {
            return id;
        }

        public void setId(long value)
        {
            id = value;
        }

        public string getBundleName()
        {
            return bundleName;
        }

        public void setBundleName(string value)
        {
            bundleName = value;
        }

        public string getAssertName()
        {
            return assertName;
        }

        public void setAssertName(string value)
        {
            assertName = value;
        }
    }
}
