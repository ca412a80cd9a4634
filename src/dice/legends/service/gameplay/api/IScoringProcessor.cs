/*
 * Scoring queries over a roll of die values: whether any combination scores, every match found,
 * the best-scoring set of matches, a bonus score for a set of matches, and display text for one
 * match.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gameplay.api {
    public interface IScoringProcessor {
        bool AnyScoringCombination(IEnumerable<int> dices);
        int GetBonusScore(IEnumerable<ICombinationMatch> combinationMatches);
        IEnumerable<ICombinationMatch> GetScoringCombinations(IEnumerable<int> dices);
        IEnumerable<ICombinationMatch> GetBestScoringMatchSet(IEnumerable<int> dices);
        /// <summary>
        /// This overload takes matches the caller already holds, such as those from
        /// GetScoringCombinations, together with the dice.
        /// </summary>
        IEnumerable<ICombinationMatch> GetBestScoringMatchSet(IEnumerable<int> dices, IEnumerable<ICombinationMatch> combinationMatches);
        string FormatCombinationScore(ICombinationMatch combination);
    }
}
