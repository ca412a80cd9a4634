/*
 * Wraps a SmartFox client as the game's IGameServer. Each Connect builds a fresh client, attaches
 * listeners and starts a coroutine that pumps SmartFox events once per frame. The listeners then
 * raise this class's C# events. Outgoing login and extension requests are wrapped in a BaseCommand
 * carrying the protocol version and serialized with the injected serializer. Extension responses
 * come back through the same serializer and are routed by service type to an ISfsExtensionProxy,
 * which dispatches them to handlers registered by type or by request uuid. InitializeProtocol must
 * have filled the extension map before any request or handler call. A lost connection tears the
 * client down, and Reconnect rebuilds it with the stored host and port.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.dice.legends.util;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;

namespace com.telrania.dice.legends.service.network.impl
{
    /// <summary>
    /// Proxy for accessing the SmartFox network server, and exchanging messages.
    /// </summary>
    public class SmartFoxProxy : IGameServer
    {
        /// <summary>
        /// All of these events are raised from listeners that run inside _smartFox.ProcessEvents(),
        /// so subscribers execute within the per-frame pump coroutine.
        /// </summary>
        public event Action ConnectionEstablish;
        public event Action ConnectionLost;
        public event Action<User, IEnumerable<string>> UserVariableChanged;
        public event Action LoginFail;
        public event Action LogoutSuccess;
        public event Action LoadConfigSuccess;
        public event Action LoadConfigFail;
        public event Action<User> LoginSuccess;
        public event Action<Room> JoinRoomSuccess;
        public event Action<Room> JoinRoomFail;
        public event Action<Room, User> UserEnterRoom;
        public event Action<Room, User> UserExitRoom;
        public event Action<Room, IEnumerable<string>> RoomVariableChanged;

        [Inject] public ISfsSerializer<BaseCommand> Serializer { get; set; }
        [Inject] public ICoroutineManager CoroutineManager { get; set; }

        /// <summary>
        /// Filled by InitializeProtocol. Every lookup indexes it directly, so a service missing
        /// from the map throws KeyNotFoundException.
        /// </summary>
        private IDictionary<ServiceType, ISfsExtensionProxy> _networkExtensions;

        //we need to filter them, cuz sometimes SFS reports variables were updated when they didn't
        private readonly IDictionary<User, ICollection<string>> _handledUserVariables =
            new Dictionary<User, ICollection<string>>();
        /// <summary>
        /// Per-room names already forwarded during the current frame. Both this map and the user
        /// map are cleared at the start of each ProcessEvents iteration.
        /// </summary>
        private readonly IDictionary<Room, ICollection<string>> _handledRoomVariables =
            new Dictionary<Room, ICollection<string>>();

        private VersionType _protocolVersion;
        /// <summary>
        /// Host and port are kept so Reconnect can call Connect again without the caller supplying
        /// them.
        /// </summary>
        private string _host;
        private int _port;
        /// <summary>
        /// Null before the first Connect and again after DestroyApi. The pump loop stops when it
        /// becomes null.
        /// </summary>
        private SmartFox _smartFox;
        private Coroutine _processEvents;
        private SmartFoxLogProxy _logListener;

        private void OnLoadConfigFailure(BaseEvent evt)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Sfs, "LOAD CONFIG FAIL");

            if (LoadConfigFail != null)
                LoadConfigFail();
        }

        private void OnLoadConfigSuccess(BaseEvent evt)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Sfs, "LOAD CONFIG SUCCESS");

            if (LoadConfigSuccess != null)
                LoadConfigSuccess();
        }

        public bool IsConnected
        {
            // The null check covers the time before Connect and after a lost connection, when
            // DestroyApi has cleared the client.
            get { return _smartFox != null && _smartFox.IsConnected; }
        }

        public bool IsLoggedIn
        {
            get { return _smartFox.MySelf != null; }
        }

        public IList<Room> JoinedRooms
        {
            get { return _smartFox.JoinedRooms; }
        }

        [PostConstruct]
        public void InitLoggerProxy()
        {
            // One log proxy is created for the object's lifetime and attached to each new client
            // that InitApi builds.
            _logListener = new SmartFoxLogProxy();
        }

        public void Connect(ConfigData config)
        {
            _host = config.Host;
            _port = config.Port;

            // A brand-new client is created on every connect, so listeners and state from an
            // earlier client are not reused. The pump starts before Connect so the connection
            // event gets processed.
            InitApi();
            _processEvents = CoroutineManager.StartCoroutine(ProcessEvents());

            _smartFox.Connect(config);

            DlLogger.LogInfo(DlLogger.LogCategory.Sfs, (string.Format("Connecting to server {0}, {1}", config.Host, config.Port)));
        }

        public void Connect(string host, int port)
        {
            _host = host;
            _port = port;

            InitApi();
            _processEvents = CoroutineManager.StartCoroutine(ProcessEvents());

            _smartFox.Connect(host, port);
        }

        public void Reconnect()
        {
            // Goes through the host/port overload, so only the host and port from an earlier
            // ConfigData connect are reused.
            Connect(_host, _port);
        }

        public void Disconnect()
        {
            _smartFox.Disconnect();
        }

        public void KillConnection()
        {
            _smartFox.KillConnection();
        }

        public ISfsExtensionProxy GetExtensionProxy(ServiceType service)
        {
            return _networkExtensions[service];
        }
        public void Login(string userId, LoginCommand loginCommand)
        {
            //package parameters into commands structure and serialize to SFSObject
            var command = new BaseCommand(_protocolVersion, ServiceType.LOGIN, loginCommand, string.Empty);
            // Login parameters travel in the same BaseCommand envelope as extension calls, tagged
            // LOGIN with an empty uuid.
            var paramsObj = Serializer.Serialize(command);

            var zone = RuntimeConfig.NetworkConfig.GetServerVariable<string>(ServerVariables.Zone);
            // The user id is sent as the login name with a null password. The zone comes from the
            // runtime network configuration.
            var request = new LoginRequest(userId, null, zone, paramsObj);
            _smartFox.Send(request);
        }

        public void Logout()
        {
            _smartFox.Send(new LogoutRequest());
        }

        public void SendUserVariableChanges(IEnumerable<string> variableNames, User user)
        {
            // Values are read from the user's local variables at send time, so the caller must set
            // them on the User first. Only the named variables are sent.
            var variables = variableNames.Select(user.GetVariable);
            var request = new SetUserVariablesRequest(variables.ToArray());
            _smartFox.Send(request);
        }

        public void SendRoomVariableChanges(IEnumerable<string> variableNames, Room room)
        {
            var variables = variableNames.Select(room.GetVariable);
            var request = new SetRoomVariablesRequest(variables.ToArray());
            _smartFox.Send(request);
        }

        public void SendRequest<T>(ServiceType service, T body, string uuid = null) where T : SerializableSFSType
        {
            var extension = _networkExtensions[service];
            var command = new BaseCommand(_protocolVersion, service, body, uuid);
            // The request is bound to the first joined room, or to no room when none is joined.
            // For example, with two joined rooms index 0 is used.
            var room = _smartFox.JoinedRooms != null && _smartFox.JoinedRooms.Count > 0 ? _smartFox.JoinedRooms[0] : null;
            var paramsObj = Serializer.Serialize(command);
            var request = extension.CreateRequest<T>(paramsObj, room);

            _smartFox.Send(request);
        }

        public void SendRequest<TBody, TResponse>(ServiceType service, TBody body, Action<TResponse> responseHandler) 
            where TBody : SerializableSFSType where TResponse : SerializableSFSType
        {
            // A fresh GUID per call lets OnExtensionResponse route the reply, by its uuid, to this
            // one handler.
            var uuid = Guid.NewGuid().ToString();
            var extension = _networkExtensions[service];

            // The handler is registered with the uuid before the request is sent, so it is in
            // place before any reply can be processed.
            extension.AddResponseHandler(responseHandler, uuid, true);

            SendRequest(service, body, uuid);
        }

        public void AddResponseHandler(ServiceType service, Type messageType, Action<SerializableSFSType> handler)
        {
            var extension = _networkExtensions[service];

            // Registers by message type with no uuid, so it receives every response of that type
            // for the service, not just replies to one request.
            extension.AddResponseHandler(messageType, handler, null, false);
        }

        public void RemoveResponseHandler(ServiceType service, Type messageType, Action<SerializableSFSType> handler)
        {
            var extension = _networkExtensions[service];

            extension.RemoveResponseHandler(messageType, handler, null);
        }

        public void AddResponseHandler<T>(ServiceType service, Action<T> handler) where T : SerializableSFSType
        {
            var extension = _networkExtensions[service];

            extension.AddResponseHandler(handler, null, false);
        }

        public void RemoveResponseHandler<T>(ServiceType service, Action<T> handler) where T : SerializableSFSType
        {
            var extension = _networkExtensions[service];

            extension.RemoveResponseHandler(handler, null);
        }

        /// <summary>
        /// Removes a user from SmartFox cache. This is needed as a work-around on current
        /// version of SmartFox plugin, to resolve synchronization issues that occurr when leaving a room.
        /// </summary>
        public void RemoveUser(User user)
        {
            // The contains check keeps removal limited to users actually held in the client's
            // cache.
            if (_smartFox.UserManager.ContainsUser(user))
                _smartFox.UserManager.RemoveUser(user);
        }

        public void LeaveRoom(int roomId)
        {
            _smartFox.Send(new LeaveRoomRequest());
        }
        
        #region Event handlers

        private void OnUserEnterRoom(BaseEvent evt)
        {
            // With no subscribers the event parameters are not read at all.
            if (UserEnterRoom == null)
                return;

            var room = (Room)evt.Params["room"];
            var user = (User)evt.Params["user"];

            UserEnterRoom(room, user);
        }

        private void OnUserExitRoom(BaseEvent evt)
        {
            if (UserExitRoom == null)
                return;

            var room = (Room)evt.Params["room"];
            var user = (User)evt.Params["user"];

            UserExitRoom(room, user);
        }

        private void OnRoomVariablesUpdate(BaseEvent evt)
        {
            // Without subscribers the update is neither filtered nor recorded, so these names are
            // not marked as handled for this frame.
            if (RoomVariableChanged == null)
                return;

            var room = (Room)evt.Params["room"];
            var updatedVariables = (IEnumerable)evt.Params["changedVars"];

            // For example, if the first update in a frame reports [score, turn], both are
            // forwarded and recorded. A second update in the same frame with [turn, dice] forwards
            // only [dice]. After the next frame's clear, turn is forwarded again. An update made
            // only of already-handled names still raises the event, with an empty list.
            ICollection<string> handledVariables;
            //SFS returns repeated variables, that might cause some unnecessary work on listeners, we need to filter them
            var variables = _handledRoomVariables.TryGetValue(room, out handledVariables)
                ? updatedVariables.Cast<string>().Except(handledVariables).ToList()
                : updatedVariables.Cast<string>().ToList();
            // A room not yet seen this frame gets a new set.
            handledVariables = handledVariables ?? new HashSet<string>();

            // A subscriber's exception is logged and swallowed, so the names are still recorded
            // and the SmartFox event pump keeps running.
            try
            {
                RoomVariableChanged(room, variables);
            }
            catch (Exception e)
            {
                DlLogger.LogError(DlLogger.LogCategory.Sfs, "Unhandled exception catched while handling room variable updates. Variables: " +
                                      string.Join(", ", variables.ToArray()));
                DlLogger.LogException(e);
            }

            foreach (var variable in variables)
                handledVariables.Add(variable);

            // Writing back matters only for a newly created set; an existing set was already
            // updated in place.
            _handledRoomVariables[room] = handledVariables;
        }

        private void OnUserVariablesUpdate(BaseEvent evt)
        {
            if (UserVariableChanged == null)
                return;

            var user = (User)evt.Params["user"];
            var updatedVariables = (IList)evt.Params["changedVars"];
            ICollection<string> handledVariables;

            //SFS returns repeated variables, that might cause some unnecessary work on listeners, we need to filter them
            var variables = _handledUserVariables.TryGetValue(user, out handledVariables)
                ? updatedVariables.Cast<string>().Except(handledVariables).ToList()
                : updatedVariables.Cast<string>().ToList();
            handledVariables = handledVariables ?? new HashSet<string>();

            // As with rooms, subscriber failures are logged with the variable names and do not
            // stop the names being marked as handled.
            try
            {
                UserVariableChanged(user, variables);
            }
            catch (Exception e)
            {
                DlLogger.LogError(DlLogger.LogCategory.Sfs, "Unhandled exception catched while handling user variable updates. Variables: " +
                     string.Join(", ", variables.ToArray()));
                DlLogger.LogException(e);
            }

            foreach (var variable in variables)
                handledVariables.Add(variable);

            _handledUserVariables[user] = handledVariables;
        }

        private void OnJoinFail(BaseEvent evt)
        {
            if (JoinRoomFail != null)
                JoinRoomFail((Room)evt.Params["room"]);
        }

        private void OnJoinRoom(BaseEvent evt)
        {
            if (JoinRoomSuccess != null)
                JoinRoomSuccess((Room)evt.Params["room"]);
        }
        #endregion

        private void InitApi()
        {
            _smartFox = new SmartFox(true);
            
            // Client logging is routed through the shared log proxy at INFO level; DestroyApi
            // detaches it at the same level.
            _logListener.EnableLogging(_smartFox, Sfs2X.Logging.LogLevel.INFO);

            _smartFox.AddEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVariablesUpdate);
            _smartFox.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVariablesUpdate);

            _smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
            _smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            _smartFox.AddEventListener(SFSEvent.CONFIG_LOAD_SUCCESS, OnLoadConfigSuccess);
            _smartFox.AddEventListener(SFSEvent.CONFIG_LOAD_FAILURE, OnLoadConfigFailure);
            _smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
            _smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            _smartFox.AddEventListener(SFSEvent.LOGOUT, OnLogout);
            _smartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
            _smartFox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinFail);
            _smartFox.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
            _smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);

            _smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            _smartFox.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
            _smartFox.AddEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
            _smartFox.AddEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);
        }

        private void DestroyApi()
        {
            // Removes exactly the listeners InitApi added, so a dead client no longer calls into
            // this object.
            _smartFox.RemoveEventListener(SFSEvent.ROOM_VARIABLES_UPDATE, OnRoomVariablesUpdate);
            _smartFox.RemoveEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVariablesUpdate);

            _smartFox.RemoveEventListener(SFSEvent.CONNECTION, OnConnection);
            _smartFox.RemoveEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            _smartFox.RemoveEventListener(SFSEvent.CONFIG_LOAD_SUCCESS, OnLoadConfigSuccess);
            _smartFox.RemoveEventListener(SFSEvent.CONFIG_LOAD_FAILURE, OnLoadConfigFailure);
            _smartFox.RemoveEventListener(SFSEvent.LOGIN, OnLogin);
            _smartFox.RemoveEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
            _smartFox.RemoveEventListener(SFSEvent.LOGOUT, OnLogout);
            _smartFox.RemoveEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
            _smartFox.RemoveEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinFail);
            _smartFox.RemoveEventListener(SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
            _smartFox.RemoveEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);

            _smartFox.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            _smartFox.RemoveEventListener(SFSEvent.PING_PONG, OnPingPong);
            _smartFox.RemoveEventListener(SFSEvent.CONNECTION_RETRY, OnConnectionRetry);
            _smartFox.RemoveEventListener(SFSEvent.CONNECTION_RESUME, OnConnectionResume);

            _logListener.DisableLogging(_smartFox, Sfs2X.Logging.LogLevel.INFO);

            // Clearing the client makes IsConnected false and ends the ProcessEvents loop at its
            // next check.
            _smartFox = null;
        }

        private void OnConnectionResume(BaseEvent evt)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Sfs, evt);
        }

        private void OnConnectionRetry(BaseEvent evt)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Sfs, evt);
        }

        private void OnLogout(BaseEvent evt)
        {
            if (LogoutSuccess != null)
                LogoutSuccess();
        }

        
        [PostConstruct]
        public void InitializeProtocol()
        {
            // A failure here is logged and swallowed. The extension map then stays null and the
            // protocol version keeps its default value, so later request and handler calls that
            // index the map throw.
            try
            {
                var protocolConfig = new GameServerProtocolConfig();
                _protocolVersion = protocolConfig.ProtocolVersion;
                _networkExtensions = protocolConfig.NetworkExtensions;

            }
            catch (Exception e)
            {
                DlLogger.LogException(e);
            }
        }

        private IEnumerator ProcessEvents()
        {
            // The loop runs while the coroutine manager exists and a client is alive. The
            // handled-variable sets are cleared before each pump, so duplicate filtering lasts one
            // frame.
            while (CoroutineManager.IsExist && _smartFox != null)
            {
                _handledUserVariables.Clear();
                _handledRoomVariables.Clear();

                // Every queued SmartFox event is dispatched here, which is where all listener
                // methods of this class run.
                _smartFox.ProcessEvents();
                // Yielding null resumes the loop on the next frame.
                yield return null;
            }
        }

        private void OnPingPong(BaseEvent evt)
        {
            // The lag value comes from the client's ping-pong event parameters.
            DlLogger.LogInfo(DlLogger.LogCategory.Sfs, "PingPong lagValue: " + evt.Params["lagValue"]);
        }

        private void OnConnection(BaseEvent evt)
        {
            if (ConnectionEstablish != null)
                ConnectionEstablish();
        }

        private void OnConnectionLost(BaseEvent evt)
        {
            // The client is torn down and the pump stopped before subscribers hear of the loss. A
            // subscriber that calls Reconnect therefore builds a new client and coroutine that
            // this method does not undo.
            DestroyApi();

            CoroutineManager.StopCoroutine(_processEvents);

            // possibility no network connection (from getting disconnected physically)
            DlLogger.LogError(DlLogger.LogCategory.Sfs, "Connection lost");

            if (ConnectionLost != null)
                ConnectionLost();
        }

        private void OnLogin(BaseEvent evt)
        {
            if (LoginSuccess != null)
                LoginSuccess(_smartFox.MySelf);
        }

        private void OnLoginError(BaseEvent evt)
        {
            if (LoginFail != null)
                LoginFail();
        }

        /// <summary>
        /// The "cmd" parameter names the service and is parsed as a ServiceType member name. A name
        /// outside the enum makes Enum.Parse throw before the try block is reached.
        /// </summary>
        private void OnExtensionResponse(BaseEvent evt)
        {
            // parameters included in the event
            var serviceId = (ServiceType)Enum.Parse(typeof(ServiceType), (string)evt.Params["cmd"]);
            var dataHolder = (ISFSObject)evt.Params["params"];

            BaseCommand receivedCommand;

            try
            {
                // Data that fails to deserialize is logged and dropped, so no handler is called
                // for it.
                receivedCommand = Serializer.Deserialize(dataHolder);
            }
            catch (Exception e)
            {
                DlLogger.LogException(e);
                // bad data package
                return;
            }

            // The uuid lets the extension match a handler registered by the request-reply
            // SendRequest. A null uuid leaves only handlers registered by type.
            _networkExtensions[serviceId].HandleResponse(receivedCommand.Body, receivedCommand.Uuid);
        }

    }
}
