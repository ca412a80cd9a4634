/*
 * Builds the StrangeIoC context for the overlay canvas. It pairs the overlay views, such as
 * navigation, notifications, profile, payment, leaderboard, gifts and popups, with their
 * mediators. It also provides a lookup from notification data type to notification prefab name.
 * The lookup is created in the constructor and bound as a value, so NotificationBarMediator
 * receives this one dictionary through its IDictionary<Type, string> injection and uses the names
 * as asset keys.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gifts;
using com.telrania.dice.legends.view.gifts.collect;
using com.telrania.dice.legends.view.gifts.send;
using com.telrania.dice.legends.view.leaderboard;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.pp;
using com.telrania.dice.legends.view.profile;
using com.telrania.zonk.king.service.notification.impl.notification;
using com.telrania.zonk.king.view.common.components;
using com.telrania.zonk.king.view.common.components.notification;
using com.telrania.zonk.king.view.overlay.notification;
using strange.extensions.context.impl;

namespace com.telrania.dice.legends.view.overlay
{
  public class OverlayContext : MVCSContext
  {
    public enum SignalType
    {
      ShowPreloader,
      HidePreloader
    }

    /// <summary>
    /// Keys are the runtime types of notifications, and values are the asset names to load. A type
    /// missing here makes the mediator's dictionary lookup throw KeyNotFoundException.
    /// </summary>
    private readonly IDictionary<Type, string> _notificationPrefabs;

    public OverlayContext(OverlayContextView view, bool autoMapping) : base(view, autoMapping)
    {
      _notificationPrefabs = new Dictionary<Type, string>
      {
        {typeof(LevelUpNotification), "LevelUpNotification"},
        {typeof(JackpotResultNotification), "JackpotResultNotification"},
        {typeof(TournamentResultNotification), "TournamentResultNotification"}
      };
    }

    protected override void mapBindings()
    {
      // Bound by its generic interface type, so any class in this context that injects
      // IDictionary<Type, string> gets this instance.
      injectionBinder.Bind<IDictionary<Type, string>>().ToValue(_notificationPrefabs);
      mediationBinder.Bind<NavigationBarView>().ToMediator<NavigationBarMediator>();
      mediationBinder.Bind<NotificationBar>().ToMediator<NotificationBarMediator>();
      mediationBinder.Bind<ProfileView>().ToMediator<ProfileMediator>();      
      mediationBinder.Bind<PaymentPageView>().ToMediator<PaymentPageMediator>();
      mediationBinder.Bind<TournamentNotification>().ToMediator<TournamentNotificationMediator>();
      mediationBinder.Bind<LeaderboardView>().ToMediator<LeaderboardMediator>();
      mediationBinder.Bind<GiftsDialogView>().ToMediator<GiftsPopupMediator>();
      mediationBinder.Bind<GiftsCollectView>().ToMediator<GiftsCollectMediator>();
      mediationBinder.Bind<GiftsSendView>().ToMediator<GiftsSendMediator>();
      mediationBinder.Bind<GiftCollectItemView>().ToMediator<GiftCollectItemMediator>();
      mediationBinder.Bind<DailyGiftItemView>().ToMediator<DailyGiftItemMediator>();
      mediationBinder.Bind<GiftSendItemView>().ToMediator<GiftSendItemMediator>();
      mediationBinder.Bind<PopupContainer>().ToMediator<PopupContainerMediator>();
    }
  }
}
