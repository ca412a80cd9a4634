/*
 * Holds the bonus waiting time in seconds and whether a bonus is available. Each setter stores its
 * value and raises its event on every call, even when the value is unchanged.
 */
using System;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.dice.legends.model.user
{
    public class BonusState : IBonusState
    {
        public event Action<bool> BonusAvailable;
        public event Action<int> WaitingTimeChanged;

        public int NextBonusWaitingTime { get; private set; }

        public void SetBonusWaitingTime(int seconds)
        {
            NextBonusWaitingTime = seconds;

            if (WaitingTimeChanged != null)
            {
                WaitingTimeChanged(seconds);
            }
        }

        public bool IsBonusAvailable { get; private set; }

        public void SetBonusAvailable(bool value)
        {
            IsBonusAvailable = value;

            if (BonusAvailable != null)
            {
                BonusAvailable(value);
            }
        }
    }
}
