/*
 * A local user for guest play that needs no network: it is created with a given ID, authenticates
 * at once, and reports an empty friend list.
 */
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;


namespace com.telrania.dice.legends.service.userservice.platform.guest {
    
    class GuestLocalUser : UserProfile, ILocalUser {
        
        public GuestLocalUser(string snId) {
            SetUserID(snId);
        }

        /// <summary>
        /// Immediately authenticates user and invokes <see cref="callback"/>
        /// </summary>
        public void Authenticate(Action<bool> callback) {
            // Always succeeds. A null callback is allowed here, unlike LoadFriends, which calls
            // its callback without a check.
            authenticated = true;
            if (callback != null) {
                callback(authenticated);
            }
        }

        public void LoadFriends(Action<bool> callback) {
            // An empty, non-null array, so callers can iterate friends after the load reports
            // true.
            friends = new IUserProfile[0];
            callback(true);
        }

        public IUserProfile[] friends { get; private set; }
        
        public bool authenticated { get; private set; }

        /// <summary>
        /// Reading underage throws NotSupportedException, so code that handles any ILocalUser must
        /// not query it for a guest.
        /// </summary>
        public bool underage {
            get {
                throw new NotSupportedException();
            }
        }
    }        
}
