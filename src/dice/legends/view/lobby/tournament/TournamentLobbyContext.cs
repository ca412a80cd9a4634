/*
 * Builds the StrangeIoC context for the tournament lobby: it binds the popup asset registry and
 * one shared tournament lobby model, pairs the lobby's views with their mediators and maps the
 * commands the lobby can run. SetTournamentTemplate hands round templates to that shared model, so
 * mapBindings must have run first.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.lobby;
using com.telrania.dice.legends.controller.lobby.tournament;
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.zonk.king.model.lobby;
using com.telrania.zonk.king.view.common.components;
using com.telrania.zonk.king.view.gameplay.common;
using com.telrania.zonk.king.view.tournament;
using com.telrania.zonk.king.view.tournament.components;
using strange.extensions.command.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.lobby.tournament
{
	public class TournamentLobbyContext : MVCSContext
	{
		public TournamentLobbyContext(TournamentLobby view, bool autoMapping) : base(view, autoMapping)
		{
			// The registry is read from the view here and bound in mapBindings.
			_popupAssetRegistry = view.PopupAssetRegistry;
		}

		private readonly IAssetRegistry _popupAssetRegistry;

		public void SetTournamentTemplate(GameTemplate template, IEnumerable<RoundTemplate> roundTemplates)
		{
			// Reads back the model instance bound with ToValue in mapBindings.
			var binding = injectionBinder.GetBinding<ITournamentLobbyModel>();
			var tournamentLobbyModel = (ITournamentLobbyModel) binding.value;
			tournamentLobbyModel.SetRoundTemplates(roundTemplates);
		}

		protected override void mapBindings()
		{
			injectionBinder.Bind<IAssetRegistry>().ToValue(_popupAssetRegistry);
			// ToValue binds this single instance, so every injection in this context shares one
			// model.
			injectionBinder.Bind<ITournamentLobbyModel>().ToValue(new TournamentLobbyModel());

			mediationBinder.Bind<NavigationBarView>().To<NavigationBarMediator>();
			mediationBinder.Bind<HallOfFame>().To<HallOfFameMediator>();
			mediationBinder.Bind<DropdownMenu>().ToMediator<ContextMenuMediator>();
			mediationBinder.Bind<RoundSelectionBar>().To<RoundSelectionBarMediator>();
			mediationBinder.Bind<InputListener>().To<InputMediator>();

			commandBinder.Bind<SearchTournamentCommand>().InSequence().To<SearchTournamentCommand>();

			// Runs GetRoundTemplatesCommand when the context starts; Once removes the binding
			// after its first run.
			commandBinder.Bind(ContextEvent.START).To<GetRoundTemplatesCommand>().Once();

			commandBinder.Bind<ExitToLobbyCommand>().To<ExitToLobbyCommand>().Once();

			// InSequence starts PurchaseSuccessfullCommand only after BuyCostItemCommand
			// completes.
			commandBinder.Bind<BuyCostItemCommand>().InSequence().To<BuyCostItemCommand>().To<PurchaseSuccessfullCommand>();
		}
	}
}
