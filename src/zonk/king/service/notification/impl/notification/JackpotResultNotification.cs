/*
 * Data passed to views when a jackpot finishes, naming the game template it was played on.
 */
namespace com.telrania.zonk.king.service.notification.impl.notification
{
    using com.telrania.dice.legends.model.dto;

    public class JackpotResultNotification
    {
        public readonly GameTemplate GameTemplate;

        public JackpotResultNotification(GameTemplate gameTemplate)
        {
            GameTemplate = gameTemplate;
        }
    }
}
