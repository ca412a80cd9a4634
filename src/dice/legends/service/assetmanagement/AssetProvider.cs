/*
 * Runs asset and scene loads as coroutines through the injected ICoroutineManager. An asset
 * request gets the bundle's loader and its dependency loaders from IAssetBundleProxy and marks the
 * asset as loading. It then polls each frame until every loader holds a bundle or an error, and
 * only then takes the asset from the main bundle for the callback. Scene loads poll SceneManager's
 * async operation the same way, and the visible variant reports progress through the
 * LoadingProgress signal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.zonk.king.service.assetmanagement.api;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.telrania.dice.legends.service.assetmanagement
{
    /// <summary>
    /// Loads assets out of the asset bundles of IAssetBundleProxy and scenes through SceneManager.
    /// Bundles stay loaded once an asset was taken from them.
    /// </summary>
    public class AssetProvider : IAssetProvider
    {
        /// <summary>
        /// Keys that Key builds for assets still being awaited. Because this is a set, two requests
        /// for the same asset share one key, and the first routine to finish removes it while the
        /// second is still waiting.
        /// </summary>
        private readonly HashSet<string> _loading = new HashSet<string>();

        [Inject]
        public IAssetBundleProxy AssetBundleProxy { get; set; }

        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        [Inject(AssetProviderContext.Signal.ProgressUpdate)]
        public Signal<float> LoadingProgress { get; set; }

        public void LoadAsset<T>(string assetName, string assetBundleName, Action<T> onComplete) where T : UnityEngine.Object
        {
            IEnumerable<IAssetBundleLoader> dependencies;
            var loader = AssetBundleProxy.LoadBundle(assetBundleName, out dependencies);
            _loading.Add(Key(assetName, assetBundleName));
            CoroutineManager.StartCoroutine(LoadAssetRoutine(assetName, assetBundleName, loader, dependencies.ToList(), onComplete));
        }

        /// <summary>
        /// The path's folder names the bundle: "popups/Dialog" is the asset Dialog of the bundle
        /// popups.
        /// </summary>
        public void LoadAsset<T>(string assetPath, Action<T> onComplete) where T : UnityEngine.Object
        {
            // The path must contain a '/'. For "ui/popups/Dialog" the last slash splits it into
            // bundle "ui/popups" and asset "Dialog".
            var separator = assetPath.LastIndexOf('/');
            LoadAsset(assetPath.Substring(separator + 1), assetPath.Substring(0, separator), onComplete);
        }

        public bool IsAssetLoading(string assetName, string assetBundleName)
        {
            return _loading.Contains(Key(assetName, assetBundleName));
        }

        /// <summary>
        /// Goes through the Preloader scene, whose preloader shows the progress, on the way to the
        /// scene.
        /// </summary>
        public void LoadScene(string sceneName, Action onComplete)
        {
            LoadSceneSilent(Scene.Preloader.ToString(), () => CoroutineManager.StartCoroutine(LoadSceneRoutine(sceneName, true, onComplete)));
        }

        public void LoadSceneSilent(string sceneName, Action onComplete)
        {
            CoroutineManager.StartCoroutine(LoadSceneRoutine(sceneName, false, onComplete));
        }

        private IEnumerator LoadSceneRoutine(string sceneName, bool showProgress, Action onComplete)
        {
            var operation = SceneManager.LoadSceneAsync(sceneName);
            // The loop exits as soon as isDone is true without dispatching that frame's progress,
            // so 1 is sent after it.
            while (!operation.isDone)
            {
                if (showProgress)
                {
                    LoadingProgress.Dispatch(operation.progress);
                }
                yield return null;
            }
            if (showProgress)
            {
                LoadingProgress.Dispatch(1f);
            }
            onComplete();
        }

        private IEnumerator LoadAssetRoutine<T>(string assetName, string assetBundleName, IAssetBundleLoader loader,
            List<IAssetBundleLoader> dependencies, Action<T> onComplete) where T : UnityEngine.Object
        {
            dependencies.Add(loader);
            // Waits while any loader, the main one included, has neither a bundle nor an error; a
            // failed loader ends its wait just as a loaded one does.
            while (dependencies.Any(l => l.Bundle == null && l.Error == null))
            {
                yield return null;
            }
            _loading.Remove(Key(assetName, assetBundleName));

            var failed = dependencies.FirstOrDefault(l => l.Error != null);
            // On the first error found, the failure is only logged and onComplete is never called.
            if (failed != null)
            {
                Debug.LogError(string.Format("Asset {0} of bundle {1} couldn't be loaded: {2}", assetName, assetBundleName, failed.Error));
                yield break;
            }
            onComplete(loader.Bundle.LoadAsset<T>(assetName));
        }

        /// <summary>
        /// Joins bundle and asset with '/', so "popups" and "Dialog" give "popups/Dialog", the same
        /// text the path overload splits.
        /// </summary>
        private static string Key(string assetName, string assetBundleName)
        {
            return assetBundleName + "/" + assetName;
        }
    }
}
