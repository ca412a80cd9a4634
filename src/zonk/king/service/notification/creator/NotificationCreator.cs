/*
 * Base for creators that turn one server push type into a notification object. MessageType names
 * the push type so handlers can be registered for it, and the public TryCreateNotification checks
 * the runtime type before calling the typed override.
 */
namespace com.telrania.zonk.king.service.notification.creator
{
    using com.telrania.zonk.king.service.notification.api;
    using global::Sfs2X.Protocol.Serialization;
    using System;

    public abstract class NotificationCreator<T> : INotificationCreator where T : class, SerializableSFSType
    {
        #region Implementation of INotificationCreator

        public Type MessageType
        {
            get
            {
                return typeof (T);
            }
        }

        public bool TryCreateNotification(SerializableSFSType message, out object notification)
        {
            // A null message, or one of another type, fails the as cast and gives false with a
            // null notification.
            T typedMessage = message as T;

            if (typedMessage != null)
            {
                return TryCreateNotification(typedMessage, out notification);
            }

            notification = null;
            return false;
        }

        protected abstract bool TryCreateNotification(T message, out object notification);

        #endregion
    }
}
