/*
 * Requests specific dice values from the game-play service, as a cheat counterpart of the ordinary
 * roll. It sends both the wanted values and the currently selected dice. The reply is mapped onto
 * the gameplay state machine with the same triggers RollDiceCommand uses. Synchronize is fired
 * before the request is sent, and the command stays retained until the response arrives.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.util;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.gameplay.cheat
{
    public class GetCheatDiceCommand : EventCommand
    {
        /// <summary>
        /// Event payload: the dice values to force, enumerated when the request is built.
        /// </summary>
        public struct Args {
            public Args( IEnumerable<int> dices ) {
                Dice = dices;
            }

            public IEnumerable<int> Dice { get; private set; }
        }


        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public IGameplayStateMachine GameplayStateMachine { get; set; }

        public override void Execute()
        {
            Retain();

            var args = (Args)evt.data;
            var request = new GetCheatDiceRequest
            {
                CheatDice = args.Dice.ToList(),
                Dice = GameplayModel.SelectedDice.ToList()
            };
            // Here Synchronize fires before SendRequest, the reverse of the order in
            // RollDiceCommand.
            GameplayStateMachine.Fire(GameplayTrigger.Synchronize);
            GameServer.SendRequest<GetCheatDiceRequest, GetDiceResponse>(ServiceType.GAME_PLAY, request, OnResponse);
            Debug.Log( "Roll dice. Selected dice: " + StringUtil.FormatEnumerable( GameplayModel.SelectedDice ) + " " + this );
        }

        private void OnResponse(GetDiceResponse response)
        {
            if (response.Result.ErrorCode != ErrorCode.OK)
            {
                Debug.LogError(response.Result.ErrorCode);
                GameplayStateMachine.Fire(GameplayTrigger.RevertTransition);
            }
            else
            {
                GameplayStateMachine.Fire(GameplayTrigger.RollDice);

            }

            // Released after either trigger, whether or not the server accepted the request.
            Release();
        }
    }
}
