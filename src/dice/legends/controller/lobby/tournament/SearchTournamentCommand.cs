/*
 * Searches for a tournament game for the selected game and its current round, after sending an
 * analytics event. An OK result fires the scene transition to tournament gameplay, and any other
 * result marks the command failed. Both paths release the retained command once the response is
 * handled.
 */
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.zonk.king.model.lobby;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.lobby.tournament
{
    public class SearchTournamentCommand : EventCommand
    {
        [Inject] public IGameServer GameServer { private get; set; }

        [Inject] public ApplicationStateMachine ApplicationStateMachine { private get; set; }

        [Inject] public ILobbyModel LobbyModel { private get; set; }
        
        [Inject] public ITournamentLobbyModel TournamentLobbyModel { private get; set; } 

        public override void Execute()
        {
            Retain();

            GoogleAnalytics.Client.SendEventHit("Play Game", "Search Game", "Tournament", -1, false);
            GameServer.SendRequest<TournamentSearchGameRequest, TournamentSearchGameResponse>(
                ServiceType.TOURNAMENT,
                new TournamentSearchGameRequest(LobbyModel.SelectedGame.Id, TournamentLobbyModel.CurrentRound.RoundNumber), OnResponse);
        }

        private void OnResponse(TournamentSearchGameResponse response)
        {
            Debug.Log(response.ToString());

            if (response.Result.ErrorCode == ErrorCode.OK)
                ApplicationStateMachine.Fire(ApplicationStateMachine.SceneTransitionTrigger, Scene.TournamentGameplay);
            else
                Fail();
            Release();
        }
    }
}
