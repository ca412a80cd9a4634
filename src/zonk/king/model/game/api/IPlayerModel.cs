/*
 * Per-player score state in a game: total, round and current scores, round number, a score label,
 * a score table and the player's user model. Each settable value has its own change event, and
 * AddHistoryItem pairs with HistoryItemAdded.
 */
using System;
using System.Collections.Generic;

using com.telrania.dice.legends.model.user.api;

namespace com.telrania.zonk.king.model.game.api {

    /// <summary>
    /// Labels a score can show: none, farkle, minus 1000 or plus 1000; None is the first member, so
    /// it is the default.
    /// </summary>
    public enum ScoreLabel {
        None, Farkle, Minus1000, Plus1000
    }

    public interface IPlayerModel {
        event Action<int> HistoryItemAdded;
        event Action<int> TotalScoreChanged;
        event Action<int> RoundScoreChanged;
        event Action<int> CurrentScoreChanged;
        event Action<ScoreLabel> ScoreLabelChanged;
        event Action<int> RoundNumberChanged;

        int TotalScore { get; set; }
        int RoundScore { get; set; }
        int CurrentScore { get; set; }
        int RoundNumber { get; set; }
        ScoreLabel ScoreLabel { get; set; }
        IList<int> ScoreTable { get; }
        IUserModel UserModel { get; }
        bool IsItMe { get; }

        void AddHistoryItem(int value);
    }
}
