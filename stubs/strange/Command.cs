// Replacement for StrangeIoC: commands and the command binder (sequences, Once, Pooled, Retain/Release/Fail).
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.injector.impl;

namespace strange.extensions.command.api
{
    public interface ICommandBinder
    {
        CommandBinding Bind<T>();
        CommandBinding Bind(object key);
    }
}

namespace strange.extensions.command.impl
{
    using strange.extensions.command.api;

    /// <summary>
    /// Runs when its key is dispatched. It ends when Execute returns, or, after Retain, when
    /// Release is called. A failed command (Fail, or an exception from Execute) stops its sequence.
    /// </summary>
    public class Command
    {
        private Action<bool> _onDone;
        private bool _retained;
        private bool _failed;
        private bool _executing;

        public virtual void Execute()
        {
            throw new InvalidOperationException(GetType().FullName + " does not override Command.Execute.");
        }

        public void Retain()
        {
            _retained = true;
        }

        public virtual void Release()
        {
            _retained = false;
            if (!_executing)
            {
                Finish();
            }
        }

        /// <summary>
        /// Fail only sets a flag here, so the sequence stops only when the command ends: at once if
        /// Fail is called during Execute, and only on Release after Retain. StrangeIoC's Fail
        /// instead stops the sequence through the command binder at the moment it is called.
        /// </summary>
        public virtual void Fail()
        {
            _failed = true;
        }

        internal void Run(Action<bool> onDone)
        {
            _onDone = onDone;
            _retained = false;
            _failed = false;
            _executing = true;
            try
            {
                Execute();
            }
            catch (Exception e)
            {
                // An exception from Execute is logged and counted as a failure in this stub, which
                // ends the command and stops its sequence. StrangeIoC does not catch it, so it
                // reaches the code that dispatched the event.
                UnityEngine.Debug.LogException(e);
                _failed = true;
                _retained = false;
            }
            _executing = false;
            if (!_retained)
            {
                Finish();
            }
        }

        private void Finish()
        {
            var onDone = _onDone;
            _onDone = null;
            onDone?.Invoke(_failed);
        }
    }

    public class EventCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        public IEvent evt { get; internal set; }
    }

    public class CommandBinding
    {
        internal readonly List<Type> Commands = new List<Type>();
        internal bool IsSequence;
        internal bool IsOnce;
        internal bool IsPooled;

        public CommandBinding To<T>() where T : Command
        {
            Commands.Add(typeof(T));
            return this;
        }

        /// <summary>Each command starts when the one before has ended without failing.</summary>
        public CommandBinding InSequence()
        {
            IsSequence = true;
            return this;
        }

        /// <summary>The binding is removed once its commands have run; a sequence that fails stays bound.</summary>
        public CommandBinding Once()
        {
            IsOnce = true;
            return this;
        }

        /// <summary>Ended commands are kept and reused, keeping their injections, instead of made anew.</summary>
        public CommandBinding Pooled()
        {
            IsPooled = true;
            return this;
        }
    }

    /// <summary>Keys are command types or any other value (enum values, ContextEvent.START); binding a key again replaces its binding.</summary>
    public class CommandBinder : ICommandBinder
    {
        private readonly InjectionBinder _injectionBinder;
        private readonly Dictionary<object, CommandBinding> _bindings = new Dictionary<object, CommandBinding>();
        private readonly Dictionary<Type, Stack<Command>> _pool = new Dictionary<Type, Stack<Command>>();

        internal CommandBinder(InjectionBinder injectionBinder)
        {
            _injectionBinder = injectionBinder;
        }

        public CommandBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public CommandBinding Bind(object key)
        {
            var binding = new CommandBinding();
            _bindings[key] = binding;
            return binding;
        }

        internal void ReactTo(object key, object data)
        {
            if (!_bindings.TryGetValue(key, out var binding))
            {
                return;
            }
            var evt = new DispatchedEvent(data);
            if (binding.IsSequence)
            {
                RunFrom(key, binding, binding.Commands.ToArray(), 0, evt);
                return;
            }
            if (binding.IsOnce)
            {
                _bindings.Remove(key);
            }
            foreach (var type in binding.Commands.ToArray())
            {
                Run(binding, type, evt, null);
            }
        }

        private void RunFrom(object key, CommandBinding binding, Type[] sequence, int index, IEvent evt)
        {
            if (index < sequence.Length)
            {
                Run(binding, sequence[index], evt, () => RunFrom(key, binding, sequence, index + 1, evt));
            }
            else if (binding.IsOnce && _bindings.TryGetValue(key, out var bound) && bound == binding)
            {
                _bindings.Remove(key);
            }
        }

        private void Run(CommandBinding binding, Type type, IEvent evt, Action next)
        {
            Command command;
            try
            {
                command = Take(binding, type);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                return;
            }
            if (command is EventCommand eventCommand)
            {
                eventCommand.evt = evt;
            }
            command.Run(failed =>
            {
                if (binding.IsPooled)
                {
                    _pool[type].Push(command);
                }
                if (!failed)
                {
                    next?.Invoke();
                }
            });
        }

        private Command Take(CommandBinding binding, Type type)
        {
            if (binding.IsPooled)
            {
                if (!_pool.TryGetValue(type, out var pool))
                {
                    _pool[type] = pool = new Stack<Command>();
                }
                if (pool.Count > 0)
                {
                    return pool.Pop();
                }
            }
            var command = (Command)Activator.CreateInstance(type);
            _injectionBinder.Inject(command);
            return command;
        }
    }
}
