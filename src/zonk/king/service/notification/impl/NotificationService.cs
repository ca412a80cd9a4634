/*
 * Maps each server service type to its creators, registers one game server handler per creator
 * after injection, and keeps every created notification in a list. Listeners learn of a new entry
 * through NotificationReceived and then pull it with HandleNotification, which can leave the
 * matched items in place or remove them.
 */
namespace com.telrania.zonk.king.service.notification.impl
{
    using com.telrania.dice.legends.model.dto;
    using com.telrania.dice.legends.service.network.api;
    using com.telrania.zonk.king.service.network.api;
    using com.telrania.zonk.king.service.notification.api;
    using com.telrania.zonk.king.service.notification.creator;
    using global::Sfs2X.Protocol.Serialization;
    using strange.extensions.injector.api;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Turns jackpot, tournament and profile server pushes into notification objects and queues them
    /// until a view handles them.
    /// </summary>
    public class NotificationService : INotificationService
    {
        private readonly IList<object> _notifications;
        private readonly IDictionary<ServiceType, INotificationCreator[]> _notificationCreators;

        /// <summary>
        /// The creator table is fixed here; RegisterHandlers is the only code that reads it.
        /// </summary>
        public NotificationService()
        {
            _notifications = new List<object>();
            _notificationCreators = new Dictionary<ServiceType, INotificationCreator[]>
            {
                {
                    ServiceType.JACKPOT,
                    new INotificationCreator[] { new JackpotNotificationCreator() }
                },
                {
                    ServiceType.TOURNAMENT,
                    new INotificationCreator[] { new TournamentNotificationCreator() }
                },
                {
                    ServiceType.PROFILE,
                    new INotificationCreator[] { new LevelUpNotificationCreator() }
                }
            };
        }

        /// <summary>
        /// Carries the runtime type of the new notification, which is the type HandleNotification
        /// matches on.
        /// </summary>
        public event Action<Type> NotificationReceived;

        [Inject]
        public IGameServer GameServer { get; set; }

        /// <summary>
        /// Exposes the live list, so it reflects later additions and removals.
        /// </summary>
        public IEnumerable<object> NotificationQueue { get { return _notifications; } }

        [PostConstruct]
        public void RegisterHandlers()
        {
            foreach (KeyValuePair<ServiceType, INotificationCreator[]> pair in _notificationCreators)
            {
                ServiceType serviceType = pair.Key;
                foreach (INotificationCreator notificationCreator in pair.Value)
                {
                    // Copying the loop variable gives each lambda its own creator, whatever the
                    // compiler's foreach capture rules are.
                    INotificationCreator creator = notificationCreator;
                    GameServer.AddResponseHandler(serviceType, notificationCreator.MessageType, (SerializableSFSType m) => HandleMessage(m, creator));
                }
            }
        }

        private void HandleMessage(SerializableSFSType message, INotificationCreator notificationCreator)
        {
            object notification;
            if (!notificationCreator.TryCreateNotification(message, out notification))
            {
                return;
            }

            // The notification is added before the event fires, so a listener may handle it right
            // away.
            _notifications.Add(notification);

            if (NotificationReceived != null)
            {
                NotificationReceived(notification.GetType());
            }
        }

        /// <summary>
        /// Calls handler for each queued notification whose exact runtime type equals
        /// notificationType, oldest first; subclasses do not match. With remove set, matched items
        /// are removed and i steps back so the next item is not skipped: a queue of A, B, A with
        /// type A gives two calls and leaves B.
        /// </summary>
        public void HandleNotification(Action<object> handler, Type notificationType, bool remove)
        {
            for (int i = 0; i < _notifications.Count; i++)
            {
                object notification = _notifications[i];
                if (notification.GetType() != notificationType)
                {
                    continue;
                }

                handler(notification);

                if (!remove)
                {
                    continue;
                }

                _notifications.RemoveAt(i);
                i--;
            }
        }
    }
}
