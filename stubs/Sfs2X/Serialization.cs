// Replacement for the SmartFox client library (Sfs2X): class <-> SFSObject reflection, the binary form and JSON output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Sfs2X.Util
{
    /// <summary>
    /// Stands in for the SmartFox serializers: reflection between objects and class SFSObjects, a
    /// binary codec and a JSON writer. This ByteArray only holds the bytes it is given, without the
    /// read and write methods and position cursor that the library's ByteArray has.
    /// </summary>
    public class ByteArray
    {
        public ByteArray(byte[] bytes)
        {
            Bytes = bytes;
        }

        public byte[] Bytes { get; private set; }
    }
}

namespace Sfs2X.Protocol.Serialization
{
    /// <summary>
    /// Turns objects into class SFSObjects and back, by reflection over every instance field
    /// (private and base-class ones included). Classes are found by full name in RunningAssembly.
    /// </summary>
    public static class DefaultSFSDataSerializer
    {
        public static Assembly RunningAssembly { get; set; }

        internal static SFSObject ClassToObject(object value)
        {
            var type = value.GetType();
            var obj = new SFSObject();
            obj.PutUtfString(SFSObject.ClassKey, type.FullName);
            foreach (var field in Fields(type))
                obj.Put(field.Name, ToData(field.GetValue(value)));
            return obj;
        }

        internal static object ObjectToClass(SFSObject obj)
        {
            if (!obj.IsClass)
                throw new InvalidOperationException("SFSObject holds no class: " + obj.ToJson());
            var name = obj.GetUtfString(SFSObject.ClassKey);
            if (RunningAssembly == null)
                throw new InvalidOperationException("DefaultSFSDataSerializer.RunningAssembly is not set; cannot find class " + name);
            var type = RunningAssembly.GetType(name);
            if (type == null)
                throw new InvalidOperationException("Class " + name + " not found in " + RunningAssembly.GetName().Name);

            var result = Activator.CreateInstance(type, true);
            foreach (var field in Fields(type))
            {
                if (obj.ContainsKey(field.Name))
                    field.SetValue(result, FromData(obj.Get(field.Name), field.FieldType));
            }
            return result;
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var field in t.GetFields(flags))
                    yield return field;
        }

        private static object ToData(object value)
        {
            switch (value)
            {
                case null:
                case bool _:
                case byte _:
                case short _:
                case int _:
                case long _:
                case float _:
                case double _:
                case string _:
                case SFSObject _:
                case SFSArray _:
                    return value;
                case Enum e:
                    return Convert.ChangeType(e, Enum.GetUnderlyingType(e.GetType()), CultureInfo.InvariantCulture);
                case SerializableSFSType _:
                    return ClassToObject(value);
                case IDictionary dictionary:
                    var obj = new SFSObject();
                    foreach (DictionaryEntry entry in dictionary)
                        obj.Put(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), ToData(entry.Value));
                    return obj;
                case IEnumerable list:
                    var array = new SFSArray();
                    foreach (var item in list)
                        array.Add(ToData(item));
                    return array;
                default:
                    throw new ArgumentException("Type not supported by SFS serialization: " + value.GetType().FullName);
            }
        }

        /// <summary>Converts a stored value back to what a field of the given type holds.</summary>
        private static object FromData(object data, Type type)
        {
            switch (data)
            {
                case null:
                    return null;
                case SFSObject obj when obj.IsClass:
                    return ObjectToClass(obj);
                case SFSObject obj:
                    if (!type.IsAssignableFrom(typeof(Hashtable)))
                        return obj;
                    var table = new Hashtable();
                    foreach (var entry in obj.Entries)
                        table[entry.Key] = FromData(entry.Value, typeof(object));
                    return table;
                case SFSArray array:
                    if (!type.IsAssignableFrom(typeof(ArrayList)))
                        return array;
                    var list = new ArrayList();
                    foreach (var item in array.Elements)
                        list.Add(FromData(item, typeof(object)));
                    return list;
            }
            if (type.IsEnum)
                return Enum.ToObject(type, data);
            if (type.IsInstanceOfType(data))
                return data;
            return Convert.ChangeType(data, type, CultureInfo.InvariantCulture);
        }
    }
}

namespace Sfs2X.Protocol.Serialization.DefaultSerializer
{
    /// <summary>
    /// The binary form: one type byte per value, then the value (little-endian, strings as
    /// length-prefixed UTF-8, containers as an element count then their elements, object entries
    /// as key then value).
    /// </summary>
    internal static class SFSBinaryCodec
    {
        /// <summary>
        /// Only these eleven kinds exist here, without SmartFox's typed arrays or class type. From
        /// Array on, the byte values differ from the library's type codes, so this binary form does
        /// not match real SmartFox data.
        /// </summary>
        private enum Tag : byte { Null, Bool, Byte, Short, Int, Long, Float, Double, Text, Array, Object }

