/*
 * Binds typed variable access and user enter and exit events to one SmartFox Room. After injection
 * it subscribes to the game server's room events and forwards only those about the Room held here;
 * ClearHandlers removes the same subscriptions. Reads and writes go through the Room object, while
 * SendVariables hands variable names and the Room to the game server. Room must be set before any
 * member that reads it is used.
 */
namespace com.telrania.dice.legends.service.network.impl
{
    using com.telrania.zonk.king.service.network.api;
    using com.telrania.zonk.king.service.network.impl;
    using global::Sfs2X.Entities;
    using global::Sfs2X.Entities.Variables;
    using strange.extensions.injector.api;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SmartFoxRoomProxy<TVariable> : RemoteVariableProxy<TVariable>, ISfsRoomProxy<TVariable>
    {
        #region Implementation of ISfsRoomProxy

        /// <summary>
        /// Handler of UserEnterRoom event
        /// </summary>
        public event Action<User> UserEnterRoom;

        /// <summary>
        /// Handler of UserExitRoom event
        /// </summary>
        public event Action<User> UserExitRoom;

        /// <summary>
        /// Gets or sets IGameServer implementation
        /// </summary>
        [Inject]
        public IGameServer GameServer { get; set; }

        public Room Room { get; set; }

        /// <summary>
        /// Runs after injection, so GameServer is already set when the three subscriptions are
        /// added.
        /// </summary>
        [PostConstruct]
        public void OnInjectionsDone()
        {
            GameServer.RoomVariableChanged += OnVariableChanged;
            GameServer.UserEnterRoom += OnUserEnterRoom;
            GameServer.UserExitRoom += OnUserExitRoom;
        }


        /// <summary>
        /// Returns the first user in the Room whose PlayerId matches, or null when none does.
        /// </summary>
        public User GetUser(int playerId)
        {
            return Room.UserList.FirstOrDefault(u => u.PlayerId == playerId);
        }

        #endregion

        /// <summary>
        /// The key is looked up in VariableNames to get the server-side name. An unset variable
        /// gives default(T), such as 0 for int. The cast unboxes, so T must be the stored type
        /// exactly: a stored int read as long throws.
        /// </summary>
        public override T GetVariable<T>(TVariable variable)
        {
            var val = Room.GetVariable(VariableNames[variable]);
            return val != null ? (T)val.Value : default(T);
        }

        /// <summary>
        /// Wraps the value in a new SFSRoomVariable under its VariableNames name and stores it on
        /// the Room object held here.
        /// </summary>
        public override void SetVariable<T>(TVariable variable, T value)
        {
            Room.SetVariable(new SFSRoomVariable(VariableNames[variable], value));
        }

        /// <summary>
        /// Each key is sent by its ToString() text, together with the Room.
        /// </summary>
        public override void SendVariables(IEnumerable<TVariable> variables)
        {
            GameServer.SendRoomVariableChanges(variables.Select(v => v.ToString()), Room);
        }

        /// <summary>
        /// The proxy keeps receiving game server events until this runs.
        /// </summary>
        public override void ClearHandlers()
        {
            base.ClearHandlers();
            GameServer.RoomVariableChanged -= OnVariableChanged;
            GameServer.UserEnterRoom -= OnUserEnterRoom;
            GameServer.UserExitRoom -= OnUserExitRoom;
        }

        /// <summary>
        /// The same filter guards both user events: no subscribers, another room or a null user
        /// means nothing is raised.
        /// </summary>
        private void OnUserExitRoom(Room room, User user)
        {
            if (UserExitRoom == null || (room != Room) || user == null)
            {
                return;
            }
            UserExitRoom(user);
        }

        private void OnUserEnterRoom(Room room, User user)
        {
            if (UserEnterRoom == null || (room != Room) || user == null)
            {
                return;
            }
            UserEnterRoom(user);
        }

        /// <summary>
        /// Names the Room no longer has are dropped. The Select is lazy, so the lookups happen when
        /// InvokeHandlers enumerates the sequence.
        /// </summary>
        private void OnVariableChanged(Room room, IEnumerable<string> variableNames)
        {
            if (room != Room)
            {
                return;
            }

            IEnumerable<UserVariable> variables =
                variableNames.Select(v => room.GetVariable(v)).Where(v => v != null);

            InvokeHandlers(variables);
        }
    }
}
