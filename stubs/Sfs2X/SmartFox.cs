// Replacement for the SmartFox client library (Sfs2X): the client, talking to an in-process server through Sfs2X.Server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Server;
using Sfs2X.Util;

namespace Sfs2X
{
    /// <summary>
    /// What the server sends is queued (from any thread) and applied to this client's users and
    /// rooms, then dispatched to the listeners, only inside ProcessEvents, on the caller's thread.
    /// A listener that throws is logged as an error and the remaining events still go out.
    /// </summary>
    public class SmartFox
    {
        /// <summary>
        /// Imitates the SmartFox client against an in-process server found through ServerRegistry
        /// instead of a socket. Connect, Send and Disconnect call that server directly, and every
        /// reply it pushes is queued and applied only inside ProcessEvents, as the library does
        /// with ThreadSafeMode on. This stub has no ThreadSafeMode switch, so events never fire
        /// outside ProcessEvents.
        /// </summary>
        private readonly EventDispatcher _dispatcher = new EventDispatcher();
        private readonly object _queueLock = new object();
        private List<Func<BaseEvent>> _queue = new List<Func<BaseEvent>>();
        private readonly SFSUserManager _userManager = new SFSUserManager();
        private readonly List<SFSRoom> _joinedRooms = new List<SFSRoom>();
        private ConfigData _config;
        private ServerSession _session;
        private SFSUser _mySelf;

        public SmartFox(bool debug)
        {
            Log = new Logger(debug ? LogLevel.DEBUG : LogLevel.INFO);
        }

        public Logger Log { get; private set; }

        public bool IsConnected
        {
            get { return _session != null && _session.IsConnected; }
        }

        public User MySelf
        {
            get { return _mySelf; }
        }

        /// <summary>A new list each time, in joining order.</summary>
        public List<Room> JoinedRooms
        {
            get { return _joinedRooms.Cast<Room>().ToList(); }
        }

        public IUserManager UserManager
        {
            get { return _userManager; }
        }

        /// <summary>
        /// Only Host, Port and Zone (the zone is used later by LoginRequest) are read from the
        /// config; its other settings have no effect in this stub, unlike the library.
        /// </summary>
        public void Connect(ConfigData config)
        {
            _config = config;
            Connect(config.Host, config.Port);
        }

        public void Connect(string host, int port)
        {
            if (IsConnected)
            {
                Log.Warn("Already connected");
                return;
            }
            Log.Info("Connecting to " + host + ":" + port);
            var server = ServerRegistry.Find(host, port);
            if (server == null)
            {
                var message = "No server at " + host + ":" + port;
                Log.Error("Connection failed: " + message);
                Enqueue(() => new SFSEvent(SFSEvent.CONNECTION, new Hashtable { { "success", false }, { "errorMessage", message } }));
                return;
            }
            _session = new ServerSession(this, server);
            Enqueue(() => new SFSEvent(SFSEvent.CONNECTION, new Hashtable { { "success", true } }));
            server.OnConnect(_session);
        }

        public void Disconnect()
        {
            Close("manual");
        }

        /// <summary>Drops the connection as an unexpected loss would.</summary>
        public void KillConnection()
        {
            Close("unknown");
        }

        public void Send(IRequest request)
        {
            if (!IsConnected)
            {
                Log.Warn("Not connected: " + request.GetType().Name + " not sent");
                return;
            }
            Log.Debug("Sending " + request.GetType().Name);
            // The server's OnRequest runs on the caller's thread before Send returns, whereas the
            // library sends asynchronously over the network.
            _session.Server.OnRequest(_session, ToWire(request));
        }

        public void ProcessEvents()
        {
            List<Func<BaseEvent>> batch;
            lock (_queueLock)
            {
                batch = _queue;
                _queue = new List<Func<BaseEvent>>();
            }
            foreach (var apply in batch)
            {
                try
                {
                    var evt = apply();
                    if (Log.LoggingLevel <= LogLevel.DEBUG)
                        Log.Debug("Dispatching " + evt);
                    _dispatcher.Dispatch(evt);
                }
                catch (Exception e)
                {
                    Log.Error("Error while handling an event: " + e);
                }
            }
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            _dispatcher.Add(eventType, listener);
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            _dispatcher.Remove(eventType, listener);
        }

        public void AddLogListener(LogLevel level, EventListenerDelegate listener)
        {
            Log.AddEventListener(level, listener);
        }

        public void RemoveLogListener(LogLevel level, EventListenerDelegate listener)
        {
            Log.RemoveEventListener(level, listener);
        }

        internal void Enqueue(Func<BaseEvent> apply)
        {
            lock (_queueLock)
                _queue.Add(apply);
        }

        private void Close(string reason)
        {
            var session = _session;
            if (session == null || !session.Close())
                return;
            Log.Info("Disconnecting (" + reason + ")");
            session.Server.OnDisconnect(session);
            Enqueue(() => ApplyConnectionLost(reason));
        }

        /// <summary>The copy the server gets: data and variables copied, rooms detached.</summary>
        private IRequest ToWire(IRequest request)
        {
            switch (request)
            {
                case LoginRequest r:
                    return new LoginRequest(r.UserName, r.Password, r.ZoneName ?? (_config != null ? _config.Zone : null), Copy(r.Params));
                case ExtensionRequest r:
                    return new ExtensionRequest(r.ExtCmd, Copy(r.Params), Detach(r.Room));
                case SetUserVariablesRequest r:
                    return new SetUserVariablesRequest(r.UserVariables.Select(SFSUserVariable.Copy).ToList());
                case SetRoomVariablesRequest r:
                    return new SetRoomVariablesRequest(r.RoomVariables.Select(v => (RoomVariable)SFSUserVariable.Copy(v)).ToList());
                case LeaveRoomRequest _:
                    return new LeaveRoomRequest();
                case LogoutRequest _:
                    return new LogoutRequest();
                default:
                    // Only the six request types above can be sent. Any other request the library
                    // offers, such as JoinRoomRequest or PublicMessageRequest, throws here.
                    throw new ArgumentException("Request type not supported: " + request.GetType().FullName);
            }
        }

