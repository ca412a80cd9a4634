/*
 * Adds to the gameplay screen animator a trigger, named in the Inspector, that plays the
 * another-player-won animation.
 */
using com.telrania.dice.legends.view.gameplay.common;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot
{
	public class JackpotScreenAnimator : GameplayScreenAnimator
	{
		[SerializeField]
		private string _anotherPlayerWinTrigger;

		public void FireAnotherPlayerWin()
		{
			Animator.SetTrigger(_anotherPlayerWinTrigger);
		}
	}
}
