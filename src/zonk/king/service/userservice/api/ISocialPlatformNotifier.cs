/*
 * Declares events for social platform login success, failure and cancellation.
 */
using System;

namespace com.telrania.zonk.king.service.userservice.api
{
	public interface ISocialPlatformNotifier
	{
		event Action LoginSuccess;
		event Action LoginFailed;
		event Action LoginCanceled;
	}
}
