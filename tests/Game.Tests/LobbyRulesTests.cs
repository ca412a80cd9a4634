/*
 * Tests lobby models, a view and a service directly, with no server. The payment page JSON is
 * parsed and ordered into PaymentPageModel. GiftsModel keeps the count of gifts left to collect as
 * coupons and daily gifts change. The bonus panel's countdown text is advanced through EngineHost
 * frames. LobbyService template requests are seen as dispatched LoadGameTemplatePageCommand events
 * and as the pages LobbyModel records.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller.lobby;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby;
using com.telrania.dice.legends.service.gift;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.service.lobby.impl;
using com.telrania.dice.legends.service.payments;
using com.telrania.dice.legends.service.payments.dto;
using com.telrania.dice.legends.view.lobby.bottompanel;
using strange.extensions.dispatcher.eventdispatcher.impl;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class LobbyRulesTests
    {
        [Fact]
        public void PaymentPageOffersAreSortedFromTheDearest()
        {
            // Options arrive in the order 0.99, 20 and 4.99; the model is expected to list them by
            // cost from the highest, taking Sku from mobileProductName and Amount from quantity.
            var response = BaseJsonDto.ExtractResult<GetPaymentPageResponse>(
                "{\"resultCode\":0,\"result\":{\"paymentPage\":{\"pageId\":77,\"options\":[" +
                "{\"optionId\":1,\"cost\":0.99,\"quantity\":1000,\"defaultOption\":false,\"mobileProductName\":\"chips_s\"}," +
                "{\"optionId\":2,\"cost\":20,\"quantity\":15000,\"defaultOption\":true,\"mobileProductName\":\"chips_l\"}," +
                "{\"optionId\":3,\"cost\":4.99,\"quantity\":6000,\"defaultOption\":false,\"mobileProductName\":\"chips_m\"}],\"tierMultiplier\":2}," +
                "\"paymentPageType\":1,\"additionalInfo\":{\"bonus\":\"x2\"}}}");
            var model = new PaymentPageModel();
            IList<CostItem> announced = null;
            // ChipsChanged passes the same list instance that Chips holds.
            model.ChipsChanged += chips => announced = chips;

            model.SetPaymentPage(response);

            Assert.Equal(77, model.PaymentPageId);
            Assert.Equal(new[] { "chips_l", "chips_m", "chips_s" }, model.Chips.Select(c => c.Sku));
            Assert.Equal(new[] { 15000L, 6000L, 1000L }, model.Chips.Select(c => c.Amount));
            Assert.Same(model.Chips, announced);
            // The whole-number tierMultiplier 2 is read as the double 2.0, and additionalInfo is
            // kept as a dictionary.
            Assert.Equal(2.0, response.PaymentPage.TierMultiplier);
            Assert.Equal(1, response.PaymentPageType);
            Assert.Equal("x2", ((IDictionary<string, object>)response.AdditionalInfo)["bonus"]);
            // A reply without a page leaves PaymentPage null.
            Assert.Null(BaseJsonDto.ExtractResult<GetPaymentPageResponse>("{\"resultCode\":0,\"result\":{\"paymentPageHash\":\"h\"}}").PaymentPage);
        }

        [Fact]
        public void GiftCountIsUncollectedCouponsPlusDailyGifts()
        {
            var model = new GiftsModel();
            var counts = new List<int>();
            model.GiftsCountChanged += counts.Add;
            var daily = new DailyGift(50, "Ann", string.Empty);

            // Three coupons given out of date order, two of them sharing token "b"; Gifts is
            // expected in ascending createdDate.
            model.UpdateGifts(new[] { Coupon("b", 200), Coupon("a", 100), Coupon("b", 300) });
            model.UpdateDailyGifts(new[] { daily });
            // Collecting token "b" marks both "b" coupons collected.
            model.GiftCollected(new CollectResponse("{\"token\":\"b\"}"));
            model.DailyGiftCollected(daily);

            Assert.Equal(new[] { 100L, 200L, 300L }, model.Gifts.Select(g => g.createdDate));
            Assert.Equal(new[] { false, true, true }, model.Gifts.Select(g => g.AlreadyCollected));
            // Each change reports a new count: 3 coupons gives 3, adding one daily gift gives 4,
            // collecting both "b" coupons leaves 1 + 1 = 2, and collecting the daily gift leaves
            // 1.
            Assert.Equal(new[] { 3, 4, 2, 1 }, counts);
            Assert.Empty(model.DailyGifts);
            // A whole-number multiplier, as the coupon server's JSON gives it.
            Assert.Equal(2.0, new CouponInfo((Dictionary<string, object>)Facebook.MiniJSON.Json.Deserialize("{\"token\":\"c\",\"multiplier\":2}")).multiplier);
        }

        private static CouponInfo Coupon(string token, long createdDate)
        {
            // Builds a coupon from only a token and a creation date, as a dictionary like the
            // parsed JSON.
            return new CouponInfo(new Dictionary<string, object> { { "token", token }, { "createdDate", createdDate } });
        }

        [Fact]
        public void BonusPanelCountsDownEachSecondAndANewTimeReplacesTheCountdown()
        {
            EngineHost.Reset();
            var go = new GameObject("bonus panel");
            // The object stays inactive until _timeText is set, so the view becomes active only
            // with its text in place.
            go.SetActive(false);
            var view = go.AddComponent<LobbyBonusPanelView>();
            var text = go.AddComponent<TextMeshProUGUI>();
            TestHost.Set(view, "_timeText", text);
            go.SetActive(true);

            // 3725 seconds is 1 hour, 2 minutes and 5 seconds, which shows as "1:02:05".
            view.UpdateWaitingTime(3725);
            Assert.Equal("FREE COINS IN 1:02:05", text.text);
            RunSeconds(1);
            Assert.Equal("FREE COINS IN 1:02:04", text.text);

            // A new time replaces the running countdown instead of adding to it.
            view.UpdateWaitingTime(2);
            Assert.Equal("FREE COINS IN 0:00:02", text.text);
            RunSeconds(1);
            Assert.Equal("FREE COINS IN 0:00:01", text.text);
            // A negative time shows the collect text, and later seconds leave it unchanged.
            view.UpdateWaitingTime(-1);
            Assert.Equal("COLLECT FREE CHIPS", text.text);
            RunSeconds(2);
            Assert.Equal("COLLECT FREE CHIPS", text.text);
        }

        [Fact]
        public void TemplateRangeAsksEachPageItSpansOnceAndNothingPastTheLastTemplate()
        {
            var model = new LobbyModel();
            model.SetTemplateCount(10);
            var dispatcher = new EventDispatcher();
            var pages = new List<int>();
            // The listener is keyed by the command type, and the page number comes from the
            // event's Args data.
            dispatcher.AddListener(typeof(LoadGameTemplatePageCommand), e => pages.Add(((LoadGameTemplatePageCommand.Args)e.data).Page));
            var service = new LobbyService { LobbyModel = model, Dispatcher = dispatcher };

            // The three ranges overlap and the last one reaches past the ten templates; across all
            // calls, each page should be dispatched once and recorded in the same order.
            service.RequestTemplateRange(3, 4);
            service.RequestTemplateRange(6, 4);
            service.RequestTemplateRange(8, 4);

            Assert.Equal(new[] { 0, 1, 2 }, pages);
            Assert.Equal(new[] { 0, 1, 2 }, model.RequestedPages);
        }

        private static void RunSeconds(int seconds)
        {
            // Four frames of 0.25 seconds make one second of engine time.
            for (var i = 0; i < seconds * 4; i++)
            {
                EngineHost.Frame(0.25f);
            }
        }
    }
}
