/*
 * Holds the gift screen's state: friends who can be sent a gift, received coupons, daily gifts,
 * user stats, the selected tab and a count of pending gifts. Server results are applied through
 * its update and notification methods, which change entries and raise events for listeners.
 * UpdateFriends works in stages: it loads social-platform friends if needed, asks the game server
 * which of them are registered, and on the reply builds FriendToSend entries ordered by level and
 * marked as already sent from the stored stats. UpdateUserStats must therefore have stored stats
 * before that reply arrives. GiftsCount is recomputed and broadcast after each change to gifts or
 * daily gifts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.zonk.king.service.network.api;
using Facebook.MiniJSON;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using SFSObject = Sfs2X.Entities.Data.SFSObject;

namespace com.telrania.dice.legends.service.gift {

    public class GiftsModel : IGiftsModel {
        public IEnumerable<FriendToSend> Friends { get; private set; }
        public IEnumerable<CouponInfo> Gifts { get; private set; }
        public IEnumerable<DailyGift> DailyGifts { get; private set; }
        public UserStatsResponse UserStats { get; private set; }
        public GiftsTab CurrentTab { get; private set; }
        public int GiftsCount { get; private set; }

        [Inject] public IGameServer GameServer { get; set; }
        [Inject] public ISocialPlatform SocialPlatform { get; set; }
        
        public event Action<IEnumerable<FriendToSend>> FriendsUpdated;
        public event Action<UserStatsResponse> StatsUpdated;
        public event Action<IEnumerable<CouponInfo>> GiftsUpdated;
        public event Action<IEnumerable<DailyGift>> DailyGiftsUpdated;
        public event Action<int> GiftsCountChanged;

        public void GiftSent(GiftSentResponse response) {
            // FirstOrDefault yields null when a friend's id is not in Receivers, so the
            // IsNullOrEmpty test keeps only friends who received this gift.
            foreach (var friend in Friends.Where(fr => !string.IsNullOrEmpty(response.Receivers.FirstOrDefault(id => id == fr.UserProfile.id)))) {
                friend.SendThis();
            }
            // A coupon whose sender just received a gift loses its gift-back option, so the same
            // sender is not gifted back twice.
            foreach (var gift in Gifts.Where(g => !string.IsNullOrEmpty(response.Receivers.FirstOrDefault(id => id == g.senderSnId)))) {
                gift.GiftBackSentAlready();
            }
        }

        public void GiftCancelSend(string userId) {
            // First throws if no friend has this id, or while Friends is still null before Clear
            // or a friends reply has set it.
            Friends.First(f => f.UserProfile.id == userId).CancelThis();
        }

        public void GiftCollected(CollectResponse response) {
            // Every coupon sharing the token is marked collected, and the count below then leaves
            // it out.
            foreach (var gift in Gifts.Where(gift => gift.token == response.Token)) {
                gift.CollectThis();
            }
            ChangedGiftsCount();
        }

        public void DailyGiftCollected(DailyGift gift) {
            // Except is deferred and set-based, so DailyGifts becomes a lazy query over the
            // previous sequence. It drops this gift, matched by DailyGift's own equality, and also
            // drops any duplicates.
            DailyGifts = DailyGifts.Except(new List<DailyGift> {gift});
            ChangedGiftsCount();
        }

        public void Clear() {
            // Empty lists rather than null, so later queries over these sequences still work and
            // the count falls to 0.
            Friends = new List<FriendToSend>();
            Gifts = new List<CouponInfo>();
            DailyGifts = new List<DailyGift>();
            if (FriendsUpdated != null) FriendsUpdated(Friends);
            if (GiftsUpdated != null) GiftsUpdated(Gifts);
            ChangedGiftsCount();
        }

        public void UpdateUserStats(UserStatsResponse stats) {
            // A null argument keeps the previous stats, but StatsUpdated still fires with them.
            if(stats != null) UserStats = stats;
            if (StatsUpdated != null) StatsUpdated(UserStats);
        }

        public void SelectTab(GiftsTab tab) {
            CurrentTab = tab;
        }

        public void UpdateFriends()
        {
            if (SocialPlatform.localUser.friends == null)
            {
                // Friends are loaded first when missing, and validation runs from the load
                // callback once the load succeeded.
                SocialPlatform.localUser.LoadFriends(b => { if (b) ValidateFriends(); });
            }
            else
            {
                ValidateFriends();
            }
        }

        private void ValidateFriends() {
            var request = new ValidateExistSnIdRequest {
                SnIds = SocialPlatform.localUser.friends.Select(f => f.id).ToArray()
            };
            GameServer.SendRequest<ValidateExistSnIdRequest, ValidateExistSnIdResponse>(ServiceType.PROFILE, request, GotFriendsListFromServer);
        }

        private void GotFriendsListFromServer(ValidateExistSnIdResponse registered) {
            // Reads UserStats without a null check, so stats must already be stored. Receivers of
            // type 1 in the user-to-user group are the ids already gifted. If that type is
            // missing, the list stays empty.
            var type = UserStats.UserToUserStats.GeTypeInfoByTypeId(1);

            IList<string> alreadySent = new List<string>();
            if (type != null) alreadySent = type.Receivers;

            // Keeps only friends whose id is a key in registered.SnIds and pairs each with its
            // mapped value, which becomes Level. The sort is descending, so values 3 and 7 come
            // out as 7 then 3.
            var result = SocialPlatform.localUser.friends.Select(fr => fr).Where(f => registered.SnIds.Keys.Contains(f.id)).Select(u => new KeyValuePair<IUserProfile,int>(u, registered.SnIds[u.id])).ToList();
            result.Sort((lhs, rhs) => rhs.Value.CompareTo(lhs.Value));
            Friends = new List<FriendToSend>();
            foreach (var r in result) {
                var friend = new FriendToSend(r.Key, r.Value) {AlreadySent = alreadySent.Contains(r.Key.id)};
                ((List<FriendToSend>)Friends).Add(friend);
            }
            if (FriendsUpdated != null) FriendsUpdated(Friends);
        }

        public void UpdateGifts(IEnumerable<CouponInfo> gifts) {
            var sorted = gifts.ToList();
            // ToList copies the caller's sequence before the in-place sort. Coupons are ordered
            // oldest createdDate first.
            sorted.Sort((lhs, rhs) => lhs.createdDate.CompareTo(rhs.createdDate));
            Gifts = sorted;
            if (GiftsUpdated != null) GiftsUpdated(Gifts);
            ChangedGiftsCount();
        }

        public void UpdateDailyGifts(IEnumerable<DailyGift> dailyGifts) {
            DailyGifts = dailyGifts;
            if (DailyGiftsUpdated != null) DailyGiftsUpdated(DailyGifts);
            ChangedGiftsCount();
        }

        private void ChangedGiftsCount() {
            // Collected coupons are left out and every daily gift counts. For example, 3 coupons
            // with 1 collected plus 2 daily gifts gives 2 + 2 = 4.
            GiftsCount = (Gifts != null ? Gifts.Count(g => !g.AlreadyCollected) : 0) + (DailyGifts != null ? DailyGifts.Count() : 0);
            if (GiftsCountChanged != null) GiftsCountChanged(GiftsCount);
        }
    }
}
