/*
 * Turns a group of die values into score text for display.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gameplay.api {
    public interface IScoreFormatter {
        string FormatScore(IEnumerable<int> combination);
    }
}
