// Replacement for StrangeIoC: MVCSContext, ContextView and what all live contexts share (cross-context dispatcher and bindings).
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl.extension;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    public enum ContextEvent
    {
        START,
    }

    public enum ContextKeys
    {
        CONTEXT_VIEW,
        CONTEXT_DISPATCHER,
        CROSS_CONTEXT_DISPATCHER,
    }

    public interface IContext
    {
        void Start();
        void OnRemove();
    }
}

namespace strange.extensions.context.impl.extension
{
    /// <summary>
    /// Made by the first context and shared by every context made while any is alive: the
    /// cross-context dispatcher, which reaches the command binders of all of them, and the
    /// CrossContext bindings. Dropped when the last context is removed.
    /// </summary>
    public sealed class CrossContextHub
    {
        private static CrossContextHub _current;

        private readonly List<MVCSContext> _contexts = new List<MVCSContext>();
        internal readonly EventDispatcher Dispatcher = new EventDispatcher();
        internal readonly List<InjectionBinding> Bindings = new List<InjectionBinding>();

        internal static CrossContextHub Join(MVCSContext context)
        {
            _current = _current ?? new CrossContextHub();
            _current._contexts.Add(context);
            return _current;
        }

        internal void Leave(MVCSContext context)
        {
            _contexts.Remove(context);
            if (_contexts.Count == 0 && _current == this)
            {
                _current = null;
            }
        }
    }
}

namespace strange.extensions.context.impl
{
    using strange.extensions.context.api;

    /// <summary>
    /// Binders are ready from the constructor on. Start runs mapBindings and postBindings, injects
    /// the view it was made with, mediates the views already waiting under it and dispatches
    /// ContextEvent.START on its own dispatcher. autoMapping is accepted and not used.
    /// </summary>
    public class MVCSContext : IContext
    {
        private readonly MonoBehaviour _view;
        private readonly CrossContextHub _hub;
        private readonly InjectionBinder _injectionBinder;
        private readonly CommandBinder _commandBinder;
        private readonly MediationBinder _mediationBinder;
        private readonly EventDispatcher _dispatcher = new EventDispatcher();

        public MVCSContext(MonoBehaviour view, bool autoMapping)
        {
            _view = view;
            _hub = CrossContextHub.Join(this);
            _injectionBinder = new InjectionBinder(_hub);
            _commandBinder = new CommandBinder(_injectionBinder);
            _mediationBinder = new MediationBinder(_injectionBinder);
            _dispatcher.CommandBinders.Add(_commandBinder);
            _hub.Dispatcher.CommandBinders.Add(_commandBinder);

            _injectionBinder.Bind<IInjectionBinder>().ToValue(_injectionBinder);
            _injectionBinder.Bind<IEventDispatcher>().ToName(ContextKeys.CONTEXT_DISPATCHER).ToValue(_dispatcher);
            _injectionBinder.Bind<IEventDispatcher>().ToName(ContextKeys.CROSS_CONTEXT_DISPATCHER).ToValue(_hub.Dispatcher);
            if (view != null)
            {
                _injectionBinder.Bind<GameObject>().ToName(ContextKeys.CONTEXT_VIEW).ToValue(view.gameObject);
            }
        }

        public IInjectionBinder injectionBinder
        {
            get { return _injectionBinder; }
        }

        public ICommandBinder commandBinder
        {
            get { return _commandBinder; }
        }

        public IMediationBinder mediationBinder
        {
            get { return _mediationBinder; }
        }

        internal bool IsStarted { get; private set; }

        public void Start()
        {
            mapBindings();
            postBindings();
            InjectionBinder.InjectOnce(_injectionBinder, _view);
            IsStarted = true;
            if (_view is ContextView contextView)
            {
                View.RegisterWaiting(contextView);
            }
            _dispatcher.Dispatch(ContextEvent.START);
        }

        protected virtual void mapBindings()
        {
        }

        protected virtual void postBindings()
        {
        }

        /// <summary>Called when the ContextView is destroyed: the context leaves the cross-context dispatcher and takes its CrossContext bindings away. Its own bindings stay readable.</summary>
        public virtual void OnRemove()
        {
            IsStarted = false;
            _hub.Dispatcher.CommandBinders.Remove(_commandBinder);
            _injectionBinder.ForgetCrossContext();
            _hub.Leave(this);
        }

        internal void AddView(View view)
        {
            _mediationBinder.Mediate(view);
        }

        internal void RemoveView(View view)
        {
            _mediationBinder.Unmediate(view);
        }
    }

    public class ContextView : MonoBehaviour
    {
        public IContext context { get; set; }

        protected virtual void OnDestroy()
        {
            context?.OnRemove();
        }
    }
}
