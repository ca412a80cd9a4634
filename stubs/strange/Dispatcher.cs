// Replacement for StrangeIoC: event dispatchers (a context's own and the cross-context one) and their event.
using System;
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

    public delegate void EventCallback(IEvent payload);

    /// <summary>What an EventCommand receives as evt: the data given to Dispatch.</summary>
    public interface IEvent
    {
        /// <summary>
        /// Only the data travels here; StrangeIoC's IEvent also carries the event type and the
        /// dispatching target.
        /// </summary>
        object data { get; }
    }

    public interface IEventDispatcher : IDispatcher
    {
        void AddListener(object key, EmptyCallback callback);
        void RemoveListener(object key, EmptyCallback callback);
        void AddListener(object key, EventCallback callback);
        void RemoveListener(object key, EventCallback callback);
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
    /// own binder; every live context's binder for the cross-context dispatcher), then the listeners
    /// (EventCallback ones get the data as IEvent).
    /// </summary>
    public class EventDispatcher : IEventDispatcher
    {
        private readonly Dictionary<object, List<Delegate>> _listeners = new Dictionary<object, List<Delegate>>();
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
                    if (callback is EventCallback eventCallback)
                    {
                        eventCallback(new DispatchedEvent(data));
                    }
                    else
                    {
                        ((EmptyCallback)callback)();
                    }
                }
            }
        }

        public void AddListener(object key, EmptyCallback callback)
        {
            Add(key, callback);
        }

        public void AddListener(object key, EventCallback callback)
        {
            Add(key, callback);
        }

        public void RemoveListener(object key, EmptyCallback callback)
        {
            Remove(key, callback);
        }

        public void RemoveListener(object key, EventCallback callback)
        {
            Remove(key, callback);
        }

        private void Add(object key, Delegate callback)
        {
            if (!_listeners.TryGetValue(key, out var callbacks))
            {
                _listeners[key] = callbacks = new List<Delegate>();
            }
            callbacks.Add(callback);
        }

        private void Remove(object key, Delegate callback)
        {
            if (_listeners.TryGetValue(key, out var callbacks))
            {
                callbacks.Remove(callback);
            }
        }
    }
}
