/*
 * Wraps one Unity WWW download of an asset bundle, polled through Update until it finishes. Update
 * reports progress while the download runs. Once WWW completes, it stores the bundle or an error,
 * raises Complete with the bundle (null on error), disposes the WWW and returns true from then on.
 * The hash constructor goes through Unity's download cache; the other one downloads directly.
 */
using System;
using com.telrania.zonk.king.service.assetmanagement.api;
using UnityEngine;

namespace com.telrania.zonk.king.service.assetmanagement
{
    public class AssetBundleLoader : IAssetBundleLoader, IAssetLoader
    {
        private readonly WWW _www;

        public event Action<object> Complete;

        public float Progress { get; private set; }

        public AssetBundle Bundle { get; private set; }

        public string Error { get; private set; }

        public int ReferencedCount { get; set; }

        public AssetBundleLoader(string name, Hash128 hash)
        {
            _www = WWW.LoadFromCacheOrDownload(name, hash);
        }

        public AssetBundleLoader(string name)
        {
            _www = new WWW(name);
        }

        public bool Update()
        {
            if (Bundle != null || Error != null)
            {
                Progress = 1.0f;

                return true;
            }

            if (!_www.isDone)
            {
                Progress = _www.progress;

                return false;
            }

            if (string.IsNullOrEmpty(_www.error))
            {
                // Progress is not set to 1 on success here; the next Update sets it through the
                // early exit.
                Bundle = _www.assetBundle;
            }
            else
            {
                Progress = 1.0f;
                Error = FormatErrorMessage(_www);
            }

            // Complete gets null when the download failed, so handlers check Error.
            if (Complete != null)
            {
                Complete(Bundle);
            }

            _www.Dispose();

            return true;
        }

        private static string FormatErrorMessage(WWW www)
        {
            // The message is the WWW error text followed by the URL.
            return www.error + " " + www.url;
        }
    }
}
