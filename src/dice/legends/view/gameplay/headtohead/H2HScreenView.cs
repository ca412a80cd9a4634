/*
 * Root view of the head-to-head screen. On Awake it creates and starts an H2HContext bound to
 * itself and puts the dropdown menu into gameplay mode; on Start it completes the H2H time
 * tracker.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.view.gameplay.common;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.headtohead
{
	public class H2HScreenView : GameplayContextView
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher Dispatcher { get; set; }

		public void Awake() {
			context = new H2HContext(this, true);
			context.Start();
			_dropdownMenu.SetGameplayMode (true);
		}

		public void Start()
		{
			TimeTracker.CompleteTimer(GameType.H2H.ToString(), true);
		}
	}
}
