/*
 * Data for a tournament result: the game template, whether the player won, and the prize amount.
 */
namespace com.telrania.zonk.king.service.notification.impl.notification
{
    using com.telrania.dice.legends.model.dto;

    public class TournamentResultNotification
    {
        public readonly GameTemplate GameTemplate;
        public readonly bool IsWin;
        public readonly double Prize;

        public TournamentResultNotification(GameTemplate gameTemplate, bool isWin, double prize)
        {
            GameTemplate = gameTemplate;
            IsWin = isWin;
            Prize = prize;
        }
    }
}
