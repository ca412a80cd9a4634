/*
 * Resolves RollDice's target: Farkle when the gameplay model reports IsFarkle, otherwise Turn.
 */
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.dice.legends.model.game.common
{
	public class RollDiceTrigger
	{
		[Inject]
		public IGameplayModel GameplayModel{ get; set; }

		public GameplayState GetDestinationState ()
		{
			return GameplayModel.IsFarkle () ? GameplayState.Farkle : GameplayState.Turn;
		}
	}
}
