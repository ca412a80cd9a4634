/*
 * A single scoring match within a roll: the matched combination as a System.Type, the die values
 * it used, its score and that score as display text.
 */
using System;
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gameplay.api {
    public interface ICombinationMatch {
        Type Combination { get; }
        IEnumerable<int> Dice { get; }
        int Score { get; }

        string FormattedScore { get; }
    }
}
