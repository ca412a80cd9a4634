/*
 * Clears the gameplay model's table state in one synchronous call; nothing is retained.
 */
using com.telrania.zonk.king.model.game.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.gameplay {
    public class ClearTableCommand : Command {
        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        public override void Execute()
        {
            GameplayModel.Clear();
        }
    }
}
