/*
 * GetScoringCombinations counts the dice per face and tries each rule of the injected
 * ScoringContext against every distinct sorted subset of the rule's size. It lists a match once
 * per disjoint copy the counts allow. GetBestScoringMatchSet then tries every choice recursively
 * to find the highest-scoring subset of those matches that shares no die. The bonus and formatting
 * methods only read values already stored on the matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl {
    /// <summary>
    /// Finds the combinations of ScoringContext's rules in a set of dice. Methods that return
    /// matches return null when nothing scores.
    /// </summary>
    public class ScoringProcessor : IScoringProcessor {
        private const int Faces = 6;

        [Inject]
        public ScoringContext Context { get; set; }

        public bool AnyScoringCombination(IEnumerable<int> dices) {
            return GetScoringCombinations(dices) != null;
        }

        public int GetBonusScore(IEnumerable<ICombinationMatch> combinationMatches) {
            int bonus;
            // Only combination types with an entry in Bonuses add to the sum; with the default
            // context, a set holding one ThreePair match sums to 1000.
            return combinationMatches == null ? 0 : combinationMatches.Sum(m => Context.Bonuses.TryGetValue(m.Combination, out bonus) ? bonus : 0);
        }

        /// <summary>
        /// Every match, overlapping ones included; a combination found several times apart, such
        /// as two single 1s, is listed once for each.
        /// </summary>
        public IEnumerable<ICombinationMatch> GetScoringCombinations(IEnumerable<int> dices) {
            var counts = new int[Faces + 1];
            // Faces must lie in 0..6 or the index throws; slot 0 is never read, because SubSets
            // starts at face 1.
            foreach (var die in dices) counts[die]++;
            var matches = new List<ICombinationMatch>();
            foreach (var rule in Context.Rules) {
                foreach (var dice in SubSets(counts, 1, rule.Combination.DiceCount)) {
                    if ((rule.Face != 0 && dice.Any(d => d != rule.Face)) || !rule.Combination.Match(new List<int>(dice))) continue;
                    // Counts the disjoint copies the roll holds. For six 1s and the subset 1,1,1
                    // it is 6/3 = 2, so three 1s are listed twice.
                    var copies = dice.GroupBy(d => d).Min(g => counts[g.Key] / g.Count());
                    for (var i = 0; i < copies; i++) {
                        matches.Add(new CombinationMatch(rule.Combination.GetType(), dice, rule.Evaluator.Evaluate(dice), rule.Formatter.FormatScore(dice)));
                    }
                }
            }
            return matches.Count > 0 ? matches : null;
        }

        public IEnumerable<ICombinationMatch> GetBestScoringMatchSet(IEnumerable<int> dices) {
            return GetBestScoringMatchSet(dices, GetScoringCombinations(dices));
        }

        /// <summary>
        /// The highest-scoring set of matches that use no die twice.
        /// </summary>
        public IEnumerable<ICombinationMatch> GetBestScoringMatchSet(IEnumerable<int> dices, IEnumerable<ICombinationMatch> combinationMatches) {
            if (combinationMatches == null) return null;
            var best = BestSet(combinationMatches.ToList(), 0, dices.ToList());
            return best.Count > 0 ? best : null;
        }

        public string FormatCombinationScore(ICombinationMatch combination) {
            return combination.FormattedScore;
        }

        private static List<ICombinationMatch> BestSet(IList<ICombinationMatch> matches, int from, List<int> dice) {
            var best = new List<ICombinationMatch>();
            for (var i = from; i < matches.Count; i++) {
                var left = new List<int>(dice);
                // All with left.Remove takes each matched die out of the copy and stops at the
                // first one missing, so a match needing dice already used is skipped.
                if (!matches[i].Dice.All(left.Remove)) continue;
                var set = BestSet(matches, i + 1, left);
                set.Insert(0, matches[i]);
                // Strictly greater, so among equal totals the earliest set found stays. A single 1
                // (100) plus a single 5 (50) beats the 1 alone.
                if (set.Sum(m => m.Score) > best.Sum(m => m.Score)) best = set;
            }
            return best;
        }

        /// <summary>
        /// The distinct sorted sets of size dice drawn from the dice counted by face.
        /// </summary>
        private static IEnumerable<List<int>> SubSets(int[] counts, int face, int size) {
            if (size == 0) {
                yield return new List<int>();
                yield break;
            }
            if (face > Faces) yield break;
            // k counts down, so sets with more of the lower faces come first. With two 1s and one
            // 5 and size 2, this yields 1,1 then 1,5.
            for (var k = Math.Min(counts[face], size); k >= 0; k--) {
                foreach (var rest in SubSets(counts, face + 1, size - k)) {
                    rest.InsertRange(0, Enumerable.Repeat(face, k));
                    yield return rest;
                }
            }
        }
    }
}
