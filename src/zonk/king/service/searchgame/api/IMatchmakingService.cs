/*
 * Declares starting matchmaking with a failure callback, and interrupting it.
 */
using System;

namespace com.telrania.zonk.king.service.searchgame.api
{
public interface IMatchmakingService
{
	void StartMatchmaking(Action onFail);
	void InterruptMatchmaking();
}
}
