// Replacement for the SmartFox client library (Sfs2X): events, listeners, the client log and the connection config.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, IDictionary parameters = null)
        {
            Type = type;
            Params = parameters ?? new Hashtable();
        }

        public string Type { get; private set; }

        /// <summary>Event arguments by key; a missing key reads as null.</summary>
        public IDictionary Params { get; private set; }

        public override string ToString()
        {
            var args = Params.Cast<DictionaryEntry>().Select(e => e.Key + "=" + (e.Value is ICollection list ? "[" + string.Join(", ", list.Cast<object>()) + "]" : e.Value));
            return Type + " {" + string.Join(", ", args) + "}";
        }
    }

    /// <summary>
    /// Client events. Params keys: CONNECTION success (bool), errorMessage; CONNECTION_LOST reason;
    /// LOGIN user, data; LOGIN_ERROR errorMessage, errorCode; ROOM_JOIN room;
    /// USER_ENTER_ROOM and USER_EXIT_ROOM room, user; USER_VARIABLES_UPDATE
    /// user, changedVars (list of names); ROOM_VARIABLES_UPDATE room, changedVars;
    /// EXTENSION_RESPONSE cmd, params (ISFSObject); LOGOUT none.
    /// </summary>
    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string CONNECTION_RETRY = "connectionRetry";
        public const string CONNECTION_RESUME = "connectionResume";
        public const string CONFIG_LOAD_SUCCESS = "configLoadSuccess";
        public const string CONFIG_LOAD_FAILURE = "configLoadFailure";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string USER_ENTER_ROOM = "userEnterRoom";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string USER_VARIABLES_UPDATE = "userVariablesUpdate";
        public const string ROOM_VARIABLES_UPDATE = "roomVariablesUpdate";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string PING_PONG = "pingPong";

        public SFSEvent(string type, IDictionary parameters = null) : base(type, parameters)
        {
        }
    }

    /// <summary>Listeners by event type; dispatch runs over a copy, so listeners may come and go meanwhile.</summary>
    internal class EventDispatcher
    {
        private readonly Dictionary<string, List<EventListenerDelegate>> _listeners = new Dictionary<string, List<EventListenerDelegate>>();

        public void Add(string type, EventListenerDelegate listener)
        {
            if (!_listeners.TryGetValue(type, out var list))
                _listeners[type] = list = new List<EventListenerDelegate>();
            list.Add(listener);
        }

        public void Remove(string type, EventListenerDelegate listener)
        {
            if (_listeners.TryGetValue(type, out var list))
                list.Remove(listener);
        }

        public void Dispatch(BaseEvent evt)
        {
            if (!_listeners.TryGetValue(evt.Type, out var list))
                return;
            foreach (var listener in list.ToArray())
                listener(evt);
        }
    }
}

namespace Sfs2X.Logging
{
    public enum LogLevel
    {
        DEBUG = 100,
        INFO = 200,
        WARN = 300,
        ERROR = 400
    }

    /// <summary>
    /// Messages at or above LoggingLevel go to the listeners of their level, as an event whose
    /// "message" param is the text, and to the console while EnableConsoleTrace is on.
    /// </summary>
    public class Logger
    {
        private readonly EventDispatcher _dispatcher = new EventDispatcher();

        internal Logger(LogLevel level)
        {
            LoggingLevel = level;
            EnableConsoleTrace = true;
        }

        public LogLevel LoggingLevel { get; set; }
        public bool EnableConsoleTrace { get; set; }

        internal void AddEventListener(LogLevel level, EventListenerDelegate listener)
        {
            _dispatcher.Add(level.ToString(), listener);
        }

        internal void RemoveEventListener(LogLevel level, EventListenerDelegate listener)
        {
            _dispatcher.Remove(level.ToString(), listener);
        }

        internal void Debug(string message) { Write(LogLevel.DEBUG, message); }
        internal void Info(string message) { Write(LogLevel.INFO, message); }
        internal void Warn(string message) { Write(LogLevel.WARN, message); }
        internal void Error(string message) { Write(LogLevel.ERROR, message); }

        private void Write(LogLevel level, string message)
        {
            if (level < LoggingLevel)
                return;
            if (EnableConsoleTrace)
                Console.WriteLine("[SFS - " + level + "] " + message);
            _dispatcher.Dispatch(new BaseEvent(level.ToString(), new Hashtable { { "message", message } }));
        }
    }
}

namespace Sfs2X.Util
{
    /// <summary>Connection settings; Host and Port choose the server, Zone is the default login zone.</summary>
    public class ConfigData
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string UdpHost { get; set; }
        public int UdpPort { get; set; }
        public string Zone { get; set; }
        public bool Debug { get; set; }
        public int HttpPort { get; set; }
        public int HttpsPort { get; set; }
        public bool UseBlueBox { get; set; }
    }
}
