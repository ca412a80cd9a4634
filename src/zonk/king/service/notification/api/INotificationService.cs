/*
 * Declares a notification queue, an event naming each received type, and handling by type with a
 * remove flag.
 */
using System;
using System.Collections.Generic;

namespace com.telrania.zonk.king.service.notification.api
{
public interface INotificationService
{
	event Action<Type> NotificationReceived;
	IEnumerable<object> NotificationQueue { get; }

	void HandleNotification(Action<object> handler, Type notificationType, bool remove);
}
}
