/*
 * Describes one received gift coupon parsed from a MiniJSON dictionary, with events that tell a
 * view when it is collected or gifted back. GiftsModel calls CollectThis and GiftBackSentAlready,
 * then reads AlreadyCollected for the pending count and createdDate for ordering.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using SFSObject = Sfs2X.Entities.Data.SFSObject;
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gift.dto {

    public class CouponInfo {
        public event Action Collected;
        public event Action GiftBackSent;

        public bool AlreadyCollected { get; private set; }

        public void CollectThis() {
            // The flag is set before Collected fires, so handlers already see the coupon as
            // collected.
            AlreadyCollected = true;
            if (Collected != null) Collected();
        }

        public void GiftBackSentAlready() {
            // Clearing the flag before the event lets handlers hide the gift-back action based on
            // the new state.
            isGiftBackAllowed = false;
            if (GiftBackSent != null) GiftBackSent();
        }

        public string senderSnId;
        public string token;
        public long typeId;
        public bool isGiftBackAllowed;
        public long giftTypeId;
        public long giftRewardType;
        public string senderFirstName;
        public string senderLastName;
        public bool userToUser;
        public long quantity;
        public double multiplier;
        public long createdDate;
        public long couponId;

        /// <summary>
        /// Each field falls back to a default when its key is absent: an empty string, -1 for
        /// numbers, false for flags and 1 for the multiplier. A present value of the wrong type
        /// makes its cast throw.
        /// </summary>
        public CouponInfo(Dictionary<string, object> data) {
            Debug.Log(data.ToString());
            object datum;
            senderSnId = data.TryGetValue("senderSnId", out datum) ? (string)datum : string.Empty;
            token = data.TryGetValue("token", out datum) ? (string)datum : string.Empty;
            typeId = data.TryGetValue("typeId", out datum) ? (long)datum : -1L;
            // The && form yields false when the key is missing and the stored bool when it is
            // present.
            isGiftBackAllowed = data.TryGetValue("isGiftBackAllowed", out datum) && (bool)datum;
            giftTypeId = data.TryGetValue("giftTypeId", out datum) ? (long)datum : -1L;
            giftRewardType = data.TryGetValue("giftRewardType", out datum) ? (long)datum : -1L;
            senderFirstName = data.TryGetValue("senderFirstName", out datum) ? (string)datum : string.Empty;
            senderLastName = data.TryGetValue("senderLastName", out datum) ? (string)datum : string.Empty;
            userToUser = data.TryGetValue("userToUser", out datum) && (bool)datum;
            quantity = data.TryGetValue("quantity", out datum) ? (long) datum : -1L;
            // A whole-number multiplier arrives from MiniJSON as a long, a fraction as a double.
            multiplier = data.TryGetValue("multiplier", out datum) ? Convert.ToDouble(datum) : 1;
            // GiftsModel sorts coupons by this value, so coupons without it (-1) come first.
            createdDate = data.TryGetValue("createdDate", out datum) ? (long)datum : -1L;
            couponId = data.TryGetValue("couponId", out datum) ? (long)datum : -1L;
        }
    }
}
