using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.common.components
{
    /// <summary>
    /// Calls the handlers registered for a key on the frame it is pressed.
    /// </summary>
    public class InputListener : View
    {
        private readonly Dictionary<KeyCode, Action> _handlers = new Dictionary<KeyCode, Action>();

        public void RegisterHandler(KeyCode key, Action handler)
        {
            Action handlers;
            _handlers.TryGetValue(key, out handlers);
            // A key with no handlers gives null, and null plus the handler is the handler.
            // Registering a handler twice runs it twice.
            _handlers[key] = handlers + handler;
        }

        public void RemoveHandler(KeyCode key, Action handler)
        {
            Action handlers;
            if (_handlers.TryGetValue(key, out handlers))
            {
                // Removing the last handler leaves null under the key, and Update skips null.
                _handlers[key] = handlers - handler;
            }
        }

        public void Update()
        {
            // Works on a copy because a handler that registers or removes one would otherwise
            // change the dictionary mid-loop, which throws.
            foreach (var pair in new List<KeyValuePair<KeyCode, Action>>(_handlers))
            {
                if (pair.Value != null && Input.GetKeyDown(pair.Key))
                {
                    pair.Value();
                }
            }
        }
    }
}
