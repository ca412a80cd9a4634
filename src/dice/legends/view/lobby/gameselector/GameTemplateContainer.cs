/*
 * Serves as a slot in the game selector that shows a spinner until a button is placed in it. Once
 * the button is placed, the slot parents it, shows it and forwards its clicks as its own
 * ButtonClick event. Reset detaches the click handler, hides the button and shows the spinner
 * again.
 */
using com.telrania.dice.legends.model.dto;
using System;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
    public class GameTemplateContainer : View
    {
        [SerializeField] private GameObject _spinner;

        public event Action<GameTemplate> ButtonClick;

        public GameTemplateButton View { get; private set; }

        public void SetView(GameTemplateButton view)
        {
            View = view;

            view.gameObject.SetActive(true);
            // With worldPositionStays false, the button takes its layout from the container
            // instead of keeping its old world position.
            view.transform.SetParent(transform, false);

            view.ButtonClick += OnClick;

            // The spinner is hidden only once a button is in place.
            _spinner.SetActive(false);
        }

        private void OnClick(GameTemplate gameTemplate)
        {
            if (ButtonClick != null)
            {
                ButtonClick(gameTemplate);
            }
        }

        public void Reset()
        {
            if (View != null)
            {
                // Reset keeps the View reference and only hides the button, so the property still
                // returns it afterwards.
                View.ButtonClick -= OnClick;
                View.gameObject.SetActive(false);
            }
            _spinner.SetActive(true);
        }
    }
}
