/*
 * Sends the currently selected dice to the game-play service as a collect request and drives the
 * gameplay state machine from the answer. Synchronize is fired right after the send. OnResponse
 * then fires CollectDice on success or RevertTransition on an error code. The command stays
 * retained from Execute until that response arrives.
 */
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.gameplay {
    public class CollectDiceCommand : EventCommand {
        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public IGameplayStateMachine GameplayStateMachine { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        public override void Execute() {
            Retain();

            // Logs the selected dice as a comma-separated list, e.g. "1,5,5".
            Debug.Log( "Collect dices: " + string.Join( ",", GameplayModel.SelectedDice.Select( d => d.ToString() ).ToArray() ) + " " + this );

            // ToList copies the selection as it stands when the request is built.
            var request = new CollectDiceRequest {
                Dice = GameplayModel.SelectedDice.ToList()
            };
            GameServer.SendRequest<CollectDiceRequest, CollectDiceResponse>( ServiceType.GAME_PLAY, request, OnResponse );
            GameplayStateMachine.Fire( GameplayTrigger.Synchronize );
        }

        private void OnResponse( CollectDiceResponse response ) {
            if( response.Result.ErrorCode != ErrorCode.OK ) {
                Debug.LogError( response.Result.ErrorCode );
                GameplayStateMachine.Fire( GameplayTrigger.RevertTransition );
            }
            else {
                GameplayStateMachine.Fire( GameplayTrigger.CollectDice );
            }

            // Runs on both branches, so an error reverts the state machine and still ends the
            // command without marking it failed.
            Release();
        }
    }
}
