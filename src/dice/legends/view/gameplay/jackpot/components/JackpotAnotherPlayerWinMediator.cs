/*
 * Shows who just won the jackpot in this room. When the JACKPOT_LAST_WINNER room variable changes,
 * the handler reads the first array entry as a LastWinner and passes the name and the room's
 * current JACKPOT_BALANCE to the view. It then either clears the image or requests the winner's
 * picture over REST. The handler is attached in OnRegister and detached in OnRemove.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.service.restservice;
using com.telrania.zonk.king.view.gameplay.common;
using Sfs2X.Entities.Data;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot.components {
    public class JackpotAnotherPlayerWinMediator : EventMediator {
        [Inject] public JackpotAnotherPlayerWin View { get; set; }
        [Inject] public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }
        [Inject] public IJackpotGameplayModel GameplayModel { get; set; }
        [Inject] public IGameplayContextView ContextView { get; set; }
        [Inject] public IRestService RestService { get; set; }

        public override void OnRegister() {
            base.OnRegister();
            RoomModel.AddVariableChangedHandler<SFSArray>(GameRoomVariable.JACKPOT_LAST_WINNER, OnAnotherPlayerWin);
        }

        public override void OnRemove() {
            RoomModel.RemoveVariableChangedHandler<SFSArray>(GameRoomVariable.JACKPOT_LAST_WINNER, OnAnotherPlayerWin);
        }

        private void OnAnotherPlayerWin(SFSArray variable) {
            var winner = (LastWinner)variable.GetClass(0);
            View.SetPayload(winner.FirstName, RoomModel.GetVariable<double>(GameRoomVariable.JACKPOT_BALANCE));
            if (string.IsNullOrEmpty(winner.UserImage))
                View.SetImage(null);
            else
                RestService.GetTexture(winner.UserImage, UserImageLoaded);
        }

        private void UserImageLoaded(Texture2D texture) {
            // The texture arrives asynchronously, and a destroyed Unity view compares equal to
            // null, so a late download is dropped instead of touching the view.
            if (View == null) return;

            View.SetImage(texture);
        }
    }
}
