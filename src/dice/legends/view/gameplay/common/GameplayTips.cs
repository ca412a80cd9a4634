/*
 * Draws highlight markers over table dice. A prefab instance is created once per die and cached,
 * and a coroutine per die keeps it over the die's parent while the die is active. Each marker's
 * animation is aligned to global time so that all markers pulse together. The delayed overload
 * cancels pending and running work first, and ClearHighlights destroys every marker.
 */
namespace com.telrania.dice.legends.view.gameplay.common
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using com.telrania.zonk.king.view.gameplay.components;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class GameplayTips : View
    {
        [SerializeField] private GameObject _diceHighlightPrefab;

        private readonly IDictionary<TableDie, GameObject> _highlights = new Dictionary<TableDie, GameObject>();

        public void HighlightDice(IEnumerable<TableDie> dice, float delay)
        {
            // StopAllCoroutines cancels any earlier delayed request and every per-die tracking
            // loop, so only the latest request takes effect.
            StopAllCoroutines();
            StartCoroutine(Invoke(delay, () => HighlightDice(dice)));
        }

        public void UpdateHighlights()
        {
            foreach (var pair in _highlights)
            {
                // If a die has come back while its marker was off, the marker is re-enabled, its
                // animation re-phased and its position moved at once. Otherwise the marker just
                // mirrors the die's active state.
                if (!pair.Value.activeSelf && pair.Key.gameObject.activeSelf)
                {
                    pair.Value.SetActive(true);

                    SynchronizeAnimation(pair.Value.GetComponent<Animator>());
                    SyncDiceHighlightPosition(pair.Key, pair.Value);
                }
                else
                {
                    pair.Value.SetActive(pair.Key.gameObject.activeSelf);
                }
            }
        }

        public void HighlightDice(IEnumerable<TableDie> dice)
        {
            foreach (var tableDie in dice)
            {
                StartCoroutine(HighlightTableDie(tableDie));
            }
        }

        private IEnumerator HighlightTableDie(TableDie die)
        {
            GameObject highlight;
            if (!_highlights.TryGetValue(die, out highlight))
            {
                highlight = _highlights[die] = Instantiate(_diceHighlightPrefab);
            }

            highlight.SetActive(die.gameObject.activeSelf);
            SynchronizeAnimation(highlight.GetComponent<Animator>());

            // Position is refreshed about twelve times a second, every 1/12 ≈ 0.083 s, and the
            // loop ends once the die is deactivated.
            const float UPDATE_FRAME_RATE = 12;
            while (die.gameObject.activeSelf)
            {
                SyncDiceHighlightPosition(die, highlight);
                yield return new WaitForSeconds(1 / UPDATE_FRAME_RATE);
            }
        }

        private void SyncDiceHighlightPosition(TableDie die, GameObject highlight)
        {
            var dieTransform = die.transform.parent;
            var highlightTransform = highlight.transform;
            // Uses the die's parent, drops z to 0 and mirrors the angle: a parent at 30° puts the
            // marker at 330°.
            highlightTransform.position = new Vector3(dieTransform.position.x, dieTransform.position.y);
            highlightTransform.rotation = Quaternion.Euler(0, 0, 360 - dieTransform.rotation.eulerAngles.z);
        }

        public void ClearHighlights()
        {
            StopAllCoroutines();
            foreach (var highlight in _highlights.Values)
            {
                Destroy(highlight);
            }

            _highlights.Clear();
        }

        private static void SynchronizeAnimation(Animator animator)
        {
            var state = animator.GetCurrentAnimatorStateInfo(0);
            // The phase comes from global time. For example, Time.time 10.5 with a 2-second state
            // gives time 0.5, so all markers play in step.
            animator.SetTime(Time.time % state.length);
        }

        private static IEnumerator Invoke(float delay, Action method)
        {
            yield return new WaitForSeconds(delay);
            method();
        }
    }
}
