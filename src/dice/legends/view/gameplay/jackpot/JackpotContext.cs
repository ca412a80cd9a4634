/*
 * Configures dependency injection for the jackpot gameplay scene on top of the shared gameplay
 * context. It binds the jackpot model, state machine, triggers, player proxies, a tuning value and
 * a shared signal. It then attaches jackpot-specific mediators such as the live feed, header and
 * last winner to their views. Finally it wires the start, leave, search and purchase commands,
 * some of which run as ordered chains.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.jackpot;
using com.telrania.dice.legends.controller.lobby.jackpot;
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.jackpot;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.impl;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.gameplay.jackpot.components;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.game.jackpot;
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.view.gameplay.common;
using com.telrania.zonk.king.view.gameplay.components;
using com.telrania.zonk.king.view.gameplay.tournament.components;
using com.telrania.zonk.king.view.gameplay.tournament.jackpot.components;
using com.telrania.zonk.king.view.lobby.jackpot;
using com.telrania.zonk.king.view.tournament.components;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot
{
    public class JackpotContext : GameplayContext
    {
        public JackpotContext(GameplayContextView view, bool autoMapping)
            : base(view, autoMapping)
        {
        }

        /// <summary>
        /// Calls the base setup first, so the shared gameplay bindings exist before the
        /// jackpot-specific ones are added.
        /// </summary>
        protected override void mapBindings()
        {
            base.mapBindings();

            // Both model interfaces resolve to one singleton, so jackpot state is shared by
            // everything that injects either interface.
            injectionBinder.Bind<IGameplayModel>().Bind<IJackpotGameplayModel>().To<JackpotGameplayModel>().ToSingleton();
            // For the local player this mode uses the hidden-variable proxy variant, registered
            // under the Me name.
            injectionBinder.Bind<ISfsUserProxy<GameUserVariable>>().To(typeof(SmartFoxHiddenUserVariableProxy<GameUserVariable>)).ToName(PlayerType.Me).ToSingleton();
            // Any float injected under this name receives 2.5.
            injectionBinder.Bind<float>().ToName(GameplaySettings.FarkleExitTime).ToValue(2.5f);
            injectionBinder.Bind<IGameplayStateMachine>().To<JackpotStateMachine>().ToSingleton();
            injectionBinder.Bind<JackpotFarkleExitTimeTrigger>().To<JackpotFarkleExitTimeTrigger>().ToSingleton();
            injectionBinder.Bind<JackpotCollectDiceTrigger>().To<JackpotCollectDiceTrigger>().ToSingleton();
            // This binding has no name and no ToSingleton, so injection points without a name get
            // a fresh plain proxy each time, separate from the named one above.
            injectionBinder.Bind<ISfsUserProxy<GameUserVariable>>().To<SmartFoxUserProxy<GameUserVariable>>();
            // ToValue stores this one Signal instance, so every injection under this name shares
            // it, and dispatching from one place reaches all listeners.
            injectionBinder.Bind<Signal>().ToName(GameplaySignal.AnotherUserWinJackpot).ToValue(new Signal());

            mediationBinder.Bind<JackpotScreenAnimator>().ToMediator<JackpotScreenAnimatorMediator>();
            mediationBinder.Bind<JackpotEntrance>().ToMediator<JackpotEntranceMediator>();
            mediationBinder.Bind<JackpotAnotherPlayerWin>().ToMediator<JackpotAnotherPlayerWinMediator>();
            mediationBinder.Bind<TableViewPort>().ToMediator<TableMediator>();
            mediationBinder.Bind<DeckView>().ToMediator<TournamentDeckMediator>();
            mediationBinder.Bind<ControlsBar>().ToMediator<ControlsMediator>();
            mediationBinder.Bind<PlayerPanelView>().ToMediator<PlayerPanelMediator>();

            mediationBinder.Bind<JackpotLiveFeed>().ToMediator<JackpotLiveFeedMediator>();
            mediationBinder.Bind<JackpotHeaderView>().ToMediator<JackpotHeaderMediator>();
            mediationBinder.Bind<JackpotLastWinner>().ToMediator<JackpotLastWinnerMediator>();

            //Configure commands
            commandBinder.Bind<StartGameCommand>().To<StartGameCommand>().Once();
            // Leaving the jackpot table shows the dialog, leaves the game, then returns to the
            // lobby, strictly in that order.
            commandBinder.Bind<ExitToLobbyCommand>()
                         .To<ShowLeaveGameDialogCommand>()
                         .To<LeaveGameCommand>()
                         .To<ExitToLobbyCommand>()
                         .InSequence();
            commandBinder.Bind<StartGameWithCheckCoins>().To<StartGameWithCheckCoins>();
            commandBinder.Bind<SearchJackpotGameCommand>().To<SearchJackpotGameCommand>();
            // The purchase-success command always runs after the buy command has finished.
            commandBinder.Bind<BuyCostItemCommand>().InSequence().To<BuyCostItemCommand>().To<PurchaseSuccessfullCommand>();
        }
    }
}
