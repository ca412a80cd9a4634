/*
 * Holds the outcome of a finished game: winner and loser, per-user scores, coin and level progress
 * deltas, and how the game ended.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.zonk.king.model.game.impl
{
	public class GameplayResult : IGameplayResult
	{
		public IUserModel Winner { get; set; }

		public IUserModel Loser { get; set; }

		public IDictionary<IUserModel, int> ScoreTable { get; set; }

		public double CoinBalanceDelta {
			get;
			set;
		}

		public float LevelProgressDelta {
			get;
			set;
		}

		public GameFinishType GameFinishType { get; set; }
	}
}
