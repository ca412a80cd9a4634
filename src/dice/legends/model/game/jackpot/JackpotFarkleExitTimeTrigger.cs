/*
 * Decides where the Farkle state leads after it has lasted long enough. The guard compares the
 * time spent in the state with the injected exit time, and the destination comes from the local
 * player's game status variable.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.model.game.api;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.model.game.jackpot
{
    public class JackpotFarkleExitTimeTrigger
    {
        [Inject(PlayerType.Me)]
        public ISfsUserProxy<GameUserVariable> PlayerProxy { get; set; }

        [Inject(GameplaySettings.FarkleExitTime)]
        public float ExitTime { get; set; }

        public GameplayState GetDestinationState()
        {
            // Only FINISH leads to Finish; any other status sends play back to Turn.
            return PlayerProxy.GetVariable<GameStatus>(GameUserVariable.GAME_STATUS) == GameStatus.FINISH
                ? GameplayState.Finish
                : GameplayState.Turn;
        }

        public bool Guard(float stateTime)
        {
            // The comparison is inclusive: with an ExitTime of 2, a stateTime of exactly 2 already
            // passes.
            return stateTime >= ExitTime;
        }
    }
}
