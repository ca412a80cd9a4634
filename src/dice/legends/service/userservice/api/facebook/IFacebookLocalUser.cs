/*
 * A Facebook local user built on Unity's ILocalUser. It loads the profile, asks for publish
 * permission and logs out. It exposes account data, an error string, name, email, birthday, gender
 * and a list of permissions. UserDataReceived is the event for profile data, and
 * PublishPermissionReceived gives the permission result as a bool.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.userservice.impl;

namespace com.telrania.dice.legends.service.userservice.api.facebook {
    public interface IFacebookLocalUser: ILocalUser {

        event Action UserDataReceived;
        event Action<bool> PublishPermissionReceived;
        void LoadUserProfile();
        void RequestPublishPermission();
        void Logout();

        IAccountData AccountData { get; }
        string ErrorString { get; }
        string FirstName { get; }
        string LastName { get; }
        string Email { get; }
        string Birthday { get; }
        GenderType Gender { get; }
        IEnumerable<string> Permissions { get; }

    }
}
