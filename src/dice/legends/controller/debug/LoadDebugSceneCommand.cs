/*
 * Loads the debug scene through the asset provider and keeps the command retained until the load
 * reports completion.
 */
using com.telrania.dice.legends.service.assetmanagement.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.debug {
    public class LoadDebugSceneCommand : Command {

        [Inject]
        public IAssetProvider AssetProvider { get; set; }

        public override void Execute()
        {
            Retain();
            // Release is the completion callback, so commands sequenced after this one run only
            // once it is called.
            AssetProvider.LoadSceneSilent(Scene.Debug.ToString(), Release);
        }
    }
}
