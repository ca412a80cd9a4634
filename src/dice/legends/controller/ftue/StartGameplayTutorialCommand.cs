/*
 * Sets up the gameplay model for the tutorial with a room built locally rather than one from the
 * server. The room lists only the current user and carries the selected game's round count.
 * Afterwards the timer keyed by the jackpot game type is completed.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.ftue;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.model.game.api;
using Sfs2X.Entities.Variables;
using strange.extensions.command.impl;
using TimeTracker = com.telrania.dice.legends.util.TimeTracker;

namespace com.telrania.dice.legends.controller.ftue {
    public class StartGameplayTutorialCommand : EventCommand {
        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        public override void Execute() {
            // Needs LobbyModel.SelectedGame to be set, since its RoundNumber becomes the room's
            // FINISH_MAX_ROUND variable.
            var tutorialRoom = new TutorialRoom{PlayerList = new List<Sfs2X.Entities.User>{UserModel.User}};
            tutorialRoom.SetVariable(new SFSRoomVariable(GameRoomVariable.FINISH_MAX_ROUND.ToString(), LobbyModel.SelectedGame.RoundNumber));
            GameplayModel.SetupGameplayRoom(tutorialRoom);
            // The key is the enum name, the same form StartGameWithCheckCoins uses when it starts
            // a timer for a template's game type.
            TimeTracker.CompleteTimer(GameType.JACKPOT.ToString(), true);
        }
    }
}
