/*
 * Resolves Entrance's SwitchPlayer target: Turn when the current player is the local user, else
 * Observe.
 */
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.dice.legends.model.game.h2h
{
	public class HeadToHeadStartGameTrigger
	{
		[Inject]
		public IGameplayModel GameplayModel{ get; set; }

		public GameplayState GetDestinationState()
		{
			return GameplayModel.GetCurrentPlayer ().IsItMe ? GameplayState.Turn : GameplayState.Observe;
		}
	}
}
