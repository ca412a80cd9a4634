using System;
using System.Linq;
using com.telrania.dice.legends.view.common.components.api;
using UnityEngine;

namespace com.telrania.zonk.king.view.common.components
{
    /// <summary>
    /// Asset list set in the editor: each asset's path inside its bundle, and the bundle.
    /// </summary>
    public class AssetRegistry : ScriptableObject, IAssetRegistry
    {
        [Serializable]
        public class Entry
        {
            public string Name;
            public string Path;
            public string Bundle;
        }

        [SerializeField] private Entry[] _assets = new Entry[0];

        public string GetAssetPath(string assetName)
        {
            return Find(assetName).Path;
        }

        public string GetAssetBundle(string assetName)
        {
            return Find(assetName).Bundle;
        }

        /// <summary>
        /// A name that is not listed throws.
        /// </summary>
        private Entry Find(string assetName)
        {
            return _assets.First(e => e.Name == assetName);
        }
    }
}
