/*
 * Turns profile progress pushes into level-up notifications, but only for level-up bonus
 * transactions. The notification takes the new level from the user balance, the bonus from the
 * push amount, and the unlocked game templates from the push.
 */
namespace com.telrania.zonk.king.service.notification.creator
{
    using com.telrania.dice.legends.model.dto;
    using com.telrania.zonk.king.service.notification.api;
    using com.telrania.zonk.king.service.notification.impl.notification;

    public class LevelUpNotificationCreator : NotificationCreator<ProgressDataPush>
    {
        #region Overrides of INotificationCreator

        protected override bool TryCreateNotification(ProgressDataPush message, out object notification)
        {
            // Other transaction types return false, and NotificationService then queues nothing.
            if (message.TransactionType != BalanceTransactionType.LEVEL_UP_BONUS)
            {
                notification = null;
                return false;
            }

            notification = new LevelUpNotification(message.UserBalance.Level, message.Amount, message.UnlockGameTemplate);
            return true;
        }

        #endregion
    }
}
