/*
 * Gives typed access to one SmartFox User's variables, in the same way the room proxy does for a
 * Room. PostConstruct subscribes to user variable changes and passes on only those for the User
 * set here; ClearHandlers unsubscribes. Values are read and written on the User object, and
 * SendVariables passes names to the game server.
 */
namespace com.telrania.dice.legends.service.network.impl
{
    using com.telrania.dice.legends.service.network.api;
    using com.telrania.zonk.king.service.network.api;
    using com.telrania.zonk.king.service.network.impl;
    using global::Sfs2X.Entities;
    using global::Sfs2X.Entities.Variables;
    using strange.extensions.injector.api;
    using System.Collections.Generic;
    using System.Linq;

    public class SmartFoxUserProxy<TVariable> : RemoteVariableProxy<TVariable>, ISfsUserProxy<TVariable>
    {

        #region Implementation of IRemoteVariableProxy

        /// <summary>
        /// Gets or sets IGameServer implementation
        /// </summary>
        [Inject]
        public IGameServer GameServer { get; set; }


        public User User { get; set; }

        #endregion

        /// <summary>
        /// An unset variable yields default(T). The cast unboxes, so T must match the stored type
        /// exactly.
        /// </summary>
        public override T GetVariable<T>(TVariable variable)
        {
            UserVariable val = User.GetVariable(VariableNames[variable]);
            return val != null ? (T)val.Value : default(T);
        }

        /// <summary>
        /// Stores the new variable on the User object held here, under its VariableNames name.
        /// </summary>
        public override void SetVariable<T>(TVariable variable, T value)
        {
            SFSUserVariable newVariable = new SFSUserVariable(VariableNames[variable], value);
            User.SetVariable(newVariable);
        }

        /// <summary>
        /// Keys travel as their ToString() text, together with the User.
        /// </summary>
        public override void SendVariables(IEnumerable<TVariable> variables)
        {
            GameServer.SendUserVariableChanges(variables.Select(v => v.ToString()), User);
        }

        public override void ClearHandlers()
        {
            base.ClearHandlers();
            GameServer.UserVariableChanged -= OnUserVariableChanged;
        }

        /// <summary>
        /// Runs after injection, so GameServer is set; ClearHandlers removes this subscription.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            GameServer.UserVariableChanged += OnUserVariableChanged;
        }

        /// <summary>
        /// Changes to other users are ignored. Names with no variable on the User are dropped
        /// before the handlers run.
        /// </summary>
        private void OnUserVariableChanged(User user, IEnumerable<string> variableNames)
        {
            if (user != User)
            {
                return;
            }

            IEnumerable<UserVariable> variables = variableNames.Select(v => user.GetVariable(v)).Where(v => v != null);

            InvokeHandlers(variables);
        }
    }
}
