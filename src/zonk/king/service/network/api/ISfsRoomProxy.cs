/*
 * Extends the variable proxy with a settable room, user lookup by player id, and enter and exit
 * events.
 */
using System;
using Sfs2X.Entities;

namespace com.telrania.zonk.king.service.network.api
{
public interface ISfsRoomProxy<TVariable> : IRemoteVariableProxy<TVariable>
{
	event Action<User> UserEnterRoom;
	event Action<User> UserExitRoom;

	Room Room { get; set; }
	User GetUser(int playerId);
}
}
