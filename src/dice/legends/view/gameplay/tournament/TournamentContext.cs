/*
 * Sets up the tournament gameplay scene on top of the shared gameplay context, binding tournament
 * versions of the model, state machine and mediators. All bindings are made in mapBindings, after
 * the base context's own.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.gameplay.jackpot;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.tournament;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.impl;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.view.gameplay.common;
using com.telrania.zonk.king.view.gameplay.components;
using com.telrania.zonk.king.view.gameplay.tournament;
using com.telrania.zonk.king.view.gameplay.tournament.components;
using com.telrania.zonk.king.view.gameplay.tournament.round.components;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.reflector.impl;

namespace com.telrania.dice.legends.view.gameplay.tournament
{
    public class TournamentContext : GameplayContext
    {
        public TournamentContext(GameplayContextView view, bool autoMapping)
            : base(view, autoMapping)
        {
        }

        protected override void mapBindings()
        {
            // The base bindings go in first, so the tournament bindings below are added after the
            // shared ones exist.
            base.mapBindings();

            // This unnamed binding has no ToSingleton, unlike the named one below.
            injectionBinder.Bind<ISfsUserProxy<GameUserVariable>>().To<SmartFoxUserProxy<GameUserVariable>>();
            // Injection points that ask for the name PlayerType.Me share one proxy instance.
            injectionBinder.Bind(typeof(ISfsUserProxy<GameUserVariable>))
                    .To(typeof(SmartFoxUserProxy<GameUserVariable>))
                    .ToName(PlayerType.Me)
                    .ToSingleton();
            // Both interfaces resolve to the same single TournamentGameplayModel, so code that
            // uses either one sees the same state.
            injectionBinder.Bind<IGameplayModel>().Bind<ITournamentGameplayModel>()
                    .To<TournamentGameplayModel>().ToSingleton();
            // The tournament state machine is a singleton, so every consumer drives the same
            // gameplay state.
            injectionBinder.Bind<IGameplayStateMachine>()
                    .To<TournamentStateMachine>().ToSingleton();

            // Each mediator is created for each view instance of the bound type that the mediation
            // system registers.
            mediationBinder.Bind<TableViewPort>().ToMediator<TableMediator>();
            mediationBinder.Bind<DeckView>().ToMediator<TournamentDeckMediator>();
            mediationBinder.Bind<ControlsBar>().ToMediator<ControlsMediator>();
            mediationBinder.Bind<PlayerPanelView>().ToMediator<PlayerPanelMediator>();

            mediationBinder.Bind<Header>().ToMediator<HeaderMediator>();
            mediationBinder.Bind<TournamentBar>().ToMediator<TournamentBarMediator>();
            
            // Once removes this binding after it first fires, so a later trigger does not start
            // the game again.
            commandBinder.Bind<StartGameCommand>().To<StartGameCommand>().Once();
            // The three commands run in order, so the leave dialog comes before leaving the game
            // and returning to the lobby.
            commandBinder.Bind<ExitToLobbyCommand>()
                    .To<ShowLeaveGameDialogCommand>()
                    .To<LeaveGameCommand>()
                    .To<ExitToLobbyCommand>()
                    .InSequence();

            commandBinder.Bind<StartGameWithCheckCoins>().To<StartGameWithCheckCoins>();
        }

    }
}
