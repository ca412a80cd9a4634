/*
 * Loads the lobby scene and keeps the command retained until the asset provider invokes Release as
 * the load callback.
 */
using strange.extensions.command.impl;
using com.telrania.dice.legends.service.assetmanagement.api;

namespace com.telrania.dice.legends.controller.application
{
	public class StartApplicationCommand: Command
	{
        [Inject]
        public IAssetProvider AssetProvider { get; set; }

		public override void Execute()
		{
			Retain();
            AssetProvider.LoadSceneSilent(Scene.Lobby.ToString(), Release);
		}
	}
}
