/*
 * Tutorial mediator for the controls bar. The roll and save buttons start non-interactable. When
 * pressed, they disable both buttons and dispatch RollDiceCommand or CollectDiceCommand. Touching
 * the cup on the table acts as a roll press, but only while the roll button is interactable.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.view.gameplay.components;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.zonk.king.view.ftue
{
    public class TutorialControlsMediator : EventMediator
    {
        [Inject]
        public ControlsBar View { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public IGameplayStateMachine StateMachine { get; set; }

        [Inject]
        public TableView TableView { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            // Both buttons are disabled as soon as the mediator registers.
            View.ButtonRoll.interactable = false;
            View.ButtonSave.interactable = false;
            View.ButtonRoll.onClick.AddListener(OnButtonRoll);
            View.ButtonSave.onClick.AddListener(OnButtonSave);
            TableView.TouchCup += OnTouchCup;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.ButtonRoll.onClick.RemoveListener(OnButtonRoll);
            View.ButtonSave.onClick.RemoveListener(OnButtonSave);
            TableView.TouchCup -= OnTouchCup;
        }

        private void OnButtonSave()
        {
            // Both buttons are disabled before the dispatch, so no second save or roll can follow
            // until they are enabled again.
            if (View.ButtonSave.interactable)
            {
                View.ButtonSave.interactable = false;
                View.ButtonRoll.interactable = false;
                dispatcher.Dispatch(typeof (CollectDiceCommand));
            }
            else if (StateMachine.IsInState(GameplayState.Turn))
            {
                // A save press that is not allowed plays an alert, but only during the Turn state.
                View.PlayAlert();
            }
        }

        private void OnButtonRoll()
        {
            // Disables both buttons first, as the save path does, then dispatches the roll.
            View.ButtonSave.interactable = false;
            View.ButtonRoll.interactable = false;
            dispatcher.Dispatch(typeof(RollDiceCommand));
        }

        private void OnTouchCup()
        {
            // A cup touch is ignored unless roll is enabled, so it follows the same rule as the
            // roll button.
            if (View.ButtonRoll.interactable)
            {
                OnButtonRoll();
            }
        }
    }
}
