/*
 * Turns a group of die values into a numeric score.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gameplay.api {
    public interface IScoreEvaluator {
        int Evaluate(IEnumerable<int> combination);
    }
}
