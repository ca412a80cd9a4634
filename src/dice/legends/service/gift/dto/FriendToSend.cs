/*
 * Wraps a social-platform friend with a level and a sent flag, and raises Sent or Cancel so that
 * views can follow GiftsModel's changes.
 */
using System;
using com.telrania.dice.legends.service.gift.api;
using UnityEngine.SocialPlatforms;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.service.gift.dto {

    public class FriendToSend {
        public event Action Sent;
        public event Action Cancel;

        public IUserProfile UserProfile { get; private set; }
        public int Level { get; private set; }
        public bool AlreadySent { get; set; }
        public bool Registered { get; set; }

        public FriendToSend(IUserProfile profile, int level) {
            UserProfile = profile;
            Level = level;
        }

        /// <summary>
        /// Only notifies listeners. AlreadySent is left as it was.
        /// </summary>
        public void CancelThis() {
            if (Cancel != null) Cancel();
        }

        public void SendThis() {
            AlreadySent = true;
            if (Sent != null) Sent();
        }
    }
}
