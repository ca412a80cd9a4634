/*
 * Declares a creator that tries to turn a message of its MessageType into a notification.
 */
using System;
using Sfs2X.Protocol.Serialization;

namespace com.telrania.zonk.king.service.notification.api
{
public interface INotificationCreator
{
    Type MessageType { get; }
    bool TryCreateNotification(SerializableSFSType message, out object notification);
}
}
