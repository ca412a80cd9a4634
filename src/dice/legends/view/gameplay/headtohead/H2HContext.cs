/*
 * Configures dependency injection for the head-to-head gameplay scene: it layers head-to-head
 * services, models, view mediators and command chains on top of the shared gameplay setup from the
 * base context. The injection bindings decide which concrete model, state machine and matchmaking
 * service every injected consumer receives. The mediation bindings attach a mediator to each view
 * type as it appears. The command bindings decide which commands run, and in what order, when
 * their keys are fired.
 */
using com.telrania.dice.legends.Assets.Scripts.model.game.h2h;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.jackpot;
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.h2h;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.impl;
using com.telrania.dice.legends.service.searchgame;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.game.h2h.impl;
using com.telrania.zonk.king.service.searchgame.api;
using com.telrania.zonk.king.view.gameplay.common;
using com.telrania.zonk.king.view.gameplay.components;
using com.telrania.zonk.king.view.gameplay.headtohead.components;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.headtohead
{
    public class H2HContext : GameplayContext
    {
        public H2HContext(GameplayContextView view, bool autoMapping)
            : base(view, autoMapping)
        {
        }

        /// <summary>
        /// Calls the base setup first, so the shared gameplay bindings are in place before the
        /// head-to-head bindings are added.
        /// </summary>
        protected override void mapBindings()
        {
            base.mapBindings();

            //misc
            injectionBinder.Bind<IMatchmakingService>().To<H2HMatchmakingService>().ToSingleton();
            // Chaining two Bind keys onto one singleton means that asking for either the interface
            // or the concrete state machine yields the same instance.
            injectionBinder.Bind<IGameplayStateMachine>().Bind<HeadToHeadStateMachine>().To<HeadToHeadStateMachine>().ToSingleton();

            //models
            injectionBinder.Bind<HeadToHeadStartGameTrigger>().To<HeadToHeadStartGameTrigger>();
            // These triggers have no ToSingleton, so each injection point gets its own instance.
            injectionBinder.Bind<HeadToHeadRestoreStateTrigger>().To<HeadToHeadRestoreStateTrigger>();
            // Named bindings let the same proxy type exist twice: one singleton for the local
            // player here and a separate one for the opponent below.
            injectionBinder.Bind<ISfsUserProxy<GameUserVariable>>().To(typeof(SmartFoxUserProxy<GameUserVariable>)).ToName(PlayerType.Me).ToSingleton();
            injectionBinder.Bind<ISfsUserProxy<GameUserVariable>>().To(typeof(SmartFoxUserProxy<GameUserVariable>)).ToName(PlayerType.Opponent).ToSingleton();
            // One model instance serves both the generic gameplay interface and the head-to-head
            // interface, so state written through one is read through the other.
            injectionBinder.Bind<IGameplayModel>().Bind<com.telrania.zonk.king.model.h2h.api.IH2HGameplayModel>().To<HeadToHeadModel>().ToSingleton();

            //mediators
            mediationBinder.Bind<GameplayScreenAnimator>().ToMediator<H2HScreenAnimatorMediator>();
            mediationBinder.Bind<H2HEntrance>().ToMediator<H2HEntranceMediator>();
            mediationBinder.Bind<TableViewPort>().ToMediator<TableMediator>();
            mediationBinder.Bind<DeckView>().ToMediator<H2HDeckMediator>();
            mediationBinder.Bind<PlayerPanelView>().ToMediator<H2HUserPanelMediator>();
            mediationBinder.Bind<H2HIngameDescriptionView>().ToMediator<H2HIngameDescriptionMediator>();
            mediationBinder.Bind<ControlsBar>().ToMediator<ControlsMediator>();

            //configure commands
            commandBinder.Bind<controller.gameplay.jackpot.StartGameCommand>().To<controller.gameplay.jackpot.StartGameCommand>().Once();
            // Leaving runs as an ordered chain: the leave dialog is shown, the game is left, then
            // the lobby is entered, each step starting after the previous one.
            commandBinder.Bind<ExitToLobbyCommand>()
                         .To<ShowLeaveGameDialogCommand>()
                         .To<LeaveGameCommand>()
                         .To<ExitToLobbyCommand>()
                         .InSequence();
            commandBinder.Bind<StartGameWithCheckCoins>().To<StartGameWithCheckCoins>();
            // On a purchase, the buy command runs first and the success command follows it in
            // sequence.
            commandBinder.Bind<BuyCostItemCommand>().InSequence().To<BuyCostItemCommand>().To<PurchaseSuccessfullCommand>();
        }
    }
}
