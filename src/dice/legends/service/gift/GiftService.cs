/*
 * Fetches, sends and collects gifts for the current player over two channels: a game-server
 * request for daily gifts, and REST calls whose URLs come from the coupon service config. Every
 * REST call carries the user and session ids read from the player's server-side profile variable,
 * and each reply is logged and passed to the gifts model. Coupon and stats requests wait for the
 * profile while the user id is still -1, subscribing to ProfileChanged and unsubscribing on the
 * first notification. Sending a gift first asks the social platform to notify the friend, and
 * calls the service only after the platform lists that friend as a recipient.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using Facebook.Unity;
using Sfs2X.Entities.Data;
using UnityEngine;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.service.restservice;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace com.telrania.dice.legends.service.gift {
    public class GiftService : IGiftService {
        private const string KeyFirstName = "firstName";
        private const string KeyLastName = "lastName";
        private const string TypeId = "typeId";
        private const string Token = "token";
        private const string Receiver = "receiver";

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IGiftsModel GiftsModel { get; set; }

        [Inject]
        public IRestService Rest { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject(PlayerType.Me)]
        public ISfsUserProxy<GameUserVariable> UserVariableProxy { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        [Inject]
        public ISocialPlatformProxy SocialProxy { get; set; }

        /// <summary>
        /// The daily-gift handler is registered before the request is sent, so an early reply is
        /// not missed. Coupons are fetched only on Facebook, and any other platform gets an empty
        /// list so the model is still updated.
        /// </summary>
        public void GetList() {
            GameServer.AddResponseHandler<GetDailyGiftResponse>(ServiceType.GIFT, OnGotDailyGift);
            GameServer.SendRequest(ServiceType.GIFT, new GetDailyGiftRequest(), null);

            if (SocialProxy.ActivePlatformType == PlatformType.Facebook) {
                if (UserModel.UserId != -1) {
                    SendCouponsRequest();
                } else {
                    UserModel.ProfileChanged += GotProfileForCoupons;
                }
            } else {
                GiftsModel.UpdateGifts(new List<CouponInfo>());
            }
        }

        /// <summary>
        /// Unsubscribing before sending stops a later profile change from triggering another coupon
        /// request.
        /// </summary>
        private void GotProfileForCoupons(IUserModel userModel) {
            UserModel.ProfileChanged -= GotProfileForCoupons;
            SendCouponsRequest();
        }

        private void SendCouponsRequest() {
            CouponConfig config = RuntimeConfig.NetworkConfig.GetServiceConfig<CouponConfig>();
            string url = config.GetRequestUrl(CouponConfig.RequestType.Coupons);
            Dictionary<string, string> dictionary = GetUserParams();
            // Coupons are fetched with GET, while the stats, collect and send calls below use
            // POST.
            Rest.Get(url, dictionary, OnGiftsReceived);
        }

        public void GetUserStat() {
            if (UserModel.UserId != -1) {
                SendUserStatsRequest();
            } else {
                UserModel.ProfileChanged += GotProfileForUserStats;
            }
        }

        private void SendUserStatsRequest() {
            CouponConfig config = RuntimeConfig.NetworkConfig.GetServiceConfig<CouponConfig>();
            string url = config.GetRequestUrl(CouponConfig.RequestType.UserStats);
            Dictionary<string, string> dictionary = GetUserParams();
            Rest.Post(url, dictionary, OnUserStatsReceived);
        }

        private void GotProfileForUserStats(IUserModel userModel) {
            UserModel.ProfileChanged -= GotProfileForUserStats;
            SendUserStatsRequest();
        }

        /// <summary>
        /// Unlike GetList and GetUserStat, this does not wait for the profile, so the profile
        /// variable read by GetUserParams must already be set.
        /// </summary>
        public void CollectGift(string giftToken) {
            Dictionary<string, string> dictionary = GetUserParams();
            dictionary.Add(Token, giftToken);

            CouponConfig config = RuntimeConfig.NetworkConfig.GetServiceConfig<CouponConfig>();
            string url = config.GetRequestUrl(CouponConfig.RequestType.Collect);
            Rest.Post(url, dictionary, OnGiftCollected);
        }

        /// <summary>
        /// A cancelled or failed notification rolls back the pending send in the model. A
        /// successful one reaches the service only if userId is among the listed recipients, and
        /// otherwise nothing is reported.
        /// </summary>
        public void SendGift(string userId) {
            FacebookDelegate<IAppRequestResult> callback = result => {
                if (result.Cancelled) {
                    GiftsModel.GiftCancelSend(userId);
                } else if (string.IsNullOrEmpty(result.Error)) {
                    if (result.To.Contains(userId)) {
                        SendGiftToService(userId);
                    }
                } else {
                    GiftsModel.GiftCancelSend(userId);
                }
            };
            string message = "I've sent you a gift! Go to the game to colect it!";
            FbSendNotificationCommand.Settings parameters = new FbSendNotificationCommand.Settings(message,
                "Send gift to user", string.Empty, callback, new List<string>() { userId }, null, null, null);
            // The settings go out as the payload of a cross-context event keyed by the
            // FbSendNotificationCommand type.
            Dispatcher.Dispatch(typeof(FbSendNotificationCommand), parameters);
        }

        private void OnGotDailyGift(GetDailyGiftResponse response) {
            // The handler is removed on the first response, so each registration made in GetList
            // handles a single reply.
            GameServer.RemoveResponseHandler<GetDailyGiftResponse>(ServiceType.GIFT, OnGotDailyGift);
            GiftsModel.UpdateDailyGifts(response.Gifts);
        }

        private void SendGiftToService(string userId) {
            Dictionary<string, string> dictionary = GetUserParams();
            dictionary.Add(KeyFirstName, UserModel.Name);
            dictionary.Add(KeyLastName, UserModel.Name);
            dictionary.Add(TypeId, "1");
            dictionary.Add(Receiver, userId);

            CouponConfig config = RuntimeConfig.NetworkConfig.GetServiceConfig<CouponConfig>();
            string url = config.GetRequestUrl(CouponConfig.RequestType.CreateSend);
            Rest.Post(url, dictionary, OnGiftSent);
        }

        private void OnGiftCollected(WWW www) {
            if (string.IsNullOrEmpty(www.error)) {
                Debug.Log("OnGiftCollected: " + www.text);
                GiftsModel.GiftCollected(new CollectResponse(www.text));
            } else {
                Debug.LogError(string.Format("OnGiftCollected error: {0}; {1}; {2}", www.url, www.error, www.text));
            }
        }

        private void OnGiftSent(WWW www) {
            if (string.IsNullOrEmpty(www.error)) {
                Debug.Log("OnGiftSent: " + www.text);
                GiftsModel.GiftSent(new GiftSentResponse(www.text));
            } else {
                Debug.LogError(string.Format("OnGiftSent error: {0}; {1}; {2}", www.url, www.error, www.text));
            }
        }

        private void OnGiftsReceived(WWW www) {
            if (string.IsNullOrEmpty(www.error)) {
                Debug.Log("OnGiftsReceived: " + www.text);
                // The body must be a JSON array of objects: each element is cast to a dictionary
                // and wrapped in a CouponInfo, so an empty array yields an empty gift list.
                IList jsonList = (IList) Json.Deserialize(www.text);
                List<CouponInfo> items = new List<CouponInfo>();
                foreach (object value in jsonList) {
                    CouponInfo item = new CouponInfo((Dictionary<string, object>) value);
                    items.Add(item);
                }
                GiftsModel.UpdateGifts(items);
            } else {
                Debug.LogError(string.Format("OnGiftsReceived error: {0}; {1}; {2}", www.url, www.error, www.text));
                // On failure the model still gets an empty list, as in the non-Facebook path in
                // GetList.
                GiftsModel.UpdateGifts(new List<CouponInfo>());
            }
        }

        private void OnUserStatsReceived(WWW www) {
            if (string.IsNullOrEmpty(www.error)) {
                Debug.Log("OnUserStatsReceived: " + www.text);
                GiftsModel.UpdateUserStats(new UserStatsResponse(www.text));
            } else {
                Debug.LogError(string.Format("OnUserStatsReceived error: {0}; {1}; {2}", www.url, www.error, www.text));
                // The model receives null on failure, so UpdateUserStats must accept a null
                // response.
                GiftsModel.UpdateUserStats(null);
            }
        }

        private Dictionary<string, string> GetUserParams() {
            // The proxy is pointed at the current user first, so the profile variable read next
            // belongs to that user; its "data" entry is cast to ProfileDataResponse.
            UserVariableProxy.User = UserModel.User;
            ISFSObject variable = UserVariableProxy.GetVariable<ISFSObject>(GameUserVariable.PROFILE);
            ProfileDataResponse profileData = (ProfileDataResponse) variable.GetClass("data");
            Debug.LogWarning(string.Format("UserId: {0}", profileData.UserId));
            // Callers add their own keys to this new dictionary, and because Add throws on a
            // duplicate key they must not add userId or sessionId again.
            Dictionary<string, string> dictionary = new Dictionary<string, string> {
                {"userId", profileData.UserId.ToString()},
                {"sessionId", profileData.SessionId.ToString()}
            };
            return dictionary;
        }
    }
}
