/*
 * Keeps change callbacks for variables named by the members of the enum TVariable, and dispatches
 * incoming SmartFox user variables to them. Subclasses supply reading, writing and sending, and
 * call InvokeHandlers with the changed variables. Each variable has one container holding a list
 * of callbacks of a single value type, and callbacks are added and removed through the container's
 * + and - operators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.zonk.king.service.network.api;
using Sfs2X.Entities.Variables;
using UnityEngine;

namespace com.telrania.dice.legends.service.network.impl
{
    public abstract class RemoteVariableProxy<TVariable> : IRemoteVariableProxy<TVariable>
    {
        protected readonly IDictionary<TVariable, IHandler> Handlers;
        protected readonly IDictionary<TVariable, string> VariableNames;

        protected RemoteVariableProxy()
        {
            // Maps each enum member to its name. Enum.GetValues throws ArgumentException if
            // TVariable is not an enum, so such a subclass fails at construction.
            VariableNames = Enum.GetValues(typeof(TVariable)).Cast<TVariable>().ToDictionary(v => v, v => Enum.GetName(typeof(TVariable), v));

            Handlers = new Dictionary<TVariable, IHandler>();
        }

        public void AddVariableChangedHandler<T>(TVariable variable, Action<T> handler)
        {
            IHandler container;

            if (!Handlers.TryGetValue(variable, out container))
            {
                container = new VariableChangedHandler<T>(handler);
                Handlers.Add(variable, container);
            }
            else
            {
                // The cast assumes later registrations use the same T as the first one for this
                // variable, and a different T throws InvalidCastException. The + operator changes
                // the container and returns that same object. A duplicate callback is logged and
                // not added.
                Handlers[variable] = (VariableChangedHandler<T>) container + handler;
            }
        }

        public void RemoveVariableChangedHandler<T>(TVariable variable, Action<T> handler)
        {
            IHandler container;

            if (!Handlers.TryGetValue(variable, out container))
            {
                return;
            }

            // A callback that is not in the list is only logged. The container stays in Handlers
            // even when its list becomes empty.
            Handlers[variable] = (VariableChangedHandler<T>) Handlers[variable] - handler;
        }

        public virtual void ClearHandlers()
        {
            Handlers.Clear();
        }

        protected void InvokeHandlers(IEnumerable<UserVariable> variables)
        {
            foreach (var variableChangePayload in variables)
            {
                // Enum.Parse is case-sensitive. A name with no member is skipped, so the rest of
                // the batch still reaches its handlers.
                if (!Enum.IsDefined(typeof(TVariable), variableChangePayload.Name))
                {
                    continue;
                }

                var variable = (TVariable) Enum.Parse(typeof(TVariable), variableChangePayload.Name);

                IHandler handler;

                if (!Handlers.TryGetValue(variable, out handler))
                {
                    continue;
                }

                // If a payload's Value cannot be cast to the registered T, Invoke throws before
                // any callback runs. That exception leaves this loop, so the rest of the batch is
                // not dispatched.
                handler.Invoke(variableChangePayload);
            }
        }

        public abstract T GetVariable<T>(TVariable variable);

        public abstract void SetVariable<T>(TVariable variable, T value);

        public abstract void SendVariables(IEnumerable<TVariable> variables);

        private class VariableChangedHandler<T> : IHandler
        {
            private readonly IList<Action<T>> _invokationList;

            public VariableChangedHandler(Action<T> handler)
            {
                _invokationList = new List<Action<T>> { handler };
            }

            public void Invoke(UserVariable payload)
            {
                var value = (T) payload.Value;

                // Iterates over a copy, so a callback may add or remove callbacks for this
                // variable without breaking the loop. A callback that throws is logged, and the
                // remaining callbacks still run.
                foreach (var handler in _invokationList.ToList())
                {
                    try
                    {
                        handler.Invoke(value);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(string.Format("Variable name: {0}, payload: {1}", payload.Name, value));
                        Debug.LogException(ex);
                    }
                }
            }

            public static VariableChangedHandler<T> operator +(VariableChangedHandler<T> lhs, Action<T> rhs)
            {
                if (lhs._invokationList.Contains(rhs))
                {
                    Debug.LogError(string.Format("Duplicate event handler. Event: {0}, handler: {1}", lhs, rhs));
                    return lhs;
                }

                lhs._invokationList.Add(rhs);

                return lhs;
            }

            public static VariableChangedHandler<T> operator -(VariableChangedHandler<T> lhs, Action<T> rhs)
            {
                if (!lhs._invokationList.Remove(rhs))
                {
                    Debug.LogError(string.Format("Handler is not presented in invokation list. Event: {0}, handler: {1}", lhs, rhs));
                }

                return lhs;
            }
        }

        protected interface IHandler
        {
            void Invoke(UserVariable payload);
        }
    }
}
