/*
 * Shows a countdown to the next free bonus on a text label. Each new remaining time restarts a
 * one-second ticking coroutine, and the label switches to a collect prompt when the countdown
 * reaches zero. It also plays the particle effect on request.
 */
using TMPro;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.mediation.impl;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    public class LobbyBonusPanelView : View
    {
        [SerializeField] private Button _collectButton;
        [SerializeField] private TextMeshProUGUI _timeText;
        [SerializeField] private ParticleSystemController _particleSystemController;

        public Button CollectButton
        {
            get { return _collectButton; }
        }

        public void UpdateWaitingTime(int seconds)
        {
            // The previous coroutine is stopped so that only one countdown ticks at a time. Two
            // running together would count down twice as fast.
            if (_timerRoutine != null)
            {
                StopCoroutine(_timerRoutine);
            }

            SetTimeLeft(seconds);
            _timerRoutine = StartCoroutine(UpdateTimer(seconds));
        }

        public void EmitParticles()
        {
            _particleSystemController.EmitParticles();
        }

        private IEnumerator UpdateTimer(int seconds)
        {
            // The label updates once a second. With 3 seconds it shows 0:00:03, 0:00:02, 0:00:01
            // and 0:00:00, and the last is replaced at once by the prompt. Zero or a negative
            // value skips the loop and shows the prompt straight away.
            while (seconds > 0)
            {
                yield return new WaitForSeconds(1);
                seconds--;
                SetTimeLeft(seconds);
            }

            _timeText.text = "COLLECT FREE CHIPS";
        }

        private void SetTimeLeft(int seconds)
        {
            // The seconds are added to DateTime.MinValue, and negative input is clamped to zero.
            // The H:mm:ss format drops the day part: 3725 shows 1:02:05, and 90000 (25 hours)
            // shows 1:00:00.
            var timeLeft = new DateTime(DateTime.MinValue.Ticks);
            timeLeft = timeLeft.AddSeconds(Math.Max(seconds, 0));
            _timeText.text = string.Format("FREE COINS IN {0}", timeLeft.ToString("H:mm:ss"));
        }

        private Coroutine _timerRoutine;
    }
}
