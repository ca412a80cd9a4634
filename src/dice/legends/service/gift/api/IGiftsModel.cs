/*
 * Client-side state for the gifts screen: friends to send gifts to, received coupons, daily gifts,
 * user stats, the selected tab and a gift count. Update and result methods take data from the
 * server. Friends, Gifts, DailyGifts, UserStats and GiftsCount each have a matching event that
 * listeners can subscribe to instead of polling. CurrentTab is the only piece of state without a
 * change event, so code that needs the tab must read it directly.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gift.dto;

namespace com.telrania.dice.legends.service.gift.api {
    public interface IGiftsModel {

        event Action<IEnumerable<FriendToSend>> FriendsUpdated;
        event Action<IEnumerable<CouponInfo>> GiftsUpdated;
        event Action<IEnumerable<DailyGift>> DailyGiftsUpdated;
        event Action<UserStatsResponse> StatsUpdated;
        event Action<int> GiftsCountChanged;

        IEnumerable<FriendToSend> Friends { get; }
        IEnumerable<CouponInfo> Gifts { get; }
        IEnumerable<DailyGift> DailyGifts{ get; }
        UserStatsResponse UserStats { get; }
        GiftsTab CurrentTab { get; }
        int GiftsCount { get; }

        void SelectTab(GiftsTab tab);
        /// <summary>
        /// Unlike the other update methods, this one takes no data.
        /// </summary>
        void UpdateFriends();
        void UpdateUserStats(UserStatsResponse stats);
        void UpdateGifts(IEnumerable<CouponInfo> gifts);
        void UpdateDailyGifts(IEnumerable<DailyGift> dailyGifts);
        /// <summary>
        /// Result handlers for single gift actions; each takes the server response or the gift that
        /// was involved.
        /// </summary>
        void GiftSent(GiftSentResponse response);
        /// <summary>
        /// Takes only the user id whose send is being undone.
        /// </summary>
        void GiftCancelSend(string userId);
        void GiftCollected(CollectResponse response);
        void DailyGiftCollected(DailyGift gift);
        void Clear();
    }
}
