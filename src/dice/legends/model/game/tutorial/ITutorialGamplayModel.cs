/*
 * Extends the gameplay model so a tutorial can roll chosen dice values and collect dice.
 */
namespace com.telrania.dice.legends.model.game.tutorial
{
	using zonk.king.model.game.api;

	public interface ITutorialGamplayModel : IGameplayModel
	{
		void RollDice(System.Collections.Generic.IEnumerable<int> dice);

		void CollectDice();
	}
}
