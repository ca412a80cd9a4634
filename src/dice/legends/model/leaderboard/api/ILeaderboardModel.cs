/*
 * Declares a stored leaderboard list, a method that sets it, and a GotList event that carries such
 * a list.
 */
namespace com.telrania.dice.legends.model.leaderboard.api
{
	using System;

	using System.Collections.Generic;

	using model.dto;

	public interface ILeaderboardModel
	{
		event Action<IList<LeaderBoard>> GotList;

		IList<LeaderBoard> LeaderBoard { get; }

		void SetLeaderboard(IList<LeaderBoard> list);
	}
}
