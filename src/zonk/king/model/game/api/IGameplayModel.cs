/*
 * Client-side state of one game. It holds the Sfs2X room, the turn time limit and timer start, the
 * goal score and round count, and the roll number. It also holds the current roll's dice, the dice
 * picked and saved, and the scoring matches found. Players can be looked up by User or by id, and
 * round history is kept per User. SelectDie and DeselectDie take a face value. Most kinds of
 * change have their own event, so views react to events instead of polling. SetupGameplayRoom
 * supplies the room and StartGame starts play.
 */
using System;
using System.Collections.Generic;

using Sfs2X.Entities;
using Sfs2X.Entities.Data;

using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.zonk.king.model.game.api {
    public interface IGameplayModel {
        event Action<int> DieSelected;
        event Action<int> DieDeselected;
        event Action<IPlayerModel> PlayerJoinRoom;
        event Action<User, IEnumerable<ScorePanel>> RoundHistoryChanged;
        /// <summary>
        /// Its argument has the same shape as SavedDice, a sequence of dice groups.
        /// </summary>
        event Action<IEnumerable<IEnumerable<int>>> SelectedDiceChanged;
        event Action<GameStatus> GameStateChanged;
        event Action JoinGameplayRoom;
        event Action RoundDiceChanged;
        event Action TimerStart;
        event Action TimerStop;
        event Action ScoringCombinationsChanged;
        event Action Cleared;
        event Action RollNumberChange;

        double TurnTimeLimit { get; }
        double TimerStartTime { get; }
        int GoalScore { get; }
        int RoundCount { get; }
        int RollNumber { get; }
        Room GameplayRoom { get; }
        IEnumerable<int> RoundDice { get; }
        IEnumerable<int> SelectedDice { get; }
        IEnumerable<IEnumerable<int>> SavedDice { get; }
        IEnumerable<ICombinationMatch> ScoringCombinations { get; }

        IPlayerModel GetCurrentPlayer();
        IPlayerModel GetPlayerModel(User user);
        /// <summary>
        /// Overloads find a player either by Sfs2X User or by numeric user id.
        /// </summary>
        IPlayerModel GetPlayerModel(int userId);
        IEnumerable<ScorePanel> GetRoundHistory(User user);

        void SetupGameplayRoom(Room room);
        void StartGame();

        bool IsDeckValid();
        bool IsBonusRoundAvailable();
        bool IsRollAvailable();
        bool IsFarkle();

        void SelectDie(int faceValue);
        void DeselectDie(int faceValue);

        void Clear();

        /// <summary>
        /// The interface does not extend IDisposable, so a using block will not call Dispose;
        /// callers must call it themselves.
        /// </summary>
        void Dispose();
    }
}
