/*
 * Leaves the current game room and keeps the command alive until the room reports that this user
 * has left.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.gameplay {

    public class LeaveGameCommand : Command {
        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        public override void Execute() {
            // With no room, or a room that does not contain the user, there is nothing to leave,
            // so the command ends at once without retaining.
            if( RoomModel.Room == null || !RoomModel.Room.ContainsUser( UserModel.User ) ) return;

            Retain();
            // The handler is attached before the leave request is sent, so it is in place before
            // the request can raise the exit notification.
            RoomModel.UserExitRoom += OnUserExitRoom;
            GameServer.LeaveRoom( RoomModel.Room.Id );

            Debug.Log("Leave gameplay room");
        }

        private void OnUserExitRoom( Sfs2X.Entities.User user ) {
            // Exits of other players in the same room are ignored; only the user's own exit
            // unsubscribes and releases.
            if (UserModel.User != user) {
                return;
            }
            RoomModel.UserExitRoom -= OnUserExitRoom;
            Release();
        }
    }
}
