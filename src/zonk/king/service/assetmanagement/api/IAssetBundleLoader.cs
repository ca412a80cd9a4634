/*
 * Declares an asset loader that exposes its loaded bundle and a reference count.
 */
using UnityEngine;

namespace com.telrania.zonk.king.service.assetmanagement.api
{
    public interface IAssetBundleLoader : IAssetLoader
    {
        AssetBundle Bundle { get; }
        int ReferencedCount { get; set; }
    }
}
