/*
 * Tracks one player's view of a dice round: the dice on the table, the dice picked from them, the
 * groups set aside from earlier rolls and the best scoring combinations for the current pick,
 * raising an event for each change so views can follow. PostConstruct wires the state machine
 * tick, the profile push handler and the room join callbacks. A successful join into a room whose
 * group id is a GameType name stores the room, announces each player present, then subscribes to
 * the local user's score variables. Player models are built lazily per user id and cached.
 * Entering the Finish state runs Dispose, which undoes those subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller.gameplay.jackpot;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.game.impl;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.gameplay.common;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using DlLogger = com.telrania.dice.legends.util.DlLogger;

namespace com.telrania.dice.legends.model.game.common
{
    public abstract class GameplayModel : IGameplayModel
    {
        /// <summary>
        /// Cache of player models keyed by user id, filled by GetPlayerModel on a miss; neither
        /// Clear nor Dispose empties it.
        /// </summary>
        protected readonly IDictionary<int, IPlayerModel> PlayerModels = new Dictionary<int, IPlayerModel>();
        /// <summary>
        /// Last score panel list recorded per user; FillRoundResults replaces an entry only when
        /// its contents differ, so RoundHistoryChanged fires only on real changes.
        /// </summary>
        protected readonly IDictionary<User, IEnumerable<ScorePanel>> RoundHistory =
            new Dictionary<User, IEnumerable<ScorePanel>>();

        /// <summary>
        /// Accumulates level progress across profile pushes received during the game.
        /// </summary>
        protected readonly GameplayResult GameplayResult = new GameplayResult();

        /// <summary>
        /// Starts with empty selected and table dice so IsRollAvailable, IsFarkle and SelectDie can
        /// enumerate them before any roll; SavedDice and ScoringCombinations stay null until set.
        /// </summary>
        protected GameplayModel()
        {
            SelectedDice = new List<int>();
            RoundDice = new List<int>();
        }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        [Inject(PlayerType.Me)]
        public ISfsUserProxy<GameUserVariable> PlayerProxy { get; set; }

        [Inject]
        public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IUserService UserService { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public IScoringProcessor ScoringProcessor { get; set; }

        [Inject]
        public IGameplayStateMachine GameplayStateMachine { get; set; }

        [Inject]
        public IGameplayContextView ContextView { get; set; }

        [Inject]
        public ApplicationStateMachine ApplicationStateMachine { get; set; }

        public event Action<int> DieSelected;
        public event Action<int> DieDeselected;
        public event Action<IPlayerModel> PlayerJoinRoom;
        public event Action<User, IEnumerable<ScorePanel>> RoundHistoryChanged;
        public event Action<IEnumerable<IEnumerable<int>>> SelectedDiceChanged;
        public event Action<GameStatus> GameStateChanged;
        public event Action JoinGameplayRoom;
        public event Action RoundDiceChanged;
        public event Action TimerStart;
        public event Action TimerStop;
        public event Action ScoringCombinationsChanged;
        public event Action Cleared;
        public event Action RollNumberChange;

        public int RollNumber { get; private set; }

        public IEnumerable<int> RoundDice { get; protected set; }

        public IEnumerable<int> SelectedDice { get; private set; }

        public IEnumerable<IEnumerable<int>> SavedDice { get; private set; }

        public IEnumerable<ICombinationMatch> ScoringCombinations { get; private set; }

        /// <summary>
        /// Taken from the lobby's selected game rather than from a room variable.
        /// </summary>
        public int GoalScore
        {
            get { return LobbyModel.SelectedGame.PointToWin; }
        }

        /// <summary>
        /// Read from the room variable on each access, so it follows whatever the server last set.
        /// </summary>
        public int RoundCount
        {
            get { return RoomModel.GetVariable<int>(GameRoomVariable.FINISH_MAX_ROUND); }
        }

        public double TurnTimeLimit
        {
            get { return RoomModel.GetVariable<double>(GameRoomVariable.TURN_TIME_LIMIT); }
        }

        public double TimerStartTime
        {
            get { return RoomModel.GetVariable<double>(GameRoomVariable.TURN_TIMER_START); }
        }

        public Room GameplayRoom
        {
            get { return RoomModel.Room; }
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException if no score panel has been recorded
        /// for this user yet.
        /// </summary>
        public IEnumerable<ScorePanel> GetRoundHistory(User user)
        {
            return RoundHistory[user];
        }

        [PostConstruct]
        public virtual void PostConstruct()
        {
            // Configured before the tick is hooked up, so the Finish entry action exists before
            // Update can start firing ExitTime transitions.
            ConfigureStateMachine();
            ContextView.EngineTick += GameplayStateMachine.Update;
            GameServer.AddResponseHandler<ProgressDataPush>(ServiceType.PROFILE, HandleUserProfileProgress);
            GameServer.JoinRoomSuccess += OnJoinRoomSuccess;
            GameServer.JoinRoomFail += OnJoinRoomFail;
            // Binds the local proxy to the logged-in user; later PlayerProxy reads and handlers
            // refer to that user.
            PlayerProxy.User = UserModel.User;
        }

        private void OnJoinRoomSuccess(Room room)
        {
            if (!IsGameplayRoom(room)) return;
            SetupGameplayRoom(room);
        }

        private void OnJoinRoomFail(Room room)
        {
            // Only game rooms are handled; a failed join ends gameplay and moves the application
            // back to the lobby scene.
            if (!IsGameplayRoom(room)) return;
            GameplayStateMachine.Fire(GameplayTrigger.FinishGame);
            ApplicationStateMachine.Fire(ApplicationStateMachine.SceneTransitionTrigger, Scene.Lobby);
        }

        /// <summary>
        /// A room is a game room when its GroupId equals, case-sensitively, one of GameType's enum
        /// names; any other group id gives false.
        /// </summary>
        private static bool IsGameplayRoom(Room room)
        {
            var gameTypes = Enum.GetNames(typeof(GameType));
            return gameTypes.Any(n => n.Equals(room.GroupId));
        }

        /// <summary>
        /// Undoes the subscriptions made in PostConstruct and OnJoinGameplayRoom, clears proxy
        /// handlers and raises TimerStop so listeners can stop a running turn timer.
        /// </summary>
        public virtual void Dispose()
        {
            GameServer.RemoveResponseHandler<ProgressDataPush>(ServiceType.PROFILE, HandleUserProfileProgress);
            GameServer.JoinRoomSuccess -= OnJoinRoomSuccess;
            GameServer.JoinRoomFail -= OnJoinRoomFail;
            ContextView.EngineTick -= GameplayStateMachine.Update;
            RoomModel.UserEnterRoom -= OnPlayerJoinRoom;
            RoomModel.ClearHandlers();
            PlayerProxy.ClearHandlers();
            if (TimerStop != null) TimerStop();
        }

        public virtual void ConfigureStateMachine()
        {
            // Because Dispose runs on entry to Finish, any path into that state releases the
            // handlers.
            GameplayStateMachine.Configure(GameplayState.Finish)
                .OnEntry(Dispose);
        }

        public void HandleUserProfileProgress(ProgressDataPush message)
        {
            var previousLevelProgress = UserModel.LevelProgress;
            UserModel.SetLevelProgress(message.UserBalance.Experience, message.PreviousExperience, message.NextExperience);
            // UserModel.Level still holds the old level here, so the delta is the progress change
            // plus levels gained; e.g. progress 0.8 at level 3 then 0.2 at level 4 adds 0.2 - 0.8
            // + 4 - 3 = 0.4. The level must be updated only after this line.
            GameplayResult.LevelProgressDelta += UserModel.LevelProgress - previousLevelProgress + message.UserBalance.Level - UserModel.Level;
            UserModel.Level = message.UserBalance.Level;
        }

        public virtual IPlayerModel GetCurrentPlayer()
        {
            // The current player's id comes from the CURRENT_PLAYER room variable; a user missing
            // from the room raises NullReferenceException.
            var playerId = RoomModel.GetVariable<int>(GameRoomVariable.CURRENT_PLAYER);
            var user = RoomModel.GetUser(playerId);
            if (user != null) {
                return GetPlayerModel(user);
            }
            throw new NullReferenceException("RoomModel doesn't contains user");
        }

        /// <summary>
        /// On a cache miss, looks the user up in the joined room, reuses the user service's model
        /// or creates one, then caches the wrapping PlayerModel; RoomModel.Room must already be
        /// set.
        /// </summary>
        public IPlayerModel GetPlayerModel(int userId)
        {
            IPlayerModel model;
            if (PlayerModels.TryGetValue(userId, out model)) return model;
            var sfsUser = RoomModel.Room.GetUserById(userId);
            IUserModel userModel;
            if (!UserService.TryGetUserModel(sfsUser, out userModel))
            {
                userModel = UserService.CreateUserModel(sfsUser);
            }

            return PlayerModels[userId] = new PlayerModel(userModel);
        }

        public IPlayerModel GetPlayerModel(User user)
        {
            return GetPlayerModel(user.Id);
        }

        public void SetupGameplayRoom(Room room)
        {
            // Stored first because GetPlayerModel reads RoomModel.Room; JoinGameplayRoom is raised
            // before players are announced, and score subscriptions come last.
            RoomModel.Room = room;

            if(JoinGameplayRoom != null) JoinGameplayRoom();
            foreach (var roomUser in RoomModel.Room.PlayerList)
            {
                OnPlayerJoinRoom(roomUser);
            }

            OnJoinGameplayRoom();
        }
        

        public virtual void StartGame()
        {
            Dispatcher.Dispatch(typeof(StartGameCommand));
        }

        protected virtual void OnPlayerJoinRoom(User user)
        {
            // With no listeners GetPlayerModel is not called at all; a failure building one model
            // is logged so the SetupGameplayRoom loop goes on with the other users.
            if (PlayerJoinRoom == null) return;
            try
            {
                PlayerJoinRoom(GetPlayerModel(user));
            }
            catch (Exception ex)
            {
                DlLogger.LogError(ex);
            }
        }

        protected void FillRoundResults(User user, IEnumerable<ScorePanel> score)
        {
            // Panels match only with the same count and, position by position, equal Score, Farkle
            // and Label.
            var scorePanelsEqual = new Func<IList<ScorePanel>, IList<ScorePanel>, bool>(
                (lhs, rhs) =>
                {
                    if (lhs.Count != rhs.Count) return false;
                    for (var i = 0; i < lhs.Count; ++i)
                    {
                        var p1 = lhs[i];
                        var p2 = rhs[i];
                        if (p1.Score != p2.Score) return false;
                        if (p1.Farkle != p2.Farkle) return false;
                        if (p1.Label != p2.Label) return false;
                    }
                    return true;
                });
            // Materialised once so the incoming sequence is enumerated a single time and a stable
            // list is stored.
            var newScorePanel = score.ToList();
            IEnumerable<ScorePanel> oldScorePanel;
            // A first panel list for a user, or one that differs from the stored one, replaces the
            // entry; an identical list returns without touching the score or raising events.
            if (!RoundHistory.TryGetValue(user, out oldScorePanel))
            {
                RoundHistory[user] = newScorePanel;
            }
            else if (!scorePanelsEqual(newScorePanel, oldScorePanel as IList<ScorePanel> ?? oldScorePanel.ToList()))
            {
                RoundHistory[user] = newScorePanel;
            }
            else
            {
                return;
            }

            // An empty list is stored, but no round score or event follows from it.
            if (newScorePanel.Count == 0) return;
            var playerScore = newScorePanel.Last();
            // The last panel's score becomes the player's round score.
            GetPlayerModel(user).RoundScore = playerScore.Score;
            if (RoundHistoryChanged != null) RoundHistoryChanged(user, newScorePanel);
        }

        protected virtual void OnJoinGameplayRoom()
        {
            // Only the local player's variables are watched here: total score goes to its player
            // model and panel changes go through FillRoundResults.
            PlayerProxy.AddVariableChangedHandler<int>(GameUserVariable.TOTAL_SCORE,
                s => { GetPlayerModel(UserModel.User).TotalScore = s; });
            PlayerProxy.AddVariableChangedHandler<ISFSArray>(GameUserVariable.SCORE_PANEL,
                a => { FillRoundResults(PlayerProxy.User, a.Cast<ScorePanel>()); });
            // Reads the current panel once so history exists even if no change notification
            // arrives later.
            var score = PlayerProxy.GetVariable<ISFSArray>(GameUserVariable.SCORE_PANEL).Cast<ScorePanel>();
            FillRoundResults(PlayerProxy.User, score);
            // Later arrivals are announced through this handler, after the players already present
            // were handled in SetupGameplayRoom.
            RoomModel.UserEnterRoom += OnPlayerJoinRoom;
        }

        protected virtual void OnGameStateChanged(GameStatus state)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Game state: " + state);
            if (GameStateChanged != null) GameStateChanged(state);
        }

        /// <summary>
        /// Chooses one of three paths before taking the new dice: if the pick covered every table
        /// die with scoring combinations, Clear resets the round and RollNumber returns to 0;
        /// otherwise a non-empty pick is appended to SavedDice and RollNumber grows by one; an
        /// empty pick only replaces the dice. E.g. after six dice, picking 1 and 5 saves [1, 5] and
        /// sets RollNumber to 1.
        /// </summary>
        protected virtual void SetRoundDice(IEnumerable dice)
        {
            if (IsBonusRoundAvailable())
            {
                Clear();
            }
            else if (SelectedDice.Any())
            {
                // SavedDice is null after Clear, so a new list is started then; an existing list
                // is appended in place.
                var list = SavedDice as IList<IEnumerable<int>> ??
                           new List<IEnumerable<int>>();
                list.Add(SelectedDice);
                SelectedDice = new List<int>();
                RoundDice = new List<int>();
                SavedDice = list;
                ++RollNumber;
            }
            RoundDice = dice.Cast<int>();
            var diceString = string.Join(", ", RoundDice.Select(d => d.ToString()).ToArray());
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Round dice: " + diceString);
            if (RollNumberChange != null) RollNumberChange();
            if (RoundDiceChanged != null) RoundDiceChanged();
        }

        protected void OnTimerStart(double timeStamp)
        {
            if (TimerStart != null) TimerStart();
        }

        protected void OnSelectedDiceChanged(IEnumerable dice)
        {
            // The selection arrives as a list of groups; the last group becomes the current pick
            // and the full list goes out with SelectedDiceChanged. An empty list resets the round
            // through Clear.
            var union = dice.Cast<IEnumerable>()
                .Select(d => d.Cast<int>())
                .ToList();
            if (union.Count == 0)
            {
                Clear();
                return;
            }

            var unionString = string.Join("\n", union.Select(r =>
                string.Join(", ", r.Select(d => d.ToString()).ToArray())).ToArray());
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Selected dice:\n" + unionString);
            SelectedDice = union.Last();
            ScoringCombinations = ScoringProcessor.GetBestScoringMatchSet(SelectedDice);
            if (SelectedDiceChanged != null) SelectedDiceChanged(union);
            if (ScoringCombinationsChanged != null) ScoringCombinationsChanged();
        }

        public bool IsRollAvailable()
        {
            // A roll is allowed only in the Turn state with no dice on the table.
            return GameplayStateMachine.IsInState(GameplayState.Turn) &&
                   !RoundDice.Any();
        }

        public bool IsFarkle()
        {
            // An empty table is never a farkle; dice on the table with no scoring combination are.
            return RoundDice.Any() &&
                   !ScoringProcessor.AnyScoringCombination(RoundDice);
        }

        /// <summary>
        /// Puts each combination's dice first in combination order, then the leftovers in their
        /// original order; List.Remove drops only the first match. E.g. combinations [1] and [5, 5,
        /// 5] over 5, 2, 1, 5, 5 give 1, 5, 5, 5, 2.
        /// </summary>
        public IEnumerable<int> SortDice(IEnumerable<ICombinationMatch> combinations, IEnumerable<int> dice)
        {
            var diceList = dice.ToList();
            var sortedDice = new List<int>();
            foreach (var combinationDice in combinations.Select(c => c.Dice.ToList()))
            {
                for (int i = 0; i < combinationDice.Count; ++i)
                {
                    sortedDice.Add(combinationDice[i]);
                    diceList.Remove(combinationDice[i]);
                }
            }

            sortedDice.AddRange(diceList);
            return sortedDice;
        }

        public bool IsDeckValid()
        {
            // Valid when every selected die belongs to a combination: selected 1, 5, 2 with
            // combinations [1] and [5] sums to 2, not 3, so false; also false when no combinations
            // were computed.
            return ScoringCombinations != null &&
                   SelectedDice.Count() == ScoringCombinations.Sum(c => c.Dice.Count());
        }

        public bool IsBonusRoundAvailable()
        {
            // True when the whole table is selected and all of it scores.
            return IsDeckValid() && SelectedDice.Count() == RoundDice.Count();
        }

        public virtual void SelectDie(int faceValue)
        {
            // When the selection is already a list it is changed in place; it is then re-sorted so
            // scoring dice lead, or kept unsorted when the processor returns null.
            var diceList = SelectedDice as IList<int> ?? SelectedDice.ToList();
            diceList.Add(faceValue);
            ScoringCombinations = ScoringProcessor.GetBestScoringMatchSet(diceList);
            SelectedDice = ScoringCombinations != null ? SortDice(ScoringCombinations, diceList) : diceList;
            if (DieSelected != null) DieSelected(faceValue);
            if (ScoringCombinationsChanged != null) ScoringCombinationsChanged();
        }

        public virtual void DeselectDie(int faceValue)
        {
            var diceList = SelectedDice as IList<int> ?? SelectedDice.ToList();
            // Removes a single die of that face value, not every die showing it.
            diceList.Remove(faceValue);
            ScoringCombinations = ScoringProcessor.GetBestScoringMatchSet(diceList);
            SelectedDice = ScoringCombinations != null ? SortDice(ScoringCombinations, diceList) : diceList;
            if (DieDeselected != null) DieDeselected(faceValue);
            if (ScoringCombinationsChanged != null) ScoringCombinationsChanged();
        }

        /// <summary>
        /// Resets only round state; cached player models and round history are kept.
        /// </summary>
        public void Clear()
        {
            RollNumber = 0;
            RoundDice = new List<int>();
            SavedDice = null;
            ScoringCombinations = null;
            SelectedDice = new List<int>();
            if(Cleared != null) Cleared();
        }
    }
}
