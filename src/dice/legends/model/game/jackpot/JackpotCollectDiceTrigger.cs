/*
 * Resolves a collect-dice target from the local player's GAME_STATUS user variable, not the
 * room's: Finish once it reads FINISH, otherwise Turn.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.dice.legends.model.game.jackpot
{
	public class JackpotCollectDiceTrigger
	{
		[Inject(PlayerType.Me)]
		public ISfsUserProxy<GameUserVariable> PlayerProxy { get; set; }

		public GameplayState GetDestinationState ()
		{
			return PlayerProxy.GetVariable<GameStatus> (GameUserVariable.GAME_STATUS) == GameStatus.FINISH
				? GameplayState.Finish
				: GameplayState.Turn;
		}
	}
}
