/*
 * Recognises six dice that form three pairs of distinct faces.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.combinations {
    public class ThreePair : IScoringCombination {
        public ThreePair() {
        }

        public int DiceCount {
            get { return 6; }
        }

        public bool Match(List<int> dices) {
            if (dices.Count != 6) {
                throw new ArgumentException("Wrong dice count");
            }

            // Sorting puts equal faces next to each other and reorders the caller's list in place:
            // [2,5,2,5,3,3] becomes [2,2,3,3,5,5] and matches, while [2,2,2,2,3,3] fails because
            // dices[0] equals dices[2].
            dices.Sort();
            return dices[0] == dices[1] && dices[2] == dices[3] && dices[4] == dices[5] && dices[0] != dices[2] &&
                   dices[2] != dices[4];
        }
    }
}
