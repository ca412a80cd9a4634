// Replacement for the SmartFox client library (Sfs2X): SFSObject, a typed key/value container with class (de)serialization.
using System.Collections.Generic;
using System.Text;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Protocol.Serialization.DefaultSerializer;
using Sfs2X.Protocol.Serialization.SpecialSerializers;
using Sfs2X.Util;

namespace Sfs2X.Protocol.Serialization
{
    /// <summary>Marks a class that PutClass/GetClass may carry.</summary>
    public interface SerializableSFSType
    {
    }
}

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        int GetInt(string key);
        string GetUtfString(string key);
        ISFSObject GetSFSObject(string key);
        object GetClass(string key);

        void PutUtfString(string key, string value);
        void PutClass(string key, object value);

        ByteArray ToBinary();
        string ToJson();
    }

    /// <summary>
    /// Values are kept as boxed primitives (bool, byte, short, int, long, float, double), strings,
    /// SFSObject, SFSArray or null. A class put with PutClass is kept as an SFSObject of its fields
    /// plus its full class name under <see cref="ClassKey"/>.
    /// </summary>
    public class SFSObject : ISFSObject
    {
        internal const string ClassKey = "$C";

        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();

        public static ISFSObject NewFromBinaryData(ByteArray data)
        {
            return (ISFSObject)SFSBinaryCodec.Decode(data, typeof(SFSObject));
        }

        internal bool IsClass
        {
            get { return _data.TryGetValue(ClassKey, out var name) && name is string; }
        }

        internal IEnumerable<KeyValuePair<string, object>> Entries
        {
            get { return _data; }
        }

        internal object Get(string key)
        {
            return _data.TryGetValue(key, out var value) ? value : null;
        }

        internal void Put(string key, object value)
        {
            _data[key] = value;
        }

        public bool ContainsKey(string key) { return _data.ContainsKey(key); }
        public int Size() { return _data.Count; }

        public int GetInt(string key) { return (int)Get(key); }
        public string GetUtfString(string key) { return (string)Get(key); }
        public ISFSObject GetSFSObject(string key) { return (ISFSObject)Get(key); }

        public object GetClass(string key)
        {
            var value = Get(key);
            return value == null ? null : DefaultSFSDataSerializer.ObjectToClass((SFSObject)value);
        }

        public void PutUtfString(string key, string value) { Put(key, value); }

        public void PutClass(string key, object value)
        {
            Put(key, value == null ? null : DefaultSFSDataSerializer.ClassToObject(value));
        }

        public ByteArray ToBinary()
        {
            return SFSBinaryCodec.Encode(this);
        }

        public string ToJson()
        {
            var sb = new StringBuilder();
            SFSJsonWriter.Write(sb, this);
            return sb.ToString();
        }

        public override string ToString()
        {
            return ToJson();
        }
    }
}
