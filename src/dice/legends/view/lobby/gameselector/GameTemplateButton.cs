/*
 * Displays one game template on a lobby button: its cost, its required level, and optionally a
 * title, jackpot description and prize. Setup also moves an optional header object under the icon
 * container. The header's Animator mirrors whether the button is interactable through its Enable
 * bool, and Lock and Unlock set both. OnEnable reapplies the bool when the object turns on again.
 * A press raises ButtonClick with the template, but only after Setup has set one.
 */
using com.telrania.dice.legends.model.dto;
using System;
using TMPro;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
    public class GameTemplateButton : View
    {
        [SerializeField] private TextMeshProUGUI _title;
        [SerializeField] private TextMeshProUGUI _description;
        [SerializeField] private TextMeshProUGUI _cost;
        [SerializeField] private TextMeshProUGUI _prize;
        [SerializeField] private TextMeshProUGUI _level;
        [SerializeField] private Transform _iconContainer;
        [SerializeField] private Button _button;
        [SerializeField] private GameObject _lock;

        /// <summary>
        /// Set by Setup. It stays null when no header was given, and every use of it checks for
        /// that.
        /// </summary>
        private Animator _headerAnimator;

        public event Action<GameTemplateButton, GameTemplate> TemplateChanged;
        public event Action<GameTemplate> ButtonClick;

        public GameTemplate GameTemplate { get; private set; }
        /// <summary>
        /// Exposes the ConstantForce component on the lock object, read once in Awake.
        /// </summary>
        public ConstantForce WindForce { get; private set; }
        protected override void Awake()
        {
            base.Awake();
            _button.onClick.AddListener(OnButton);
            WindForce = _lock.GetComponent<ConstantForce>();
        }

        /// <summary>
        /// Reapplies the current interactable state to the header when the button becomes active,
        /// so the header matches the lock state after the object is re-enabled.
        /// </summary>
        public void OnEnable() {
            if(_headerAnimator != null)
                _headerAnimator.SetBool("Enable", _button.interactable);
        }

        private void OnButton()
        {
            // Clicks before Setup, or with no subscriber, are dropped.
            if (ButtonClick != null && GameTemplate != null)
            {
                ButtonClick(GameTemplate);
            }
        }

        /// <summary>
        /// Fills the texts and moves the header, if any, under the icon container. The template is
        /// assigned before TemplateChanged fires so the mediator's lock check can read it.
        /// </summary>
        public void Setup(GameTemplate gameTemplate, GameObject header)
        {
            // Each Setup replaces the animator reference, so a later call without a header clears
            // it.
            _headerAnimator = header != null ? header.GetComponent<Animator>() : null;
            // The N0 format adds group separators and no decimals. For example, 12500 shows as
            // 12,500 in an English culture.
            _cost.text = gameTemplate.Cost.ToString("N0");
            _level.text = gameTemplate.GameLevel.ToString();
            // Title, description and prize fields are optional, so prefab variants without them
            // still set up.
            if (_title != null)
            {
                _title.text = gameTemplate.Title;
            }
            if (_description != null)
            {
                // For example, a RoundNumber of 5 shows as "5 TURNS JACKPOT".
                _description.text = string.Format("{0} TURNS JACKPOT", gameTemplate.RoundNumber);
            }
            if (_prize != null)
            {
                _prize.text = gameTemplate.Win.ToString("N0");
            }
            if (header != null)
            {
                // With worldPositionStays false, the header keeps its local position and scale
                // relative to the container rather than its world placement.
                header.transform.SetParent(_iconContainer.transform, false);
            }
            GameTemplate = gameTemplate;
            if (TemplateChanged != null)
            {
                TemplateChanged(this, gameTemplate);
            }
        }

        /// <summary>
        /// Makes the button clickable again and sets the header's Enable bool to true when its
        /// animator is ready.
        /// </summary>
        public void Unlock()
        {
            _button.interactable = true;
            // Without a header (or before Setup) there is no animator to tell.
            if(_headerAnimator != null && _headerAnimator.isInitialized)
                _headerAnimator.SetBool("Enable", true);
        }

        public void Lock()
        {
            _button.interactable = false;
            // isInitialized is checked because an animator that is not yet initialized can't take
            // parameter changes.
            if(_headerAnimator != null && _headerAnimator.isInitialized)
                _headerAnimator.SetBool("Enable", false);
        }
    }
}
