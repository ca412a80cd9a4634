// Replacement for StrangeIoC: signals with zero, one or two arguments.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    /// <summary>A listener is added once however often AddListener gets it; Dispatch calls the listeners present when it starts.</summary>
    public abstract class BaseSignal<TCallback> where TCallback : Delegate
    {
        private readonly List<TCallback> _listeners = new List<TCallback>();

        public void AddListener(TCallback callback)
        {
            if (!_listeners.Contains(callback))
            {
                _listeners.Add(callback);
            }
        }

        public void RemoveListener(TCallback callback)
        {
            _listeners.Remove(callback);
        }

        protected TCallback[] Listeners
        {
            get { return _listeners.ToArray(); }
        }
    }

    public class Signal : BaseSignal<Action>
    {
        public void Dispatch()
        {
            foreach (var listener in Listeners)
            {
                listener();
            }
        }
    }

    public class Signal<T> : BaseSignal<Action<T>>
    {
        public void Dispatch(T arg)
        {
            foreach (var listener in Listeners)
            {
                listener(arg);
            }
        }
    }

    public class Signal<T, U> : BaseSignal<Action<T, U>>
    {
        public void Dispatch(T arg1, U arg2)
        {
            foreach (var listener in Listeners)
            {
                listener(arg1, arg2);
            }
        }
    }
}
