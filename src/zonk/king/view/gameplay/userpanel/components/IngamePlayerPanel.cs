/*
 * Shows one player's name and avatar during play, highlights the panel through the Animator's
 * Active flag, and drains a progress bar as a countdown. SetUser moves the avatar subscription
 * from the previous user to the new one, and OnDestroy drops it. StartTimer refills the bar before
 * a per-frame coroutine empties it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.view.common;
using com.telrania.zonk.king.view.common.components;
using TMPro;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.telrania.zonk.king.view.gameplay.userpanel.components {
    [RequireComponent(typeof(Animator))]
    public class IngamePlayerPanel : MonoBehaviour {
        
        [SerializeField]private UserImage _userImage;
        
        [SerializeField]private TextMeshProUGUI _name;
        
        [SerializeField]private ProgressBar _progressBar;

        private Coroutine _timerRoutine;
        private Animator _animator;
        private IUserModel _user;

        public void Awake() {
            _animator = GetComponent<Animator>();
        }

        public void SetUser(IUserModel user) {

            // Detach the previous user first, or their later image changes would still redraw this
            // panel.
            if (_user != null) {
                _user.ImageChanged -= _userImage.SetTexture;
            }
            
            _name.text = user.Name;

            _user = user;
            user.ImageChanged += _userImage.SetTexture;
            
            if (user.Image != null) {
                _userImage.SetTexture(user.Image);
            }
        }

        public void SetActive(bool value) {
            _animator.SetBool("Active", value);
        }

        public void OnDestroy() {
            if (_user != null) {
                _user.ImageChanged -= _userImage.SetTexture;
            }
        }

        public void StartTimer(double time) {
            // Resetting first stops any running countdown, so two coroutines never write the bar
            // at once.
            ResetTimer();
            _timerRoutine = StartCoroutine(HandleTimer(Convert.ToSingle(time)));
        }
        
        public void StopTimer() {
            if (_timerRoutine != null) {
                StopCoroutine(_timerRoutine);
            }
        }

        public void ResetTimer() {
            StopTimer();
            _progressBar.SetValue(1f);
        }


        private IEnumerator HandleTimer(float time) {
            
            var timeLeft = time;
            
            while (timeLeft >= 0) {
                // Time is counted in milliseconds: with time 2000, after 0.5 s timeLeft is 1500
                // and the bar shows 0.75.
                timeLeft -= Time.deltaTime * 1000f;
                _progressBar.SetValue(timeLeft/time);
                yield return null;
            }
            
            // The last step leaves timeLeft below zero, so the bar is pinned to empty.
            _progressBar.SetValue(0f);
        }
    }
}
