// Replacement for StrangeIoC: views, mediators and the mediation binder that pairs them.
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.impl;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    using strange.extensions.mediation.impl;

    public interface IMediationBinder
    {
        MediationBinding Bind<T>();
    }
}

namespace strange.extensions.mediation.impl
{
    using strange.extensions.mediation.api;

    /// <summary>
    /// Registers with the context of the nearest ContextView above it (its own object included):
    /// in Awake, or in Start if it was moved under one later. Until that context has started the
    /// view waits, and the context mediates it when it starts.
    /// </summary>
    public class View : MonoBehaviour
    {
        private static readonly List<View> _waiting = new List<View>();

        private MVCSContext _context;

        protected virtual void Awake()
        {
            Register();
        }

        protected virtual void Start()
        {
            Register();
        }

        protected virtual void OnDestroy()
        {
            _waiting.RemoveAll(v => ReferenceEquals(v, this));
            _context?.RemoveView(this);
            _context = null;
        }

        private void Register()
        {
            if (_context != null)
            {
                return;
            }
            var context = NearestContextView(transform)?.context as MVCSContext;
            if (context != null && context.IsStarted)
            {
                _waiting.RemoveAll(v => ReferenceEquals(v, this));
                _context = context;
                context.AddView(this);
            }
            else if (!_waiting.Exists(v => ReferenceEquals(v, this)))
            {
                _waiting.Add(this);
            }
        }

        /// <summary>Called by a context as it starts: mediates the waiting views whose nearest ContextView is its own.</summary>
        internal static void RegisterWaiting(ContextView contextView)
        {
            foreach (var view in _waiting.ToArray())
            {
                if (ReferenceEquals(NearestContextView(view.transform), contextView))
                {
                    view.Register();
                }
            }
        }

        private static ContextView NearestContextView(Transform transform)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var contextView = t.GetComponent<ContextView>();
                if (contextView != null)
                {
                    return contextView;
                }
            }
            return null;
        }
    }

    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }

    public class EventMediator : Mediator
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }
    }

    public class MediationBinding
    {
        internal readonly Type ViewType;
        internal Type MediatorType;
        internal Type AbstractionType;

        internal MediationBinding(Type viewType)
        {
            ViewType = viewType;
        }

        public MediationBinding ToMediator<T>() where T : Mediator
        {
            MediatorType = typeof(T);
            return this;
        }

        public MediationBinding To<T>() where T : Mediator
        {
            return ToMediator<T>();
        }

        /// <summary>The mediator may inject the view as this type as well as its own.</summary>
        public MediationBinding ToAbstraction<T>()
        {
            AbstractionType = typeof(T);
            return this;
        }
    }

    /// <summary>Views are matched by their exact type; binding a view type again replaces its binding.</summary>
    public class MediationBinder : IMediationBinder
    {
        private readonly InjectionBinder _injectionBinder;
        private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();
        private readonly Dictionary<View, Mediator> _mediators = new Dictionary<View, Mediator>(ReferenceEqualityComparer.Instance);

        internal MediationBinder(InjectionBinder injectionBinder)
        {
            _injectionBinder = injectionBinder;
        }

        public MediationBinding Bind<T>()
        {
            var binding = new MediationBinding(typeof(T));
            _bindings[typeof(T)] = binding;
            return binding;
        }

        /// <summary>Injects the view, then adds its mediator to the view's object, injects it (the view answering its own type and the abstraction) and calls OnRegister.</summary>
        internal void Mediate(View view)
        {
            InjectionBinder.InjectOnce(_injectionBinder, view);
            if (!_bindings.TryGetValue(view.GetType(), out var binding) || binding.MediatorType == null)
            {
                return;
            }
            var mediator = (Mediator)view.gameObject.AddComponent(binding.MediatorType);
            var viewAs = new Dictionary<Type, object> { [binding.ViewType] = view };
            if (binding.AbstractionType != null)
            {
                viewAs[binding.AbstractionType] = view;
            }
            _injectionBinder.Inject(mediator, viewAs);
            _mediators[view] = mediator;
            mediator.OnRegister();
        }

        internal void Unmediate(View view)
        {
            if (_mediators.Remove(view, out var mediator))
            {
                mediator.OnRemove();
            }
        }
    }
}
