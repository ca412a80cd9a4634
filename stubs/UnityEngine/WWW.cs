// Stand-in for the Unity engine: WWW answered by the web stand-in, the bundle cache, asset bundles holding what the host registered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine.Networking
{
    internal static class WebRequest
    {
        /// <summary>Asks the web stand-in; a reply with neither body nor error counts as an error, never as an empty success.</summary>
        internal static void Send(string url, IDictionary<string, string> form, out byte[] body, out string error)
        {
            var reply = Web.WebServer.Handle(url, form);
            body = reply?.Error == null ? reply?.Body : null;
            error = reply?.Error ?? (body == null ? "Empty reply from server: " + url : null);
        }
    }
}

namespace UnityEngine
{
    /// <summary>Asks Web.WebServer when made; done from the next frame on.</summary>
    public class WWW : IDisposable, IWaitable
    {
        private readonly int _frame;
        private readonly byte[] _body;
        private readonly string _error;
        private Texture2D _texture;
        private AssetBundle _assetBundle;

        public WWW(string url) : this(url, (IDictionary<string, string>)null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form._fields)
        {
        }

        private WWW(string url, IDictionary<string, string> form)
        {
            this.url = url;
            _frame = Time.frameCount;
            Networking.WebRequest.Send(url, form, out _body, out _error);
        }

        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash)
        {
            var www = new WWW(url);
            if (www._error == null)
            {
                Caching.Add(url, hash);
            }
            return www;
        }

        public string url { get; private set; }

        /// <summary>
        /// Completion comes from the frame count alone, so every request finishes one frame after
        /// it was made, however large; in Unity it takes as long as the transfer.
        /// </summary>
        public bool isDone { get { return Time.frameCount > _frame; } }

        bool IWaitable.IsDone { get { return isDone; } }

        public float progress { get { return isDone ? 1f : 0f; } }

        public string error { get { return isDone ? _error : null; } }

        public byte[] bytes { get { return Done() ?? new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                // The texture is made once and reused, while Unity's WWW allocates a new Texture2D
                // on each read.
                if (_texture == null)
                {
                    _texture = Texture2D.FromBytes(bytes);
                }
                return _texture;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null && Done() != null)
                {
                    // The bundle is named after the last path segment of the URL rather than read
                    // from the downloaded bytes as in Unity. Its assets come from what the host
                    // registered.
                    var path = url.Split('?', '#')[0].TrimEnd('/');
                    _assetBundle = new AssetBundle { name = path.Substring(path.LastIndexOf('/') + 1) };
                }
                return _assetBundle;
            }
        }

        private byte[] Done()
        {
            if (!isDone)
            {
                throw new InvalidOperationException("WWW is not ready downloading yet");
            }
            return _body;
        }

        /// <summary>
        /// This stub frees nothing; Unity's Dispose aborts an unfinished download and releases its
        /// memory.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> _fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            _fields[fieldName] = value;
        }
    }

    /// <summary>Remembers, for this process, which bundle file names were downloaded with which hash.</summary>
    public static class Caching
    {
        private static readonly HashSet<string> _cached = new HashSet<string>();

        private static string Key(string url, Hash128 hash)
        {
            var path = url.Split('?', '#')[0].TrimEnd('/');
            return path.Substring(path.LastIndexOf('/') + 1) + "|" + hash;
        }

        internal static void Add(string url, Hash128 hash)
        {
            _cached.Add(Key(url, hash));
        }

        public static bool IsVersionCached(string url, Hash128 hash)
        {
            return _cached.Contains(Key(url, hash));
        }

        public static bool CleanCache()
        {
            _cached.Clear();
            return true;
        }
    }

    public struct Hash128
    {
        private readonly ulong _high;
        private readonly ulong _low;

        private Hash128(ulong high, ulong low)
        {
            _high = high;
            _low = low;
        }

        /// <summary>Reads 32 hex digits; anything else gives the zero hash.</summary>
        public static Hash128 Parse(string hashString)
        {
            if (hashString == null || hashString.Length != 32
                || !ulong.TryParse(hashString.Substring(0, 16), System.Globalization.NumberStyles.HexNumber, null, out var high)
                || !ulong.TryParse(hashString.Substring(16), System.Globalization.NumberStyles.HexNumber, null, out var low))
            {
                return new Hash128();
            }
            return new Hash128(high, low);
        }

        public override string ToString()
        {
            return _high.ToString("x16") + _low.ToString("x16");
        }
    }

    public class AssetBundle : Object
    {
        internal static readonly Dictionary<(string bundle, string asset), Object> _registered = new Dictionary<(string, string), Object>();

        internal AssetBundle()
        {
        }

        /// <summary>
        /// What the host registered under this bundle's name and the asset name (null where it registered
        /// null: the bundle lacks that asset), else a blank placeholder of type T.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            var found = _registered.FirstOrDefault(e => string.Equals(e.Key.bundle, this.name, StringComparison.OrdinalIgnoreCase)
                && SameAsset(e.Key.asset, name) && (e.Value is T || (object)e.Value == null));
            if (found.Key.bundle != null)
            {
                return (T)found.Value;
            }
            // A missing asset still yields an object here, where Unity's LoadAsset returns null.
            return (T)Placeholder(typeof(T), name);
        }

        /// <summary>Full asset paths and bare names match each other, ignoring case and extension.</summary>
        private static bool SameAsset(string registered, string asked)
        {
            string Bare(string s) => System.IO.Path.GetFileNameWithoutExtension(s);
            return string.Equals(registered, asked, StringComparison.OrdinalIgnoreCase)
                || string.Equals(Bare(registered), Bare(asked), StringComparison.OrdinalIgnoreCase);
        }

        private static Object Placeholder(Type type, string name)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var prefab = EngineHost.NewPrefab(name);
                return type == typeof(GameObject) ? prefab : (Object)prefab.AddComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The flag is ignored, so loaded assets stay alive even when it is true, unlike Unity,
            // which then destroys them too.
            _destroyed = true;
        }
    }

    /// <summary>The placeholder manifest lists no bundles: every hash is the zero hash, no bundle has dependencies.</summary>
    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles()
        {
            return new string[0];
        }

        public string[] GetAllAssetBundlesWithVariant()
        {
            return new string[0];
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            return new string[0];
        }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            return new Hash128();
        }
    }
}
