// Replacement for the SmartFox client library (Sfs2X): SFSArray, a typed list whose class elements enumerate as objects.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Protocol.Serialization.DefaultSerializer;
using Sfs2X.Protocol.Serialization.SpecialSerializers;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public interface ISFSArray : IEnumerable
    {
        int Count { get; }
        int Size();
        object GetElementAt(int index);
        void RemoveElementAt(int index);

        string GetUtfString(int index);
        ISFSArray GetSFSArray(int index);

        void AddSFSArray(ISFSArray value);

        ByteArray ToBinary();
    }

    /// <summary>
    /// Elements are stored like SFSObject values. Enumerating yields each element as stored, except
    /// class elements, which yield a new instance of their class (so Cast&lt;TDto&gt;() works).
    /// </summary>
    public class SFSArray : ISFSArray
    {
        private readonly List<object> _data = new List<object>();

        public static ISFSArray NewFromBinaryData(ByteArray data)
        {
            return (ISFSArray)SFSBinaryCodec.Decode(data, typeof(SFSArray));
        }

        internal IEnumerable<object> Elements
        {
            get { return _data; }
        }

        internal void Add(object value)
        {
            _data.Add(value);
        }

        public int Count { get { return _data.Count; } }
        public int Size() { return _data.Count; }
        public object GetElementAt(int index) { return _data[index]; }
        public void RemoveElementAt(int index) { _data.RemoveAt(index); }

        public string GetUtfString(int index) { return (string)_data[index]; }
        public ISFSArray GetSFSArray(int index) { return (ISFSArray)_data[index]; }

        public object GetClass(int index)
        {
            var value = _data[index];
            return value == null ? null : DefaultSFSDataSerializer.ObjectToClass((SFSObject)value);
        }

        public void AddInt(int value) { Add(value); }
        public void AddUtfString(string value) { Add(value); }
        public void AddSFSArray(ISFSArray value) { Add(value); }

        public void AddClass(object value)
        {
            Add(value == null ? null : DefaultSFSDataSerializer.ClassToObject(value));
        }

        public IEnumerator GetEnumerator()
        {
            foreach (var value in _data)
                yield return value is SFSObject obj && obj.IsClass ? DefaultSFSDataSerializer.ObjectToClass(obj) : value;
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
