/*
 * Asks the game server to reconnect and keeps the command retained until ConnectionEstablish
 * fires; then it unsubscribes and releases. If no connection is ever established, it is never
 * released.
 */
using com.telrania.dice.legends.service.network.api;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.network
{
    public class ReconnectGameServerCommand : Command
    {
        [Inject]
        public IGameServer GameServer { private get; set; }

        public override void Execute()
        {
            Retain();
            GameServer.ConnectionEstablish += OnConnectionEstablish;
            GameServer.Reconnect();
        }

        private void OnConnectionEstablish()
        {
            GameServer.ConnectionEstablish -= OnConnectionEstablish;
            Release();
        }
    }
}
