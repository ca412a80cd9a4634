/*
 * Declares creation of extension requests typed by their response message, and routing of
 * responses to handlers registered per message type and request id, each with a once flag.
 */
using System;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Protocol.Serialization.SpecialSerializers;
using Sfs2X.Protocol.Serialization.DefaultSerializer;

namespace com.telrania.zonk.king.service.network.api
{
public interface ISfsExtensionProxy
{
	void HandleResponse(SerializableSFSType response, string requestGuid);
	ExtensionRequest CreateRequest<T>(ISFSObject parameters, Room room) where T : SerializableSFSType;

	/// <summary>
	/// The non-generic overloads take the message type as a Type value, for callers that know it
	/// only at run time.
	/// </summary>
	void AddResponseHandler(Type messageType, Action<SerializableSFSType> handler, string requestUuid, bool once);
	void RemoveResponseHandler(Type messageType, Action<SerializableSFSType> handler, string requestUuid);
	void AddResponseHandler<T>(Action<T> handler, string requestUuid, bool once) where T : SerializableSFSType;
	void RemoveResponseHandler<T>(Action<T> handler, string requestUuid) where T : SerializableSFSType;
}
}
