/*
 * Formats the message for a state-machine trigger that has no permitted transition from the given
 * state.
 */
using System.Linq;

namespace services.logger.impl {
    public static class LogHelpers {

        public static string OnUnhandledTrigger<TState, TTrigger>(TState state, TTrigger trigger) {
            return string.Format("No valid leaving transitions are permitted from state '{0}' for trigger '{1}'. Consider ignoring the trigger.", state, trigger);
        }
    }
}
