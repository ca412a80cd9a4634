/*
 * Data for a level-up: the new level, the bonus coin amount and the games it unlocks. The unlocked
 * games sequence is kept as passed, not copied.
 */
namespace com.telrania.zonk.king.service.notification.impl.notification
{
    using com.telrania.dice.legends.model.dto;
    using System.Collections.Generic;

    public class LevelUpNotification
    {
        public readonly int Level;
        public readonly double BonusCoins;
        public readonly IEnumerable<GameTemplate> UnlockedGames;

        public LevelUpNotification(int level, double bonusCoins, IEnumerable<GameTemplate> unlockedGames)
        {
            Level = level;
            BonusCoins = bonusCoins;
            UnlockedGames = unlockedGames;
        }
    }
}
