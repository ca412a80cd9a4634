/*
 * Drives one coupon row in the collect tab. It loads the sender's avatar whenever the row receives
 * a coupon, and it passes collect clicks to the gift service. A plain collect sends the coupon's
 * token. Collect-and-back collects the coupon and then sends a gift to its sender.
 */
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.zonk.king.service.restservice;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class GiftCollectItemMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public GiftCollectItemView View { get; set; }

        [Inject]
        public IRestService Rest { get; set; }

        [Inject]
        public IGiftService GiftService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.Collect += OnCollect;
            View.CollectAndBack += OnCollectAndBack;
            View.CouponReceived += OnCouponReceived;

            // Setup may run before registration. This call loads the avatar for a coupon set
            // earlier, while the subscription above covers coupons set later, each time one
            // arrives.
            if (View.Coupon != null)
            {
                OnCouponReceived(View.Coupon);
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.Collect -= OnCollect;
            View.CollectAndBack -= OnCollectAndBack;
            View.CouponReceived -= OnCouponReceived;
        }

        private void OnCouponReceived(CouponInfo coupon)
        {
            // The avatar address is built from the sender's social id as a square Facebook Graph
            // profile picture.
            Rest.GetTexture(string.Format("http://graph.facebook.com/{0}/picture?type=square", coupon.senderSnId), View.SetAvatar);
        }

        private void OnCollect(string token)
        {
            GiftService.CollectGift(token);
        }

        /// <summary>
        /// These are two separate service calls in this order, and nothing here waits for the first
        /// to finish before starting the second.
        /// </summary>
        private void OnCollectAndBack(CouponInfo coupon)
        {
            GiftService.CollectGift(coupon.token);
            GiftService.SendGift(coupon.senderSnId);
        }
    }
}