        internal static ByteArray Encode(object root)
        {
            using (var stream = new MemoryStream())
            {
                // BinaryWriter writes numbers little-endian and prefixes strings with a 7-bit
                // encoded length, and counts are 4-byte ints. SmartFox's own binary form is
                // big-endian with 16-bit string lengths and element counts.
                using (var writer = new BinaryWriter(stream, Encoding.UTF8, true))
                    Write(writer, root);
                return new ByteArray(stream.ToArray());
            }
        }

        internal static object Decode(ByteArray data, Type expected)
        {
            using (var reader = new BinaryReader(new MemoryStream(data.Bytes), Encoding.UTF8))
            {
                var value = Read(reader);
                if (value == null || value.GetType() != expected)
                    throw new InvalidDataException("Binary data does not hold an " + expected.Name);
                return value;
            }
        }

        private static void Write(BinaryWriter w, object value)
        {
            switch (value)
            {
                case null: w.Write((byte)Tag.Null); break;
                case bool v: w.Write((byte)Tag.Bool); w.Write(v); break;
                case byte v: w.Write((byte)Tag.Byte); w.Write(v); break;
                case short v: w.Write((byte)Tag.Short); w.Write(v); break;
                case int v: w.Write((byte)Tag.Int); w.Write(v); break;
                case long v: w.Write((byte)Tag.Long); w.Write(v); break;
                case float v: w.Write((byte)Tag.Float); w.Write(v); break;
                case double v: w.Write((byte)Tag.Double); w.Write(v); break;
                case string v: w.Write((byte)Tag.Text); w.Write(v); break;
                case SFSArray array:
                    w.Write((byte)Tag.Array);
                    w.Write(array.Count);
                    foreach (var item in array.Elements)
                        Write(w, item);
                    break;
                case SFSObject obj:
                    w.Write((byte)Tag.Object);
                    w.Write(obj.Size());
                    foreach (var entry in obj.Entries)
                    {
                        w.Write(entry.Key);
                        Write(w, entry.Value);
                    }
                    break;
                default:
                    throw new ArgumentException("Type not supported by SFS binary form: " + value.GetType().FullName);
            }
        }

        private static object Read(BinaryReader r)
        {
            var tag = (Tag)r.ReadByte();
            switch (tag)
            {
                case Tag.Null: return null;
                case Tag.Bool: return r.ReadBoolean();
                case Tag.Byte: return r.ReadByte();
                case Tag.Short: return r.ReadInt16();
                case Tag.Int: return r.ReadInt32();
                case Tag.Long: return r.ReadInt64();
                case Tag.Float: return r.ReadSingle();
                case Tag.Double: return r.ReadDouble();
                case Tag.Text: return r.ReadString();
                case Tag.Array:
                    var array = new SFSArray();
                    for (int i = 0, n = r.ReadInt32(); i < n; i++)
                        array.Add(Read(r));
                    return array;
                case Tag.Object:
                    var obj = new SFSObject();
                    for (int i = 0, n = r.ReadInt32(); i < n; i++)
                    {
                        var key = r.ReadString();
                        obj.Put(key, Read(r));
                    }
                    return obj;
                default:
                    throw new InvalidDataException("Unknown SFS type byte " + (byte)tag);
            }
        }
    }
}

namespace Sfs2X.Protocol.Serialization.SpecialSerializers
{
    internal static class SFSJsonWriter
    {
        internal static void Write(StringBuilder sb, object value)
        {
            switch (value)
            {
                case null: sb.Append("null"); break;
                case bool v: sb.Append(v ? "true" : "false"); break;
                case string v: WriteString(sb, v); break;
                case float v: sb.Append(v.ToString("R", CultureInfo.InvariantCulture)); break;
                case double v: sb.Append(v.ToString("R", CultureInfo.InvariantCulture)); break;
                case IFormattable v: sb.Append(v.ToString(null, CultureInfo.InvariantCulture)); break;
                case SFSArray array:
                    sb.Append('[');
                    var first = true;
                    foreach (var item in array.Elements)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        Write(sb, item);
                    }
                    sb.Append(']');
                    break;
                case SFSObject obj:
                    sb.Append('{');
                    var firstEntry = true;
                    foreach (var entry in obj.Entries)
                    {
                        if (!firstEntry) sb.Append(',');
                        firstEntry = false;
                        WriteString(sb, entry.Key);
                        sb.Append(':');
                        Write(sb, entry.Value);
                    }
                    sb.Append('}');
                    break;
                default:
                    WriteString(sb, value.ToString());
                    break;
            }
        }

        private static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
