/*
 * Converts BaseCommand objects to SmartFox objects and back by reflection. Serialize stores the
 * command together with the full name of its body's type. Deserialize finds that type in the
 * Assembly-CSharp assembly, turns the body into LitJson data, and DeserializeType fills a fresh
 * instance field by field. Nested serializable objects and lists recurse through DeserializeType,
 * numbers go through ToNumber, and other values go through a JsonData explicit operator.
 */
namespace com.telrania.zonk.king.service.network.impl
{
    using com.telrania.dice.legends.model.dto;
    using com.telrania.zonk.king.service.network.api;
    using global::Sfs2X.Entities.Data;
    using global::Sfs2X.Protocol.Serialization;
    using SFSLitJson;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using UnityEngine;

    public class StringSerializer : SmartFoxSerializer
    {
        /// <summary>
        /// Numeric types of fields and of ArrayList elements, which are converted one item at a time.
        /// Any other primitive element type is copied as raw JsonData.
        /// </summary>
        private static readonly HashSet<Type> NumericTypes = new HashSet<Type>
        {
            typeof(byte),
            typeof(int),
            typeof(uint),
            typeof(long),
            typeof(ulong),
            typeof(float),
            typeof(double),
            typeof(decimal)
        };

        /// <summary>
        /// Key holding the body's type name, which Deserialize uses to choose the type to build.
        /// </summary>
        private const string ClassNameField = "clazz";

        #region Overrides of SmartFoxSerializer

        public override ISFSObject Serialize(BaseCommand data)
        {
            ISFSObject ret = new SFSObject();
            ret.PutClass(DataField, data);
            // The body's type is recorded rather than the command's, because the body is what
            // Deserialize rebuilds.
            ret.PutUtfString(ClassNameField, data.getBody().GetType().FullName);
            return ret;
        }

        public override BaseCommand Deserialize(ISFSObject data)
        {
            ISFSObject dataObject = data.GetSFSObject(DataField);
            string objectTypeName = data.GetUtfString(ClassNameField);
            // Only types in Assembly-CSharp can be found, and the name must be the full name that
            // Serialize wrote.
            Type objectType = Assembly.Load("Assembly-CSharp").GetType(objectTypeName);

            // An unknown name, or a type that is not a SerializableSFSType, stops deserialization
            // here with the name in the message.
            if (objectType == null || !typeof(SerializableSFSType).IsAssignableFrom(objectType))
            {
                throw new NullReferenceException("unknown type: " + objectTypeName);
            }

            // The body is rendered to JSON text and parsed again with LitJson so that
            // DeserializeType can walk it.
            string body = dataObject.GetSFSObject("body").ToJson();
            string uuid = dataObject.GetUtfString("uuid");

            object deserializedObject = DeserializeType(JsonMapper.ToObject(body), objectType);

            // An empty or missing uuid is stored as null.
            return new BaseCommand(
                dataObject.GetInt("version"), 
                dataObject.GetInt("serviceType"),
                (SerializableSFSType)deserializedObject, 
                string.IsNullOrEmpty(uuid) ? null : uuid);
        }

        #endregion

        /// <summary>
        /// Builds objectType with its parameterless constructor and sets each public or non-public
        /// instance field from the JSON key of the same name. Fields without a usable value keep
        /// whatever the constructor gave them.
        /// </summary>
        public object DeserializeType(JsonData rawData, Type objectType)
        {
            object ret = Activator.CreateInstance(objectType);

            foreach (FieldInfo fieldInfo in objectType.GetFields(
                    BindingFlags.Public |
                    BindingFlags.NonPublic |
                    BindingFlags.Instance))
            {
                JsonData fieldData;
                // Any exception from the lookup is logged and that field is skipped.
                try
                {
                    fieldData = rawData[fieldInfo.Name];
                }
                catch (Exception e)
                {
                    Debug.Log("Parsing error " + e);
                    continue;
                }
                if (fieldData == null)
                {
                    continue;
                }

                if (typeof(SerializableSFSType).IsAssignableFrom(fieldInfo.FieldType))
                {
                    fieldInfo.SetValue(ret, DeserializeType(fieldData, fieldInfo.FieldType));
                }
                else if (fieldInfo.FieldType == typeof(long))
                {
                    // A whole number that fits in int is held as int and cannot be read as long
                    // directly, so it is widened: 42 becomes 42L.
                    fieldInfo.SetValue(ret, fieldData.IsInt ? Convert.ToInt64((int) fieldData) : (long) fieldData);
                }
                else if (fieldInfo.FieldType == typeof(ArrayList))
                {
                    // The element type is the first generic argument of a public property named
                    // like the field, ignoring case. For example, a field items with a property
                    // Items of type List<Foo> gives Foo. Each ArrayList field needs such a
                    // property.
                    var elementType = objectType.GetProperty(fieldInfo.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).PropertyType.GetGenericArguments()[0];

                    if (typeof(SerializableSFSType).IsAssignableFrom(elementType))
                    {
                        // Each element is built as its own object of the element type.
                        ArrayList arrlValue = new ArrayList(fieldData.Count);
                        foreach (JsonData itemData in fieldData.Cast<JsonData>())
                        {
                            arrlValue.Add(DeserializeType(itemData, elementType));
                        }
                        fieldInfo.SetValue(ret, arrlValue);
                    }
                    else if (NumericTypes.Contains(elementType))
                    {
                        ArrayList nativeArray = new ArrayList(fieldData.Count);
                        foreach (JsonData itemData in fieldData.Cast<JsonData>())
                        {
                            if (elementType == typeof(long))
                            {
                                nativeArray.Add(itemData.IsInt ? Convert.ToInt64((int)itemData) : (long)itemData);
                            }
                            else
                            {
                                nativeArray.Add(ToNumber(itemData, elementType));
                            }
                        }
                        fieldInfo.SetValue(ret, nativeArray);
                    }
                    else
                    {
                        // The elements are kept as the JsonData items themselves.
                        fieldInfo.SetValue(ret, new ArrayList(fieldData));
                    }
                }
                else if (NumericTypes.Contains(fieldInfo.FieldType))
                {
                    fieldInfo.SetValue(ret, ToNumber(fieldData, fieldInfo.FieldType));
                }
                else
                {
                    // Other field types, such as string or bool, use JsonData's explicit
                    // conversion operator to that type.
                    var convMethod = GetCastOperator(fieldInfo.FieldType);
                    fieldInfo.SetValue(ret, convMethod.Invoke(null, new object[] { fieldData }));
                }


            }

            return ret;
        }

        /// <summary>
        /// JsonData converts only to int, long and double, each only from the kind it holds, and
        /// the parser holds a whole number as int or long. Example: 1500 for a double field is read
        /// as int and converted to 1500.0.
        /// </summary>
        private static object ToNumber(JsonData data, Type targetType)
        {
            // ChangeType then narrows or widens the value: 3.7 held as double becomes 4 for an int
            // field, and 300 for a byte field throws OverflowException.
            return Convert.ChangeType(data.IsInt ? (int) data : data.IsLong ? (object) (long) data : (double) data, targetType);
        }

        /// <summary>
        /// Finds the public static op_Explicit on JsonData that returns targetType. First throws
        /// InvalidOperationException when there is none, so a field of any other type stops
        /// deserialization.
        /// </summary>
        private static MethodInfo GetCastOperator(Type targetType)
        {
            return typeof(JsonData).GetMethods(BindingFlags.Public | BindingFlags.Static).First(mi =>
                mi.Name == "op_Explicit" && mi.ReturnType == targetType);
        }
    }
}
