/*
 * Bonus service: one call asks for the bonus state without a callback, and the other collects the
 * bonus and reports back through a bool callback.
 */
using System;

namespace com.telrania.dice.legends.service.bonus.api {
    public interface IBonusService {
        void RequestBonusState();
        void CollectBonus(Action<bool> onResponse);
    }
}
