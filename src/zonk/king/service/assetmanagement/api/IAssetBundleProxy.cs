/*
 * Declares access to asset bundles by name: loading the manifest, loading bundles together with
 * their dependency loaders, unloading, adding variants and building a bundle URL.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.telrania.zonk.king.service.assetmanagement.api
{
    public interface IAssetBundleProxy
    {
        AssetBundle GetAssetBundle(string bundleName);
        AssetBundleManifest Manifest { get; }

        IAssetLoader LoadManifest(string bundleName);
        IAssetBundleLoader LoadBundle(string bundleName, out IEnumerable<IAssetBundleLoader> dependencies);
        void UnloadBundle(string bundleName);
        void UnloadUnusedBundles();
        void AddVariant(string variant);

        string FormatUrl(string bundleName);
    }
}
