// Replacement for the SmartFox client library (Sfs2X): the requests the client sends; the server reads their properties.
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
    }

    /// <summary>A null ZoneName is sent as the zone of the ConfigData the client connected with.</summary>
    public class LoginRequest : IRequest
    {
        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            UserName = userName;
            Password = password;
            ZoneName = zoneName;
            Params = parameters;
        }

        public string UserName { get; private set; }
        public string Password { get; private set; }
        public string ZoneName { get; private set; }
        public ISFSObject Params { get; private set; }
    }

    public class LogoutRequest : IRequest
    {
    }

    /// <summary>Room may be null; the server sees a room with its Id, Name and GroupId only.</summary>
    public class ExtensionRequest : IRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room)
        {
            ExtCmd = extCmd;
            Params = parameters;
            Room = room;
        }

        public string ExtCmd { get; private set; }
        public ISFSObject Params { get; private set; }
        public Room Room { get; private set; }
    }

    /// <summary>Sets the sender's own variables.</summary>
    public class SetUserVariablesRequest : IRequest
    {
        public SetUserVariablesRequest(ICollection<UserVariable> userVariables)
        {
            UserVariables = userVariables;
        }

        public ICollection<UserVariable> UserVariables { get; private set; }
    }

    public class SetRoomVariablesRequest : IRequest
    {
        public SetRoomVariablesRequest(ICollection<RoomVariable> roomVariables)
        {
            RoomVariables = roomVariables;
        }

        public ICollection<RoomVariable> RoomVariables { get; private set; }
    }

    public class LeaveRoomRequest : IRequest
    {
    }
}
