/*
 * Declares conversion of a serializable message type T to and from an ISFSObject.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Util;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Protocol.Serialization.DefaultSerializer;

namespace com.telrania.zonk.king.service.network.api
{
public interface ISfsSerializer<T> where T : SerializableSFSType
{
	ISFSObject Serialize(T data);
	T Deserialize(ISFSObject data);
}
}
