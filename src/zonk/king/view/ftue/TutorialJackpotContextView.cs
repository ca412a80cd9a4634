/*
 * Holds the tutorial jackpot game's goal score, round count, jackpot and experience delta as
 * serialized fields behind read-only properties. On Awake it creates its TutorialJackpotContext
 * and starts it at once, so these scene-set values must be in place before Awake, because the
 * context reads them while it is being built.
 */
namespace com.telrania.zonk.king.view.ftue
{
    using System;
    using com.telrania.dice.legends.view.ftue.gameplay;
    using com.telrania.zonk.king.view.gameplay.common;
    using strange.extensions.context.api;
    using UnityEngine;

    public class TutorialJackpotContextView : GameplayContextView
    {
        [SerializeField] private Int32 _goalScore;
        [SerializeField] private Int32 _roundCount;
        [SerializeField] private Double _jackpot;
        [SerializeField] private Single _deltaExpirience;

        public Int32 GoalScore
        {
            get { return _goalScore; }
        }

        public Int32 RoundCount
        {
            get { return _roundCount; }
        }

        public Double Jackpot
        {
            get { return _jackpot; }
        }

        public Single DeltaExpirience
        {
            get { return _deltaExpirience; }
        }

        public void Awake()
        {
            context = new TutorialJackpotContext(this, true);
            context.Start();
        }
    }
}
