/*
 * Connects the hourly bonus panel to the bonus state and service. On register it enables the
 * collect button from the current availability, follows availability and countdown changes through
 * state events, and asks the service for a fresh state. A click asks the service to collect. Only
 * a successful response sends an analytics hit and plays particles.
 */
using com.telrania.dice.legends.service.bonus.api;
using strange.extensions.mediation.impl;
using com.telrania.dice.legends.model.user.api;
using UnityEngine;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    public class LobbyBonusPanelMediator : EventMediator
    {
        [Inject] public LobbyBonusPanelView View { get; set; }

        [Inject] public IBonusService BonusService { get; set; }

        [Inject] public IBonusState BonusState { get; set; }

        public override void OnRegister()
        {
            View.CollectButton.onClick.AddListener(OnButton);
            // The button gets its initial state before the handlers are subscribed, so the panel
            // is correct even before the first state update arrives.
            View.CollectButton.interactable = BonusState.IsBonusAvailable;

            BonusState.BonusAvailable += OnBonusAvailable;
            BonusState.WaitingTimeChanged += OnWaitingTimeChanged;

            // This request comes after the subscriptions, so whatever it updates in the state
            // reaches this mediator's handlers.
            BonusService.RequestBonusState();
        }

        public void OnButton()
        {
            BonusService.CollectBonus(OnCollectBonusResponse);
        }

        private void OnCollectBonusResponse(bool success)
        {
            if (!success)
            {
                // A failed collect changes nothing here, and the button stays as the bonus state
                // last set it.
                return;
            }

            // Sends a Google Analytics event in the Lobby category. The -1 value is passed as is.
            GoogleAnalytics.Client.SendEventHit("Lobby", "Hourly Bonus Collected", string.Empty, -1, false);
            
            View.EmitParticles();
        }

        private void OnWaitingTimeChanged(int seconds)
        {
            View.UpdateWaitingTime(seconds);
        }

        private void OnBonusAvailable(bool value)
        {
            View.CollectButton.interactable = value;
        }

        public override void OnRemove()
        {
            // The state events are removed on teardown so the state object keeps no reference to a
            // destroyed mediator.
            BonusState.BonusAvailable -= OnBonusAvailable;
            BonusState.WaitingTimeChanged -= OnWaitingTimeChanged;
        }
    }
}
