/*
 * Asks the player through a dialog to confirm leaving the game, and holds the command open until
 * they choose. While the dialog is up, it watches the room's game status and hides the dialog when
 * the status becomes WAIT_CLIENT_READY. Cancel fails the command, which stops a surrounding
 * sequence. Both choices end in the overridden Release, which removes the status handler.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.common.components;
using com.telrania.zonk.king.view.util;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.gameplay {
    public class ShowLeaveGameDialogCommand : EventCommand {
        [Inject]
        public Signal<PopupData> ShowPopupSignal { get; set; }

        [Inject]
        public Signal<Widget> HidePopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }

        /// <summary>
        /// Confirming releases the command, so the sequence goes on to leave the game.
        /// </summary>
        public override void Execute() {
            // Retained until the dialog's confirm or cancel callback runs.
            Retain();
            // Registered before the dialog is shown; the Release override removes it.
            RoomModel.AddVariableChangedHandler<GameStatus>( GameRoomVariable.GAME_STATUS, OnGameStatusChange );
            // Release itself is the confirm action and OnCancel is the cancel action.
            ShowPopupSignal.Dispatch( new PopupData( Widget.Dialog, PopupAssetRegistry,
                new Dialog.Settings( Widget.Dialog, "LEAVING THE GAME", "Are you sure you want\nto leave the game?", Release, OnCancel, false ),
                PopupContainer.ScreenLockType.Tint ) );
        }

        private void OnGameStatusChange( GameStatus status ) {
            // Hiding the dialog here calls neither Release nor Fail, so the command stays
            // retained.
            if( status == GameStatus.WAIT_CLIENT_READY ) {
                HidePopupSignal.Dispatch( Widget.Dialog );
            }
        }

        private void OnCancel() {
            // Fail first marks the command failed; Release then ends it and unregisters the status
            // handler.
            Fail();
            Release();
        }

        public override void Release() {
            base.Release();
            RoomModel.RemoveVariableChangedHandler<GameStatus>( GameRoomVariable.GAME_STATUS, OnGameStatusChange );
        }
    }
}
