/*
 * Links jackpot room events to the jackpot screen animator. Joining the gameplay room fires
 * match-ready, and a change to the room's last-jackpot-winner variable plays the
 * another-player-win animation. When that animation completes, the AnotherUserWinJackpot signal is
 * dispatched. OnRemove detaches both room handlers.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.gameplay.common;
using Sfs2X.Entities.Data;
using UnityEngine;
using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.view.gameplay.jackpot
{
	public class JackpotScreenAnimatorMediator : strange.extensions.mediation.impl.EventMediator
	{
		[Inject]
		public JackpotScreenAnimator View { get; set; }

		[Inject]
		public IGameplayModel GameplayModel { get; set; }

		[Inject]
		public ISfsRoomProxy<GameRoomVariable> RoomModel {get;set;}

		[Inject]
		public IGameplayContextView ContextView {get;set;}

		[Inject(GameplaySignal.AnotherUserWinJackpot)]
		public strange.extensions.signal.impl.Signal AnotherPlayerWinJackpot{get;set;}

		public override void OnRegister()
		{
			GameplayModel.JoinGameplayRoom += View.FireMatchReady;
			RoomModel.AddVariableChangedHandler<SFSArray>(GameRoomVariable.JACKPOT_LAST_WINNER, OnAnotherPlayerWin);
		}

		public override void OnRemove()
		{
			GameplayModel.JoinGameplayRoom -= View.FireMatchReady;
			RoomModel.RemoveVariableChangedHandler<SFSArray>(GameRoomVariable.JACKPOT_LAST_WINNER, OnAnotherPlayerWin);
		}

		private void OnAnotherPlayerWin(SFSArray lastWinner)
		{
			// The subscription is made before the trigger fires, so the completion callback for
			// this animation is not missed.
			ContextView.AnimationComplete += OnAnotherPlayerWinAnimationComplete;
			View.FireAnotherPlayerWin();
		}

		private void OnAnotherPlayerWinAnimationComplete()
		{
			AnotherPlayerWinJackpot.Dispatch();
			// The handler unsubscribes itself, so later animation completions in the context do
			// not dispatch the signal again.
			ContextView.AnimationComplete -= OnAnotherPlayerWinAnimationComplete;
		}
	}
}
