/*
 * Tells the game-play service that the client is ready and waits for the confirmation. An error
 * code in the reply fails the command, which stops a surrounding sequence. Either way the command
 * is released once the reply arrives.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.gameplay.jackpot
{
    public class StartGameCommand : Command
    {
        [Inject]
        public IGameServer GameServer { get; set; }

        public override void Execute()
        {
            Retain();
            GameServer.SendRequest<ClientReadyRequest, ClientReadyResponse>(ServiceType.GAME_PLAY, new ClientReadyRequest(), OnResponse);
        }

        private void OnResponse(ClientReadyResponse response)
        {
            if (response.Result.ErrorCode != ErrorCode.OK)
            {
                Debug.LogError(response);
                Fail();
            }

            Release();
        }
    }
}
