/*
 * Opens a Facebook app invite built from the configured app URL and a preview image on the asset
 * server. When the result returns, it may show a success dialog, then reopens the popup named in
 * the event's Settings. The command stays retained through the invite and, on success, through the
 * dialog. It releases only after BackToTarget runs, either from the dialog callback or directly on
 * error or cancellation. Analytics hits mark the start and a successful send.
 */
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.view.common.components;
using Facebook.Unity;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System;
using com.telrania.dice.legends.model.config;
using UnityEngine;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbInviteFriends : EventCommand
    {
        /// <summary>
        /// Joined to the asset server's StaticUrl with no separator, so the path has to begin with
        /// a slash.
        /// </summary>
        private const string PreviewImageUrl = "/img/invite/invite_preview.jpg";

        [Inject] public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject] public Signal<PopupData> ShowPopupSignal { get; set; }

        public override void Execute()
        {
            Retain();
            GoogleAnalytics.Client.SendEventHit("Lobby", "Invite Friends", "Init", -1, false);

            var fbAppUrl = RuntimeConfig.NetworkConfig.GetSocialVariable<string>(SocialVariables.FbAppUrl);
            var previewAppUrl = RuntimeConfig.NetworkConfig.GetServiceConfig<AssetServerConfig>().StaticUrl + PreviewImageUrl;

            // The Uri constructor throws on a malformed or relative string before the invite
            // starts.
            FB.Mobile.AppInvite(new Uri(fbAppUrl), new Uri(previewAppUrl), OnInvited);
        }

        private void OnInvited(IAppInviteResult result)
        {
            Debug.LogWarning(string.Format("FB Invite Result: {0}, {1}", result.Cancelled, result.RawResult));

            // Success needs both an empty error and no cancellation; any other result skips the
            // dialog and goes straight back to the target.
            if (string.IsNullOrEmpty(result.Error) && result.Cancelled == false)
            {
                GoogleAnalytics.Client.SendEventHit("Lobby", "Invite Friends", "Success", -1, false);

                ShowPopupSignal.Dispatch(new PopupData(
                    Widget.Dialog,
                    PopupAssetRegistry,
                    new Dialog.Settings(
                        Widget.Dialog,
                        "INVITE FRIENDS",
                        "Invite was sent successfully!",
                        () => {
                            // Runs when the dialog is confirmed; release waits until here so the
                            // command outlives the popup.
                            BackToTarget();
                            Release();
                        },
                        null,
                        true),
                    PopupContainer.ScreenLockType.Tint));
            }
            else
            {
                BackToTarget();
                Release();
            }
        }

        private void BackToTarget()
        {
            // evt.data must be a Settings instance or the cast throws; an OnComplete value
            // matching neither constant reopens nothing.
            var settings = (Settings)evt.data;
            Debug.LogWarning(string.Format("FB Invite backToTarget: {0}", settings.OnComplete));
            if (settings.OnComplete == Settings.LeaderBoard)
            {
                ShowLeaderBoard();
            }
            else if (settings.OnComplete == Settings.Gifts)
            {
                ShowGifts();
            }
        }

        private void ShowLeaderBoard()
        {
            ShowPopupSignal.Dispatch(new PopupData(Widget.LeaderboardPopup, PopupAssetRegistry, null, PopupContainer.ScreenLockType.Tint));
        }

        private void ShowGifts()
        {
            ShowPopupSignal.Dispatch(new PopupData(Widget.GiftsPopup, PopupAssetRegistry, null, PopupContainer.ScreenLockType.Tint));
        }

        /// <summary>
        /// Event payload naming the popup to reopen after the invite flow; it is matched by string
        /// equality against LeaderBoard and Gifts.
        /// </summary>
        public class Settings
        {
            public const string LeaderBoard = "leaderBoard";

            public const string Gifts = "gifts";

            public string OnComplete;

            public Settings(string onComplete)
            {
                OnComplete = onComplete;
            }
        }
    }
}
