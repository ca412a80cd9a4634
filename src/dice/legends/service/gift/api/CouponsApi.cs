/*
 * Fixed endpoint addresses on the coupon server behind gifts: list coupons, collect one or all,
 * create, create and send, reject, send, and user stats.
 */
namespace com.telrania.dice.legends.service.gift.api {

    public static class CouponsApi {
        /// <summary>
        /// Each constant is a const string, so its value is copied into every assembly that reads
        /// it at compile time, and changing the host means rebuilding those assemblies too.
        /// </summary>
        public const string GetCoupons = "http://coupon-server.example/CouponServer/coupons";
        public const string CollectCoupon = "http://coupon-server.example/CouponServer/collect";
        public const string CollectAll = "http://coupon-server.example/CouponServer/collectAll";
        public const string Create = "http://coupon-server.example/CouponServer/create";
        public const string CreateSend = "http://coupon-server.example/CouponServer/createSend";
        public const string Reject = "http://coupon-server.example/CouponServer/reject";
        public const string Send = "http://coupon-server.example/CouponServer/send";
        public const string UserStats = "http://coupon-server.example/CouponServer/userStats";
    }
}
