/*
 * Runs synchronously with no Retain, so all clearing is done when Execute returns. The order is
 * the downloaded-asset cache, then the two tutorial keys in the injected persistent storage, then
 * every PlayerPrefs entry.
 */
using UnityEngine;
using strange.extensions.command.impl;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;

namespace com.telrania.dice.legends.controller.application
{
    /// <summary>
    /// Clears the asset cache, stored tutorial data and PlayerPrefs.
    /// </summary>
    public class ClearCacheCommand : EventCommand
    {
        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        public override void Execute()
        {
            Caching.CleanCache();

            // Each key is checked with HasKey first, so a key that was never stored is skipped
            // rather than removed.
            if (PersistentStorage.HasKey(DataKey.TutorialState))
            {
                PersistentStorage.RemoveData<object>(DataKey.TutorialState);
            }
            if (PersistentStorage.HasKey(DataKey.PassTutorial))
            {
                PersistentStorage.RemoveData<object>(DataKey.PassTutorial);
            }
            
            // Removes every PlayerPrefs key for the app, not only tutorial ones, so any preference
            // kept there is reset as well.
            PlayerPrefs.DeleteAll();
        }
    }
}
