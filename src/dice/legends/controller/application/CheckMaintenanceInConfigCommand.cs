/*
 * Reads the maintenance flag from the network config and, if it is set, dispatches a loading error
 * with a player-facing message and fails the command. Otherwise it only releases the command.
 */
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.util;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace com.telrania.dice.legends.controller.application
{
	public class CheckMaintenanceInConfigCommand: Command
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher Dispatcher { get; set; }

		public override void Execute()
		{
			Retain();

			// RuntimeConfig must already be filled, which LoadNetworkConfigCommand does through
			// ParseNetworkConfig, or there is no server variable to read.
			var isMaintenanceMode = RuntimeConfig.NetworkConfig.GetServerVariable<bool>(ServerVariables.MaintenanceMode);
			DlLogger.LogInfo(DlLogger.LogCategory.Init, "Maintenance mode: " + isMaintenanceMode);
			if (isMaintenanceMode)
			{
				Dispatcher.Dispatch(PreloaderEvent.LoadingError, "We'll be back soon!\nWe're working hard so\nyou can keep rolling");
				// Fail comes before Release, so the failure is already marked when the command is
				// handed back and a sequence running it does not move on.
				Fail();
				Release();
			}
			else
			{
				Release();
			}
		}
	}
}
