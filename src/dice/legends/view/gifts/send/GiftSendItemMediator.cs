/*
 * Wires one gift-recipient row to the REST and gift services. It forwards the row's send request
 * to the gift service and loads a square profile picture by user id into the row's avatar. If the
 * row has no user yet at registration, the picture request waits for the row's ProfileReceived
 * event, which Setup raises.
 */
using System.Security.Cryptography.X509Certificates;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common;
using com.telrania.zonk.king.service.restservice;
using strange.extensions.dispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.view.gifts.send {
    public class GiftSendItemMediator : Mediator {
        [Inject]
        public GiftSendItemView View { get; set; }
        [Inject]
        public IRestService Rest { get; set; }
        [Inject]
        public IGiftService GiftService { get; set; }

        public override void OnRegister() {
            base.OnRegister();

            View.Send += OnSend;

            if (View.User != null) {
                Rest.GetTexture(string.Format("http://graph.facebook.com/{0}/picture?type=square", View.User.UserProfile.id), View.SetAvatar);
            }
            else {
                // This handler is never removed, so each later Setup call on the same view fetches
                // the picture again.
                View.ProfileReceived += user => {
                    Rest.GetTexture(string.Format("http://graph.facebook.com/{0}/picture?type=square", user.id), View.SetAvatar);
                };
            }

        }

        private void OnSend(string userId) {
            // Sends to the id of the view's current User rather than the event argument. The view
            // raises Send only when User is set, so User is non-null here.
            GiftService.SendGift(View.User.UserProfile.id);
        }
    }
}
