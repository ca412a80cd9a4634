using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.service.gameplay.impl.combinations;
using com.telrania.dice.legends.service.gameplay.impl.evaluators;

namespace com.telrania.dice.legends.service.gameplay.impl {
    /// <summary>
    /// The scoring table: a single 1 scores 100 and a single 5 scores 50; three of a kind score
    /// the face times 100 (three 1s 1000), four, five and six of a kind two, three and four times
    /// that; three pairs score 750 and earn the bonus of 1000 (the round's +1000 label).
    /// </summary>
    public class ScoringContext {
        public class Rule {
            public IScoringCombination Combination;
            /// <summary>The face every die of the combination must show; 0 for any.</summary>
            public int Face;
            public IScoreEvaluator Evaluator;
            public IScoreFormatter Formatter;
        }

        public readonly IList<Rule> Rules = new List<Rule>();
        public readonly IDictionary<Type, int> Bonuses = new Dictionary<Type, int>();

        public ScoringContext() {
            Add(new ScoringDice(1), 100);
            Add(new ScoringDice(5), 50);
            for (var count = 3; count <= 6; count++) {
                for (var face = 1; face <= 6; face++) {
                    Add(new MoreOfKind(count), (face == 1 ? 1000 : face * 100) * (count - 2), face);
                }
            }
            Add(new ThreePair(), 750);
            Bonuses[typeof(ThreePair)] = 1000;
        }

        private void Add(IScoringCombination combination, int score, int face = 0) {
            var evaluator = new StaticScoreEvaluator(score);
            Rules.Add(new Rule { Combination = combination, Face = face, Evaluator = evaluator, Formatter = evaluator });
        }
    }
}
