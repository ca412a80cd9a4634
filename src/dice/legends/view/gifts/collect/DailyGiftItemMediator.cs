/*
 * Drives one daily gift row. It loads the sender's avatar once the row's gift is known, and it
 * sends the collect request to the gift service when the row asks for it. The avatar load covers
 * both orders of setup: the view may already hold its gift at registration, or it may get the gift
 * later through DailyGiftReceived. The server reply decides whether the row goes back to its
 * button or is marked collected in both the model and the view.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.service.restservice;
using com.telrania.dice.legends.service.gift.api;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class DailyGiftItemMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public DailyGiftItemView View { get; set; }

        [Inject]
        public IRestService Rest { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IGiftsModel GiftsModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            View.Collect += OnCollect;
            
            // Setup may run before or after registration. If there is no gift yet, the mediator
            // waits for DailyGiftReceived.
            if (View.DailyGift != null)
            {
                Rest.GetTexture(View.DailyGift.SenderAvatar, View.SetAvatar);
            } else {
                View.DailyGiftReceived += OnDailyGiftReceived;
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.Collect -= OnCollect;
            // Removing a handler that was never added does nothing in C#, so this line has no
            // effect when the gift was already set at registration.
            View.DailyGiftReceived -= OnDailyGiftReceived;
        }

        private void OnDailyGiftReceived(DailyGift gift)
        {
            // One-shot handler: it unsubscribes so that a later Setup does not load the avatar a
            // second time.
            View.DailyGiftReceived -= OnDailyGiftReceived;
            Rest.GetTexture(gift.SenderAvatar, View.SetAvatar);
        }

        private void OnCollect()
        {
            // The request carries no fields, and OnCollectDailyGift handles the reply.
            GameServer.SendRequest<CollectDailyGiftRequest, CollectDailyGiftResponse>
                (ServiceType.GIFT, new CollectDailyGiftRequest(), OnCollectDailyGift);
        }

        /// <summary>
        /// On any error code the item offers its collect button again. Only success marks it
        /// collected in the model and the view.
        /// </summary>
        private void OnCollectDailyGift(CollectDailyGiftResponse response)
        {
            if (response.Result.ErrorCode != ErrorCode.OK)
            {
                View.CollectFailed();
                return;
            }

            GiftsModel.DailyGiftCollected(View.DailyGift);
            View.Collected();
            
        }
    }
}
