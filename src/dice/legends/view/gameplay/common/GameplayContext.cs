/*
 * Sets up the dependency-injection context for a gameplay scene. The constructor publishes the
 * scene view, its table view and its popup asset registry as injectable values. mapBindings
 * registers gameplay services, tuning values, view-to-mediator pairs, commands and shared signals.
 * OnRemove tears the session down. Screen sleep is disabled while the context lives and is set
 * back to the system setting when it is removed.
 */
namespace com.telrania.dice.legends.view.gameplay.common
{
    using System.Collections.Generic;
    using com.telrania.dice.legends.controller.gameplay;
    using com.telrania.dice.legends.model.dto;
    using com.telrania.dice.legends.model.game.common;
    using com.telrania.dice.legends.service.gameplay.api;
    using com.telrania.dice.legends.service.gameplay.impl;
    using com.telrania.dice.legends.service.network.impl;
    using com.telrania.dice.legends.util;
    using com.telrania.dice.legends.view.audio;
    using com.telrania.dice.legends.view.common;
    using com.telrania.dice.legends.view.common.components.api;
    using com.telrania.zonk.king.model.game.api;
    using com.telrania.zonk.king.service.network.api;
    using com.telrania.zonk.king.view.common.components;
    using com.telrania.zonk.king.view.gameplay.common;
    using com.telrania.zonk.king.view.gameplay.common.components.sfx;
    using com.telrania.zonk.king.view.gameplay.components;
    using strange.extensions.context.impl;
    using strange.extensions.signal.impl;
    using UnityEngine;

    public class GameplayContext : MVCSContext
    {
        public GameplayContext(GameplayContextView view, bool autoMapping) : base(view, autoMapping)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Main, "GamePlay context init");
            // Keeps the device screen awake during gameplay; OnRemove restores SystemSetting.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // These are bound with ToValue, so every injection of these types receives the exact
            // objects held by the context view rather than new instances.
            injectionBinder.Bind<TableView>().ToValue(view.TableView);
            injectionBinder.Bind<IAssetRegistry>().ToValue(view.PopupAssetRegistry);
            injectionBinder.Bind<IGameplayContextView>().ToValue(view);
        }

        protected override void mapBindings()
        {
            // ToSingleton makes each service one shared instance for the context, so every
            // consumer, such as the popup and tips mediators, gets the same scoring processor.
            injectionBinder.Bind(typeof(ISfsRoomProxy<GameRoomVariable>))
                .To(typeof(SmartFoxRoomProxy<GameRoomVariable>)).ToSingleton();
            injectionBinder.Bind<RollDiceTrigger>().To<RollDiceTrigger>().ToSingleton();
            injectionBinder.Bind<IScoringProcessor>().To<ScoringProcessor>().ToSingleton();
            injectionBinder.Bind<ScoringContext>().To<ScoringContext>().ToSingleton();

            // GameplayTipsMediator reads TipDelay as the number of seconds to wait before
            // highlighting scoring dice, so 4 means a four-second pause. A value of zero or below
            // turns those delayed tips off.
            injectionBinder.Bind<float>().ToName(GameplaySettings.TipDelay).ToValue(4f);
            injectionBinder.Bind<int>().ToName(GameplaySettings.TipLevelThreshold).ToValue(3);

            // When a view of the bound type registers, Strange creates and injects the paired
            // mediator, which wires that view to the model and signals.
            mediationBinder.Bind<GameplaySfx>().ToMediator<GameplaySfxMediator>();

            mediationBinder.Bind<InputListener>().ToMediator<InputMediator>();
            mediationBinder.Bind<NavigationBarView>().ToMediator<IngameNavigationBarMediator>();
            mediationBinder.Bind<DropdownMenu>().ToMediator<ContextMenuMediator>();

            mediationBinder.Bind<GameplayPopupContainer>().ToMediator<GameplayPopupContainerMediator>();
            mediationBinder.Bind<GameplayTips>().ToMediator<GameplayTipsMediator>();

            mediationBinder.Bind<AudioSystem>().ToMediator<AudioSystemMediator>();
            
            // Pooled lets the command binder reuse command instances between dispatches instead of
            // allocating one each time.
            commandBinder.Bind<controller.gameplay.RollDiceCommand>().To<controller.gameplay.RollDiceCommand>()
                .Pooled();

            commandBinder.Bind<controller.gameplay.cheat.GetCheatDiceCommand>().To<controller.gameplay.cheat.GetCheatDiceCommand>()
                .Pooled();

            // Triggering CollectDiceCommand runs CollectDiceCommand and then ClearTableCommand, in
            // that order, as one sequence.
            commandBinder.Bind<CollectDiceCommand>().InSequence()
                .To<CollectDiceCommand>()
                .To<ClearTableCommand>()
                .Pooled();

            // Each signal is bound once as a value, so every class injecting it by the same name
            // shares one instance, and a dispatch reaches all of its listeners.
            injectionBinder.Bind<Signal<IEnumerable<TableDie>>>()
                .ToName(GameplaySignal.HighlightScoringDice)
                .ToValue(new Signal<IEnumerable<TableDie>>());

            injectionBinder.Bind<Signal>().ToName(GameplaySignal.ClearDiceHighlights)
                .ToValue(new Signal());

            injectionBinder.Bind<Signal<IGameplayResult>>()
                .ToName(GameplaySignal.GameFinished)
                .ToValue(new Signal<IGameplayResult>());
        }

        public override void OnRemove()
        {
            base.OnRemove();

            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            DlLogger.LogInfo(DlLogger.LogCategory.Main, "GamePlay context closed");
            // made little bit safe to disposing resource (fast quit on success data saving, LOB-12109)
            var stateMachine = injectionBinder.GetInstance<IGameplayStateMachine>();
            if (stateMachine.IsInState(GameplayState.Finish))
            {
                // do nothing for complete game
                return;
            }
            var model = injectionBinder.GetInstance<IGameplayModel>();
            model.Dispose();
        }
    }
}
