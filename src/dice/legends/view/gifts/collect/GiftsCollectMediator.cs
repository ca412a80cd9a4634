/*
 * Feeds the collect tab from the gift model. It subscribes to the model's events before asking the
 * gift service for user stats and the gift list, so an event raised during those calls is still
 * handled. The gift list, the daily gifts and the first non-null stats are each taken once and
 * then unsubscribed. The gift count keeps updating the view until removal.
 */
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.zonk.king.service.network.api;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class GiftsCollectMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public GiftsCollectView View { get; set; }

        [Inject]
        public IGiftsModel Model { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IGiftService GiftService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            Model.GiftsUpdated += OnGiftsUpdated;
            Model.DailyGiftsUpdated += OnGotDailyGift;
            Model.StatsUpdated += OnStatsUpdated;
            Model.GiftsCountChanged += OnGiftsCountChanged;

            GiftService.GetUserStat();
            GiftService.GetList();
        }

        private void OnGiftsCountChanged(int count)
        {
            View.GiftsCountUpdate(count);
        }

        /// <summary>
        /// A null stats reply is skipped, and the handler stays subscribed for the next one. The
        /// limit is read from the model's UserStats, not from the argument.
        /// </summary>
        private void OnStatsUpdated(UserStatsResponse stats)
        {
            if (stats == null)
            {
                return;
            }

            Model.StatsUpdated -= OnStatsUpdated;

            View.SetLimit(Model.UserStats.UserToUserStats.CollectLimit);
        }

        /// <summary>
        /// Removing handlers that the one-shot methods have already dropped has no effect.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            Model.GiftsUpdated -= OnGiftsUpdated;
            Model.DailyGiftsUpdated -= OnGotDailyGift;
            Model.StatsUpdated -= OnStatsUpdated;
            Model.GiftsCountChanged -= OnGiftsCountChanged;
        }

        /// <summary>
        /// Unsubscribes first, so only the first batch of daily gifts reaches the view.
        /// </summary>
        private void OnGotDailyGift(System.Collections.Generic.IEnumerable<com.telrania.dice.legends.model.dto.DailyGift> gifts)
        {
            Model.DailyGiftsUpdated -= OnGotDailyGift;
            View.AddDailyGifts(gifts);
        }

        private void OnGiftsUpdated(System.Collections.Generic.IEnumerable<CouponInfo> gifts)
        {
            Model.GiftsUpdated -= OnGiftsUpdated;
            View.AddGifts(gifts);
        }
    }
}
