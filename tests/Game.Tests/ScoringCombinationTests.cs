/*
 * Checks the Match rule of three scoring combinations. Each accepts only a dice list of its own
 * size, throws ArgumentException for any other length, and otherwise answers true or false by the
 * faces alone.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.impl.combinations;
using Xunit;

namespace Game.Tests
{
    public class ScoringCombinationTests
    {
        [Fact]
        public void ScoringDiceMatchesOnlyItsFace()
        {
            var five = new ScoringDice(5);
            Assert.True(five.Match(new List<int> { 5 }));
            Assert.False(five.Match(new List<int> { 1 }));
            // Two dice for a one-die combination is a length error, not a false match.
            Assert.Throws<ArgumentException>(() => five.Match(new List<int> { 5, 5 }));
        }

        [Fact]
        public void MoreOfKindNeedsAllDiceAlike()
        {
            var fourOfKind = new MoreOfKind(4);
            Assert.True(fourOfKind.Match(new List<int> { 3, 3, 3, 3 }));
            Assert.False(fourOfKind.Match(new List<int> { 3, 3, 4, 3 }));
            Assert.Throws<ArgumentException>(() => fourOfKind.Match(new List<int> { 3, 3, 3 }));
        }

        [Fact]
        public void ThreePairNeedsThreeDistinctPairs()
        {
            var threePair = new ThreePair();
            Assert.True(threePair.Match(new List<int> { 2, 5, 3, 2, 5, 3 }));
            // Four 2s and two 5s make three pairs by count but fail here, so the pairs must be of
            // distinct faces.
            Assert.False(threePair.Match(new List<int> { 2, 2, 2, 2, 5, 5 }));
            Assert.False(threePair.Match(new List<int> { 1, 2, 3, 4, 5, 6 }));
            Assert.Throws<ArgumentException>(() => threePair.Match(new List<int> { 2, 2, 5, 5 }));
        }
    }
}
