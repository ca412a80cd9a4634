/*
 * Stores values under a DataKey, either in PlayerPrefs (int, float, string, bool) or as files
 * under Application.persistentDataPath (byte arrays, collections and [Serializable] objects).
 * Load, save and remove each pick a handler by the requested type. They first try an exact match
 * in a table, then the first table entry whose type the requested type is assignable to, then a
 * binary-formatter file if the type has SerializableAttribute; if none fits they throw
 * NotImplementedException. The key's ToString() serves as both the PlayerPrefs key and the file
 * name, so HasKey checks both stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using UnityEngine;
using Object = System.Object;

namespace com.telrania.dice.legends.service.persistentstorageproxy.impl {
    public class PersistentStorageProxy : IPersistentStorage<DataKey> {
        /// <summary>
        /// Read handlers keyed by the requested type; a bool has no PlayerPrefs slot of its own, so
        /// it is kept as an int.
        /// </summary>
        private readonly IDictionary<Type, Func<string, Object>> _readMethods;

        private readonly IDictionary<Type, Action<string, Object>> _writeMethods;

        private readonly IDictionary<Type, Action<string>> _removeMethods;

        /// <summary>
        /// Shared by GetObject and SetObject, so a file written by SetObject is read back with the
        /// same formatter.
        /// </summary>
        private readonly System.Runtime.Serialization.IFormatter _formatter;

        public PersistentStorageProxy() {
            _formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            // The IEnumerable entry covers collection types that have no exact entry, e.g. a
            // List<string> is read from a file by GetObject.
            _readMethods = new Dictionary<Type, Func<string, Object>> {
                {
                    typeof (Int32), key => {
                        return PlayerPrefs.GetInt(key);
                    }
                },
                {
                    typeof (Single), key => {
                        return PlayerPrefs.GetFloat(key);
                    }
                },
                {
                    typeof (String), key => {
                        return PlayerPrefs.GetString(key);
                    }
                },
                {
                    typeof (Boolean), key => {
                        // Any nonzero stored int reads as true; the write side stores 1 for true
                        // and 0 for false.
                        return Convert.ToBoolean(PlayerPrefs.GetInt(key));
                    }
                },
                {
                    typeof (Byte[]), GetBytes
                },
                {
                    typeof (IEnumerable), GetObject
                },
            };

            // Mirrors the read table; collections go through SetEnumerable, so they end up as
            // formatter files too.
            _writeMethods = new Dictionary<Type, Action<string, Object>> {
                {
                    typeof (Int32), (key, value) => {
                        PlayerPrefs.SetInt(key, (int) value);
                    }
                },
                {
                    typeof (Single), (key, value) => {
                        PlayerPrefs.SetFloat(key, (float) value);
                    }
                },
                {
                    typeof (String), (key, value) => {
                        PlayerPrefs.SetString(key, (string) value);
                    }
                },
                {
                    typeof (Boolean), (key, value) => {
                        PlayerPrefs.SetInt(key, Convert.ToInt32((bool) value));
                    }
                },
                {
                    typeof (Byte[]), SetBytes
                },
                {
                    typeof (IEnumerable), SetEnumerable
                },
            };

            // There is no IEnumerable entry here, so removing a collection type falls through to
            // the SerializableAttribute check in RemoveData.
            _removeMethods = new Dictionary<Type, Action<string>> {
                {
                    typeof (int), PlayerPrefs.DeleteKey
                },
                {
                    typeof (float), PlayerPrefs.DeleteKey
                },
                {
                    typeof (String), PlayerPrefs.DeleteKey
                },
                {
                    typeof(Boolean), PlayerPrefs.DeleteKey
                },
                {
                    typeof(Byte[]), RemoveFile
                }
            };
        }

        public bool HasKey(DataKey dataKey) {
            return HasKey(dataKey.ToString());
        }

        public TValue LoadData<TValue>(DataKey dataKey) {
            return (TValue) LoadData(dataKey.ToString(), typeof (TValue));
        }

        public void SaveData<TValue>(DataKey dataKey, TValue value) {
            SaveData(dataKey.ToString(), value, typeof (TValue));
        }

        public void RemoveData<TValue>(DataKey key) {
            RemoveData(key.ToString(), typeof (TValue));
        }

        private bool HasKey(string key) {
            // True if the key exists in PlayerPrefs or as a file of that name in
            // persistentDataPath.
            return PlayerPrefs.HasKey(key) || new FileInfo(Path.Combine(Application.persistentDataPath, key)).Exists;
        }

        /// <summary>
        /// Example: LoadData&lt;List&lt;string&gt;&gt; has no exact entry, List&lt;string&gt; is
        /// assignable to IEnumerable, so GetObject deserializes the file named by the key.
        /// </summary>
        private Object LoadData(string key, Type type) {
            Func<string, Object> methodCall;
            if (_readMethods.TryGetValue(type, out methodCall)) {
                return methodCall(key);
            }

            // The loop returns inside its body, so only the first matching entry is used.
            foreach (KeyValuePair<Type, Func<string, object>> readMethod in _readMethods.Where(m => m.Key.IsAssignableFrom(type))) {
                return readMethod.Value(key);
            }

            if (Attribute.IsDefined(type, typeof (SerializableAttribute))) {
                return GetObject(key);
            }

            throw new NotImplementedException();
        }

        private void SaveData(string key, Object value, Type type) {
            Action<string, Object> methodCall;
            if (_writeMethods.TryGetValue(type, out methodCall)) {
                methodCall(key, value);
            }

            foreach (KeyValuePair<Type, Action<string, Object>> writeMethod in _writeMethods.Where(m => m.Key.IsAssignableFrom(type))) {
                writeMethod.Value(key, value);
                return;
            }

            // A [Serializable] type with no table entry is written as a binary-formatter file
            // named by the key.
            if (Attribute.IsDefined(type, typeof (SerializableAttribute))) {
                SetObject(key, value);
                return;
            }

            throw new NotImplementedException("Write method is not implemented for type " + value.GetType());
        }

        private void RemoveData(string key, Type type) {
            Action<string> methodCall;
            if (_removeMethods.TryGetValue(type, out methodCall)) {
                methodCall(key);
            }

            foreach (KeyValuePair<Type, Action<string>> removeMethod in _removeMethods.Where(m => m.Key.IsAssignableFrom(type))) {
                removeMethod.Value(key);
                return;
            }

            if (Attribute.IsDefined(type, typeof(SerializableAttribute))) {
                RemoveFile(key);
                return;
            }

            throw new NotImplementedException("Remove method is not implemented for type " + type);
        }

        private static Object GetBytes(string name) {
            string path = Path.Combine(Application.persistentDataPath, name);

            // The buffer is sized from the file's length before the file is opened;
            // FileInfo.Length throws FileNotFoundException when no file exists.
            byte[] data = new byte[new FileInfo(path).Length];
            using (FileStream loadFile = new FileStream(path, FileMode.Open)) {
                loadFile.Read(data, 0, data.Length);
                return data;
            }
        }

        private static void SetBytes(string name, Object data) {
            string path = Path.Combine(Application.persistentDataPath, name);

            byte[] updateData = (byte[]) data;
            // FileMode.Create truncates an existing file, so a shorter array leaves no old bytes
            // behind it.
            using (FileStream saveFile = new FileStream(path, FileMode.Create)) {
                saveFile.Write(updateData, 0, updateData.Length);
            }
        }

        private static void RemoveFile(string name) {
            string path = Path.Combine(Application.persistentDataPath, name);
            // FileInfo.Delete does nothing when the file is absent, so removing a missing key does
            // not throw.
            new FileInfo(path).Delete();
        }

        private Object GetObject(string name) {
            string path = Path.Combine(Application.persistentDataPath, name);

            using (var loadFile = new FileStream(path, FileMode.Open)) {
                // Returns whatever object graph the file holds; the cast in LoadData<TValue> fails
                // if it is not TValue.
                return _formatter.Deserialize(loadFile);
            }
        }

        private void SetObject(string name, Object data) {
            string path = Path.Combine(Application.persistentDataPath, name);
            using (var saveFile = new FileStream(path, FileMode.Create)) {
                _formatter.Serialize(saveFile, data);
            }
        }

        /// <summary>
        /// A collection whose type is not serializable is copied to an object[] first, so it loads
        /// back as object[] and not as the type that was saved.
        /// </summary>
        private void SetEnumerable(string name, Object obj) {
            var en = (IEnumerable) obj;
            var array = en.Cast<object>().ToArray();
            // A serializable collection is kept as itself, so it loads back as the type saved.
            SetObject(name, obj.GetType().IsSerializable ? obj : array);
        }
    }
}
