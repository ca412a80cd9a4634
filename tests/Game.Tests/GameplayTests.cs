/*
 * Tests game rules without a server. ScoringTests resolves the scoring processor from a bare
 * MVCSContext and checks combination scores, how the best set is chosen, null results on a farkle,
 * the bonus and score formatting. GameplayStateMachineTests drives the tournament and head-to-head
 * state machines with triggers and timed Update steps. In those tests, DispatchProxy fakes answer
 * model calls by member name. A static flag lets a test switch the IsFarkle answer while a single
 * trigger is fired.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using com.telrania.dice.legends.Assets.Scripts.model.game.h2h;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.game.h2h;
using com.telrania.dice.legends.model.game.tournament;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.service.gameplay.impl;
using com.telrania.dice.legends.service.gameplay.impl.combinations;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.game.h2h.impl;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.context.impl;
using Xunit;

namespace Game.Tests
{
    /// <summary>The scoring rules through IScoringProcessor as GameplayContext binds it.</summary>
    [Collection("Engine")]
    public class ScoringTests : IDisposable
    {
        /// <summary>
        /// A standalone context owned by each test instance; Dispose removes it.
        /// </summary>
        private readonly MVCSContext _context = new MVCSContext(null, true);
        private readonly IScoringProcessor _processor;

        public ScoringTests()
        {
            _context.injectionBinder.Bind<IScoringProcessor>().To<ScoringProcessor>().ToSingleton();
            // Bound in the same context as the processor, both as singletons, so one instance of
            // each serves the whole test.
            _context.injectionBinder.Bind<ScoringContext>().To<ScoringContext>().ToSingleton();
            _processor = _context.injectionBinder.GetInstance<IScoringProcessor>();
        }

        public void Dispose()
        {
            _context.OnRemove();
        }

        /// <summary>
        /// Each row gives dice and the one match expected to cover all of them, for example three
        /// 1s for 1000, four 2s for 400, six 6s for 2400 and three pairs for 750.
        /// </summary>
        [Theory]
        [InlineData(new[] { 1 }, 100)]
        [InlineData(new[] { 5 }, 50)]
        [InlineData(new[] { 4, 4, 4 }, 400)]
        [InlineData(new[] { 1, 1, 1 }, 1000)]
        [InlineData(new[] { 2, 2, 2, 2 }, 400)]
        [InlineData(new[] { 3, 3, 3, 3, 3 }, 900)]
        [InlineData(new[] { 6, 6, 6, 6, 6, 6 }, 2400)]
        [InlineData(new[] { 2, 6, 3, 2, 6, 3 }, 750)]
        public void EachCombinationScoresOnItsOwn(int[] dice, int score)
        {
            var best = _processor.GetBestScoringMatchSet(dice).ToList();
            Assert.Single(best);
            Assert.Equal(score, best[0].Score);
            // Both sides are sorted, so the order of dice inside a match does not matter.
            Assert.Equal(dice.OrderBy(d => d), best[0].Dice.OrderBy(d => d));
        }

        [Fact]
        public void BestSetUsesEachDieOnceForTheHighestScore()
        {
            // Four 1s (2000) beat three 1s and a single (1100); the 5s score apart.
            var best = _processor.GetBestScoringMatchSet(new[] { 5, 1, 1, 2, 1, 1, 5 }).ToList();
            // Four 1s give 2000 and the two 5s give 50 each, so 2000 + 50 + 50 = 2100; the 2 is
            // left out.
            Assert.Equal(2100, best.Sum(m => m.Score));
            Assert.Equal(new[] { 1, 1, 1, 1, 5, 5 }, best.SelectMany(m => m.Dice).OrderBy(d => d));
            // Three pairs (750) beat the singles of 1 and 5 (300) over the same dice.
            Assert.Equal(750, _processor.GetBestScoringMatchSet(new[] { 1, 5, 2, 1, 5, 2 }).Single().Score);
            // Every match is listed, overlapping ones too: three single 1s and their triple.
            var all = _processor.GetScoringCombinations(new[] { 1, 1, 1, 3 }).ToList();
            // Each 1 is a single-die match on its own, and the 3 appears in no match.
            Assert.Equal(3, all.Count(m => m.Combination == typeof(ScoringDice)));
            Assert.Single(all, m => m.Combination == typeof(MoreOfKind));
            // A selection with a die that scores nothing keeps the scoring part only.
            Assert.Equal(new[] { 1 }, _processor.GetBestScoringMatchSet(new[] { 1, 3 }).Single().Dice);
        }

        [Fact]
        public void NothingScoresOnAFarkle()
        {
            var dice = new[] { 2, 3, 4, 6, 6, 3 };
            // Both combination queries return null, not an empty list, when nothing scores.
            Assert.False(_processor.AnyScoringCombination(dice));
            Assert.Null(_processor.GetScoringCombinations(dice));
            Assert.Null(_processor.GetBestScoringMatchSet(dice));
            // One 5 among non-scoring dice is enough.
            Assert.True(_processor.AnyScoringCombination(new[] { 2, 3, 5 }));
        }

        [Fact]
        public void ThreePairsEarnTheBonusAndScoresFormat()
        {
            // Sets the current thread's culture, so the thousands separator below is a comma.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var threePairs = _processor.GetBestScoringMatchSet(new[] { 2, 2, 4, 4, 6, 6 });
            // Three pairs earn a bonus of 1000; six 1s earn no bonus, and a null set gives 0
            // rather than throwing.
            Assert.Equal(1000, _processor.GetBonusScore(threePairs));
            Assert.Equal(0, _processor.GetBonusScore(_processor.GetBestScoringMatchSet(new[] { 1, 1, 1, 1, 1, 1 })));
            Assert.Equal(0, _processor.GetBonusScore(null));
            // A triple of 1s scores 1000, formatted with grouping as "1,000".
            Assert.Equal("1,000", _processor.FormatCombinationScore(_processor.GetBestScoringMatchSet(new[] { 1, 1, 1 }).Single()));
        }
    }

    /// <summary>The state machine branches the game modes rest on.</summary>
    [Collection("Engine")]
    public class GameplayStateMachineTests
    {
        /// <summary>Answers an interface's calls by member name.</summary>
        public class Fake<T> : DispatchProxy
        {
            /// <summary>
            /// Set once by Of, right after the proxy is created.
            /// </summary>
            private Func<string, object> _answer;

            /// <summary>
            /// Every interface call comes here, property getters too under their get_ names; the
            /// arguments are ignored and the answer depends only on the member name.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args)
            {
                return _answer(method.Name);
            }

            public static T Of(Func<string, object> answer)
            {
                // Create returns the proxy typed as T; the cast through object reaches the proxy's
                // own class, so its answer function can be set.
                var fake = Create<T, Fake<T>>();
                ((Fake<T>) (object) fake)._answer = answer;
                return fake;
            }
        }

        /// <summary>
        /// Static and shared by all tests in the class; a test that sets it true must reset it
        /// before others run.
        /// </summary>
        private static bool _farkle;

        /// <summary>
        /// IsFarkle answers the flag, and TurnTimeLimit answers 5000.0, which the head-to-head test
        /// sees expire between 4.9 and 5.1 seconds of updates. Any other member answers with a
        /// player fake whose every member returns true.
        /// </summary>
        private static readonly IGameplayModel Model = Fake<IGameplayModel>.Of(name =>
            name == "IsFarkle" ? _farkle
            : name == "get_TurnTimeLimit" ? 5000.0
            : (object) Fake<IPlayerModel>.Of(n => true));

        /// <summary>
        /// Resets the engine and fires GameReady, so each tournament test starts fresh from the
        /// state that trigger leads to.
        /// </summary>
        private static TournamentStateMachine Tournament()
        {
            UnityEngine.EngineHost.Reset();
            var machine = new TournamentStateMachine { RollDiceTrigger = new RollDiceTrigger { GameplayModel = Model } };
            machine.Fire(GameplayTrigger.GameReady);
            return machine;
        }

        [Fact]
        public void AServerErrorRevertsToTheTurn()
        {
            var machine = Tournament();
            machine.Fire(GameplayTrigger.Synchronize);
            Assert.True(machine.IsInState(GameplayState.Synchronization));
            // A server error while synchronizing takes the machine back to Turn.
            machine.Fire(GameplayTrigger.RevertTransition);
            Assert.True(machine.IsInState(GameplayState.Turn));
            machine.Fire(GameplayTrigger.Synchronize);
            // Collecting dice after a synchronize also ends back in Turn.
            machine.Fire(GameplayTrigger.CollectDice);
            Assert.True(machine.IsInState(GameplayState.Turn));
        }

        [Fact]
        public void AFarkleRollWaitsItsExitTimeBeforeTheNextTurn()
        {
            var machine = Tournament();
            // The flag is true only while RollDice fires, so the roll must read IsFarkle during
            // that call; it is reset at once so later reads see false.
            _farkle = true;
            machine.Fire(GameplayTrigger.Synchronize);
            machine.Fire(GameplayTrigger.RollDice);
            _farkle = false;
            Assert.True(machine.IsInState(GameplayState.Farkle));
            // Farkle is kept after 2 seconds and left by 2.5, so its exit time lies between the
            // two.
            machine.Update(2f);
            Assert.True(machine.IsInState(GameplayState.Farkle));
            machine.Update(0.5f);
            Assert.True(machine.IsInState(GameplayState.Turn));
        }

        [Fact]
        public void AHeadToHeadTurnEndsAtItsTimeLimit()
        {
            UnityEngine.EngineHost.Reset();
            // The head-to-head machine needs the model and three triggers; its room fake answers
            // every member with GameStatus.STARTED.
            var machine = new HeadToHeadStateMachine
            {
                GameplayModel = Model,
                RollDiceTrigger = new RollDiceTrigger { GameplayModel = Model },
                StartGameTrigger = new HeadToHeadStartGameTrigger { GameplayModel = Model },
                RestoreStateTrigger = new HeadToHeadRestoreStateTrigger { GameplayModel = Model,
                    RoomModel = Fake<ISfsRoomProxy<GameRoomVariable>>.Of(n => GameStatus.STARTED) },
            };
            // Configure runs before any trigger fires.
            machine.Configure();
            machine.Fire(GameplayTrigger.GameReady);
            // Switching player enters Turn, which starts the 5000.0 time limit.
            machine.Fire(GameplayTrigger.SwitchPlayer);
            Assert.True(machine.IsInState(GameplayState.Turn));
            machine.Update(4.9f);
            Assert.True(machine.IsInState(GameplayState.Turn));
            machine.Update(0.2f);
            // At 5.1 seconds in total the limit has passed and the machine moves on its own to
            // Synchronization.
            Assert.True(machine.IsInState(GameplayState.Synchronization));
            // A trigger Synchronization does not permit (a second request's) restores the room's state.
            machine.Fire(GameplayTrigger.Synchronize);
            Assert.True(machine.IsInState(GameplayState.Turn));
        }
    }
}
