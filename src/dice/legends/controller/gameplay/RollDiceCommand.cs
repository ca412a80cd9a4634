/*
 * Asks the game-play service to roll the currently selected dice and turns the reply into a
 * state-machine trigger. Synchronize is fired right after the request goes out. The response then
 * fires RollDice on success or RevertTransition on an error code. Retain and Release bracket the
 * wait for the reply.
 */
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.gameplay {
    public class RollDiceCommand : Command {
        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }
        
        [Inject]
        public IGameplayStateMachine GameplayStateMachine { get; set; }

        public override void Execute() {
            Retain();
            
            // ToList copies the selected dice as they are when the request is built.
            var request = new GetDiceRequest {
                Dice = GameplayModel.SelectedDice.ToList()
            };
            GameServer.SendRequest<GetDiceRequest, GetDiceResponse>( ServiceType.GAME_PLAY, request, OnResponse );
            GameplayStateMachine.Fire( GameplayTrigger.Synchronize );
            Debug.Log( "Roll dice." );
        }

        private void OnResponse( GetDiceResponse response ) {
            if( response.Result.ErrorCode != ErrorCode.OK ) {
                Debug.LogError( response.Result.ErrorCode );
                GameplayStateMachine.Fire( GameplayTrigger.RevertTransition );
            }
            else {
                GameplayStateMachine.Fire( GameplayTrigger.RollDice );
            }

            // Runs on both branches; an error reverts the state machine but does not fail the
            // command.
            Release();
        }
    }
}
