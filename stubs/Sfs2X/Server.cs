// Replacement for the SmartFox client library (Sfs2X): the in-process transport that a game server stand-in plugs into.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;

namespace Sfs2X.Server
{
    /// <summary>
    /// A server in the same process, reached by SmartFox.Connect through ServerRegistry.
    /// How a server uses it:
    /// 1. Implement ISFSServer and call ServerRegistry.Register(host, port, server) (Unregister
    ///    when done). SmartFox.Connect(host, port) with nobody registered there gets a CONNECTION
    ///    event with success false; otherwise the client gets CONNECTION with success true and the
    ///    server gets OnConnect with a new ServerSession, one per client connection.
    /// 2. Each SmartFox.Send arrives as OnRequest, on the sender's thread, with a copy of the
    ///    request (data and variables copied through their binary form): LoginRequest (UserName,
    ///    Password, ZoneName, Params), LogoutRequest, ExtensionRequest (ExtCmd, Params, Room),
    ///    SetUserVariablesRequest (UserVariables: the sender's own), SetRoomVariablesRequest
    ///    (RoomVariables) and LeaveRoomRequest. Rooms in requests are detached copies
    ///    holding Id, Name and GroupId only; read their Id.
    /// 3. The server answers through the session's methods, from any thread. Each takes a snapshot
    ///    of what it is given (users with their Id, Name, PlayerId and variables; rooms with their
    ///    Id, Name, GroupId, users and variables; data objects), so the server keeps and changes its
    ///    own SFSUser/SFSRoom objects freely. The client applies each snapshot to its own users and
    ///    rooms (one object per user id and per joined room) on its next ProcessEvents, in order,
    ///    and then fires the matching SFSEvent.
    /// 4. Disconnect or KillConnection on the client calls OnDisconnect; the server ends a
    ///    connection with ServerSession.Drop. Either way the client gets CONNECTION_LOST and later
    ///    pushes on that session are ignored.
    /// </summary>
    public interface ISFSServer
    {
        void OnConnect(ServerSession session);
        void OnRequest(ServerSession session, IRequest request);
        void OnDisconnect(ServerSession session);
    }

    /// <summary>Servers by host name (case-insensitive) and port.</summary>
    public static class ServerRegistry
    {
        private static readonly Dictionary<string, ISFSServer> Servers = new Dictionary<string, ISFSServer>();

        /// <summary>Replaces any server registered at the same address.</summary>
        public static void Register(string host, int port, ISFSServer server)
        {
            lock (Servers)
                Servers[Key(host, port)] = server;
        }

        public static void Unregister(string host, int port)
        {
            lock (Servers)
                Servers.Remove(Key(host, port));
        }

        internal static ISFSServer Find(string host, int port)
        {
            lock (Servers)
                return Servers.TryGetValue(Key(host, port), out var server) ? server : null;
        }

        private static string Key(string host, int port)
        {
            return (host ?? string.Empty).ToLowerInvariant() + ":" + port;
        }
    }

    /// <summary>One client connection, as the server sees it.</summary>
    public sealed class ServerSession
    {
        private readonly object _lock = new object();
        private readonly SmartFox _client;
        private bool _connected = true;

        internal ServerSession(SmartFox client, ISFSServer server)
        {
            _client = client;
            Server = server;
        }

        internal ISFSServer Server { get; private set; }

        public bool IsConnected
        {
            get { lock (_lock) return _connected; }
        }

        /// <summary>LOGIN: the user becomes the client's MySelf.</summary>
        public void Login(User user, ISFSObject data = null)
        {
            var me = Snapshot(user);
            var copy = Copy(data);
            Push(() => _client.ApplyLogin(me, copy));
        }

        public void LoginError(string message)
        {
            Push(() => _client.ApplyLoginError(message));
        }

        /// <summary>LOGOUT: the client forgets MySelf, its rooms and users.</summary>
        public void Logout()
        {
            Push(() => _client.ApplyLogout());
        }

        /// <summary>ROOM_JOIN: the client joins the room with its current users and variables.</summary>
        public void RoomJoin(Room room)
        {
            var snapshot = Snapshot(room, true);
            Push(() => _client.ApplyRoomJoin(snapshot));
        }

        /// <summary>USER_ENTER_ROOM: the user (with its variables) is added to the client's room.</summary>
        public void UserEnterRoom(Room room, User user)
        {
            var roomSnapshot = Snapshot(room, false);
            var userSnapshot = Snapshot(user);
            Push(() => _client.ApplyUserEnterRoom(roomSnapshot, userSnapshot));
        }

        /// <summary>USER_EXIT_ROOM: when the user is the client's own, the client leaves the room.</summary>
        public void UserExitRoom(Room room, User user)
        {
            var roomSnapshot = Snapshot(room, false);
            var userSnapshot = Snapshot(user);
            Push(() => _client.ApplyUserExitRoom(roomSnapshot, userSnapshot));
        }

        /// <summary>USER_VARIABLES_UPDATE: sends the named variables' current values (a name the user no longer has removes it).</summary>
        public void UserVariablesUpdate(User user, IEnumerable<string> changedNames)
        {
            var snapshot = Snapshot(user);
            var names = changedNames.ToList();
            Push(() => _client.ApplyUserVariablesUpdate(snapshot, names));
        }

        /// <summary>ROOM_VARIABLES_UPDATE: as UserVariablesUpdate, for a room.</summary>
        public void RoomVariablesUpdate(Room room, IEnumerable<string> changedNames)
        {
            var snapshot = Snapshot(room, false);
            var names = changedNames.ToList();
            Push(() => _client.ApplyRoomVariablesUpdate(snapshot, names));
        }

        /// <summary>EXTENSION_RESPONSE with the command name and its parameters.</summary>
        public void ExtensionResponse(string cmd, ISFSObject parameters)
        {
            var copy = Copy(parameters);
            Push(() => _client.ApplyExtensionResponse(cmd, copy));
        }

        /// <summary>Ends the connection from the server side: CONNECTION_LOST with the reason.</summary>
        public void Drop(string reason)
        {
            if (Close())
                _client.Enqueue(() => _client.ApplyConnectionLost(reason));
        }

        internal bool Close()
        {
            lock (_lock)
            {
                if (!_connected)
                    return false;
                _connected = false;
                return true;
            }
        }

        private void Push(Func<BaseEvent> apply)
        {
            lock (_lock)
            {
                if (_connected)
                    _client.Enqueue(apply);
            }
        }

        private static ISFSObject Copy(ISFSObject data)
        {
            return data == null ? null : SFSObject.NewFromBinaryData(data.ToBinary());
        }

        private static SFSUser Snapshot(User user)
        {
            var copy = new SFSUser(user.Id, user.Name) { PlayerId = user.PlayerId };
            foreach (var variable in user.GetVariables())
                copy.SetVariable(SFSUserVariable.Copy(variable));
            return copy;
        }

        private static SFSRoom Snapshot(Room room, bool withUsers)
        {
            var copy = new SFSRoom(room.Id, room.Name, room.GroupId);
            foreach (var variable in room.GetVariables())
                copy.SetVariable((RoomVariable)SFSUserVariable.Copy(variable));
            if (withUsers)
                foreach (var user in room.UserList)
                    copy.AddUser(Snapshot(user));
            return copy;
        }
    }
}
