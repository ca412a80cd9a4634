/*
 * Reconnects the game server to a host and port given as one "host:port" string, disconnecting
 * first.
 */
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.cheat {
    public class ChangeServerCommand : EventCommand {
        [Inject]
        public IGameServer GameServer { get; set; }

        public override void Execute() {
            var args = (Args)evt.data;

            // The endpoint needs a colon followed by a decimal port; "host:9933" yields host
            // "host" and port 9933.
            var endpoint = args.Endpoint.Split(':')[0];
            var port = int.Parse(args.Endpoint.Split(':')[1]);

            GameServer.Disconnect();
            GameServer.Connect(endpoint, port);
        }

        public struct Args {
            public string Endpoint { get; set; }
        }
    }
}
