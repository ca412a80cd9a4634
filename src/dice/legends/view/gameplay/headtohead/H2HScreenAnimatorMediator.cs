/*
 * Ties the injected screen animator to the gameplay state machine, so entering the Entrance state
 * fires the animator's match-ready trigger.
 */
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.model.game.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gameplay.headtohead
{
	public class H2HScreenAnimatorMediator : EventMediator
	{
		[Inject]
		public GameplayScreenAnimator View { get; set; }

		[Inject]
		public IGameplayStateMachine GameplayStateMachine { get; set; }

		public override void OnRegister()
		{
			GameplayStateMachine.Configure(GameplayState.Entrance)
				.OnEntry(View.FireMatchReady);
		}

	}

}
