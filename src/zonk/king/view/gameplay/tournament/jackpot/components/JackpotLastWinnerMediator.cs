/*
 * Fills the last-jackpot-winner panel from the JACKPOT_LAST_WINNER room variable, refreshing it
 * when the player joins the gameplay room and when the AnotherUserWinJackpot signal fires. Both
 * subscriptions are made in OnRegister and removed in OnRemove.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.jackpot;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.tournament.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.service.restservice;
using com.telrania.zonk.king.view.lobby.jackpot;
using strange.extensions.mediation.impl;
using UnityEngine;
using WebSocketSharp;

namespace com.telrania.zonk.king.view.gameplay.tournament.jackpot.components {
	public class JackpotLastWinnerMediator : EventMediator {
		[Inject] public IRestService RestService { get; set; }
		[Inject] public IGameplayModel GameplayModel { get; set; }
		[Inject] public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }
		[Inject] public JackpotLastWinner View { get; set; }
		[Inject(GameplaySignal.AnotherUserWinJackpot)] public global::strange.extensions.signal.impl.Signal AnotherPlayerWinJackpot { get; set; }

		public override void OnRegister() {
			GameplayModel.JoinGameplayRoom += UpdateLastWinner;
			AnotherPlayerWinJackpot.AddListener(UpdateLastWinner);
		}

		public override void OnRemove() {
			GameplayModel.JoinGameplayRoom -= UpdateLastWinner;
			AnotherPlayerWinJackpot.RemoveListener(UpdateLastWinner);
		}

		public void UpdateLastWinner() {
			var winnerArray = RoomModel.GetVariable<Sfs2X.Entities.Data.SFSArray>(GameRoomVariable.JACKPOT_LAST_WINNER);
			// No variable means no winner yet, so the view keeps the empty placeholder that its
			// Awake shows.
			if (winnerArray == null) return;
			var winner = (LastWinner) winnerArray.GetClass(0);
			View.SetPlayerInfo(winner.FirstName, winner.Date, winner.Score);
			// An empty image URL clears the picture; otherwise the REST service downloads it and
			// hands the texture to View.SetImage.
			if (winner.UserImage.IsNullOrEmpty())
				View.SetImage(null);
			else
				RestService.GetTexture(winner.UserImage, View.SetImage);
		}
	}
}
