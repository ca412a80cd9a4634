/*
 * Sends and receives messages for one server service over SmartFox extension requests.
 * CreateRequest turns a DTO type into a command name through the map given at construction.
 * Incoming responses are routed by their runtime type to wrappers, each carrying a callback, an
 * optional request id and a once flag. Callbacks are registered per response type, and
 * HandleResponse picks which wrappers fire by comparing request ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.service.network.api;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Protocol.Serialization;
using Sfs2X.Requests;
using UnityEngine;

namespace com.telrania.dice.legends.service.network.impl
{
    public class SmartFoxExtensionProxy<TCommand> : ISfsExtensionProxy
    {
        private readonly IDictionary<Type, TCommand> _commands;
        private readonly IDictionary<Type, IList<IResponseHandler>> _responseHandlers;
        private readonly ServiceType _service;

        public SmartFoxExtensionProxy(ServiceType service, IDictionary<Type, TCommand> commands)
        {
            _service = service;
            _commands = commands;

            _responseHandlers = new Dictionary<Type, IList<IResponseHandler>>();
        }

        public ExtensionRequest CreateRequest<T>(ISFSObject parameters, Room room) where T : SerializableSFSType
        {
            // Indexes the command map directly, so a type without an entry throws
            // KeyNotFoundException. The name is the service and the command joined by a dot, for
            // example the text of GAME_PLAY and GET_DICE for GetDiceRequest.
            return new ExtensionRequest(string.Format("{0}.{1}", _service, _commands[typeof (T)]), parameters, room);
        }

        public void AddResponseHandler(Type messageType, Action<SerializableSFSType> handler, string requestUuid, bool once)
        {
            // Wraps the callback with T set to SerializableSFSType, so it receives the base type
            // whatever messageType is. Handlers are later looked up by the response's exact
            // runtime type, so messageType must be that type for the callback to be reached.
            var wrapper = new ResponseHandlerWrapper<SerializableSFSType>(handler, requestUuid, once);

            AddResponseHandler(messageType, wrapper);
        }

        public void RemoveResponseHandler(Type messageType, Action<SerializableSFSType> handler, string requestUuid)
        {
            IList<IResponseHandler> list;

            if (!_responseHandlers.TryGetValue(messageType, out list))
            {
                Debug.LogError(string.Format("Response handler is not presented. MessageType: {0}, RequestUuid: {1}", messageType, requestUuid));
                return;
            }

            IResponseHandler result;

            try
            {
                // Matches by delegate equality and by request id, so removal needs the same
                // callback and the same id that were used when adding. Only the first match is
                // removed, leaving any duplicates in place.
                result = list.First(h => Equals(h.Handler, handler) && Equals(h.RequestGuid, requestUuid));
            }
            catch (InvalidOperationException)
            {
                Debug.LogError(string.Format("Response handler is not presented. MessageType: {0}, RequestUuid: {1}", messageType, requestUuid));
                return;
            }

            list.Remove(result);
        }

        public void HandleResponse(SerializableSFSType response, string requestGuid)
        {
            var cmd = response.GetType();

            IList<IResponseHandler> handlers;

            if (!_responseHandlers.TryGetValue(cmd, out handlers))
            {
                Debug.LogError(string.Format("Unhandled server response. EventCommand: {0}, Service: {1}", cmd, _service));
                return;
            }

            // Walks backwards so a removal does not shift handlers not yet visited.
            for (var i = handlers.Count - 1; i >= 0; i--)
            {
                var handler = handlers[i];

                // A wrapper with a null or empty request id fires for every response of this type.
                // It is never removed here, even if it was added with once set.
                if (string.IsNullOrEmpty(handler.RequestGuid))
                {
                    handler.Invoke(response);
                }
                else if (Equals(handler.RequestGuid, requestGuid))
                {
                    handler.Invoke(response);

                    // A Once handler is dropped after its matching reply and will not see later
                    // replies. It is removed by reference, as its callback may have removed it
                    // already.
                    if (handler.Once)
                    {
                        handlers.Remove(handler);
                    }
                }
            }
        }

        public void AddResponseHandler<T>(Action<T> handler, string requestUuid, bool once) where T : SerializableSFSType
        {
            var wrapper = new ResponseHandlerWrapper<T>(handler, requestUuid, once);

            AddResponseHandler(typeof (T), wrapper);
        }

        public void RemoveResponseHandler<T>(Action<T> handler, string requestUuid) where T : SerializableSFSType
        {
            IList<IResponseHandler> handlers;

            // Unlike the non-generic overload, a type with no list returns here without logging.
            if (!_responseHandlers.TryGetValue(typeof (T), out handlers))
            {
                return;
            }

            IResponseHandler result;

            try
            {
                result = handlers.First(h => Equals(h.Handler, handler) && Equals(h.RequestGuid, requestUuid));
            }
            catch (InvalidOperationException)
            {
                Debug.LogError(string.Format("Handler is not exist. Handler: {0}, request uuid: {1}", handler, requestUuid));
                return;
            }

            handlers.Remove(result);
        }

        private void AddResponseHandler(Type cmd, IResponseHandler handler)
        {
            IList<IResponseHandler> list;

            // Registration does not check for duplicates, so adding the same callback and id twice
            // makes it fire twice per matching response. Lists stay in the map even after they
            // become empty.
            if (_responseHandlers.TryGetValue(cmd, out list))
            {
                _responseHandlers[cmd].Add(handler);
            }
            else
            {
                _responseHandlers.Add(cmd, new List<IResponseHandler> { handler });
            }
        }

        #region Nested type: ResponseHandlerWrapper

        private class ResponseHandlerWrapper<T> : IResponseHandler where T:SerializableSFSType
        {
            private readonly Action<T> _handler;

            public ResponseHandlerWrapper(Action<T> handler, string requestGuid, bool once)
            {
                RequestGuid = requestGuid;
                Once = once;
                _handler = handler;
            }

            public object Handler
            {
                get { return _handler; }
            }

            public string RequestGuid { get; private set; }
            public bool Once { get; private set; }

            public void Invoke(object response)
            {
                // The cast succeeds for wrappers reached through HandleResponse, since T is then
                // the response's runtime type or one of its base types.
                _handler.Invoke((T) response);
            }
        }

        private interface IResponseHandler
        {
            object Handler { get; }
            string RequestGuid { get; }
            bool Once { get; }

            void Invoke(object response);
        }
        #endregion
    }
}
