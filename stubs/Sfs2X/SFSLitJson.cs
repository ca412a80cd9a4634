// Replacement for the SmartFox client library's bundled LitJson (SFSLitJson): hands parsing on to the LitJson package.
using System;
using System.Collections;

namespace SFSLitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return JsonData.Wrap(LitJson.JsonMapper.ToObject(json));
        }
    }

    /// <summary>
    /// A parsed JSON value (a wrapper over LitJson's JsonData). Members and array elements come
    /// back wrapped too; a JSON null comes back as null. Enumerating yields the elements of an
    /// array, or the member values of an object, in order.
    /// </summary>
    public class JsonData : ICollection
    {
        private readonly LitJson.JsonData _data;

        private JsonData(LitJson.JsonData data)
        {
            _data = data;
        }

        internal static JsonData Wrap(LitJson.JsonData data)
        {
            return data == null ? null : new JsonData(data);
        }

        public bool IsInt { get { return _data.IsInt; } }

        public bool IsLong { get { return _data.IsLong; } }

        public int Count { get { return _data.Count; } }

        /// <summary>Throws KeyNotFoundException for a missing member.</summary>
        public JsonData this[string name] { get { return Wrap(_data[name]); } }

        public IEnumerator GetEnumerator()
        {
            for (var i = 0; i < _data.Count; i++)
                yield return Wrap(_data[i]);
        }

        public void CopyTo(Array array, int index)
        {
            for (var i = 0; i < _data.Count; i++)
                array.SetValue(Wrap(_data[i]), index + i);
        }

        object ICollection.SyncRoot { get { return this; } }
        bool ICollection.IsSynchronized { get { return false; } }

        public static explicit operator bool(JsonData data) { return (bool)data._data; }
        public static explicit operator int(JsonData data) { return (int)data._data; }
        public static explicit operator long(JsonData data) { return (long)data._data; }
        public static explicit operator double(JsonData data) { return (double)data._data; }
        public static explicit operator string(JsonData data) { return (string)data._data; }

        public override string ToString()
        {
            return _data.ToString();
        }
    }
}
