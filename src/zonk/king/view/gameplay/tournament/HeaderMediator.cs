/*
 * Fills the tournament header once, at registration, with the game template currently selected in
 * the lobby model; later changes to the selection are not followed.
 */
using com.telrania.zonk.king.model.tournament.api;
using strange.extensions.mediation.impl;
using com.telrania.dice.legends.model.lobby.api;
using TMPro;
using com.telrania.dice.legends.model.dto;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.gameplay.tournament {
	public class HeaderMediator : EventMediator {
		[Inject] public ITournamentGameplayModel TournamentModel { get; set; }
		[Inject] public Header View { get; set; }
		[Inject] public ILobbyModel LobbyModel { get; set; }

		public override void OnRegister() {
			View.SetTemplate(LobbyModel.SelectedGame);
		}
	}
}
