/*
 * Declares a source of social platforms by platform type, with a default type, saving of auth data
 * and an initialized event.
 */
using System;
using com.telrania.dice.legends.service.userservice.api;
using UnityEngine.SocialPlatforms;

namespace com.telrania.zonk.king.service.userservice.api
{
	public interface IPlatformFactory
	{
		event Action PlatformInitialized;
		PlatformType GetDefaultPlatform();
		ISocialPlatform GetPlatform(PlatformType platformType);
		void SaveAuthData(PlatformType platformType, ISocialPlatform platform);
	}
}
