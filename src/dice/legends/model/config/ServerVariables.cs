/*
 * Keys passed to INetworkConfig.GetServerVariable to read typed server settings.
 */
namespace com.telrania.dice.legends.model.config
{
    public enum ServerVariables
    {
        Zone,
        SfsDebug,
        UseBlueBox,
        BlueBoxPollingRate,
        MaintenanceMode,
        LatestReleaseVersionClient
    }
}
