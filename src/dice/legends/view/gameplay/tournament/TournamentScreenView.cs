/*
 * Root view of the tournament gameplay scene: Awake builds and starts a TournamentContext bound to
 * this view and puts the dropdown menu into gameplay mode, and Start, which Unity runs after
 * Awake, completes the tournament time tracker timer.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.view.gameplay.common;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace com.telrania.dice.legends.view.gameplay.tournament {
	public class TournamentScreenView : GameplayContextView {
		[Inject(ContextKeys.CONTEXT_DISPATCHER)] public IEventDispatcher Dispatcher { get; set; }

		public void Awake() {
			context = new TournamentContext(this, true);
			context.Start();
			_dropdownMenu.SetGameplayMode(true);
		}

		public void Start() {
			TimeTracker.CompleteTimer(GameType.TOURNAMENT.ToString(), true);
		}
	}
}
