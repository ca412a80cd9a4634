/*
 * Outcome of a finished game: winner and loser, a score for each user, the change in coin balance
 * and in level progress, and how the game ended.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.zonk.king.model.game.api {
    public interface IGameplayResult {
        IUserModel Winner { get; }
        IUserModel Loser { get; }
        /// <summary>
        /// Keyed by IUserModel instances, so lookups depend on how that type defines equality.
        /// </summary>
        IDictionary<IUserModel, int> ScoreTable { get; }
        double CoinBalanceDelta { get; }
        float LevelProgressDelta { get; }
        GameFinishType GameFinishType { get; }
    }
}
