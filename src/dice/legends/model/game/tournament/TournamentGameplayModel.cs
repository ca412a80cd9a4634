/*
 * Runs tournament-mode gameplay on top of GameplayModel. On joining the room it applies the room's
 * status and follows its changes, user entries, and the local player's status, dice, selection and
 * turn timer. It also dispatches StartGameCommand and builds a rating for every player already
 * present. Ratings are kept per User; each score change re-sorts them, assigns zero-based places
 * and raises RatingListChanged. Room status moves through a waiting popup, a countdown, the game
 * start and a finish popup, while the local player's FINISH ends their turns and shows their
 * place, which is refreshed on later rating changes. Dispose unsubscribes and disposes every
 * rating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.jackpot;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.common.components.WaitingForOpponents;
using com.telrania.zonk.king.view.gameplay.tournament.round.components;
using strange.extensions.signal.impl;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.tournament.api;
using strange.extensions.injector.api;
using Convert = System.Convert;
using Widget = com.telrania.dice.legends.view.common.widgets.Widget;

namespace com.telrania.dice.legends.model.game.tournament
{
    public class TournamentGameplayModel : GameplayModel, ITournamentGameplayModel
    {
        public event Action<GameTemplate> GameTemplateChanged;
        public event Action<IEnumerable<IPlayerRating>> RatingListChanged;
        /// <summary>
        /// Holds one rating per User, each with a ScoreChanged subscription that RemovePlayerRating
        /// undoes.
        /// </summary>
        readonly IDictionary<User, IPlayerRating> _playerRating = new Dictionary<User, IPlayerRating>();

        [Inject] public ApplicationStateMachine ApplicationStateMachine { get; set; }
        [Inject] public Signal<PopupData> ShowPopupSignal { get; set; }
        [Inject] public Signal<Widget> HidePopupSignal { get; set; }
        [Inject] public IAssetRegistry PopupAssetRegistry { get; set; }
        [Inject] public IInjectionBinder InjectionBinder { get; set; }

        public GameTemplate GameTemplate { get; private set; }

        protected override void OnJoinGameplayRoom()
        {
            base.OnJoinGameplayRoom();

            // Applies the current room status before subscribing, so joining mid-game still shows
            // the right popup or starts play.
            OnGameStateChanged(RoomModel.GetVariable<GameStatus>(GameRoomVariable.GAME_STATUS));
            RoomModel.AddVariableChangedHandler<GameStatus>(GameRoomVariable.GAME_STATUS, OnGameStateChanged);

            RoomModel.UserEnterRoom += OnUserEnterRoom;

            PlayerProxy.AddVariableChangedHandler<GameStatus>(GameUserVariable.GAME_STATUS, OnUserStateChanged);
            PlayerProxy.AddVariableChangedHandler<IEnumerable>(GameUserVariable.DICE, SetRoundDice);
            PlayerProxy.AddVariableChangedHandler<IEnumerable>(GameUserVariable.SELECTED_DICE, OnSelectedDiceChanged);
            PlayerProxy.AddVariableChangedHandler<double>(GameUserVariable.TURN_TIMER_START, OnTimerStart);

            Dispatcher.Dispatch(typeof(StartGameCommand));

            // Covers players who were present before the UserEnterRoom subscription; anyone
            // already added by an event is replaced, not duplicated.
            foreach (var user in GameplayRoom.PlayerList) OnUserEnterRoom(user);
        }
        public override void Dispose()
        {
            base.Dispose();
            // Unsubscribing is skipped when RoomModel is null.
            if (RoomModel != null)
            {
                RoomModel.UserEnterRoom -= OnUserEnterRoom;
            }
            // ToList takes a copy because RemovePlayerRating removes entries from the dictionary
            // being looped over.
            foreach (var rating in _playerRating.Values.ToList())
            {
                RemovePlayerRating(rating);
            }
        }

        private void OnUserEnterRoom(User user)
        {
            var rating = new TournamentPlayerRating();
            // Injection runs before SetUser and before the ScoreChanged subscription.
            InjectionBinder.injector.Inject(rating);
            rating.SetUser(user);
            rating.ScoreChanged += PlayerScoreChanged;
            // A user who enters twice replaces the older rating, which is removed and disposed.
            IPlayerRating oldRating;
            if (_playerRating.TryGetValue(user, out oldRating)) RemovePlayerRating(oldRating);
            _playerRating[user] = rating;
            UpdateRatingList();
        }

        private void PlayerScoreChanged(int score)
        {
            UpdateRatingList();
        }

        private void RemovePlayerRating(IPlayerRating rating)
        {
            // For a user who re-enters, this runs on the old rating before the new one is stored
            // under the same key, so the replacement is not removed.
            _playerRating.Remove(rating.User);
            rating.ScoreChanged -= PlayerScoreChanged;
            rating.Dispose();
        }

        public override void PostConstruct()
        {
            base.PostConstruct();

            // A new turn clears the table; the turn after a roll keeps the dice just rolled.
            GameplayStateMachine.Configure(GameplayState.Turn)
                .OnEntryFrom(GameplayTrigger.CollectDice, Clear)
                .OnEntryFrom(GameplayTrigger.ExitTime, Clear);
            // Observe starts from a cleared table whatever trigger led there.
            GameplayStateMachine.Configure(GameplayState.Observe)
                .OnEntry(Clear);
        }

        public override IPlayerModel GetCurrentPlayer()
        {
            return GetPlayerModel(UserModel.User);
        }

        private void OnUserStateChanged(GameStatus state)
        {
            switch (state)
            {
                // Only the local player's FINISH is handled: their turns are over while the room's
                // game may still be running.
                case GameStatus.FINISH:
                    OnEndOfTurns();
                    break;
            }
        }

        protected override void OnGameStateChanged(GameStatus state)
        {
            base.OnGameStateChanged(state);
            switch (state)
            {
                case GameStatus.PREPARE:
                    // The waiting popup gets fixed texts and the value 30 as its first argument,
                    // with no screen lock.
                    ShowPopupSignal.Dispatch(new PopupData(Widget.WaitingOpponent, PopupAssetRegistry,
                        new Args(30, "GAME STARTS IN:", "Waiting for other players...", string.Empty), PopupContainer.ScreenLockType.None));
                    break;

                case GameStatus.PREPARE_STARTED:
                    // The waiting popup is hidden before the countdown popup is shown with the
                    // value 3f.
                    HidePopupSignal.Dispatch(Widget.WaitingOpponent);
                    ShowPopupSignal.Dispatch(new PopupData(Widget.CountdownTimer, PopupAssetRegistry, 3f, PopupContainer.ScreenLockType.None));
                    break;

                case GameStatus.STARTED:
                    // Cost is sent to analytics as an int before GameReady is fired.
                    GoogleAnalytics.Client.SendEventHit("Play Game", "Start game", "Tournament", Convert.ToInt32(LobbyModel.SelectedGame.Cost), false);
                    GameplayStateMachine.Fire(GameplayTrigger.GameReady);
                    break;

                case GameStatus.FINISH:
                    OnGameFinished();
                    break;
            }
        }

        public void SetGameTemplate(GameTemplate template)
        {
            // The same template raises no event.
            if (GameTemplate == template)
            {
                return;
            }
            GameTemplate = template;
            if (GameTemplateChanged != null)
            {
                GameTemplateChanged.Invoke(template);
            }
        }

        private void OnEndOfTurns()
        {
            // OutOfTurns is fired before the popup is first shown.
            GameplayStateMachine.Fire(GameplayTrigger.OutOfTurns);

            // Needs a rating for the local user; the Dictionary indexer throws
            // KeyNotFoundException if there is none.
            var userPlace = _playerRating[UserModel.User].Place;
            UpdateUserPlaceInPopup(userPlace);

            // From here on, every rating list change hides and reshows the round-end popup with
            // the local user's current place. A handler is added on each call.
            RatingListChanged += players =>
            {
                HidePopupSignal.Dispatch(Widget.EndTournamentRoundPopup);
                UpdateUserPlaceInPopup(players.First(p => p.User.IsItMe).Place);
            };
        }

        private void UpdateUserPlaceInPopup(int place)
        {
            // The place is passed zero-based here, whereas the finish popup adds one. The opponent
            // count excludes the local player: 5 players give 4.
            var endOfTurnsSettings = new FinishTournamentRoundDialog.Settings(GetCurrentPlayer().TotalScore, place, GameplayRoom.PlayerList.Count - 1);
            ShowPopupSignal.Dispatch(new PopupData(Widget.EndTournamentRoundPopup, PopupAssetRegistry, endOfTurnsSettings, PopupContainer.ScreenLockType.None));
        }

        private void OnGameFinished()
        {
            GameplayStateMachine.Fire(GameplayTrigger.FinishGame);
            // WINNER_PLAYER is compared with the local user's Id to decide whether the game was
            // won.
            var winner = RoomModel.GetVariable<int>(GameRoomVariable.WINNER_PLAYER);
            var place = PlayerProxy.GetVariable<int>(GameUserVariable.PLACE);
            var prize = PlayerProxy.GetVariable<double>(GameUserVariable.PRIZE);
            // The hit is built in steps: category and action are set here, and Send follows after
            // the dialog settings are created.
            GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
            GoogleAnalytics.Client.SetEventCategory("Play Game");
            GoogleAnalytics.Client.SetEventAction(UserModel.User.Id.Equals(winner) ? "Win" : "No Win");
            // The place is shifted by one, so a PLACE of 0 becomes 1. Convert.ToInt64 rounds the
            // prize half to even, so 12.5 becomes 12.
            var resultSettings = new FinishTournamentGameDialog.Settings(Convert.ToInt64(prize), place + 1, UserModel.User.Id.Equals(winner), 
                b =>
                {
                    GoogleAnalytics.Client.SetEventLabel("Play Again");
                    // Passes no popup to the coin check, unlike the jackpot replay.
                    Dispatcher.Dispatch(typeof(StartGameWithCheckCoins), new StartGameWithCheckCoins.Settings(null, LobbyModel.SelectedGame));
                },
                () =>
                {
                    GoogleAnalytics.Client.SetEventLabel("Go To Lobby");
                    Dispatcher.Dispatch(typeof(ExitToLobbyCommand));
                });
            GoogleAnalytics.Client.Send();
            ShowPopupSignal.Dispatch(new PopupData(Widget.FinishTournamentIngamePopup, PopupAssetRegistry, resultSettings, PopupContainer.ScreenLockType.Tint));
        }

        private void UpdateRatingList()
        {
            var sortList = _playerRating.Values.ToList();
            // Sorts by descending score, and places come from the sorted index, so tied scores
            // still get different places: 50, 80, 80 give places 0 and 1 to the two 80s (in either
            // order) and 2 to the 50.
            sortList.Sort((lhs, rhs) => rhs.Score.CompareTo(lhs.Score));
            for (int i = 0; i < sortList.Count; i++)
            {
                sortList[i].Place = i;
            }
            if (RatingListChanged != null)
            {
                RatingListChanged.Invoke(sortList);
            }
        }
    }
}
