/*
 * Record of one combination found in the dice: its combination type, the dice it uses, its score,
 * and that score as display text. Setters are private, so the values are fixed at construction;
 * ScoringProcessor creates these records and reads Dice and Score to pick the best set.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl {
    public class CombinationMatch : ICombinationMatch {
        public CombinationMatch(Type combination, IEnumerable<int> dice, int score, string formattedScore) {
            Combination = combination;
            Dice = dice;
            Score = score;
            FormattedScore = formattedScore;
        }

        public Type Combination { get; private set; }
        public IEnumerable<int> Dice { get; private set; }
        public int Score { get; private set; }
        public string FormattedScore { get; private set; }
    }
}
