// Stand-in for the coupon (gift) and payment REST servers: JSON answers built from the posted fields and a small in-memory state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Web
{
    /// <summary>Gifts between users, each user known by the social id of the account whose game userId is sent; a gift's receiver names that id.</summary>
    internal static class CouponServer
    {
        private const long UserToUserGroup = 1;
        private const long GiftCoins = 100;
        private const long DailyLimit = 50;

        private class Coupon
        {
            public long Id;
            public string Token;
            public string Sender;
            public string SenderFirstName;
            public string SenderLastName;
            public long TypeId;
            public long Created;
            public bool Collected;
        }

        private class Account
        {
            public readonly List<Coupon> Received = new List<Coupon>();
            public readonly Dictionary<long, List<string>> SentTo = new Dictionary<long, List<string>>();
        }

        private static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        private static long _lastCouponId;

        public static WebReply Answer(string request, IDictionary<string, string> fields)
        {
            lock (Accounts)
            {
                var user = WebServer.Accounts.SocialId(fields["userId"]);
                var account = AccountOf(user);
                switch (request)
                {
                    case "coupons":
                        return WebServer.Json(account.Received.Where(c => !c.Collected).Select(c => new
                        {
                            couponId = c.Id,
                            token = c.Token,
                            senderSnId = c.Sender,
                            senderFirstName = c.SenderFirstName,
                            senderLastName = c.SenderLastName,
                            typeId = c.TypeId,
                            giftTypeId = c.TypeId,
                            giftRewardType = 1L,
                            quantity = GiftCoins,
                            multiplier = 1.0,
                            userToUser = true,
                            isGiftBackAllowed = !SentTo(account, c.TypeId).Contains(c.Sender),
                            createdDate = c.Created
                        }).ToList());
                    case "userStats":
                        var types = account.SentTo.Keys.Union(account.Received.Select(c => c.TypeId)).Union(new[] { 1L });
                        return WebServer.Json(new
                        {
                            collectAllAvailable = account.Received.Count(c => !c.Collected) > 1,
                            dailyStats = new[]
                            {
                                new
                                {
                                    groupId = UserToUserGroup,
                                    sendLimit = DailyLimit,
                                    collectLimit = DailyLimit,
                                    types = types.OrderBy(t => t).Select(t => new
                                    {
                                        typeId = t,
                                        collected = (long)account.Received.Count(c => c.TypeId == t && c.Collected),
                                        sent = (long)SentTo(account, t).Count,
                                        receivers = SentTo(account, t)
                                    }).ToList()
                                }
                            }
                        });
                    case "collect":
                        var token = fields["token"];
                        var coupon = account.Received.FirstOrDefault(c => c.Token == token && !c.Collected);
                        if (coupon == null)
                            return WebServer.Fail("404 Not Found", "no uncollected coupon " + token + " for user " + user);
                        coupon.Collected = true;
                        WebServer.Accounts.Credit(fields["userId"], GiftCoins, "COLLECT_GIFT");
                        return WebServer.Json(new { token = coupon.Token, senderSnId = coupon.Sender, groupId = UserToUserGroup, typeId = coupon.TypeId });
                    case "createSend":
                        var receiver = fields["receiver"];
                        var typeId = long.Parse(fields["typeId"]);
                        var sent = SentTo(account, typeId);
                        if (sent.Count >= DailyLimit)
                            return WebServer.Fail("429 Too Many Requests", "daily send limit reached");
                        var gift = new Coupon
                        {
                            Id = ++_lastCouponId,
                            Token = Guid.NewGuid().ToString("N"),
                            Sender = user,
                            SenderFirstName = fields["firstName"],
                            SenderLastName = fields["lastName"],
                            TypeId = typeId,
                            Created = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
                        };
                        AccountOf(receiver).Received.Add(gift);
                        sent.Add(receiver);
                        return WebServer.Json(new { token = gift.Token, senderSnId = user, typeId, receivers = new[] { receiver } });
                    default:
                        return WebServer.Fail("404 Not Found", request);
                }
            }
        }

        private static Account AccountOf(string user)
        {
            Account account;
            if (!Accounts.TryGetValue(user, out account))
                Accounts.Add(user, account = new Account());
            return account;
        }

        private static List<string> SentTo(Account account, long typeId)
        {
            List<string> receivers;
            if (!account.SentTo.TryGetValue(typeId, out receivers))
                account.SentTo.Add(typeId, receivers = new List<string>());
            return receivers;
        }
    }

    /// <summary>One payment page of coin offers; transactions are opened by create-transaction and closed once by update-transaction, which credits the coins bought.</summary>
    internal static class PaymentServer
    {
        private const long PageId = 1;
        private const long Ok = 0;
        private const long Refused = 1;

        private static readonly (long Id, double Cost, long Coins, string Sku)[] Offers =
        {
            (1, 0.99, 1000, "coins_1000"),
            (2, 4.99, 6000, "coins_6000"),
            (3, 9.99, 15000, "coins_15000")
        };

        private class Transaction
        {
            public string User;
            public long Coins;
            public bool Completed;
        }

        private static readonly Dictionary<long, Transaction> Transactions = new Dictionary<long, Transaction>();
        private static long _lastTicket;

        public static WebReply Answer(string request, IDictionary<string, string> fields)
        {
            lock (Transactions)
            {
                var user = fields["userId"];
                switch (request)
                {
                    case "get-payment-page":
                        return Reply(Ok, new
                        {
                            paymentPageHash = "page-" + PageId,
                            paymentPage = new
                            {
                                pageId = PageId,
                                status = "ACTIVE",
                                statusChangeTs = 0L,
                                tierMultiplier = 1.0,
                                options = Offers.Select(o => new
                                {
                                    optionId = o.Id,
                                    cost = o.Cost,
                                    quantity = o.Coins,
                                    defaultOption = o.Id == 2,
                                    mobileProductName = o.Sku
                                }).ToList()
                            },
                            userTier = 1L,
                            paymentPageType = long.Parse(fields["paymentPageType"])
                        });
                    case "create-transaction":
                        var option = long.Parse(fields["paymentOptionId"]);
                        if (long.Parse(fields["paymentPageId"]) != PageId || Offers.All(o => o.Id != option))
                            return Reply(Refused, new { status = "INVALID_OPTION" });
                        Transactions.Add(++_lastTicket, new Transaction { User = user, Coins = Offers.First(o => o.Id == option).Coins });
                        return Reply(Ok, new { status = "CREATED", transactionTicket = _lastTicket });
                    case "update-transaction":
                        long ticket;
                        Transaction transaction;
                        if (!long.TryParse(fields["transactionTicket"], out ticket) || !Transactions.TryGetValue(ticket, out transaction) || transaction.User != user)
                            return Reply(Refused, new { status = "INVALID_TICKET" });
                        if (transaction.Completed)
                            return Reply(Refused, new { status = "ALREADY_COMPLETED" });
                        transaction.Completed = true;
                        WebServer.Accounts.Credit(user, transaction.Coins, "BUY_CHIPS");
                        return Reply(Ok, new { status = "COMPLETED" });
                    default:
                        return WebServer.Fail("404 Not Found", request);
                }
            }
        }

        private static WebReply Reply(long resultCode, object result)
        {
            return WebServer.Json(new { resultCode, result });
        }
    }
}