        private static ISFSObject Copy(ISFSObject data)
        {
            return data == null ? null : SFSObject.NewFromBinaryData(data.ToBinary());
        }

        private static Room Detach(Room room)
        {
            return room == null ? null : new SFSRoom(room.Id, room.Name, room.GroupId);
        }

        #region Applying what the server sent (client thread, from ProcessEvents)

        internal BaseEvent ApplyLogin(SFSUser me, ISFSObject data)
        {
            _mySelf = Merge(me);
            _mySelf.IsItMe = true;
            return new SFSEvent(SFSEvent.LOGIN, new Hashtable { { "user", _mySelf }, { "data", data } });
        }

        internal BaseEvent ApplyLoginError(string message)
        {
            // The error code is always 0 in this stub, whereas the library passes on the code the
            // server sent.
            return new SFSEvent(SFSEvent.LOGIN_ERROR, new Hashtable { { "errorMessage", message }, { "errorCode", (short)0 } });
        }

        internal BaseEvent ApplyLogout()
        {
            Reset();
            return new SFSEvent(SFSEvent.LOGOUT);
        }

        internal BaseEvent ApplyConnectionLost(string reason)
        {
            Reset();
            return new SFSEvent(SFSEvent.CONNECTION_LOST, new Hashtable { { "reason", reason } });
        }

        internal BaseEvent ApplyRoomJoin(SFSRoom snapshot)
        {
            var room = FindRoom(snapshot.Id);
            if (room == null)
            {
                room = new SFSRoom(snapshot.Id, snapshot.Name, snapshot.GroupId);
                _joinedRooms.Add(room);
            }
            room.ClearUsers();
            foreach (var user in snapshot.UserList)
                room.AddUser(Merge((SFSUser)user));
            foreach (var variable in snapshot.GetVariables())
                room.SetVariable(variable);
            return new SFSEvent(SFSEvent.ROOM_JOIN, new Hashtable { { "room", room } });
        }

        internal BaseEvent ApplyUserEnterRoom(SFSRoom roomSnapshot, SFSUser userSnapshot)
        {
            var room = FindRoom(roomSnapshot.Id) ?? roomSnapshot;
            var user = Merge(userSnapshot);
            room.AddUser(user);
            return new SFSEvent(SFSEvent.USER_ENTER_ROOM, new Hashtable { { "room", room }, { "user", user } });
        }

        /// <summary>When the user is MySelf, the room is left and its other users are forgotten.</summary>
        internal BaseEvent ApplyUserExitRoom(SFSRoom roomSnapshot, SFSUser userSnapshot)
        {
            var room = FindRoom(roomSnapshot.Id) ?? roomSnapshot;
            User user = _userManager.GetUserById(userSnapshot.Id) ?? userSnapshot;
            room.RemoveUser(user);
            if (user == _mySelf)
            {
                _joinedRooms.Remove(room);
                foreach (var other in room.UserList)
                    ForgetIfUnseen(other);
            }
            else
            {
                ForgetIfUnseen(user);
            }
            return new SFSEvent(SFSEvent.USER_EXIT_ROOM, new Hashtable { { "room", room }, { "user", user } });
        }

        internal BaseEvent ApplyUserVariablesUpdate(SFSUser snapshot, List<string> names)
        {
            var user = _userManager.GetUserById(snapshot.Id);
            if (user == null)
                user = Merge(snapshot);
            else
                foreach (var name in names)
                    user.SetVariable(snapshot.GetVariable(name) ?? new SFSUserVariable(name, null));
            return new SFSEvent(SFSEvent.USER_VARIABLES_UPDATE, new Hashtable { { "user", user }, { "changedVars", names } });
        }

        internal BaseEvent ApplyRoomVariablesUpdate(SFSRoom snapshot, List<string> names)
        {
            var room = FindRoom(snapshot.Id) ?? snapshot;
            foreach (var name in names)
                room.SetVariable(snapshot.GetVariable(name) ?? new SFSRoomVariable(name, null));
            return new SFSEvent(SFSEvent.ROOM_VARIABLES_UPDATE, new Hashtable { { "room", room }, { "changedVars", names } });
        }

        internal BaseEvent ApplyExtensionResponse(string cmd, ISFSObject parameters)
        {
            return new SFSEvent(SFSEvent.EXTENSION_RESPONSE, new Hashtable { { "cmd", cmd }, { "params", parameters } });
        }

        /// <summary>The client's one object for the user's id, updated from the snapshot (added when new).</summary>
        private SFSUser Merge(SFSUser snapshot)
        {
            var user = _userManager.GetUserById(snapshot.Id);
            if (user == null)
            {
                _userManager.AddUser(snapshot);
                return snapshot;
            }
            user.Name = snapshot.Name;
            user.PlayerId = snapshot.PlayerId;
            foreach (var variable in snapshot.GetVariables())
                user.SetVariable(variable);
            return user;
        }

        private void ForgetIfUnseen(User user)
        {
            if (user != _mySelf && !_joinedRooms.Any(r => r.ContainsUser(user)))
                _userManager.RemoveUser(user);
        }

        private SFSRoom FindRoom(int id)
        {
            return _joinedRooms.FirstOrDefault(r => r.Id == id);
        }

        private void Reset()
        {
            _mySelf = null;
            _joinedRooms.Clear();
            _userManager.Clear();
        }

        #endregion
    }
}
