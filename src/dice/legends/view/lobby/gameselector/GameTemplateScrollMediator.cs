/*
 * Connects the template scroll view to the lobby model and service: it sizes the view from the
 * template count, and on each scroll it stores the position, asks the service for that range and
 * fills the visible containers. Button prefab and template view loads finish asynchronously and
 * only set a dirty flag, which Update turns into at most one UpdateButtons pass per frame.
 * Clicking a template dispatches a start-game command, and unlocked games lead to a scroll toward
 * the last of them through a lookup command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.lobby;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.service.notification.api;
using strange.extensions.dispatcher.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
	public class GameTemplateScrollMediator : EventMediator
	{
		/// <summary>
		/// Set by range loads and asset callbacks; read and cleared in Update.
		/// </summary>
		private bool _isDirty;
		private readonly IDictionary<GameType, GameObject> _buttonPrefabs = new Dictionary<GameType, GameObject>();

		[Inject] public GameTemplateScroll View { get; set; }
		[Inject] public IUserModel UserModel { get; set; }
		[Inject] public ILobbyService LobbyService { get; set; }
		[Inject] public IAssetProvider AssetProvider { get; set; }
		/// <summary>
		/// Maps each GameType to a button prefab asset name; LoadButtonPrefab reads it for every
		/// enum value, so a missing entry throws.
		/// </summary>
		[Inject(VariableType.ButtonPrefab)] public IDictionary<GameType, string> GameButtonPrefabs { get; set; }
		[Inject(VariableType.ButtonPrefab)] public IAssetRegistry ButtonPrefabRegistry { get; set; }
		[Inject(SignalType.ScrollLobby)] public Signal<int> ScrollLobbySignal { get; set; }
		[Inject] public IGameServer GameServer { get; set; }
		[Inject] public ILobbyModel LobbyModel { get; set; }
		[Inject] public INotificationService NotificationService { get; set; }

		public override void OnRegister()
		{
			LoadButtons();

			ScrollLobbySignal.AddListener(View.ScrollToPosition);
			LobbyModel.TemplateRangeLoaded += OnTemplateRangeLoaded;
			LobbyModel.TemplateCountChanged += OnTemplateCountChanged;
			LobbyService.GamesUnlocked += OnGamesUnlocked;

			View.Scroll += OnScroll;
			View.GameSelected += OnGameSelected;

			View.Setup(LobbyModel.TemplateCount);
		}

		private void LoadButtons()
		{
			foreach (var gameType in Enum.GetValues(typeof(GameType)).Cast<GameType>())
			{
				LoadButtonPrefab(gameType);
			}
		}

		public override void OnRemove()
		{
			ScrollLobbySignal.RemoveListener(View.ScrollToPosition);
			LobbyModel.TemplateRangeLoaded -= OnTemplateRangeLoaded;
			LobbyModel.TemplateCountChanged -= OnTemplateCountChanged;
			LobbyService.GamesUnlocked -= OnGamesUnlocked;
			View.Scroll -= OnScroll;
			View.GameSelected -= OnGameSelected;
			LobbyModel.Clear();
		}

		private void OnGamesUnlocked(IEnumerable<GameTemplate> templates)
		{
			// Last throws on an empty sequence, so this handler needs at least one template.
			ScrollToTemplate(templates.Last());
			LobbyModel.UnlockedGames.Clear();
		}

		public void Update()
		{
			if (!_isDirty)
			{
				return;
			}
			_isDirty = false;
			UpdateButtons();
		}

		public void ScrollToTemplate(GameTemplate template)
		{
			// The lookup command receives the page size and the view's ScrollToPosition as its
			// callback.
			dispatcher.Dispatch(typeof(FindGameTeplateLobbyIndexCommand), new FindGameTeplateLobbyIndexCommand.Args(template, View.PageSize, View.ScrollToPosition));
		}

		private void OnTemplateCountChanged()
		{
			View.Setup(LobbyModel.TemplateCount);
		}

		private void OnTemplateRangeLoaded()
		{
			_isDirty = true;
		}

		private void OnGameSelected(GameTemplate gameTemplate)
		{
			dispatcher.Dispatch(typeof(StartGameWithCheckCoins), new StartGameWithCheckCoins.Settings(null, gameTemplate));
		}

		private void OnScroll()
		{
			LobbyModel.ScrollPosition = View.ScrollPosition;
			LobbyService.RequestTemplateRange(View.ScrollPosition, View.PageSize);
			// Buttons are filled at once from what the model already holds; templates from the
			// requested range arrive later through TemplateRangeLoaded and the dirty flag.
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			// Slot i of the pool shows template ScrollPosition + i; the loop stops at the last
			// template and skips indexes the model has not loaded yet.
			for (int i = 0; i < View.PageSize; i++)
			{
				if (View.ScrollPosition + i >= LobbyModel.TemplateCount)
				{
					break;
				}

				GameTemplate template;
				if (!LobbyModel.TryGetTemplate(View.ScrollPosition + i, out template) || template == null)
				{
					continue;
				}

				var container = View.GetButton(i);

				GameTemplateButton templateButton;
				// A cached button goes straight into the container; otherwise its view is loaded
				// once the game type's prefab is present and no load for the same asset is
				// running.
				if (View.TryGetGameTemplateButton(template, out templateButton))
				{
					container.SetView(templateButton);
					continue;
				}

				if (AssetProvider.IsAssetLoading(template.AssetName, template.BundleName) ||
					!_buttonPrefabs.ContainsKey(template.GameType))
				{
					continue;
				}

				LoadGameTemplateView(template);
			}
		}

		private void LoadGameTemplateView(GameTemplate template)
		{
			var buttonPrefab = _buttonPrefabs[template.GameType];

			AssetProvider.LoadAsset<GameObject>(
				template.AssetName,
				template.BundleName,
				o =>
				{
					// The button is created and cached in the callback, and the dirty flag lets
					// the next Update place it in its container.
					View.CreateGameTemplateButton(template, buttonPrefab, o);
					_isDirty = true;
				});
		}

		private void LoadButtonPrefab(GameType gameType)
		{
			var assetName = GameButtonPrefabs[gameType];
			AssetProvider.LoadAsset<GameObject>(
				assetName,
				ButtonPrefabRegistry.GetAssetBundle(assetName),
				o =>
				{
					// A prefab that arrives late lets the next Update build buttons that were
					// skipped for its game type.
					_buttonPrefabs[gameType] = o;
					_isDirty = true;
				});
		}
	}
}
