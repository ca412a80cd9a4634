/*
 * Runs jackpot-mode gameplay on top of GameplayModel. After injection it asks for a jackpot room
 * for the game chosen in the lobby. On joining the room it follows the live feed, the player's
 * status and the dice variables, and StartGame then tracks the jackpot balance. The selected dice
 * are stored on the player proxy as an array of per-roll arrays: SetRoundDice appends an empty
 * inner array for each roll, and SelectDie and DeselectDie replace the last inner array. Entering
 * Finish reads the balance, winner flag and prize, fills GameplayResult and shows a win or lose
 * popup whose buttons replay or leave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.lobby.jackpot;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.signal.impl;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.mediation.api;
using Convert = System.Convert;
using com.telrania.dice.legends.service.userservice.api;
using UnityEngine;

namespace com.telrania.dice.legends.model.game.jackpot
{
	public class JackpotGameplayModel : GameplayModel, IJackpotGameplayModel
	{
		/// <summary>
		/// Set only in OnGameFinished, and kept so that ReplayGame can hand the open result popup
		/// to StartGameWithCheckCoins.
		/// </summary>
		private PopupData _resultPopupData;

	    public event Action<double> JackpotChanged;
		public event Action<IEnumerable<LiveFeed>> LiveFeedChanged;

		[Inject] public Signal<PopupData> ShowPopupSignal { get; set; }
		[Inject] public IAssetRegistry PopupAssetRegistry { get; set; }
        [Inject] public ISocialPlatformProxy SocialProxy { get; set; }
        
        public double CurrentJackpot { get; private set; }
        public IEnumerable<LiveFeed> LiveFeed { get; private set; }
        
        protected override void OnJoinGameplayRoom()
		{
			base.OnJoinGameplayRoom();

		    // Subscribes to later feed updates, then applies the feed the room already holds, if
		    // any; each element is cast to LiveFeed.
		    RoomModel.AddVariableChangedHandler<ISFSArray>(GameRoomVariable.JACKPOT_LIVE_FEED ,array => SetLiveFeed(array.Cast<LiveFeed>()));
		    var jackpotLiveFeed = RoomModel.GetVariable<ISFSArray>(GameRoomVariable.JACKPOT_LIVE_FEED);
            if (jackpotLiveFeed != null)
            {
                SetLiveFeed(jackpotLiveFeed.Cast<LiveFeed>());
            }

            // STARTED status starts play; the DICE and SELECTED_DICE handlers maintain the
            // per-roll selection array.
            PlayerProxy.AddVariableChangedHandler<GameStatus>(GameUserVariable.GAME_STATUS, OnUserStateChanged);
            PlayerProxy.AddVariableChangedHandler<IEnumerable>(GameUserVariable.DICE, SetRoundDice);
            PlayerProxy.AddVariableChangedHandler<IEnumerable>(GameUserVariable.SELECTED_DICE, OnSelectedDiceChanged);
		}

		public override void ConfigureStateMachine()
        {
            base.ConfigureStateMachine();
            // Leaving Farkle clears the table; entering Finish builds and shows the result popup.
            GameplayStateMachine.Configure(GameplayState.Farkle)
                .OnExit(Clear);
            GameplayStateMachine.Configure(GameplayState.Finish)
                .OnEntry(OnGameFinished);
		}

		public override IPlayerModel GetCurrentPlayer()
        {
			return GetPlayerModel(UserModel.User);
		}

        public override void PostConstruct()
		{
			base.PostConstruct();
            // Runs as soon as injection completes, passing the lobby's selected game to the search
            // command.
            Dispatcher.Dispatch(typeof(SearchJackpotGameCommand), LobbyModel.SelectedGame);
        }

        public override void StartGame()
        {
            base.StartGame();
            // Reads the balance once, then follows changes. Because SetJackpot skips equal values,
            // the first read raises JackpotChanged only when it differs from the default 0.
            SetJackpot(RoomModel.GetVariable<double>(GameRoomVariable.JACKPOT_BALANCE));
            RoomModel.AddVariableChangedHandler<double>(GameRoomVariable.JACKPOT_BALANCE, SetJackpot);
        }

	    public void SetJackpot(double jackpot)
        {
            // Exact double equality: setting 1500 twice raises the event once.
            if (CurrentJackpot.Equals(jackpot))
            {
                return;
            }
            CurrentJackpot = jackpot;
            if (JackpotChanged != null)
            {
                JackpotChanged.Invoke(CurrentJackpot);
            }
        }

	    public void SetLiveFeed(IEnumerable<LiveFeed> liveFeed)
	    {
	        // The feed is stored and then replaced by a sorted copy before any listener sees it.
	        LiveFeed = liveFeed;
            SortPlayers();
	        if (LiveFeedChanged != null)
	        {
	            LiveFeedChanged.Invoke(LiveFeed);
	        }
	    }

        public override void SelectDie(int faceValue)
        {
            base.SelectDie(faceValue);

            // Copies the current selection into a new int array, which takes the place of the last
            // inner array of SELECTED_DICE before the whole array is written back. This assumes
            // SetRoundDice has already added at least one inner array.
            var augmentedArray = new SFSArray();
            foreach (int i in SelectedDice)
            {
                augmentedArray.AddInt(i);
            }
            var selectedDice = PlayerProxy.GetVariable<ISFSArray>(GameUserVariable.SELECTED_DICE);
            selectedDice.RemoveElementAt(selectedDice.Count - 1);
            selectedDice.AddSFSArray(augmentedArray);
            PlayerProxy.SetVariable(GameUserVariable.SELECTED_DICE, selectedDice);
        }

        public override void DeselectDie(int faceValue)
        {
            // Mirrors SelectDie, after base has removed the die from SelectedDice.
            base.DeselectDie(faceValue);

            var augmentedArray = new SFSArray();
            foreach (int i in SelectedDice)
            {
                augmentedArray.AddInt(i);
            }
            var selectedDice = PlayerProxy.GetVariable<ISFSArray>(GameUserVariable.SELECTED_DICE);
            selectedDice.RemoveElementAt(selectedDice.Count - 1);
            selectedDice.AddSFSArray(augmentedArray);
            PlayerProxy.SetVariable(GameUserVariable.SELECTED_DICE, selectedDice);
        }

	    protected override void SetRoundDice(IEnumerable dice)
	    {
	        base.SetRoundDice(dice);
            // Opens a fresh, empty selection entry for the new roll, creating the outer array if
            // the variable is unset. After two rolls it holds two inner arrays, and only the last
            // one is edited.
            var selectedDice = PlayerProxy.GetVariable<ISFSArray>(GameUserVariable.SELECTED_DICE) ?? new SFSArray();
            selectedDice.AddSFSArray(new SFSArray());
            PlayerProxy.SetVariable(GameUserVariable.SELECTED_DICE, selectedDice);
        }

	    private void SortPlayers()
	    {
	        var sortedLiveFeed = LiveFeed.ToList();
            // The comparer is reversed (rhs against lhs), so higher scores come first: 40, 90, 10
            // becomes 90, 40, 10.
            sortedLiveFeed.Sort((lhs, rhs) => rhs.Score.CompareTo(lhs.Score));
            LiveFeed = sortedLiveFeed;
        }

        private void OnUserStateChanged(GameStatus state)
        {
            switch (state)
            {
                // Other statuses are ignored here. Cost is sent to analytics as an int, then
                // GameReady moves the state machine from Entrance to Turn.
                case GameStatus.STARTED:
                    GoogleAnalytics.Client.SendEventHit("Play Game", "Start game", "Jackpot", Convert.ToInt32(LobbyModel.SelectedGame.Cost), false);
                    GameplayStateMachine.Fire(GameplayTrigger.GameReady);
                    break;
            }
        }

        private void OnGameFinished()
        {
            // The server balance replaces the local one and, on a win, the prize is added on top:
            // a balance of 1000 and a prize of 250 show 1250.
            UserModel.CoinsBalance = PlayerProxy.GetVariable<double>(GameUserVariable.BALANCE);
            var isWin = PlayerProxy.GetVariable<bool>(GameUserVariable.WINNER);
            if (isWin)
            {
                GameplayResult.CoinBalanceDelta = PlayerProxy.GetVariable<double>(GameUserVariable.PRIZE);
                GameplayResult.Winner = UserModel;
                UserModel.CoinsBalance += PlayerProxy.GetVariable<double>(GameUserVariable.PRIZE);
            }
            else
            {
                GameplayResult.Loser = UserModel;
            }
            // The score table has a single entry, the local user's total score.
            GameplayResult.ScoreTable = new Dictionary<IUserModel, int>
            {
                {
                    UserModel, GetPlayerModel(UserModel.User).TotalScore
                }
            };

		    // Sharing is offered when the active platform is Facebook. The replay callback
		    // receives the win flag and the share choice; the exit callback receives only the win
		    // flag.
		    var resultSettings = new GameplayResultDialog.Settings(SocialProxy.ActivePlatformType == PlatformType.Facebook, GameplayResult, UserModel,
		        share => ReplayGame(isWin, share),
		        () => ExitGame(isWin));

		    _resultPopupData = new PopupData(isWin ? Widget.WinJackpotPopup : Widget.LoseJackpotPopup, 
                PopupAssetRegistry, resultSettings, PopupContainer.ScreenLockType.Tint);
		    ShowPopupSignal.Dispatch(_resultPopupData);
        }

        private void ReplayGame(bool win, bool share)
        {
            GoogleAnalytics.Client.SendEventHit("Play Game", win ? "Win" : "No Win", "Play Again", -1, false);
            // The post is dispatched only if the player chose to share. The replay is dispatched
            // either way, together with the open popup.
            if (share)
            {
                Dispatcher.Dispatch(typeof(FbShareOgCommand), 
		            new FbShareOgCommand.OgActionObject("/me/dicelegends:won", "jackpot", UserModel.Name, LobbyModel.SelectedGame.Title));
            }
            Dispatcher.Dispatch(typeof(StartGameWithCheckCoins), new StartGameWithCheckCoins.Settings(_resultPopupData, LobbyModel.SelectedGame));
        }

        private void ExitGame(bool win)
        {
            GoogleAnalytics.Client.SendEventHit("Play Game", win ? "Win" : "No Win", "Go To Lobby", -1, false);
            // Goes to the lobby scene through the application state machine rather than a command.
            ApplicationStateMachine.Fire(ApplicationStateMachine.SceneTransitionTrigger, Scene.Lobby);
        }
    }
}
