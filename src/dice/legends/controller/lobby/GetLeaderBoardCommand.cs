/*
 * Requests leaderboards for the league ids carried in the event data and stores the result in the
 * leaderboard model. If the server is not yet connected and logged in, the command waits for a
 * login event. A successful login sends the request, and a failed one marks the command failed.
 * The overridden Release drops both login handlers, and a leaderboard response is the only way a
 * successful run gets released.
 */
using System.Collections;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.leaderboard.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.lobby
{
    public class GetLeaderBoardCommand : EventCommand
    {
        [Inject] public IGameServer GameServer { private get; set; }

        [Inject] public ILeaderboardModel Model { private get; set; }

        public override void Execute()
        {
            Retain();
            
            if(GameServer.IsConnected && GameServer.IsLoggedIn)
                SendRequest();
            else {
                // Release unsubscribes both, so a later login does not reach this finished
                // command.
                GameServer.LoginSuccess += OnLoginSuccess;
                GameServer.LoginFail += OnLoginFail;
            }
        }

        private void OnLoginSuccess(Sfs2X.Entities.User user)
        {
            // The login handlers stay subscribed after this point; they are removed only when the
            // response handler calls Release.
            SendRequest();
        }

        private void OnLoginFail()
        {
            Fail();
            Release();
        }

        public override void Release()
        {
            GameServer.LoginSuccess -= OnLoginSuccess;
            GameServer.LoginFail -= OnLoginFail;

            base.Release();
        }

        private void SendRequest()
        {
            // evt.data must be an ArrayList of league ids; it goes into the request together with
            // the fixed value 100.
            var leagueIds = (ArrayList)evt.data;
            GameServer.SendRequest<GameLeaderBoardRequest, GameLeaderBoardResponse>(
                ServiceType.LOBBY, 
                new GameLeaderBoardRequest(leagueIds, 100), 
                OnGetLeaderBoard);
        }

        private void OnGetLeaderBoard(GameLeaderBoardResponse response)
        {
            Model.SetLeaderboard(response.LeaderBoards);
            Release();
        }
    }
}
