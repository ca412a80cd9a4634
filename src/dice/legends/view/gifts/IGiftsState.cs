/*
 * A gifts screen state that can be activated and deactivated, reports whether its list is loading,
 * and takes a GiftUserState and a daily limit.
 */
using com.telrania.dice.legends.model.user.api;
namespace com.telrania.dice.legends.view.gifts {
    public interface IGiftsState {
        bool IsActive { get; }
        bool IsListLoading { get; }
        GiftUserState UserState { get; }
        void Activate();
        void Deactivate();
        void SetState(GiftUserState userState);
        void SetLimit(long dailyLimit);
    }
}
