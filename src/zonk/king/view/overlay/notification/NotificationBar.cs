/*
 * Shows notification prefabs one at a time as children of the bar. Each notification stays for
 * _timeToLive seconds and is then destroyed. A request that arrives while one is visible, or while
 * others are waiting, is queued, and LateUpdate shows the queued ones in arrival order once the
 * timer runs out.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.overlay.notification
{
  public class NotificationBar : View
  {
    private class Notification
    {
      public readonly GameObject Prefab;
      public readonly Action<IWidget> OnShow;

      public Notification(GameObject prefab, Action<IWidget> onShow)
      {
        Prefab = prefab;
        OnShow = onShow;
      }
    }

    [SerializeField]
    private AssetRegistry _prefabRegistry;

    [SerializeField]
    private float _timeToLive;

    public AssetRegistry AssetRegistry
    {
      get { return _prefabRegistry; }
    }

    /// <summary>
    /// Seconds until the next notification may appear; it keeps falling below zero while the bar is
    /// idle.
    /// </summary>
    private float _timeLeft;

    private readonly Queue<Notification> _notificationQueue = new Queue<Notification>();

    public void LateUpdate()
    {
      _timeLeft -= Time.deltaTime;
      if (_timeLeft > 0 || _notificationQueue.Count == 0) return;

      ShowNotification(_notificationQueue.Dequeue());
    }

    public void ShowNotification(GameObject prefab, Action<IWidget> onShow)
    {
      var notification = new Notification(prefab, onShow);
      // A notification is shown at once only when the queue is empty, which keeps a later request
      // from overtaking earlier queued ones.
      if (_notificationQueue.Count == 0 && _timeLeft <= 0)
      {
        ShowNotification(notification);
        return;
      }

      _notificationQueue.Enqueue(notification);
    }

    private void ShowNotification(Notification notification)
    {
      var notificationInstance = Instantiate(notification.Prefab);
      notificationInstance.transform.SetParent(transform, false);
      var widget = notificationInstance.GetComponent<IWidget>();
      notification.OnShow(widget);

      _timeLeft = _timeToLive;
      Destroy(notificationInstance, _timeToLive);
    }
  }
}
