/*
 * Fetches the round templates of the selected game from the server and hands them to the
 * tournament lobby model. The command stays retained from the request until the response handler
 * stores the rounds and releases it. It has no failure path, so it stays retained if no response
 * arrives.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.zonk.king.model.lobby;
using com.telrania.zonk.king.service.network.api;
using JetBrains.Annotations;
using strange.extensions.command.impl;
using Debug = UnityEngine.Debug;

namespace com.telrania.dice.legends.controller.lobby.tournament
{
    public class GetRoundTemplatesCommand : Command
    {
        [Inject] public IGameServer GameServer { private get; set; }
        [Inject] public ITournamentLobbyModel TournamentLobbyModel { private get; set; }

        [Inject] public ILobbyModel LobbyModel { private get; set; }

        [Inject] public ILobbyService LobbyService { private get; set; }

        public override void Execute()
        {
            Retain();

            GameServer.SendRequest<GameTemplateRoundRequest, GameTemplateRoundResponse>(
                ServiceType.LOBBY,
                new GameTemplateRoundRequest(LobbyModel.SelectedGame.Id), OnRoundTemplatesResponse);
        }

        private void OnRoundTemplatesResponse(GameTemplateRoundResponse response)
        {
            TournamentLobbyModel.SetRoundTemplates(response.GameTemplatesRounds);
            Release();
        }
    }
}
