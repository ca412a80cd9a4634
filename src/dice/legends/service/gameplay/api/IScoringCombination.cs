using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gameplay.api {
    /// <summary>
    /// Rule for one scoring combination, checked against a set of dice.
    /// </summary>
    public interface IScoringCombination {
        /// <summary>
        ///     Returns required dice count to score given combination
        /// </summary>
        int DiceCount { get; }

        /// <summary>
        ///     Returns true if dice set is matches to given combination rules
        /// </summary>
        bool Match(List<int> dices);
    }
}
