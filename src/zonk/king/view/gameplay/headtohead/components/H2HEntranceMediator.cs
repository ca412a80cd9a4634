/*
 * Fills the head-to-head entrance view. On register it sets the local player and the goal score,
 * and subscribes to opponent connection and to the context view's AnimationComplete. A connecting
 * opponent's user model is passed to the view. When the animation completes, the game starts and
 * the entrance object is destroyed.
 */
using strange.extensions.mediation.impl;
using com.telrania.zonk.king.view.gameplay.headtohead.components;
using com.telrania.zonk.king.model.h2h.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.service.network.api;
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using com.telrania.zonk.king.view.gameplay.common;

namespace com.telrania.zonk.king.view.gameplay.headtohead.components
{
	public class H2HEntranceMediator : EventMediator
	{
		[Inject]
		public IH2HGameplayModel GameplayModel {get;set;}

		[Inject]
		public IUserModel UserModel {get;set;}

		[Inject]
		public H2HEntrance View {get;set;}

		[Inject]
		public IGameplayContextView ContextView {get;set;}

		public override void OnRegister()
		{
			View.SetSelf(UserModel);
			View.SetPointsToWin(GameplayModel.GoalScore);
			GameplayModel.OpponentConnected += OnOpponentConnected;
			ContextView.AnimationComplete += OnAnimationComplete;
		}

		public override void OnRemove()
		{
			GameplayModel.OpponentConnected -= OnOpponentConnected;
			ContextView.AnimationComplete -= OnAnimationComplete;
		}

		private void OnOpponentConnected(IPlayerModel playerModel)
		{
			View.SetOpponent(playerModel.UserModel);
		}

		private void OnAnimationComplete()
		{
			GameplayModel.StartGame();
			// Destroying the view's object also runs H2HEntrance.OnDestroy, which removes its
			// image subscriptions.
			Object.Destroy(View.gameObject);
		}
	}
}
