/*
 * Implements Sfs2X's User in memory for the tutorial as a property bag: every method throws
 * NotImplementedException, and only the auto-properties, such as Id, Name and IsItMe, hold values.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;

namespace com.telrania.dice.legends.model.ftue
{
    public class TutorialUser : User
    {
        /// <summary>
        /// Leaves every property at its default, with Properties and UserManager null until
        /// assigned.
        /// </summary>
        public TutorialUser()
        {
        }

        /// <summary>
        /// Per-room player ids have no storage here; only the single PlayerId property holds an id.
        /// </summary>
        public int GetPlayerId(Room room)
        {
            throw new NotImplementedException();
        }

        public void SetPlayerId(int id, Room room)
        {
            throw new NotImplementedException();
        }

        public void RemovePlayerId(Room room)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Privilege checks throw even though PrivilegeId can be set, so callers must read that
        /// property directly.
        /// </summary>
        public bool IsGuest()
        {
            throw new NotImplementedException();
        }

        public bool IsStandardUser()
        {
            throw new NotImplementedException();
        }

        public bool IsModerator()
        {
            throw new NotImplementedException();
        }

        public bool IsAdmin()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Room membership checks throw; IsPlayer and IsSpectator are plain flags not tied to any
        /// room.
        /// </summary>
        public bool IsPlayerInRoom(Room room)
        {
            throw new NotImplementedException();
        }

        public bool IsSpectatorInRoom(Room room)
        {
            throw new NotImplementedException();
        }

        public bool IsJoinedInRoom(Room room)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// There is no user-variable storage, so every variable accessor from here on throws.
        /// </summary>
        public List<UserVariable> GetVariables()
        {
            throw new NotImplementedException();
        }

        public UserVariable GetVariable(string varName)
        {
            throw new NotImplementedException();
        }

        public void SetVariable(UserVariable userVariable)
        {
            throw new NotImplementedException();
        }

        public void SetVariables(ICollection<UserVariable> userVaribles)
        {
            throw new NotImplementedException();
        }

        public bool ContainsVariable(string name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The properties do no validation or change notification and keep values exactly as set.
        /// </summary>
        public int Id { get; set; }

        public string Name { get; set; }

        public int PlayerId { get; set; }

        public bool IsPlayer { get; set; }

        public bool IsSpectator { get; set; }

        public int PrivilegeId { get; set; }

        public IUserManager UserManager { get; set; }

        public bool IsItMe { get; set; }

        public Dictionary<string, object> Properties { get; set; }
        
        public Vec3D AOIEntryPoint { get; set; }
    }
}
