/*
 * Builds the dependency context for the jackpot tutorial game. The constructor binds values taken
 * from its context view and builds a fixed game and result. mapBindings then wires the models,
 * mediators, named signals and start command. The view constructs this context and only then
 * starts it, so the constructor's bindings exist before mapBindings runs. One tutorial gameplay
 * model serves three model interfaces, and the state machine, scoring classes and triggers are
 * singletons shared by everything injected here. The screen is kept awake while the context lives
 * and gets its system setting back on removal.
 */
namespace com.telrania.dice.legends.view.ftue.gameplay
{
    using com.telrania.dice.legends.controller.ftue;
    using com.telrania.dice.legends.model.dto;
    using com.telrania.dice.legends.model.ftue.gameplay;
    using com.telrania.dice.legends.model.game.common;
    using com.telrania.dice.legends.model.game.jackpot;
    using com.telrania.dice.legends.model.game.tutorial;
    using com.telrania.dice.legends.model.lobby.api;
    using com.telrania.dice.legends.service.gameplay.api;
    using com.telrania.dice.legends.service.gameplay.impl;
    using com.telrania.dice.legends.service.network.api;
    using com.telrania.dice.legends.service.network.impl;
    using com.telrania.dice.legends.util;
    using com.telrania.dice.legends.view.common.components.api;
    using com.telrania.dice.legends.view.gameplay.common;
    using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
    using com.telrania.dice.legends.view.gameplay.jackpot;
    using com.telrania.zonk.king.model.game.api;
    using com.telrania.zonk.king.model.game.impl;
    using com.telrania.zonk.king.model.game.jackpot;
    using com.telrania.zonk.king.model.tournament.api;
    using com.telrania.zonk.king.service.network.api;
    using com.telrania.zonk.king.view.common;
    using com.telrania.zonk.king.view.common.components;
    using com.telrania.zonk.king.view.ftue;
    using com.telrania.zonk.king.view.gameplay.common;
    using com.telrania.zonk.king.view.gameplay.common.components.sfx;
    using com.telrania.zonk.king.view.gameplay.components;
    using com.telrania.zonk.king.view.gameplay.tournament.components;
    using com.telrania.zonk.king.view.gameplay.tournament.jackpot.components;
    using strange.extensions.context.api;
    using strange.extensions.context.impl;
    using strange.extensions.signal.impl;
    using UnityEngine;

    public class TutorialJackpotContext : MVCSContext
    {
        /// <summary>
        /// Binds the view itself as the gameplay view, plus its popup registry and table, as fixed
        /// values that every injection receives.
        /// </summary>
        public TutorialJackpotContext(TutorialJackpotContextView view, bool autoMapping) : base(view, autoMapping)
        {
            // Stops the device screen from dimming during the tutorial; OnRemove puts the system
            // setting back.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            injectionBinder.Bind<IAssetRegistry>().ToValue(view.PopupAssetRegistry);
            injectionBinder.Bind<IGameplayContextView>().ToValue(view);
            injectionBinder.Bind<TableView>().ToValue(view.TableView);

            // The template carries the view's goal score, round count and jackpot as the game's
            // points to win, rounds and win.
            var gameTemplate = new GameTemplate
            {
                PointToWin = view.GoalScore,
                RoundNumber = view.RoundCount,
                Win = view.Jackpot
            };

            // The coin change equals the jackpot, so a view jackpot of 500 gives a
            // CoinBalanceDelta of 500; level progress takes the view's experience delta.
            var gamePlayResult = new GameplayResult
                                 {
                                     CoinBalanceDelta = gameTemplate.Win,
                                     LevelProgressDelta = view.DeltaExpirience
                                 };

            injectionBinder.Bind<GameplayResult>().ToValue(gamePlayResult);
            // Stores the template as the lobby model's selected game, so code that reads the
            // selected game during the tutorial gets these fixed values.
            injectionBinder.GetInstance<ILobbyModel>().SelectedGame = gameTemplate;
        }

