/*
 * Declares bonus state: an availability flag and the seconds until the next bonus, each with a
 * setter method and a change event.
 */
using System;

namespace com.telrania.dice.legends.model.user.api
{
	public interface IBonusState
	{
		event Action<bool> BonusAvailable;

		event Action<int> WaitingTimeChanged;

		bool IsBonusAvailable { get;}

		void SetBonusAvailable(bool value);
				
		int NextBonusWaitingTime { get; }

		void SetBonusWaitingTime(int seconds);
	}
}
