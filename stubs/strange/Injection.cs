// Replacement for StrangeIoC: the injection binder (bindings by type and name, values, singletons, CrossContext) and the injector.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using strange.extensions.context.impl.extension;
using strange.extensions.injector.impl;
using strange.extensions.reflector.impl;

namespace strange.extensions.injector.api
{
    public interface IInjector
    {
        void Inject(object target);
    }

    public interface IInjectionBinder
    {
        IInjector injector { get; }
        InjectionBinding Bind<T>();
        InjectionBinding Bind(Type key);
        InjectionBinding GetBinding<T>();
        T GetInstance<T>();
    }
}

namespace strange.extensions.injector.impl
{
    using strange.extensions.injector.api;

    /// <summary>
    /// One binding for one or more key types under one name (null for unnamed). What it gives is a
    /// value, one shared instance (ToSingleton) or a new instance on each request; without To the
    /// first key type is made.
    /// </summary>
    public class InjectionBinding
    {
        private readonly InjectionBinder _owner;
        private Type _concrete;
        private object _value;
        private bool _hasValue;
        private bool _singleton;

        internal readonly List<Type> Keys = new List<Type>();
        internal object Name { get; private set; }

        internal InjectionBinding(InjectionBinder owner, Type key)
        {
            _owner = owner;
            Keys.Add(key);
        }

        /// <summary>The bound value, or the singleton instance once made.</summary>
        public object value
        {
            get { return _value; }
        }

        public InjectionBinding Bind<T>()
        {
            Keys.Add(typeof(T));
            return this;
        }

        public InjectionBinding To<T>()
        {
            return To(typeof(T));
        }

        public InjectionBinding To(Type type)
        {
            _concrete = type;
            return this;
        }

        public InjectionBinding ToValue(object value)
        {
            _value = value;
            _hasValue = true;
            return this;
        }

        public InjectionBinding ToSingleton()
        {
            _singleton = true;
            return this;
        }

        public InjectionBinding ToName(object name)
        {
            Name = name;
            return this;
        }

        public InjectionBinding CrossContext()
        {
            _owner.MakeCrossContext(this);
            return this;
        }

        internal bool Matches(Type type, object name)
        {
            return Equals(Name, name) && Keys.Contains(type);
        }

        /// <summary>Values are injected on their first request; made objects are injected by the binder that owns the binding.</summary>
        internal object Resolve()
        {
            if (_hasValue)
            {
                InjectionBinder.InjectOnce(_owner, _value);
                return _value;
            }
            if (_singleton && _value != null)
            {
                return _value;
            }
            var instance = Activator.CreateInstance(_concrete ?? Keys[0]);
            if (_singleton)
            {
                // Stored before injection, so objects that inject each other get this instance.
                _value = instance;
            }
            _owner.Inject(instance, null);
            return instance;
        }
    }

    public class InjectionBinder : IInjectionBinder, IInjector
    {
        private static readonly ConditionalWeakTable<object, object> _injectedOnce = new ConditionalWeakTable<object, object>();

        private readonly List<InjectionBinding> _bindings = new List<InjectionBinding>();
        private readonly CrossContextHub _hub;

        internal InjectionBinder(CrossContextHub hub)
        {
            _hub = hub;
        }

        public IInjector injector
        {
            get { return this; }
        }

        public InjectionBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public InjectionBinding Bind(Type key)
        {
            var binding = new InjectionBinding(this, key);
            _bindings.Add(binding);
            return binding;
        }

        public InjectionBinding GetBinding<T>()
        {
            return Find(typeof(T), null);
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T), null, null);
        }

        public void Inject(object target)
        {
            Inject(target, null);
        }

        /// <summary>Fills the target's [Inject] properties, then runs its [PostConstruct] methods. Extras answer unnamed requests for their types first.</summary>
        internal void Inject(object target, IDictionary<Type, object> extras)
        {
            var info = Reflector.Get(target.GetType());
            foreach (var (property, name) in info.Points)
            {
                property.SetValue(target, GetInstance(property.PropertyType, name, extras));
            }
            foreach (var method in info.PostConstructs)
            {
                method.Invoke(target, null);
            }
        }

        /// <summary>Injects an object that is handed over rather than made (bound values, views, context views) the first time only.</summary>
        internal static void InjectOnce(InjectionBinder binder, object target)
        {
            if (target == null || target is string || target.GetType().IsValueType || Reflector.Get(target.GetType()).IsEmpty)
            {
                return;
            }
            if (_injectedOnce.TryGetValue(target, out _))
            {
                return;
            }
            _injectedOnce.Add(target, null);
            binder.Inject(target, null);
        }

        internal void MakeCrossContext(InjectionBinding binding)
        {
            if (_hub != null && !_hub.Bindings.Contains(binding))
            {
                _hub.Bindings.Add(binding);
            }
        }

        internal void ForgetCrossContext()
        {
            _hub?.Bindings.RemoveAll(b => _bindings.Contains(b));
        }

        /// <summary>The latest binding of this context, else the latest CrossContext binding of any context.</summary>
        private InjectionBinding Find(Type type, object name)
        {
            return FindLast(_bindings, type, name) ?? (_hub == null ? null : FindLast(_hub.Bindings, type, name));
        }

        private static InjectionBinding FindLast(List<InjectionBinding> bindings, Type type, object name)
        {
            for (var i = bindings.Count - 1; i >= 0; i--)
            {
                if (bindings[i].Matches(type, name))
                {
                    return bindings[i];
                }
            }
            return null;
        }

        private object GetInstance(Type type, object name, IDictionary<Type, object> extras)
        {
            if (name == null && extras != null && extras.TryGetValue(type, out var extra))
            {
                return extra;
            }
            var binding = Find(type, name);
            if (binding == null)
            {
                throw new InvalidOperationException("No injection binding for " + type.FullName
                    + (name == null ? " (unnamed)" : " named " + (name is Enum ? name.GetType().Name + "." + name : name)));
            }
            return binding.Resolve();
        }
    }
}
