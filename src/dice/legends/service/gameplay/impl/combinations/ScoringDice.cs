/*
 * Matches a single die against one fixed face value, so each instance stands for one scoring face.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.combinations {
    public class ScoringDice : IScoringCombination {
        public readonly int FaceValue;

        public ScoringDice(int faceValue) {
            FaceValue = faceValue;
        }

        public int DiceCount {
            get { return 1; }
        }

        /// <summary>
        /// A list of any length other than one throws ArgumentException with no message rather than
        /// returning false.
        /// </summary>
        public bool Match(List<int> dices) {
            if (dices.Count != 1) {
                throw new ArgumentException();
            }
            return dices[0] == FaceValue;
        }
    }
}
