/*
 * Loads Unity asset bundles through loaders keyed by name, with reference counts and dependencies
 * taken from the manifest. LoadManifest must have completed first, because LoadBundle, variant
 * remapping and dependency lookup all read Manifest. LoadBundle remaps to the preferred variant,
 * reuses a loader or creates one with the manifest hash, loads dependencies and increments the
 * count. UnloadBundle decrements the count and, at zero, releases dependencies, unloads the bundle
 * and forgets it. One coroutine polls every loader each frame and dispatches their average
 * progress until all are done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.config;
using com.telrania.zonk.king.service.assetmanagement;
using com.telrania.zonk.king.service.assetmanagement.api;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.telrania.dice.legends.service.assetmanagement
{
    public class AssetBundleProxy : IAssetBundleProxy
    {
        /// <summary>
        /// The manifest's loader is stored here too but never gains a reference, so it counts
        /// toward progress and UnloadUnusedBundles treats it as unused.
        /// </summary>
        private readonly IDictionary<string, IAssetBundleLoader> _assetBundles;
        private readonly IDictionary<string, IList<string>> _dependencies;
        /// <summary>
        /// Variant names in order of preference; a lower index wins in RemapVariantName.
        /// </summary>
        private readonly IList<string> _variants;

        /// <summary>
        /// Non-null while LoadingLoop runs, so further loads reuse it instead of starting a second
        /// coroutine.
        /// </summary>
        private Coroutine _loadingRoutine;

        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        [Inject(AssetProviderContext.Signal.ProgressUpdate)] 
        public Signal<float> LoadingProgress { get; set; }

        public AssetBundleManifest Manifest { get; private set; }

        public AssetBundleProxy()
        {
            _assetBundles = new Dictionary<string, IAssetBundleLoader>();
            _dependencies = new Dictionary<string, IList<string>>();
            _variants = new List<string>();
        }

        private IEnumerator LoadingLoop()
        {
            // Count updates every loader each frame, also those after one still busy.
            while (_assetBundles.Values.Count(l => !l.Update()) > 0)
            {
                // Finished loaders stay registered and report 1, so the average covers all
                // bundles: loaders at 1.0 and 0.5 give 0.75. The count is above zero here, because
                // the loop condition found at least one busy loader.
                var progress = _assetBundles.Values.Sum(l => l.Progress) / _assetBundles.Values.Count;

                LoadingProgress.Dispatch(progress);

                yield return null;
            }

            // Cleared so the next load starts a fresh coroutine.
            _loadingRoutine = null;
        }

        public AssetBundle GetAssetBundle(string bundleName)
        {
            try
            {
                // Bundle can still be null while its loader is busy or after it failed.
                return _assetBundles[bundleName].Bundle;
            }
            catch (KeyNotFoundException)
            {
                throw new ArgumentException(string.Format("Bundle {0} wasn't loaded", bundleName));
            }
        }

        public IAssetLoader LoadManifest(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException();
            }

            // The manifest comes from the base URL; bundleName serves only as the dictionary key.
            var url = FormatUrl(string.Empty);

            Debug.Log("Loading asset bundle manifest from url: " + url);

            var loader = new AssetBundleLoader(url);
            loader.Complete += o =>
            {
                var bundle = (AssetBundle)o;

                // On failure the error is logged and Manifest stays unset.
                if (string.IsNullOrEmpty(loader.Error))
                {
                    Manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                }
                else
                {
                    Debug.Log(loader.Error);
                }
            };

            // Add throws if this key is already registered.
            _assetBundles.Add(bundleName, loader);

            _loadingRoutine = _loadingRoutine ?? CoroutineManager.StartCoroutine(LoadingLoop());

            return loader;
        }

        public IAssetBundleLoader LoadBundle(string bundleName, out IEnumerable<IAssetBundleLoader> dependencies)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException();
            }

            // Remapping comes before the lookup, so the cache key is the chosen variant's name.
            RemapVariantName(ref bundleName);

            IAssetBundleLoader loader;

            if (!_assetBundles.TryGetValue(bundleName, out loader))
            {
                var url = FormatUrl(bundleName);
                // The manifest hash lets the loader reuse Unity's cached copy of this version.
                var hash = Manifest.GetAssetBundleHash(bundleName);

                loader = new AssetBundleLoader(url, hash);

                _assetBundles.Add(bundleName, loader);

                _loadingRoutine = _loadingRoutine ?? CoroutineManager.StartCoroutine(LoadingLoop());

                dependencies = LoadBundleDependencies(bundleName);
            }
            else
            {
                // A reused bundle's dependencies gain no new reference. The Select is lazy, so
                // each loader is looked up only when the caller enumerates the result.
                dependencies = _dependencies[bundleName].Select(d => _assetBundles[d]);
            }

            // Repeated loads raise only this bundle's count; its dependencies are released once,
            // when the count reaches zero.
            loader.ReferencedCount++;

            Debug.Log(string.Format("[{0}] Asset bundle loaded. Name: \"{1}\". Referenced count: {2}",
                typeof(AssetBundleProxy).Name, bundleName, loader.ReferencedCount));

            return loader;
        }

        private IEnumerable<IAssetBundleLoader> LoadBundleDependencies(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException();
            }

            IList<string> dependencies;

            if (!_dependencies.TryGetValue(bundleName, out dependencies))
            {
                // GetAllDependencies already lists indirect dependencies, and each LoadBundle call
                // also loads its own, so a deep dependency can gain several references.
                // UnloadDependencies releases them along the same paths.
                dependencies = Manifest.GetAllDependencies(bundleName).ToList();
                _dependencies.Add(bundleName, dependencies);
            }

            var loaders = new List<IAssetBundleLoader>();

            foreach (var dependency in dependencies)
            {
                IEnumerable<IAssetBundleLoader> _;
                loaders.Add(LoadBundle(dependency, out _));
            }

            return loaders;
        }

        public void UnloadBundle(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException();
            }

            IAssetBundleLoader loader;

            if (!_assetBundles.TryGetValue(bundleName, out loader))
            {
                return;
            }

            // Pre-decrement: a count of 2 becomes 1 and returns, while 1 becomes 0 and unloads.
            // Unknown names are ignored above.
            if (--loader.ReferencedCount > 0)
            {
                return;
            }

            // Runs before the removals below, while this bundle's dependency list is still cached.
            UnloadDependencies(bundleName);

            if (loader.Bundle != null)
            {
                // Unloading with false frees the bundle's data but keeps assets already loaded
                // from it alive.
                loader.Bundle.Unload(unloadAllLoadedObjects: false);
            }

            _assetBundles.Remove(bundleName);
            _dependencies.Remove(bundleName);

            Debug.Log(string.Format("[{0}] Asset bundle unloaded. Name: \"{1}\". Referenced count: {2}",
                typeof(AssetBundleProxy).Name, bundleName, loader.ReferencedCount));
        }

        private void UnloadDependencies(string bundleName)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException();
            }

            IList<string> dependencies;

            if (!_dependencies.TryGetValue(bundleName, out dependencies))
            {
                return;
            }

            foreach (var dependency in dependencies)
            {
                UnloadBundle(dependency);
            }
        }

        private void RemapVariantName(ref string bundleName)
        {
            var variantBundleNames = Manifest.GetAllAssetBundlesWithVariant();

            // Only a name the manifest lists as a variant bundle is remapped; any other name stays
            // as given.
            if (Array.IndexOf(variantBundleNames, bundleName) == -1)
                return;

            // A variant bundle name splits into base and variant: with _variants ["sd", "hd"], a
            // request for "ui.hd" scans "ui.hd" (index 1) and "ui.sd" (index 0) and ends with
            // "ui.sd".
            var bundle = bundleName.Split('.');

            var minVariantIndex = int.MaxValue;
            var suitableVariantIndex = -1;

            for (var i = 0; i < variantBundleNames.Length; i++)
            {
                var variantBundle = variantBundleNames[i].Split('.');

                if (variantBundle[0] != bundle[0])
                {
                    continue;
                }

                var variantIndex = _variants.IndexOf(variantBundle[1]);

                // Unregistered variants are skipped; among equal indexes the first bundle found is
                // kept.
                if (variantIndex == -1 || variantIndex >= minVariantIndex)
                {
                    continue;
                }

                minVariantIndex = variantIndex;
                suitableVariantIndex = i;
            }

            // Keeps the requested name if no variant of it is registered.
            if (suitableVariantIndex != -1)
            {
                bundleName = variantBundleNames[suitableVariantIndex];
            }
        }
        public void UnloadUnusedBundles()
        {
            // ToList takes a snapshot, because UnloadBundle removes entries from the dictionary
            // being filtered.
            foreach (var bundleName in _assetBundles.Where(kvp => kvp.Value.ReferencedCount == 0).Select(kvp => kvp.Key).ToList())
            {
                UnloadBundle(bundleName);
            }
        }

        public void AddVariant(string variant)
        {
            _variants.Add(variant);
        }

        public string FormatUrl(string bundleName)
        {
            var assetServerConfig = RuntimeConfig.NetworkConfig.GetServiceConfig<AssetServerConfig>();
            var assetRoot = assetServerConfig.ClientUrl + "/0.3.13";

            var baseUrl = string.Format("{0}/platform/{1}/quality/{2}", assetRoot, RuntimeConfig.CurrentPlatform,
                RuntimeConfig.CurrentQuality);

            // An empty name gives the base URL, which LoadManifest uses.
            return string.IsNullOrEmpty(bundleName)
                ? baseUrl
                : baseUrl + "/" + bundleName;
        }
    }
}
