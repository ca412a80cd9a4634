/*
 * On register, passes the gameplay model's goal score to the in-game description view.
 */
using com.telrania.zonk.king.model.game.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.headtohead.components
{
	public class H2HIngameDescriptionMediator : Mediator
	{
		[Inject]
		public H2HIngameDescriptionView View{get;set;}

		[Inject]
		public IGameplayModel GameplayModel
		{
			get;
			set;
		}

		public override void OnRegister()
		{
			base.OnRegister();

			View.SetPointsToWin(GameplayModel.GoalScore);
		}
	}
}
