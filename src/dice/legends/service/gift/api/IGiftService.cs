/*
 * Gift requests: fetch the list, fetch user stats, collect a gift by its token and send a gift to
 * a user id; every call returns void and takes no callback.
 */
namespace com.telrania.dice.legends.service.gift.api {

    public interface IGiftService {
        void GetList();
        void GetUserStat();
        void CollectGift(string giftToken);
        void SendGift(string userId);
    }
}
