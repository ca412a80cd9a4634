/*
 * Opens a connection to the game server when none exists, using the network settings from the
 * runtime configuration. It starts the watchdog and takes the first TCP endpoint and the first
 * BlueBox endpoint. From these and from server variables it builds the SmartFoxServer connection
 * settings, then waits for ConnectionEstablish before releasing. There is no failure path, so the
 * command stays retained until a connection is established.
 */
using System.Linq;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.service.network.api;
using JetBrains.Annotations;
using strange.extensions.command.impl;
using Sfs2X.Core;
using Sfs2X.Util;

namespace com.telrania.dice.legends.controller.network
{
    public class ConnectGameServerCommand : Command
    {
        [Inject]
        public IGameServer GameServer { private get; set; }
        
        [Inject]
        public IWatchDogService WatchDog { private get; set; }

        

        public override void Execute()
        {
            // Returning before Retain means an existing connection leaves nothing to release.
            if (GameServer.IsConnected) return;
            Retain();

            WatchDog.Start();

            // First throws if the configuration lists no endpoint of the requested type.
            var sfsEndPoint = RuntimeConfig.NetworkConfig.GetSfsEndPoints(NetworkConfig.ConnectionType.Tcp).First();
            var blueBoxEndPoint = RuntimeConfig.NetworkConfig.GetSfsEndPoints(NetworkConfig.ConnectionType.BlueBox).First();

            // The host and TCP port come from the TCP endpoint, while the HTTPS port comes from
            // the BlueBox endpoint.
            var config = new ConfigData
            {
                Debug = RuntimeConfig.NetworkConfig.GetServerVariable<bool>(ServerVariables.SfsDebug),
                UseBlueBox = RuntimeConfig.NetworkConfig.GetServerVariable<bool>(ServerVariables.UseBlueBox),
                
                Host = sfsEndPoint.Host,
                Port = sfsEndPoint.Port,
                
                HttpsPort = blueBoxEndPoint.Port,
                HttpPort = -1,

                UdpHost = null,
                UdpPort = -1,

                Zone = RuntimeConfig.NetworkConfig.GetServerVariable<string>(ServerVariables.Zone)
            };
            
            GameServer.ConnectionEstablish += OnConnectionEstablish;
            GameServer.Connect(config);
        }

        private void OnConnectionEstablish()
        {
            // Unsubscribing first keeps a later connection event from calling Release on this
            // finished command.
            GameServer.ConnectionEstablish -= OnConnectionEstablish;
            Release();
        }
    }
}
