/*
 * Connection and messaging for the SmartFoxServer client (Sfs2X). It connects from a ConfigData or
 * from a host and port, and can reconnect or disconnect. Messages are SerializableSFSType objects
 * addressed by ServiceType. A response comes back either through a callback passed with a single
 * request or through handlers registered for a service and a message type.
 */
using System;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Util;
using Sfs2X.Core;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.service.network.api
{
    public interface IRemoteService
    {
        event Action ConnectionEstablish;
        event Action ConnectionLost;
        bool IsConnected { get; }
        void Connect(ConfigData config);
        void Connect(string host, int port);
        void Reconnect();
        void Disconnect();
        void SendRequest<T>(ServiceType service, T body, string uuid = null) where T : SerializableSFSType;
        /// <summary>
        /// T0 is the type of the request body, and T1 is the type of the response the callback
        /// expects.
        /// </summary>
        void SendRequest<T0,T1>(ServiceType service, T0 body, Action<T1> responseHandler) where T0 : SerializableSFSType where T1 : SerializableSFSType;
        void AddResponseHandler(ServiceType service, Type messageType, Action<SerializableSFSType> handler);
        void RemoveResponseHandler(ServiceType service, Type messageType, Action<SerializableSFSType> handler);
        /// <summary>
        /// Generic form of registration, which takes the message type from T instead of a Type
        /// argument.
        /// </summary>
        void AddResponseHandler<T>(ServiceType service, Action<T> handler) where T : SerializableSFSType;
        void RemoveResponseHandler<T>(ServiceType service, Action<T> handler) where T : SerializableSFSType;
    }
}
