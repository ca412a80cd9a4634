/*
 * Jackpot game model: the base gameplay model plus the current jackpot amount and live feed
 * entries, each with a setter method and a change event.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.model.game.api;

namespace com.telrania.zonk.king.model.tournament.api {
    public interface IJackpotGameplayModel : IGameplayModel {
        event Action<double> JackpotChanged;
        event Action<IEnumerable<LiveFeed>> LiveFeedChanged;

        double CurrentJackpot { get; }
        IEnumerable<LiveFeed> LiveFeed { get; }

        void SetJackpot(double jackpot);
        void SetLiveFeed(IEnumerable<LiveFeed> liveFeed);
    }
}
