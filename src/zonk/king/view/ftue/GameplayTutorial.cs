/*
 * Drives the gameplay tutorial's Animator through named triggers, integers and bools as it is told
 * about rolls, collects, scores, die selections and bonus rounds. It stores the dice chosen for
 * highlighting and raises HighlightDice so that a listener can act on them. It also keeps the
 * highlight objects added for scoring combinations and destroys them on ClearHighlights.
 * CanCollect is a flag that callers set; it starts out true.
 */
using System;
using System.Collections.Generic;
using com.telrania.zonk.king.view.ftue;
using com.telrania.zonk.king.view.gameplay.common.components;
using com.telrania.zonk.king.view.gameplay.components;
using UnityEngine;

namespace com.telrania.zonk.king.view.ftue
{
    public class GameplayTutorial : TutorialController
    {
        public event Action HighlightDice;

        public Animator Animator { get; private set; }

        public int[] HighlightedDice { get; private set; }

        public bool CanCollect { get; private set; }

        [SerializeField]
        private CombinationsPanel _scoringCombinations;

        private readonly IList<GameObject> _combinationHighlights = new List<GameObject>();

        protected override void Awake()
        {
            base.Awake();
            Animator = GetComponent<Animator>();
            CanCollect = true;

            _scoringCombinations.Toggle.onValueChanged.AddListener(OnScoringCombinationsPanel);
        }

        public void Update()
        {
            // Releasing the primary mouse button sets TapOnScreen, so the animator can move on
            // after any tap.
            if (Input.GetMouseButtonUp(0))
            {
                Animator.SetTrigger("TapOnScreen");
            }
        }

        public void LateUpdate()
        {
            // The animator reads the trigger between Update and LateUpdate. Resetting it here
            // keeps a tap that no state used from carrying over into later frames.
            if (Input.GetMouseButtonUp(0))
            {
                Animator.ResetTrigger("TapOnScreen");
            }
        }

        public void FireTriggerRoll()
        {
            Animator.SetTrigger("Roll");
        }

        public void FireTriggerCollect()
        {
            Animator.SetTrigger("Collect");
        }

        public void SetSelectedScore(int value)
        {
            Animator.SetInteger("SelectedScore", value);
        }

        public void SetSelectDie(int faceValue)
        {
            Animator.SetInteger("SelectDie", faceValue);
        }

        public void ToggleIsBonusRound(bool value)
        {
            Animator.SetBool("IsBonusRound", value);
        }

        public void ToggleCanCollect(bool value)
        {
            CanCollect = value;
        }

        private void OnScoringCombinationsPanel(bool isActive)
        {
            Animator.SetBool("ScoringCombinationsPanel", isActive);
        }

        /// <summary>
        /// The array is stored before the event fires, so handlers can read it through
        /// HighlightedDice.
        /// </summary>
        public void HighlightTableDice(int[] dice)
        {
            HighlightedDice = dice;

            if (HighlightDice != null)
            {
                HighlightDice();
            }
        }

        public void ClearHighlights()
        {
            // Resets to an empty array rather than null, so readers see zero dice after a clear.
            HighlightedDice = new int[0];

            foreach (var highlight in _combinationHighlights)
            {
                Destroy(highlight);
            }

            _combinationHighlights.Clear();
        }

        /// <summary>
        /// This list now owns the object, and ClearHighlights destroys it.
        /// </summary>
        public void HighlightScoringCombination(GameObject highlight)
        {
            _combinationHighlights.Add(highlight);
        }
    }
}
