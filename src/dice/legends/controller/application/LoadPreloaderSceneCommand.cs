/*
 * Loads the preloader scene unless it is already the active scene. In that case it returns without
 * Retain, so the command completes at once. Otherwise it stays retained until the asset provider
 * calls Release when the load finishes.
 */
using strange.extensions.command.impl;
using com.telrania.dice.legends.service.assetmanagement.api;
using UnityEngine.SceneManagement;

namespace com.telrania.dice.legends.controller.application
{
    public class LoadPreloaderSceneCommand : Command
    {
        [Inject]
        public IAssetProvider AssetProvider { get; set; }
        
        public override void Execute()
        {
            if (SceneManager.GetActiveScene().name == Scene.Preloader.ToString())
            {
                return;
            }

            Retain();

            AssetProvider.LoadSceneSilent(Scene.Preloader.ToString(), Release);
        }
    }
}
