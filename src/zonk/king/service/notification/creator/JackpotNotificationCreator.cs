/*
 * Turns each finished-jackpot push into a notification carrying the push's game template. It
 * always succeeds, so every such push reaches the notification queue.
 */
namespace com.telrania.zonk.king.service.notification.creator
{
    using com.telrania.dice.legends.model.dto;
    using com.telrania.zonk.king.service.notification.api;
    using com.telrania.zonk.king.service.notification.impl.notification;

    public class JackpotNotificationCreator : NotificationCreator<FinishJackpotPush>
    {
        #region Overrides of INotificationCreator

        protected override bool TryCreateNotification(FinishJackpotPush message, out object notification)
        {
            notification = new JackpotResultNotification(message.GameTemplate);
            return true;
        }

        #endregion
    }
}
