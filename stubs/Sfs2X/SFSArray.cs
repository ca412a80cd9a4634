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

        int GetInt(int index);
        long GetLong(int index);
        double GetDouble(int index);
        bool GetBool(int index);
        string GetUtfString(int index);
        ISFSObject GetSFSObject(int index);
        ISFSArray GetSFSArray(int index);
        object GetClass(int index);

        void AddInt(int value);
        void AddLong(long value);
        void AddDouble(double value);
        void AddBool(bool value);
        void AddUtfString(string value);
        void AddSFSObject(ISFSObject value);
        void AddSFSArray(ISFSArray value);
        void AddClass(object value);

        ByteArray ToBinary();
        string ToJson();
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

        public int GetInt(int index) { return (int)_data[index]; }
        public long GetLong(int index) { return (long)_data[index]; }
        public double GetDouble(int index) { return (double)_data[index]; }
        public bool GetBool(int index) { return (bool)_data[index]; }
        public string GetUtfString(int index) { return (string)_data[index]; }
        public ISFSObject GetSFSObject(int index) { return (ISFSObject)_data[index]; }
        public ISFSArray GetSFSArray(int index) { return (ISFSArray)_data[index]; }

        public object GetClass(int index)
        {
            var value = _data[index];
            return value == null ? null : DefaultSFSDataSerializer.ObjectToClass((SFSObject)value);
        }

        public void AddInt(int value) { Add(value); }
        public void AddLong(long value) { Add(value); }
        public void AddDouble(double value) { Add(value); }
        public void AddBool(bool value) { Add(value); }
        public void AddUtfString(string value) { Add(value); }
        public void AddSFSObject(ISFSObject value) { Add(value); }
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
