/*
 * Decides whether a dice set of exactly the configured size shows the same face on every die, and
 * throws for a set of any other size.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.combinations {
    public class MoreOfKind : IScoringCombination {
        public MoreOfKind(int diceCount) {
            DiceCount = diceCount;
        }

        public int DiceCount { get; private set; }

        public bool Match(List<int> dices) {
            if (dices.Count != DiceCount) {
                throw new ArgumentException(string.Format("Wrong dice set. Got {0} dices but expected {1}", dices.Count, DiceCount));
            }
            // Comparing each neighbour pair is enough because equality chains: [4,4,5] fails at
            // i=2, and a one-die set skips the loop and matches.
            for (int i = 1; i < DiceCount; i++) {
                if (dices[i - 1] != dices[i]) {
                    return false;
                }
            }
            return true;
        }
    }
}
