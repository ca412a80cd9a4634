/*
 * Keeps a stored map of bundle names to hashes in step with the loaded manifest, and clears the
 * whole download cache when a cached bundle has gone stale. On the first run, with nothing stored,
 * it only saves the current manifest. Later runs check each stored entry against the cache and the
 * manifest; if none is stale, the stored map is left as it was. Everything is read from
 * AssetBundleProxy.Manifest, so it relies on the manifest already being present there.
 */
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.service.assetmanagement.api;
using strange.extensions.command.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.telrania.dice.legends.controller.assetbundle {
    public class UpdateAssetBundleCache : EventCommand  {
        [Inject]
        public IAssetBundleProxy AssetBundleProxy { get; set; }

        [Inject]
        public IPersistentStorage<DataKey> PersistantStorage { get; set; }

        public override void Execute() {
            DlLogger.LogInfo( DlLogger.LogCategory.Preloading, "updating asset bundle cache" );
            if( !PersistantStorage.HasKey( DataKey.AssetBundleManifest ) ) {
                SaveManifestCache();
                return;
            }

            IDictionary<string, string> manifestCache = LoadManifestCache();

            // One stale entry is enough to trigger a full clean; Hash128.Parse turns the stored
            // text back into the hash that SaveManifestCache wrote.
            if( !manifestCache.Any( e => IsBundleNeedUpdate( e.Key, Hash128.Parse( e.Value ) ) ) ) return;

            // Cleaning and then saving means the next run compares against the new hashes.
            Caching.CleanCache();
            SaveManifestCache();
        }

        private bool IsBundleNeedUpdate( string bundle, Hash128 hash ) {
            // Stale means the cache still holds the bundle at the stored hash while the manifest
            // now reports another one. For example, stored h1, cached h1 and manifest h2 gives
            // true; if h1 is not cached, the result is false and nothing is cleaned.
            return Caching.IsVersionCached( bundle, hash) && !AssetBundleProxy.Manifest.GetAssetBundleHash(bundle).Equals( hash );
        }

        private IDictionary<string, string> LoadManifestCache() {
            // Expects the stored value to enumerate as string pairs, which is the shape
            // SaveManifestCache writes.
            return PersistantStorage
                .LoadData<IEnumerable>( DataKey.AssetBundleManifest )
                .Cast<KeyValuePair<string, string>>()
                .ToDictionary( e => e.Key, e => e.Value );
        }

        private void SaveManifestCache() {
            AssetBundleManifest manifest = AssetBundleProxy.Manifest;

            // Hash128.ToString gives the text form that Hash128.Parse reads back in
            // IsBundleNeedUpdate.
            Dictionary<string, string> manifestCache = manifest.GetAllAssetBundles()
                .ToDictionary( b => b, b => AssetBundleProxy.Manifest.GetAssetBundleHash( b ).ToString() );

            PersistantStorage.SaveData( DataKey.AssetBundleManifest, manifestCache );
        }
    }
}