        /// <summary>
        /// Besides the bindings below, binds StartGameplayTutorialCommand to the context start
        /// event with Once, so it runs a single time and is then unbound.
        /// </summary>
        protected override void mapBindings()
        {
            // Models
            injectionBinder
                .Bind(typeof(ISfsRoomProxy<GameRoomVariable>))
                .To(typeof(SmartFoxRoomProxy<GameRoomVariable>))
                .ToSingleton();

            // Named settings, injected by name: tip delay 0 and farkle exit time 2.5.
            injectionBinder.Bind<float>().ToName(GameplaySettings.TipDelay).ToValue(0f);
            injectionBinder.Bind<float>().ToName(GameplaySettings.FarkleExitTime).ToValue(2.5f);
            // The tip level threshold is the largest int value, 2147483647.
            injectionBinder.Bind<int>().ToName(GameplaySettings.TipLevelThreshold).ToValue(int.MaxValue);

            // The chained Bind calls map all three interfaces to one singleton, so any class
            // asking for any of them shares the same tutorial model state.
            injectionBinder
                .Bind<IGameplayModel>()
                .Bind<IJackpotGameplayModel>()
                .Bind<ITutorialGamplayModel>()
                .To<TutorialJackpotGameplayModel>()
                .ToSingleton();

            injectionBinder
                .Bind<IScoringProcessor>()
                .To<ScoringProcessor>()
                .ToSingleton();
            
            injectionBinder
                .Bind<ScoringContext>()
                .To<ScoringContext>()
                .ToSingleton();

            injectionBinder
                .Bind<IGameplayStateMachine>()
                .To<JackpotStateMachine>()
                .ToSingleton();

            injectionBinder
                .Bind<JackpotFarkleExitTimeTrigger>()
                .To<JackpotFarkleExitTimeTrigger>()
                .ToSingleton();

            injectionBinder
                .Bind<JackpotCollectDiceTrigger>()
                .To<JackpotCollectDiceTrigger>()
                .ToSingleton();

            injectionBinder
                .Bind<RollDiceTrigger>()
                .To<RollDiceTrigger>()
                .ToSingleton();

            // There is no ToSingleton here, so each injection of the user proxy builds its own
            // instance.
            injectionBinder
                .Bind<ISfsUserProxy<GameUserVariable>>()
                .To<SmartFoxUserProxy<GameUserVariable>>();

            // Mediators
            mediationBinder.Bind<JackpotEntrance>().ToMediator<JackpotEntranceMediator>();
            mediationBinder.Bind<TableViewPort>().ToMediator<TableMediator>();
            mediationBinder.Bind<DeckView>().ToMediator<TournamentDeckMediator>();
            mediationBinder.Bind<ControlsBar>().ToMediator<TutorialControlsMediator>();
            mediationBinder.Bind<PlayerPanelView>().ToMediator<PlayerPanelMediator>();
            mediationBinder.Bind<JackpotHeaderView>().ToMediator<JackpotHeaderMediator>();
            
            // The mediator is attached to GameplayTutorial views but bound through the
            // TutorialController abstraction, so it receives the view typed as TutorialController.
            mediationBinder.Bind<GameplayTutorial>()
                           .ToAbstraction<TutorialController>()
                           .ToMediator<GameplayTutorialMediator>();

            mediationBinder.Bind<GameplayPopupContainer>().ToMediator<GameplayPopupContainerMediator>();
            mediationBinder.Bind<JackpotScreenAnimator>().ToMediator<JackpotScreenAnimatorMediator>();
            mediationBinder.Bind<GameplaySfx>().ToMediator<GameplaySfxMediator>();
            mediationBinder.Bind<InputListener>().ToMediator<InputMediator>();
            mediationBinder.Bind<GameplayTips>().ToMediator<GameplayTipsMediator>();

            // Signals
            injectionBinder
                .Bind<Signal<System.Collections.Generic.IEnumerable<TableDie>>>()
                .ToName(GameplaySignal.HighlightScoringDice)
                .ToValue(new Signal<System.Collections.Generic.IEnumerable<TableDie>>());

            // Each named signal is bound to one shared instance, so a dispatcher and its listeners
            // injected under the same name meet on the same signal.
            injectionBinder
                .Bind<Signal>()
                .ToName(GameplaySignal.AnotherUserWinJackpot)
                .ToValue(new Signal());

            injectionBinder
                .Bind<Signal>()
                .ToName(GameplaySignal.ClearDiceHighlights)
                .ToValue(new Signal());

            // Commands
            commandBinder.Bind(ContextEvent.START).To<StartGameplayTutorialCommand>().Once();
        }

        /// <summary>
        /// Runs the base removal first, then restores the system sleep timeout changed in the
        /// constructor and logs the close.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            DlLogger.LogInfo(DlLogger.LogCategory.Main, "GamePlay context closed");
        }
    }
}
