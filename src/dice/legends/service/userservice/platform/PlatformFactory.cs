/*
 * Creates the Guest and Facebook social platforms, keeps one instance of each, and records choices
 * through IPersistentStorage. GetPlatform returns the cached instance, saving it as the active
 * login type and raising PlatformInitialized. Otherwise it builds a new one, and the init method
 * saves the active type and restores any saved credentials. The guest path raises the event at
 * once, while the Facebook path hands a callback to FacebookPlatform that raises it. SaveAuthData
 * stores credentials after login, and the init methods read them back the next time a platform is
 * created.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.service.userservice.impl;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.service.userservice.platform.guest;
using com.telrania.zonk.king.service.userservice.api;
using Facebook.Unity;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.service.userservice.platform {
    public class PlatformFactory : IPlatformFactory {
        /// <summary>
        /// One platform per type for the life of the factory.
        /// </summary>
        private readonly Dictionary<PlatformType, ISocialPlatform> _platforms = new Dictionary<PlatformType, ISocialPlatform>();

        public event Action PlatformInitialized;

        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        public void SaveAuthData(PlatformType platformType, ISocialPlatform platform) {
            switch (platformType) {
                case PlatformType.Facebook:
                    var fbUser = (IFacebookLocalUser) platform.localUser;
                    // Saved as object, so the storage proxy writes it as a binary-formatter file,
                    // since the type has no table entry. InitFacebookPlatform loads it back as
                    // object and casts it to IAccountData.
                    PersistentStorage.SaveData<object>(DataKey.FacebookLoginData, fbUser.AccountData);
                    PersistentStorage.SaveData(DataKey.IsAlreadyMerged, true);
                    break;
                case PlatformType.Guest:
                    // The guest id is stored as a string in PlayerPrefs and reused by
                    // InitGuestPlatform.
                    PersistentStorage.SaveData(DataKey.GuestAuthToken, platform.localUser.id);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        public PlatformType GetDefaultPlatform() {
            // With no saved type, this returns PlatformType value 0; otherwise it returns the int
            // saved by GetPlatform or the init methods.
            return (PlatformType) (PersistentStorage.HasKey(DataKey.ActiveLoginType) ? PersistentStorage.LoadData<int>(DataKey.ActiveLoginType) : 0);
        }

        public ISocialPlatform GetPlatform(PlatformType platformType) {
            ISocialPlatform platform;
            if (_platforms.TryGetValue(platformType, out platform)) {
                // Selecting an already built platform records it as active and raises the event
                // immediately.
                PersistentStorage.SaveData(DataKey.ActiveLoginType, (int) platformType);
                if (PlatformInitialized != null) {
                    PlatformInitialized();
                }

                return platform;
            }

            platform = InitNewPlatform(platformType);
            // Cached only after init succeeds; an unsupported type throws before anything is
            // added.
            _platforms.Add(platformType, platform);
            return platform;
        }

        private ISocialPlatform InitNewPlatform(PlatformType platformType) {
            switch (platformType) {
                case PlatformType.Guest:
                    return InitGuestPlatform();
                case PlatformType.Facebook:
                    return InitFacebookPlatform();
                default:
                    throw new NotSupportedException();
            }
        }

        private ISocialPlatform InitFacebookPlatform() {
            ILocalUser localUser = null;
            // With no saved login data, localUser stays null and FacebookPlatform gets no user to
            // restore.
            if (PersistentStorage.HasKey(DataKey.FacebookLoginData)) {
                IAccountData loginData = (IAccountData) PersistentStorage.LoadData<object>(DataKey.FacebookLoginData);
                localUser = new FacebookLocalUser(loginData);
            }

            PersistentStorage.SaveData(DataKey.ActiveLoginType, (int) PlatformType.Facebook);
            
            // Here the event fires only when FacebookPlatform invokes this callback, not during
            // GetPlatform.
            return new FacebookPlatform(() => {
                if (PlatformInitialized != null) {
                    PlatformInitialized();
                }
            }, localUser);
        }

        private ISocialPlatform InitGuestPlatform() {
            // Reuses the stored guest id, or makes a new GUID that is kept only once SaveAuthData
            // stores it.
            var id = PersistentStorage.HasKey(DataKey.GuestAuthToken) ? PersistentStorage.LoadData<string>(DataKey.GuestAuthToken) : Guid.NewGuid().ToString();
            PersistentStorage.SaveData(DataKey.ActiveLoginType, (int) PlatformType.Guest);
            
            // Subscribers run before this platform is returned and added to the cache, so
            // GetPlatform(Guest) called from a handler would build a second instance.
            if (PlatformInitialized != null) {
                PlatformInitialized();
            }

            return new GuestPlatform(new GuestLocalUser(id));
        }
    }
}
