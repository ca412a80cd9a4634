/*
 * Tells the game server to drop its connection and finishes at once, without waiting for any
 * event.
 */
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
    public class KillConnectionCommand : Command
    {
        [Inject]
        public IGameServer GameServer { private get; set; }
        
        public override void Execute()
        {
            GameServer.KillConnection();
        }
    }
}
