/*
 * Sends a jackpot game search for the lobby's selected game and logs the response, after recording
 * an analytics event. If the response carries an error code other than OK, the command logs the
 * error, marks itself failed and sends the application back to the lobby scene. An OK response
 * leads to no action here except the release.
 */
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.lobby.jackpot
{
    public class SearchJackpotGameCommand : EventCommand
    {
        [Inject] public IGameServer GameServer { private get; set; }

        [Inject] public ApplicationStateMachine ApplicationStateMachine { private get; set; }

        [Inject] public ILobbyModel LobbyModel { private get; set; }

        public override void Execute()
        {
            Retain();

            GoogleAnalytics.Client.SendEventHit("Play Game", "Search Game", "Jackpot", -1, false);
            GameServer.SendRequest<JackpotSearchGameRequest, JackpotSearchGameResponse>(
                ServiceType.JACKPOT,
                new JackpotSearchGameRequest(LobbyModel.SelectedGame.Id), OnResponse);
        }

        private void OnResponse(JackpotSearchGameResponse response)
        {
            Debug.Log(response.ToString());

            if (response.Result.ErrorCode != ErrorCode.OK)
            {
                Debug.LogError(response.Result.ErrorMessage);
                Fail();
                ApplicationStateMachine.Fire(ApplicationStateMachine.SceneTransitionTrigger, Scene.Lobby);
            }

            // Both the error path and the OK path reach this release, so the command is always
            // freed once a response arrives.
            Release();
        }
    }
}
