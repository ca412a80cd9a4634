using UnityEngine;

namespace com.telrania.dice.legends.service.assetmanagement
{
    public static class AssetProviderContext
    {
        public enum Signal
        {
            /// <summary>
            /// Signal&lt;float&gt; of loading progress, from 0 to 1.
            /// </summary>
            ProgressUpdate
        }

        /// <summary>
        /// The folder the asset server keeps a platform's bundles in; null for a platform without
        /// bundles.
        /// </summary>
        public static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXEditor:
                    return "OSX";
                default:
                    return null;
            }
        }
    }
}
