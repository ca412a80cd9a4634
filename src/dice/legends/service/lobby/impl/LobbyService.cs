/*
 * Drives the lobby: it tracks games unlocked by level-ups, asks for template pages to load, and
 * switches scenes when a game is picked. PostConstruct registers a handler for progress pushes,
 * which adds unlocked templates to the lobby model and raises GamesUnlocked. RequestTemplateRange
 * turns an item range into page numbers and dispatches a load command once per page.
 * LobbyModel.RequestedPages, shared across calls, keeps the same page from being requested again.
 * SelectGame stores the choice and fires a scene transition based on the game type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller.lobby;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.api;

namespace com.telrania.dice.legends.service.lobby.impl {
	public class LobbyService : ILobbyService {

		[Inject] public ApplicationStateMachine ApplicationStateMachine { get; set; }
		[Inject] public ILobbyModel LobbyModel { get; set; }
		[Inject] public IGameServer GameServer { get; set; }
		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)] public IEventDispatcher Dispatcher { get; set; }

		public event Action<IEnumerable<GameTemplate>> GamesUnlocked;
		
		[PostConstruct]
		public void PostConstruct() {
			// Registered in PostConstruct because the injected GameServer is not yet set in the
			// constructor.
			GameServer.AddResponseHandler<ProgressDataPush>(ServiceType.PROFILE, OnProgressReceived);
		}

        private void OnProgressReceived(ProgressDataPush message) {
            // Only level-up bonus pushes carry unlocks handled here, and other transaction types
            // are ignored.
            if (message.TransactionType != BalanceTransactionType.LEVEL_UP_BONUS) return;

            foreach (var template in message.UnlockGameTemplate) {
                LobbyModel.UnlockedGames.Add(template);
            }

            // The event fires only when something was unlocked, so listeners never receive an
            // empty set.
            if (message.UnlockGameTemplate.Any() && GamesUnlocked != null) {
                GamesUnlocked(message.UnlockGameTemplate);
            }
        }

        public void RequestTemplateRange(int index, int count) {
			// Walks item indexes from index onward, stopping at count items or at TemplateCount.
			// Each index maps to page (index+i)/count. With index 25 and count 10, items 25 to 34
			// give pages 2 and 3, each dispatched once. A count of 0 skips the loop, so no
			// division by zero occurs.
			for (var i = 0; i < count && index + i < LobbyModel.TemplateCount; i++) {
				var page = (index + i) / count;
				if(LobbyModel.RequestedPages.Contains(page)) continue;
				LobbyModel.RequestedPages.Add(page);
				Dispatcher.Dispatch(typeof(LoadGameTemplatePageCommand), new LoadGameTemplatePageCommand.Args(page, count));
			}
		}

		public void SelectGame(GameTemplate template) {
			// SelectedGame is set before the switch, so an unsupported type still leaves it
			// changed when the exception is thrown.
			LobbyModel.SelectedGame = template;
			Scene scene;
			switch (template.GameType) {
				case GameType.H2H:
					scene = Scene.HeadToHeadGameplay;
					break;
				case GameType.TOURNAMENT:
					scene = Scene.TournamentLobby;
					break;
				case GameType.JACKPOT:
					scene = Scene.JackpotGameplay;
					break;
				default:
					throw new NotSupportedException();
			}
			ApplicationStateMachine.Fire(ApplicationStateMachine.SceneTransitionTrigger, scene);
		}

	}

}
