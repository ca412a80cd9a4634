/*
 * Declares the game server connection: login and logout, joined rooms, user and room variable
 * syncing, and per-service extension proxies, with events for login, config, room and variable
 * outcomes.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using Sfs2X.Entities;


namespace com.telrania.zonk.king.service.network.api
{
public interface IGameServer : IRemoteService
{
	event Action<Room, IEnumerable<string>> RoomVariableChanged;
	event Action<User, IEnumerable<string>> UserVariableChanged;

	event Action LogoutSuccess;
	event Action LoginFail;
	event Action LoadConfigSuccess;
	event Action LoadConfigFail;
	event Action<User> LoginSuccess;
	event Action<Room> JoinRoomSuccess;
	event Action<Room> JoinRoomFail;
	event Action<Room, User> UserEnterRoom;
	event Action<Room, User> UserExitRoom;

	bool IsLoggedIn { get; }

	/// <summary>
	/// Returns the extension proxy for the given service type, through which extension requests are
	/// created and responses are routed.
	/// </summary>
	ISfsExtensionProxy GetExtensionProxy(ServiceType service);
	void Login(string userId, LoginCommand loginCommand);
	void Logout();

	void SendUserVariableChanges(IEnumerable<string> variableNames, User user);
	void SendRoomVariableChanges(IEnumerable<string> variableNames, Room room);
	IList<Room> JoinedRooms { get; }
	void RemoveUser(User user);
	void LeaveRoom(int roomId);
	void KillConnection();
}
}
