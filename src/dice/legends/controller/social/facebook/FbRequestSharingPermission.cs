/*
 * Makes sure the Facebook user holds the publish_actions permission and requests it when it is
 * missing. Nothing happens unless Facebook is the active platform. Otherwise the command stays
 * retained until the permission is found already granted or the user answers the request. A
 * refusal fails the command before release.
 */
using com.telrania.dice.legends.model.config;
using System;
using System.Linq;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using com.telrania.dice.legends.util;
using strange.extensions.command.impl;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbRequestSharingPermission : EventCommand
    {
        private IFacebookLocalUser _fbUser;

        [Inject] public ISocialPlatform SocialPlatform { get; set; }

        [Inject] public ISocialPlatformProxy SocialProxy { get; set; }

        public override void Execute()
        {
            if (SocialProxy.ActivePlatformType != PlatformType.Facebook)
                return;

            Retain();
            // Kept in a field so the answer handler can unsubscribe from the same user object.
            _fbUser = (IFacebookLocalUser)SocialPlatform.localUser;

            // LINQ Contains checks the permission sequence for an exact string match.
            if (_fbUser.Permissions.Contains("publish_actions"))
            {
                DlLogger.LogInfo(DlLogger.LogCategory.Login, "We are already have publish_actions permission");
                Release();
            }
            else
            {
                DlLogger.LogInfo(DlLogger.LogCategory.Login, "Request publish_actions permission");
                _fbUser.PublishPermissionReceived += OnPublishPermissionsReceived;
                _fbUser.RequestPublishPermission();
            }
        }

        private void OnPublishPermissionsReceived(bool isApproved)
        {
            _fbUser.PublishPermissionReceived -= OnPublishPermissionsReceived;
            DlLogger.LogInfo(DlLogger.LogCategory.Login, string.Format("publish_actions permission approved: {0}", isApproved));

            // Failing before Release makes a sequence stop when the user refuses.
            if (!isApproved)
            {
                Fail();
            }
            Release();
        }
    }
}
