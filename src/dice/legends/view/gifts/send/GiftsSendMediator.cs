/*
 * Loads the send-gift screen in two steps. On registration it asks the gift service for user
 * stats. When the model reports them, it shows the send limit and asks the model for friends.
 * Every later friends update from the model is passed to the view until OnRemove drops both
 * handlers.
 */
using System.Collections;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gifts.send {
    public class GiftsSendMediator : Mediator {
        [Inject]
        public GiftsSendView View { get; set; }
        [Inject]
        public IGiftsModel Model { get; set; }
        [Inject]
        public IGiftService GiftService { get; set; } 

        public override void OnRegister() {
            base.OnRegister();
            Model.StatsUpdated += OnUserStatsUpdated;
            Model.FriendsUpdated += OnUserFriendsUpdated;
            GiftService.GetUserStat();

        }

        public override void OnRemove() {
            base.OnRemove();
            Model.StatsUpdated -= OnUserStatsUpdated;
            Model.FriendsUpdated -= OnUserFriendsUpdated;

        }

        private void OnUserStatsUpdated(UserStatsResponse stats) {
            // A null update keeps the handler subscribed, so a later non-null one still starts the
            // friends load.
            if (stats == null) return;
            // Unsubscribing here makes the limit and friends load run at most once per
            // registration.
            Model.StatsUpdated -= OnUserStatsUpdated;
            View.SetLimit(Model.UserStats.UserToUserStats.SendLimit);
            Model.UpdateFriends();
        }

        private void OnUserFriendsUpdated(IEnumerable<FriendToSend> friendToSends) {
            View.ShowFriends(friendToSends);
        }

    }
}
