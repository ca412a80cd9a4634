/*
 * Runs the single-player jackpot tutorial game on top of GameplayModel. RollDice and CollectDice
 * keep a list of per-turn score panels and the player's scores, publish them through
 * FillRoundResults and fire state-machine triggers. Reaching GoalScore sets the finish status, and
 * entering the Finish state shows a result popup whose callback restarts the application.
 * OnJoinGameplayRoom must run before the dice methods, because it creates the panel list and picks
 * the player.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using Sfs2X.Entities.Data;
using com.telrania.dice.legends.model.user.api;
using System;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.game.tutorial;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.game.impl;
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.service.ftue;
using com.telrania.zonk.king.view.gameplay.common;
using strange.extensions.signal.impl;

namespace com.telrania.dice.legends.model.ftue.gameplay
{

	public class TutorialJackpotGameplayModel : GameplayModel, ITutorialGamplayModel, IGameplayModel, IJackpotGameplayModel
    {
		private IPlayerModel _playerModel;

		private IList<ScorePanel> _scorePanel;

		public event Action<double> JackpotChanged;

		public event Action<IEnumerable<LiveFeed>> LiveFeedChanged;

		[Inject]
		public ITutorialService TutorialService { get; set; }

		[Inject]
		public IAssetRegistry PopupAssetRegistry { get; set; }

		[Inject]
		public Signal<PopupData> ShowPopupSignal { get; set; }

		[Inject]
		public IGameplayContextView GameplayContextView { get; set; }

		[Inject]
		public GameplayResult Result { get; set; }

		[Inject]
		public ISocialPlatformProxy SocialProxy { get; set; }

		public override void StartGame()
		{
			GameplayStateMachine.Fire(GameplayTrigger.GameReady);
		}

		public override void PostConstruct()
		{
			base.PostConstruct();
			PlayerProxy.SetVariable<ISFSArray>(GameUserVariable.SCORE_PANEL, new SFSArray());
		}

		public override void ConfigureStateMachine()
		{
			base.ConfigureStateMachine();
			// Leaving the Farkle state clears the turn, and entering Finish shows the popup, so
			// ShowResultPopup is reached only through the state machine.
			GameplayStateMachine.Configure(GameplayState.Farkle).OnExit(Clear);
			GameplayStateMachine.Configure(GameplayState.Finish).OnEntry(ShowResultPopup);
		}

		protected override void OnJoinGameplayRoom()
		{
			base.OnJoinGameplayRoom();
			_playerModel = GetPlayerModel(UserModel.User);
			_scorePanel = new List<ScorePanel>();
			// The jackpot shown is the selected game's Win value, which raises JackpotChanged.
			SetJackpot(LobbyModel.SelectedGame.Win);
		}

		public override IPlayerModel GetCurrentPlayer()
		{
			return _playerModel;
		}

		public void RollDice(IEnumerable<int> dice)
		{
			var diceList = dice.ToList();
			// Example: a first roll with nothing selected sets RoundScore to 0 and opens a new
			// panel; after combinations worth 150 are selected, the next roll adds 150 to that
			// panel and RoundScore becomes 150.
			if(SelectedDice.Any())
			{
				_scorePanel[_scorePanel.Count - 1].Score += ScoringCombinations.Sum(c => c.Score);
				_scorePanel[_scorePanel.Count - 1].Label += ScoringProcessor.GetBonusScore(ScoringCombinations);
				_playerModel.RoundScore = _scorePanel[_scorePanel.Count - 1].Score;
			}
			else
			{
				_playerModel.RoundScore = 0;
				_scorePanel.Add(new ScorePanel());
			}

			// A farkle zeroes RoundScore and flags the last panel, but the panel keeps its score
			// for display.
			var farkle = ! ScoringProcessor.AnyScoringCombination(diceList);
			if (farkle)
			{
				_playerModel.RoundScore = 0;
				_scorePanel.Last().Farkle = true;
			}

			SetRoundDice(diceList);
			FillRoundResults(UserModel.User, _scorePanel.Select(p => new ScorePanel(p.Score, p.Farkle, p.Label)));
			// Synchronize is fired ahead of each action trigger, here and in CollectDice.
			GameplayStateMachine.Fire(GameplayTrigger.Synchronize);
			GameplayStateMachine.Fire(GameplayTrigger.RollDice);
		}

		public void CollectDice()
		{
			// Example: RoundScore 150 with combinations worth 100 becomes 250, TotalScore gains
			// 250, and the panel is set to 250 rather than added to. Indexing the last panel needs
			// a prior RollDice.
			_playerModel.RoundScore += ScoringCombinations.Sum(c => c.Score);
			_playerModel.TotalScore += _playerModel.RoundScore;

			_scorePanel[_scorePanel.Count - 1].Score = _playerModel.RoundScore;
			_scorePanel[_scorePanel.Count - 1].Label += ScoringProcessor.GetBonusScore(ScoringCombinations);
			FillRoundResults(UserModel.User, _scorePanel.Select(p => new ScorePanel(p.Score, p.Farkle, p.Label)));
			Clear();
			// The finish status is written before the triggers below fire.
			if(_playerModel.TotalScore >= GoalScore)
			{
			    PlayerProxy.SetVariable<int>(GameUserVariable.GAME_STATUS, (int) GameStatus.FINISH);
			}
			GameplayStateMachine.Fire(GameplayTrigger.Synchronize);
			GameplayStateMachine.Fire(GameplayTrigger.CollectDice);
		}

		private void ShowResultPopup()
		{
			Result.Winner = UserModel;
			Result.ScoreTable = new Dictionary<IUserModel, int> { { UserModel, _playerModel.TotalScore } };
			// When the popup closes, the callback stops the tutorial timer and dispatches
			// StartApplicationCommand; if the player chose to share, it also dispatches
			// FbShareOgCommand with a won action for the jackpot.
			var callback = new Action<bool>(share =>
			{
				TimeTracker.CompleteTimer(TimeTracker.Elements.JackpotTutorial);
				Dispatcher.Dispatch(typeof(com.telrania.dice.legends.controller.application.StartApplicationCommand));
				if (share)
				{
					Dispatcher.Dispatch(typeof(FbShareOgCommand),
						new FbShareOgCommand.OgActionObject("/me/dicelegends:won", "jackpot", UserModel.Name));
				}
			});
			// The first setting is true only when the active platform is Facebook.
			var settings = new GameplayResultDialog.Settings(SocialProxy.ActivePlatformType == PlatformType.Facebook, Result, UserModel, callback, null);

			var popupData = new PopupData(Widget.FinishJackpotTutorialPopup, PopupAssetRegistry, settings, PopupContainer.ScreenLockType.Tint);
            GoogleAnalytics.Client.SendEventHit("FTUE", "Tutor_WinJackpotPopup", string.Empty, -1, false);
            ShowPopupSignal.Dispatch(popupData);
		}

        public double CurrentJackpot { get; private set; }

        public IEnumerable<LiveFeed> LiveFeed { get; private set; }

        public void SetJackpot(double jackpot)
        {
            CurrentJackpot = jackpot;
            // The events fire only when something has subscribed; setting the same value again
            // still raises them.
            if (JackpotChanged != null)
            {
                JackpotChanged(CurrentJackpot);
            }
        }

        public void SetLiveFeed(IEnumerable<LiveFeed> liveFeed)
        {
            LiveFeed = liveFeed;
            if (LiveFeedChanged != null)
            {
                LiveFeedChanged(LiveFeed);
            }
        }
    }
}
