// Replacement for StrangeIoC: event dispatchers (a context's own and the cross-context one) and their event.
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace strange.extensions.dispatcher.api
{
    public interface IDispatcher
    {
        void Dispatch(object key);
        void Dispatch(object key, object data);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    using strange.extensions.dispatcher.api;

    public delegate void EmptyCallback();

    /// <summary>What an EventCommand receives as evt: the data given to Dispatch.</summary>
    public interface IEvent
    {
        object data { get; }
    }

    public interface IEventDispatcher : IDispatcher
    {
        void AddListener(object key, EmptyCallback callback);
        void RemoveListener(object key, EmptyCallback callback);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    using strange.extensions.dispatcher.eventdispatcher.api;

    internal sealed class DispatchedEvent : IEvent
    {
        public DispatchedEvent(object data)
        {
            this.data = data;
        }

        public object data { get; }
    }

    /// <summary>
    /// Dispatch runs the commands bound to the key in each attached command binder (a context's
    /// own binder; every live context's binder for the cross-context dispatcher), then the listeners.
    /// </summary>
    public class EventDispatcher : IEventDispatcher
    {
        private readonly Dictionary<object, List<EmptyCallback>> _listeners = new Dictionary<object, List<EmptyCallback>>();
        internal readonly List<CommandBinder> CommandBinders = new List<CommandBinder>();

        public void Dispatch(object key)
        {
            Dispatch(key, null);
        }

        public void Dispatch(object key, object data)
        {
            foreach (var binder in CommandBinders.ToArray())
            {
                binder.ReactTo(key, data);
            }
            if (_listeners.TryGetValue(key, out var callbacks))
            {
                foreach (var callback in callbacks.ToArray())
                {
                    callback();
                }
            }
        }

        public void AddListener(object key, EmptyCallback callback)
        {
            if (!_listeners.TryGetValue(key, out var callbacks))
            {
                _listeners[key] = callbacks = new List<EmptyCallback>();
            }
            callbacks.Add(callback);
        }

        public void RemoveListener(object key, EmptyCallback callback)
        {
            if (_listeners.TryGetValue(key, out var callbacks))
            {
                callbacks.Remove(callback);
            }
        }
    }
}
