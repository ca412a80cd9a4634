/*
 * Turns the bottom panel's gifts and friends clicks into popup requests on the shared popup
 * signal, and mirrors the model's gift count onto the panel's badge. Both popups load from the
 * unnamed IAssetRegistry, which the lobby context binds to the popup registry. Subscriptions made
 * on register are undone on remove, and the gift count is pushed once before the model's change
 * event is subscribed.
 */
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using com.telrania.dice.legends.view.common.widgets;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    public class LobbyBottomPanelMediator : EventMediator
    {
        [Inject] public LobbyBottomPanelView View { get; set; }
        [Inject] public Signal<PopupData> ShowPopupSignal { get; set; }
        [Inject] public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject] public IGiftsModel GiftsModel { get; set; }
        [Inject] public IGiftService GiftsService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            View.OpenGifts += OnOpenGifts;
            View.OpenFriends += OnOpenFriends;

            // The current count is pushed first so the badge is right before any change event
            // fires.
            View.UpdateGiftsCount(GiftsModel.GiftsCount);
            // The view's method is subscribed directly. OnRemove removes the same method, so the
            // model holds no delegate to a destroyed view.
            GiftsModel.GiftsCountChanged += View.UpdateGiftsCount;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OpenGifts -= OnOpenGifts;
            View.OpenFriends -= OnOpenFriends;

            GiftsModel.GiftsCountChanged -= View.UpdateGiftsCount;
        }

		private void OnOpenFriends()
        {
            // The friends button opens the leaderboard popup with no extra settings and a tinted
            // screen lock.
            ShowPopupSignal.Dispatch(new PopupData(Widget.LeaderboardPopup, PopupAssetRegistry, null, PopupContainer.ScreenLockType.Tint));
        }
        
        private void OnOpenGifts()
        {
            // The gifts popup opens the same way, with no settings and a tinted lock.
            ShowPopupSignal.Dispatch(new PopupData(Widget.GiftsPopup, PopupAssetRegistry, null, PopupContainer.ScreenLockType.Tint));
        }
    }
}
