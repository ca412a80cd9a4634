/*
 * A level-up notification widget: Setup casts its data to LevelUpNotification and shows the new
 * level and the bonus coins.
 */
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.zonk.king.service.notification.impl.notification;
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.common.components.notification
{
  public class LevelUpNotificationView : MonoBehaviour, IWidget
  {
    [SerializeField]
    private TextMeshProUGUI _level;

    [SerializeField]
    private TextMeshProUGUI _bonusCoins;

    public void Setup(object data)
    {
      var notificationData = (LevelUpNotification)data;
      _level.text = notificationData.Level.ToString();
      // N0 adds group separators and drops decimals, so 25000 shows as 25,000 in an English
      // culture.
      _bonusCoins.text = notificationData.BonusCoins.ToString("N0");
    }
  }
}
