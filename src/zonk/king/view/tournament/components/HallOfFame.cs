/*
 * Shows a tournament's top three players: the mediator requests the top-3 rating for the lobby's
 * selected game when it registers, then the view builds one player entry per result and images are
 * loaded with a default texture. A Top100 button is wired to the Top100Clicked event but hidden on
 * Awake.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.common.components;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.tournament.components
{
	public class HallOfFame : PlayersCollection
	{
		public event Action Top100Clicked;

		[SerializeField] private Button _top100Button;
		[SerializeField] private GameObject _playerPrefab;
		[SerializeField] private Transform _playerContainer;

		protected override void Awake()
		{
			base.Awake();

			_top100Button.gameObject.SetActive(false);
			_top100Button.onClick.AddListener(OnTop100Click);
		}

		private void OnTop100Click()
		{
			if (Top100Clicked != null)
			{
				Top100Clicked();
			}
		}

		public void SetTop3Users(IList<UserRating> players)
		{
			// Each rating gets a new entry ranked from 1 in list order; entries are added to the
			// inherited PlayerContainers without clearing, so a second call appends.
			for (int i = 0; i < players.Count; i++)
			{
				var hallOfFamePlayer = Instantiate(_playerPrefab).GetComponent<HallOfFamePlayer>();
				hallOfFamePlayer.transform.SetParent(_playerContainer, false);
				hallOfFamePlayer.SetRating(i + 1, players[i]);
				this.PlayerContainers.Add(hallOfFamePlayer);
			}
		}
	}

	public class HallOfFameMediator : strange.extensions.mediation.impl.Mediator
	{
		[Inject(ApplicationContext.Variable.DefaultUserImage)]
		public Texture2D DefaultUserImage { get; set; }

		[Inject] public HallOfFame View { get; set; }
		[Inject] public IGameServer GameServer { get; set; }
		[Inject] public ILobbyModel LobbyModel { get; set; }

		public override void OnRegister()
		{
			base.OnRegister();

			// LobbyModel.SelectedGame must be set before registration, since its Id picks the
			// tournament.
			GameServer.SendRequest<GetTopRatingTournamentRequest, GetTopRatingTournamentResponse>(
				ServiceType.TOURNAMENT,
				new GetTopRatingTournamentRequest(LobbyModel.SelectedGame.Id, TopRatingLimitType.TOP_3),
				OnTop3Received);
		}

		private void OnTop3Received(GetTopRatingTournamentResponse top3)
		{
			// Entries are built before images are loaded, with DefaultUserImage passed along.
			View.SetTop3Users(top3.TopUserRating);
			View.LoadImages(DefaultUserImage);
		}
	}
}
