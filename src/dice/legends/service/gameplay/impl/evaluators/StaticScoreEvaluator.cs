/*
 * Both scores and formats any combination as the one number given at construction, ignoring the
 * dice.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.evaluators {
    public class StaticScoreEvaluator : IScoreEvaluator, IScoreFormatter {
        private readonly int _score;

        public StaticScoreEvaluator(int score) {
            _score = score;
        }

        public int Evaluate(IEnumerable<int> combination) {
            return _score;
        }

        /// <summary>
        /// The "N0" format adds group separators and drops decimals, so 1500 renders as "1,500"
        /// under an English culture.
        /// </summary>
        public string FormatScore(IEnumerable<int> combination) {
            return _score.ToString("N0");
        }
    }
}
