/*
 * Turns each tournament finish push into a result notification with the game template and prize.
 * Only first place counts as a win: place 2 gives IsWin false even with a nonzero prize.
 */
namespace com.telrania.zonk.king.service.notification.creator
{
    using com.telrania.dice.legends.model.dto;
    using com.telrania.zonk.king.service.notification.api;
    using com.telrania.zonk.king.service.notification.impl.notification;

    public class TournamentNotificationCreator : NotificationCreator<TournamentFinishGamePush>
    {
        #region Overrides of INotificationCreator

        protected override bool TryCreateNotification(TournamentFinishGamePush message, out object notification)
        {
            notification = new TournamentResultNotification(message.GameTemplate, message.Place == 1, message.Prize);
            return true;
        }

        #endregion
    }
}
