/*
 * Reports which social platform is active; SelectPlatform picks one, and PlatformChanged is the
 * event for changes.
 */
using System;

namespace com.telrania.dice.legends.service.userservice.api {
    public interface ISocialPlatformProxy {
        event Action PlatformChanged;
        PlatformType ActivePlatformType { get; }
        void SelectPlatform(PlatformType platformType);
    }
}
