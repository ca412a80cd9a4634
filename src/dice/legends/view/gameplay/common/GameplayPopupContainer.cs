/*
 * Shows short animated gameplay hints: a farkle or score-penalty notice when the round history
 * gets a new entry, and a bonus-score notice on request. A coroutine enables each hint, restarts
 * its Animation and disables it again after a fixed lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.zonk.king.model.game.api;
using Sfs2X.Entities;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.common
{
    
    public class GameplayPopupContainer : View
    {
        [SerializeField] private GameObject _farkle;
        [SerializeField] private GameObject _scoreBonus;
        [SerializeField] private GameObject _scorePenalty;
        /// <summary>
        /// Number of seconds each hint stays visible before ShowHint turns it off.
        /// </summary>
        [SerializeField] private float _timeToLive = 2;

        public void ShowHintBonusScore()
        {
            ShowGameplayHint(_scoreBonus);
        }

        private void ShowGameplayHint(GameObject hint)
        {
            StartCoroutine(ShowHint(hint));
        }

        public void OnHistoryChanged(User user, IEnumerable<ScorePanel> scorePanels)
        {
            // Only the newest panel is inspected, and an empty sequence makes Last throw. A single
            // panel can trigger both the farkle hint and the penalty hint.
            var scorePanel = scorePanels.Last();
            if (scorePanel.Farkle)
            {
                ShowGameplayHint(_farkle);
            }

            if (scorePanel.Label < 0)
            {
                ShowGameplayHint(_scorePenalty);
            }
        }


        private IEnumerator ShowHint(GameObject hint)
        {
            hint.SetActive(true);

            var lifeTime = 0f;

            var anim = hint.GetComponent<Animation>();
            anim.Rewind();
            anim.Play();

            while (lifeTime < _timeToLive)
            {
                yield return new WaitForEndOfFrame();
                lifeTime += Time.deltaTime;
            }

            hint.SetActive(false);
        }
    }
}
