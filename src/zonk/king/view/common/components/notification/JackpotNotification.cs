/*
 * A jackpot notification widget whose Setup writes the finished jackpot's game template id into
 * its text field.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.zonk.king.service.notification.impl.notification;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.zonk.king.view.common.components.notification
{
  /// <summary>
  /// Jackpot pop-up widget; Setup expects a JackpotResultNotification and throws
  /// InvalidCastException for any other data.
  /// </summary>
  public class JackpotNotification : MonoBehaviour, IWidget
  {
    [SerializeField]
    private TextMeshProUGUI _textField;

    [SerializeField]
    private RectTransform _iconContainer;

    public void Setup(object data)
    {
      var finishedJackpot = (JackpotResultNotification)data;
      // The label carries only the id after a fixed prefix, so a template id of 7 shows as
      // template:7.
      _textField.text = string.Format("template:{0}", finishedJackpot.GameTemplate.Id);
    }
  }
}
