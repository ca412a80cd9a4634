/*
 * Runs a two-player online match on the shared gameplay model by copying server room and user
 * variables into local player models and state-machine triggers. Construction starts matchmaking.
 * Joining the room subscribes to GAME_STATUS, whose changes set up the opponent, then the per-turn
 * dice, timer and current-player handlers, and finally fire FinishGame. Local die selections are
 * written back into SELECTED_DICE and sent to the server. Entering Finish builds the result popup
 * and sets the coin balance, and Dispose undoes matchmaking and the opponent's registrations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.game.h2h;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.game.h2h.impl;
using com.telrania.zonk.king.model.game.impl;
using com.telrania.zonk.king.model.h2h.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.service.searchgame.api;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using strange.extensions.dispatcher.api;
using strange.extensions.signal.impl;

namespace com.telrania.dice.legends.model.game.h2h
{
	public class HeadToHeadModel : GameplayModel, IH2HGameplayModel
	{
		/// <summary>
		/// Kept after the result popup is shown so Play Again can hand the same popup to the
		/// restart command.
		/// </summary>
		private PopupData _resultPopupData;

		#region Events 

		public event Action<IPlayerModel> OpponentConnected;
		public event Action<IPlayerModel> CurrentPlayerChanged;

		#endregion

		#region State Machine 

		[Inject]
		public HeadToHeadStateMachine HeadToHeadStateMachine { get; set; }

		#endregion

		#region Proxies 

		[Inject(PlayerType.Opponent)]
		public ISfsUserProxy<GameUserVariable> OpponentProxy { get; set; }

		#endregion

		#region Services 

		[Inject]
		public IMatchmakingService MatchmakingService { get; set; }

		[Inject]
		public IAssetRegistry PopupAssetRegistry { get; set; }

		[Inject]
		public Signal<PopupData> ShowPopupSignal { get; set; }

		[Inject]
		public ISocialPlatformProxy SocialProxy { get; set; }

		#endregion

		protected override void OnJoinGameplayRoom ()
		{
			// GameReady is fired only after the GAME_STATUS handler is in place; in
			// HeadToHeadStateMachine it moves Matchmaking to Entrance.
			base.OnJoinGameplayRoom ();
			RoomModel.AddVariableChangedHandler<GameStatus> (GameRoomVariable.GAME_STATUS, OnGameStateChanged);
			GameplayStateMachine.Fire (GameplayTrigger.GameReady);
		}

		public override void PostConstruct ()
		{
			base.PostConstruct ();
			// Callback for the matchmaking service: disposes this model, which also interrupts
			// matchmaking while still in that state, and sends the app to the Lobby scene.
			Action handler = () => {
				Dispose ();
				ApplicationStateMachine.Fire<Scene> (ApplicationStateMachine.SceneTransitionTrigger, Scene.Lobby);
			};
			MatchmakingService.StartMatchmaking (handler);
		}

		public override void ConfigureStateMachine ()
		{
			base.ConfigureStateMachine ();
			GameplayStateMachine.Configure (GameplayState.Finish).OnEntry (OnGameFinished);
		}

		public void SetOpponent (User user)
		{
			OpponentProxy.User = user;
			IUserModel userModel;
			// A user model is created only when UserService has none for this user yet.
			if (!UserService.TryGetUserModel (user, out userModel)) {
				UserService.CreateUserModel (user);
			}
			// These handlers copy the opponent's later score changes into its player model, whose
			// setters raise the events views listen to.
			OpponentProxy.AddVariableChangedHandler<int> (GameUserVariable.TOTAL_SCORE, s => GetPlayerModel (user).TotalScore = s);
			OpponentProxy.AddVariableChangedHandler<int> (GameUserVariable.ROUND_SCORE, s => GetPlayerModel (user).RoundScore = s);
			OpponentProxy.AddVariableChangedHandler<ISFSArray> (GameUserVariable.SCORE_PANEL, a => FillRoundResults (user, a.Cast<ScorePanel> ()));
			// The score panel already present is applied once now, since the handler above covers
			// only changes.
			var panel = OpponentProxy.GetVariable<ISFSArray> (GameUserVariable.SCORE_PANEL).Cast<ScorePanel> ();
			FillRoundResults (user, panel);
			if (OpponentConnected != null) {
				OpponentConnected (GetPlayerModel (user));
			}
		}

		public override void SelectDie (int faceValue)
		{
			base.SelectDie (faceValue);

			// Rebuilds the whole selection as face values and overwrites the last SELECTED_DICE
			// slot, one slot per roll: [[1,5],[]] after selecting a 5 becomes [[1,5],[5]], then is
			// sent.
			var val = new SFSArray ();
			foreach (int i in SelectedDice) {
				val.AddInt (i);
			}
			var vals = RoomModel.GetVariable<ISFSArray> (GameRoomVariable.SELECTED_DICE);
			vals.RemoveElementAt (vals.Count - 1);
			vals.AddSFSArray (val);
			RoomModel.SetVariable (GameRoomVariable.SELECTED_DICE, vals);
			GameServer.SendRoomVariableChanges (new[] { GameRoomVariable.SELECTED_DICE.ToString () }, GameplayRoom);
		}

		public override void DeselectDie (int faceValue)
		{
			base.DeselectDie (faceValue);

			// Same write-back as SelectDie, run after the base class removed the die, so the last
			// SELECTED_DICE slot shrinks to what remains selected.
			var val = new SFSArray ();
			foreach (int i in SelectedDice) {
				val.AddInt (i);
			}
			var vals = RoomModel.GetVariable<ISFSArray> (GameRoomVariable.SELECTED_DICE);
			vals.RemoveElementAt (vals.Count - 1);
			vals.AddSFSArray (val);
			RoomModel.SetVariable (GameRoomVariable.SELECTED_DICE, vals);
			GameServer.SendRoomVariableChanges (new[] { GameRoomVariable.SELECTED_DICE.ToString () }, GameplayRoom);
		}
			
		protected override void SetRoundDice (System.Collections.IEnumerable dice)
		{
			base.SetRoundDice (dice);

			// Each new set of dice opens an empty selection slot at the end of SELECTED_DICE for
			// SelectDie and DeselectDie to overwrite; this change is stored locally and not sent
			// here.
			var vals = RoomModel.GetVariable<ISFSArray> (GameRoomVariable.SELECTED_DICE);
			vals.AddSFSArray (new SFSArray ());
			RoomModel.SetVariable (GameRoomVariable.SELECTED_DICE, vals);
		}

		private void OnCurrentPlayerChanged (int userId)
		{
			// Clears per-turn state first; SwitchPlayer is fired only where the machine permits
			// it, avoiding the unhandled-trigger path that logs and fires Restore.
			Clear ();
			IPlayerModel player = GetCurrentPlayer ();
			if (HeadToHeadStateMachine.CanFire (GameplayTrigger.SwitchPlayer)) {
				HeadToHeadStateMachine.Fire (GameplayTrigger.SwitchPlayer);
			}
			if (CurrentPlayerChanged != null) {
				CurrentPlayerChanged (player);
			}
		}

		protected override void OnGameStateChanged (GameStatus state)
		{
			base.OnGameStateChanged (state);
			switch (state) {
			case GameStatus.WAIT_CLIENT_READY:
				User opponent = RoomModel.Room.PlayerList.FirstOrDefault (p => !p.IsItMe);
				SetOpponent (opponent);
				break;
			case GameStatus.STARTED:
				GoogleAnalytics.Client.SendEventHit ("Play Game", "Start game", "H2h", Convert.ToInt32 (LobbyModel.SelectedGame.Cost));
				RoomModel.AddVariableChangedHandler<IEnumerable> (GameRoomVariable.DICE, SetRoundDice);
				RoomModel.AddVariableChangedHandler<IEnumerable> (GameRoomVariable.SELECTED_DICE, OnSelectedDiceChanged);
				RoomModel.AddVariableChangedHandler<double> (GameRoomVariable.TURN_TIMER_START, OnTimerStart);
				RoomModel.AddVariableChangedHandler<int> (GameRoomVariable.CURRENT_PLAYER, OnCurrentPlayerChanged);
				// Applies the current player at once, since the CURRENT_PLAYER handler just
				// registered only sees later changes.
				OnCurrentPlayerChanged (RoomModel.GetVariable<int> (GameRoomVariable.CURRENT_PLAYER));
				break;
			case GameStatus.FINISH:
				GameplayStateMachine.Fire (GameplayTrigger.FinishGame);
				break;
			}
		}

		private void OnGameFinished ()
		{
			// The winner comes from WINNER_PLAYER; the loser is whichever of the two proxies'
			// users isn't the winner.
			int winnerId = RoomModel.GetVariable<int> (GameRoomVariable.WINNER_PLAYER);
			var winner = GetPlayerModel (winnerId);

			GameplayResult.Winner = winner.UserModel;

			GameplayResult.Loser = winner.IsItMe ? GetPlayerModel (OpponentProxy.User).UserModel : GetPlayerModel (PlayerProxy.User).UserModel;
			GameplayResult.ScoreTable = PlayerModels.Values
				.ToDictionary (p => p.UserModel, p => p.TotalScore);
			GameplayResult.GameFinishType = RoomModel.GetVariable<GameFinishType> (GameRoomVariable.FINISH_TYPE);

			// PRIZE is reported as the delta, and the stored balance adds it only for a win:
			// BALANCE 100 and PRIZE 50 give 150 for the winner, 100 for the loser.
			GameplayResult.CoinBalanceDelta = PlayerProxy.GetVariable<double> (GameUserVariable.PRIZE);

			if (winner.IsItMe) {
				UserModel.CoinsBalance = PlayerProxy.GetVariable<double> (GameUserVariable.BALANCE) + PlayerProxy.GetVariable<double> (GameUserVariable.PRIZE);
			} else {
				UserModel.CoinsBalance = PlayerProxy.GetVariable<double> (GameUserVariable.BALANCE);
			}
			var data = new GameplayResultDialog.Settings (SocialProxy.ActivePlatformType == PlatformType.Facebook, GameplayResult, UserModel, share => ReplayGame (winner.IsItMe, share), () => ExitGame (winner.IsItMe));
			_resultPopupData = new PopupData (winner.IsItMe ? Widget.WinHeadToHeadPopup : Widget.LoseHeadToHeadPopup, PopupAssetRegistry, data, PopupContainer.ScreenLockType.Tint);
			ShowPopupSignal.Dispatch (_resultPopupData);
		}

		private void ReplayGame (bool win, bool share)
		{
			GoogleAnalytics.Client.SendEventHit ("Play Game", win ? "Win" : "No Win", "Play Again");
			if (share) {
				Dispatcher.Dispatch (typeof(FbShareOgCommand), new FbShareOgCommand.OgActionObject ("/me/dicelegends:won", "head_to_head", UserModel.Name));
			}
			Dispatcher.Dispatch (typeof(StartGameWithCheckCoins), new StartGameWithCheckCoins.Settings (_resultPopupData, LobbyModel.SelectedGame));
		}

		private void ExitGame (bool win)
		{
			GoogleAnalytics.Client.SendEventHit ("Play Game", win ? "Win" : "No Win", "Go To Lobby");
			ApplicationStateMachine.Fire<Scene> (ApplicationStateMachine.SceneTransitionTrigger, Scene.Lobby);
		}

		public override void Dispose ()
		{
			base.Dispose ();
			// Matchmaking is interrupted only if the machine never left that state; the opponent
			// is passed to RemoveUser only when one was set.
			if (GameplayStateMachine.IsInState (GameplayState.Matchmaking)) {
				MatchmakingService.InterruptMatchmaking ();
			}
			if (OpponentProxy.User != null) {
				GameServer.RemoveUser (OpponentProxy.User);
			}
			OpponentProxy.ClearHandlers ();
		}
	}
}
