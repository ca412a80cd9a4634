/*
 * Feeds notifications from the notification service into the notification bar. Each notification
 * type is mapped to a prefab name, and the prefab is loaded from the bar's asset registry. The bar
 * is then asked to show it, with a callback that passes the shown widget's Setup to the service.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.zonk.king.service.notification.api;
using com.telrania.zonk.king.view.overlay.notification;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.common.components.notification
{
  public class NotificationBarMediator : EventMediator
  {
    [Inject]
    public INotificationService NotificationService { get; set; }

    [Inject]
    public IAssetProvider AssetProvider { get; set; }

    [Inject]
    public NotificationBar View { get; set; }

    [Inject]
    public IDictionary<Type, string> Prefabs { get; set; }

    override public void OnRegister()
    {
      NotificationService.NotificationReceived += ShowNotification;
      // Notifications already queued in the service before registration are replayed by their
      // runtime type.
      foreach (var item in NotificationService.NotificationQueue)
      {
        ShowNotification(item.GetType());
      }
    }


    private void ShowNotification(Type notificationType)
    {
      var key = Prefabs[notificationType];
      AssetProvider.LoadAsset<GameObject>(key,
                                          View.AssetRegistry.GetAssetBundle(key),
                                          p => ShowNotification(p, notificationType));
    }

    private void ShowNotification(GameObject prefab, Type notificationType)
    {
      // The asset loads asynchronously, and Unity's equality reports a destroyed view as null, so
      // a load that finishes after the bar is gone is dropped.
      if (View == null) return;

      View.ShowNotification(prefab, w => NotificationService.HandleNotification(w.Setup, notificationType, true));
    }

    public override void OnRemove()
    {
      NotificationService.NotificationReceived -= ShowNotification;
    }
  }
}
