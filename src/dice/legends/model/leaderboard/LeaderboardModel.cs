/*
 * Keeps the last leaderboard list, stored by reference, and on each SetLeaderboard raises GotList
 * with it, even when the list is null or unchanged.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.leaderboard.api;

namespace com.telrania.dice.legends.model.leaderboard
{
    public class LeaderboardModel : ILeaderboardModel
    {
        public event Action<IList<LeaderBoard>> GotList;
        
        public IList<LeaderBoard> LeaderBoard { get; private set;}
        public void SetLeaderboard(IList<LeaderBoard> list)
        {
            LeaderBoard = list;
            if (GotList != null)
            {
                GotList(LeaderBoard);
            }
        }
    }
}
