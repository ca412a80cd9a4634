/*
 * Implements Sfs2X's Room in memory for the tutorial, keeping a player list and a name-keyed
 * variable dictionary. Users are added, removed and found by id through PlayerList, and variables
 * are stored and read by name. The other room operations throw NotSupportedException, and the
 * remaining members are plain settable properties.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Entities.Managers;

namespace com.telrania.dice.legends.model.ftue
{
    public class TutorialRoom : Room
    {
        private readonly IDictionary<string, RoomVariable> _variables = new Dictionary<string, RoomVariable>();

        public TutorialRoom()
        {
            // Only PlayerList is created here; UserList and SpectatorList stay null until
            // assigned.
            PlayerList = new List<User>();
        }

        public void AddUser(User user)
        {
            // Duplicate users are allowed, and UserCount is not updated.
            PlayerList.Add(user);
        }

        public void RemoveUser(User user)
        {
            // Removes only the first matching entry; a user that is not in the list is ignored.
            PlayerList.Remove(user);
        }

        public bool ContainsUser(User user)
        {
            throw new NotSupportedException();
        }

        public User GetUserByName(string name)
        {
            throw new NotSupportedException();
        }

        public User GetUserById(int id)
        {
            // Throws InvalidOperationException when no player has the id.
            return PlayerList.First(p => p.Id == id);
        }

        public RoomVariable GetVariable(string name)
        {
            RoomVariable roomVariable;
            // An unknown name gives null rather than an exception.
            return _variables.TryGetValue(name, out roomVariable) ? roomVariable : null;
        }

        public List<RoomVariable> GetVariables()
        {
            throw new NotSupportedException();
        }

        public void SetVariable(RoomVariable roomVariable)
        {
            // A variable with the same name replaces the stored one.
            _variables[roomVariable.Name] = roomVariable;
        }

        public void SetVariables(ICollection<RoomVariable> roomVariables)
        {
            throw new NotSupportedException();
        }

        public bool ContainsVariable(string name)
        {
            throw new NotSupportedException();
        }

        public void Merge(Room anotherRoom)
        {
            throw new NotSupportedException();
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string GroupId { get; set; }

        public bool IsJoined { get; set; }

        public bool IsGame { get; set; }

        public bool IsHidden { get; set; }

        public bool IsPasswordProtected { get; set; }
        
        public bool IsManaged { get; set; }

        public int UserCount { get; set; }

        public int MaxUsers { get; set; }

        public int SpectatorCount { get; set; }

        public int MaxSpectators { get; set; }

        public int Capacity { get; set; }

        public List<User> UserList { get; set; }

        public List<User> PlayerList { get; set; }

        public List<User> SpectatorList { get; set; }

        public Hashtable Properties { get; set; }
        
        public IRoomManager RoomManager { get; set; }
    }
}
