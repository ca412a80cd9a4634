/*
 * Picks the gameplay state to resume in when the Restore trigger fires, from the room's
 * GAME_STATUS variable; HeadToHeadStateMachine uses GetDestinationState as Restore's dynamic
 * target.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.service.network.api;
using UnityEngine;

namespace com.telrania.dice.legends.Assets.Scripts.model.game.h2h
{
	public class HeadToHeadRestoreStateTrigger
	{
		[Inject]
		public IGameplayModel GameplayModel{ get; set; }

		[Inject(PlayerType.Opponent)]
		public ISfsUserProxy<GameUserVariable> OpponentProxy{ get; set; }

		[Inject]
		public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }


		public GameplayState GetDestinationState()
		{
			var status = RoomModel.GetVariable<GameStatus> (GameRoomVariable.GAME_STATUS);
			switch (status) {
			case GameStatus.PREPARE:
			case GameStatus.WAIT_CLIENT_READY:
			case GameStatus.PREPARE_STARTED:
				// Before the game starts, a missing opponent means matchmaking is still running;
				// otherwise the entrance is shown.
				return OpponentProxy.User == null ? GameplayState.Matchmaking : GameplayState.Entrance;
			case GameStatus.STARTED:
				if (GameplayModel.GetCurrentPlayer ().IsItMe) {
					return GameplayModel.IsFarkle () ? GameplayState.Farkle : GameplayState.Turn;
				} else {
					return GameplayState.Observe;
				}
			case GameStatus.FINISH:
				return GameplayState.Finish;
			default:
				// Unknown statuses are logged and treated as finished, so the machine lands in
				// Finish.
				Debug.LogError ("Uhandled room state " + status);
				return GameplayState.Finish;
			}
		}
	}
}
