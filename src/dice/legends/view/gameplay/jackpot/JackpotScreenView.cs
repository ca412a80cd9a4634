/*
 * Root view of the jackpot screen. Awake creates and starts a JackpotContext and puts the dropdown
 * menu into gameplay mode; Start completes the jackpot time tracker.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.view.gameplay.common;
using strange.extensions.context.api;

namespace com.telrania.dice.legends.view.gameplay.jackpot
{
	public class JackpotScreenView : GameplayContextView
	{
		public void Awake() {
			context = new JackpotContext ( this, true );
			context.Start();
			_dropdownMenu.SetGameplayMode (true);
		}

		public void Start()
		{
			TimeTracker.CompleteTimer(GameType.JACKPOT.ToString(), true);
		}
	}
}
