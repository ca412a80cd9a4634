using System.Collections;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using TMPro;
using UnityEngine;

namespace com.telrania.zonk.king.view.common.components.WaitingForOpponents
{
    /// <summary>
    /// The popup of Widget.WaitingOpponent: its texts and a countdown of whole seconds to zero.
    /// </summary>
    public class WaitingForOpponentsPopup : AnimatedDialog, IWidget
    {
        [SerializeField] private TextMeshProUGUI _timerTitle;
        [SerializeField] private TextMeshProUGUI _timer;
        [SerializeField] private TextMeshProUGUI _message;
        [SerializeField] private TextMeshProUGUI _description;

        public void Setup(object data)
        {
            // data must be an Args, or the cast throws InvalidCastException.
            var args = (Args) data;
            _timerTitle.text = args.TimerTitle;
            _message.text = args.Message;
            _description.text = args.Description;
            StartCoroutine(Countdown(args.Seconds));
        }

        private IEnumerator Countdown(int seconds)
        {
            // 3 shows 3, 2, 1, 0, one second each, and 0 stays. A negative value shows nothing.
            // The wait uses scaled time.
            for (; seconds >= 0; seconds--)
            {
                _timer.text = seconds.ToString();
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
