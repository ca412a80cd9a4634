// Replacement for the SmartFox client library (Sfs2X): users, rooms, their variables and the user manager.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface User
    {
        int Id { get; }
        string Name { get; }
        /// <summary>The user's player id in its game room, as the server set it.</summary>
        int PlayerId { get; }
        bool IsItMe { get; }
        UserVariable GetVariable(string name);
        List<UserVariable> GetVariables();
        void SetVariable(UserVariable variable);
        void SetVariables(ICollection<UserVariable> variables);
    }

    public interface Room
    {
        int Id { get; }
        string Name { get; }
        string GroupId { get; }
        List<User> UserList { get; }
        /// <summary>Every user of the room is a player (no spectators here).</summary>
        List<User> PlayerList { get; }
        bool ContainsUser(User user);
        User GetUserById(int id);
        RoomVariable GetVariable(string name);
        List<RoomVariable> GetVariables();
        void SetVariable(RoomVariable variable);
    }

    /// <summary>Variables are kept by name; setting one replaces the one of the same name.</summary>
    public class SFSUser : User
    {
        private readonly Dictionary<string, UserVariable> _variables = new Dictionary<string, UserVariable>();

        public SFSUser(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; private set; }
        public string Name { get; internal set; }
        public int PlayerId { get; set; }
        public bool IsItMe { get; internal set; }

        public UserVariable GetVariable(string name)
        {
            return _variables.TryGetValue(name, out var variable) ? variable : null;
        }

        public List<UserVariable> GetVariables() { return _variables.Values.ToList(); }

        /// <summary>A variable with a null value removes the one of that name.</summary>
        public void SetVariable(UserVariable variable)
        {
            if (variable.Value == null)
                _variables.Remove(variable.Name);
            else
                _variables[variable.Name] = variable;
        }

        public void SetVariables(ICollection<UserVariable> variables)
        {
            foreach (var variable in variables)
                SetVariable(variable);
        }

        public override string ToString()
        {
            return "[User: " + Name + ", Id: " + Id + "]";
        }
    }

    /// <summary>Holds its users by reference; UserList and PlayerList return new lists.</summary>
    public class SFSRoom : Room
    {
        private readonly List<User> _users = new List<User>();
        private readonly Dictionary<string, RoomVariable> _variables = new Dictionary<string, RoomVariable>();

        public SFSRoom(int id, string name, string groupId)
        {
            Id = id;
            Name = name;
            GroupId = groupId;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string GroupId { get; private set; }
        public List<User> UserList { get { return new List<User>(_users); } }
        /// <summary>
        /// Returns every user, the same as UserList, whereas SmartFox leaves spectators out of
        /// PlayerList.
        /// </summary>
        public List<User> PlayerList { get { return new List<User>(_users); } }

        public void AddUser(User user)
        {
            if (!_users.Contains(user))
                _users.Add(user);
        }

        public void RemoveUser(User user) { _users.Remove(user); }
        public bool ContainsUser(User user) { return _users.Contains(user); }
        public User GetUserById(int id) { return _users.FirstOrDefault(u => u.Id == id); }

        public RoomVariable GetVariable(string name)
        {
            return _variables.TryGetValue(name, out var variable) ? variable : null;
        }

        public List<RoomVariable> GetVariables() { return _variables.Values.ToList(); }

        /// <summary>A variable with a null value removes the one of that name.</summary>
        public void SetVariable(RoomVariable variable)
        {
            if (variable.Value == null)
                _variables.Remove(variable.Name);
            else
                _variables[variable.Name] = variable;
        }

        internal void ClearUsers() { _users.Clear(); }

        public override string ToString()
        {
            return "[Room: " + Name + ", Id: " + Id + ", GroupId: " + GroupId + "]";
        }
    }

    /// <summary>src only names this type.</summary>
    public class Vec3D
    {
    }
}

namespace Sfs2X.Entities.Managers
{
    public interface IUserManager
    {
        bool ContainsUser(User user);
        void RemoveUser(User user);
    }

    /// <summary>src only names this type.</summary>
    public interface IRoomManager
    {
    }

    /// <summary>The client's known users, one object per user id.</summary>
    internal class SFSUserManager : IUserManager
    {
        private readonly Dictionary<int, SFSUser> _users = new Dictionary<int, SFSUser>();

        public bool ContainsUser(User user)
        {
            return user != null && _users.TryGetValue(user.Id, out var known) && known == user;
        }

        public void RemoveUser(User user)
        {
            if (ContainsUser(user))
                _users.Remove(user.Id);
        }

        internal SFSUser GetUserById(int id)
        {
            return _users.TryGetValue(id, out var user) ? user : null;
        }

        internal void AddUser(SFSUser user) { _users[user.Id] = user; }
        internal void Clear() { _users.Clear(); }
    }
}

namespace Sfs2X.Entities.Variables
{
    public enum VariableType
    {
        NULL,
        BOOL,
        INT,
        DOUBLE,
        STRING,
        OBJECT,
        ARRAY
    }

    public interface UserVariable
    {
        string Name { get; }
        object Value { get; }
    }

    public interface RoomVariable : UserVariable
    {
    }

    /// <summary>
    /// A named value of one of the VariableType kinds: null, bool, int, double, string,
    /// ISFSObject or ISFSArray (any other value type throws ArgumentException).
    /// </summary>
    public class SFSUserVariable : UserVariable
    {
        public SFSUserVariable(string name, object value)
        {
            Name = name;
            Value = value;
            Type = TypeOf(value);
        }

        public string Name { get; private set; }
        public VariableType Type { get; private set; }
        public object Value { get; private set; }

        /// <summary>Reads the [name, value] array that ToSFSArray writes.</summary>
        public static SFSUserVariable FromSFSArray(ISFSArray array)
        {
            return new SFSUserVariable(array.GetUtfString(0), array.GetElementAt(1));
        }

        /// <summary>
        /// Writes only [name, value], whereas SmartFox writes the variable type as a byte between
        /// name and value. An array from the real library therefore has the type at index 1, and
        /// FromSFSArray here would read that byte as the value.
        /// </summary>
        public ISFSArray ToSFSArray()
        {
            var array = new SFSArray();
            array.AddUtfString(Name);
            array.Add(Value);
            return array;
        }

        /// <summary>An independent copy, data values copied through their binary form.</summary>
        internal static UserVariable Copy(UserVariable variable)
        {
            var value = variable.Value;
            if (value is ISFSObject obj)
                value = SFSObject.NewFromBinaryData(obj.ToBinary());
            else if (value is ISFSArray array)
                value = SFSArray.NewFromBinaryData(array.ToBinary());
            return variable is RoomVariable ? new SFSRoomVariable(variable.Name, value) : new SFSUserVariable(variable.Name, value);
        }

        private static VariableType TypeOf(object value)
        {
            switch (value)
            {
                case null: return VariableType.NULL;
                case bool _: return VariableType.BOOL;
                case int _: return VariableType.INT;
                case double _: return VariableType.DOUBLE;
                case string _: return VariableType.STRING;
                case ISFSObject _: return VariableType.OBJECT;
                case ISFSArray _: return VariableType.ARRAY;
                default: throw new ArgumentException("Variable value type not supported: " + value.GetType().FullName);
            }
        }

        public override string ToString()
        {
            return "[Var: " + Name + ", Type: " + Type + ", Value: " + Value + "]";
        }
    }

    public class SFSRoomVariable : SFSUserVariable, RoomVariable
    {
        public SFSRoomVariable(string name, object value) : base(name, value)
        {
        }
    }
}
