/*
 * Extends the tutorial mediator for the gameplay tutorial by turning game activity into animator
 * inputs on the GameplayTutorial view. Roll and collect commands from the dispatcher fire animator
 * triggers. Model events for die selection and scoring combinations update the selected score, the
 * selected die and the bonus-round flag. The view's HighlightDice event is forwarded as a signal
 * that carries the matching table dice. The gameplay state machine is configured to enable the
 * animator when a turn starts from GameReady and to pass the tutorial at Finish.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.tutorial;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.ftue;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.view.gameplay.common.components;
using com.telrania.zonk.king.view.gameplay.components;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.signal.impl;

namespace com.telrania.zonk.king.view.ftue
{
    public class GameplayTutorialMediator : TutorialControllerMediator
    {
        [Inject]
        public IGameplayStateMachine StateMachine { get; set; }

        [Inject(PlayerType.Me)]
        public ISfsUserProxy<GameUserVariable> PlayerProxy { get; set; }

        [Inject]
        public ITutorialGamplayModel GameplayModel { get; set; }

        [Inject(GameplaySignal.HighlightScoringDice)]
        public Signal<IEnumerable<TableDie>> HighlightScoringDice { get; set; }

        [Inject(GameplaySignal.ClearDiceHighlights)]
        public Signal ClearDiceHighlights { get; set; }

        [Inject]
        public IScoringProcessor ScoringProcessor { get; set; }

        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        [Inject]
        public TableView TableView { get; set; }

        /// <summary>
        /// View is injected as the base TutorialController, and this cast expects it to be a
        /// GameplayTutorial.
        /// </summary>
        private GameplayTutorial Controller
        {
            get { return (GameplayTutorial) View; }
        }

        public override void OnRegister()
        {
            base.OnRegister();

            View = Controller;
            dispatcher.AddListener(typeof(RollDiceCommand), new EmptyCallback(Controller.FireTriggerRoll));
            // Collect runs on every CollectDiceCommand dispatch, and each run fires the animator's
            // Collect trigger.
            dispatcher.AddListener(typeof(CollectDiceCommand), new EmptyCallback(Collect));
            GameplayModel.DieSelected += SelectDie;
            GameplayModel.DieDeselected += DeselectDie;
            GameplayModel.ScoringCombinationsChanged += OnScoringCombinationsChanged;
            Controller.HighlightDice += OnDiceChanged;

            // The animator is enabled only when Turn is entered through the GameReady trigger, so
            // the tutorial animation waits until the game is ready.
            StateMachine.Configure(GameplayState.Turn)
                .OnEntryFrom(GameplayTrigger.GameReady, () => Controller.Animator.enabled = true);

            // Reaching Finish marks the tutorial as passed by name, separately from the Completed
            // path that the base mediator handles.
            StateMachine.Configure(GameplayState.Finish)
                .OnEntry(() => TutorialService.PassTutorial(View.Name));
        }

        public void SelectDie(int faceValue)
        {
            Controller.SetSelectDie(faceValue);
        }

        public void DeselectDie(int faceValue)
        {
            // Recomputes the score as the sum of all current combination scores while the deck is
            // valid, or 0 otherwise; combinations worth 100 and 50 give 150.
            Controller.SetSelectedScore(GameplayModel.IsDeckValid() ? GameplayModel.ScoringCombinations.Sum(c=>c.Score) : 0);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            dispatcher.RemoveListener(typeof(RollDiceCommand), new EmptyCallback(Controller.FireTriggerRoll));
            dispatcher.RemoveListener(typeof(CollectDiceCommand), new EmptyCallback(Collect));
            GameplayModel.DieSelected -= SelectDie;
            GameplayModel.DieDeselected -= DeselectDie;
            GameplayModel.ScoringCombinationsChanged -= OnScoringCombinationsChanged;
            Controller.HighlightDice -= OnDiceChanged;
        }

        private void OnDiceChanged()
        {
            // Maps the controller's highlighted dice to table dice and dispatches them to
            // highlight listeners.
            var dice = TableView.GetDice(Controller.HighlightedDice);
            HighlightScoringDice.Dispatch(dice);
        }

        private void OnScoringCombinationsChanged()
        {
            // Uses the same score rule as DeselectDie, then sets the bonus-round flag to match the
            // model.
            Controller.SetSelectedScore(GameplayModel.IsDeckValid() ? GameplayModel.ScoringCombinations.Sum(c => c.Score) : 0); 
            Controller.ToggleIsBonusRound(GameplayModel.IsBonusRoundAvailable());
        }

        public void Roll(int[] dice)
        {
            // The score, the combination highlights and the table dice highlights are all cleared
            // before the model rolls, so nothing from the previous roll stays highlighted.
            Controller.SetSelectedScore(0);
            Controller.ClearHighlights();
            ClearDiceHighlights.Dispatch();

            GameplayModel.RollDice(dice);
        }

        public void Collect()
        {
            // The trigger fires before the CanCollect check, so the animator reacts to blocked
            // collect attempts too.
            Controller.FireTriggerCollect();

            // While CanCollect is false, highlights stay in place and the model is not asked to
            // collect.
            if (!Controller.CanCollect)
            {
                return;
            }
            

            Controller.ClearHighlights();
            ClearDiceHighlights.Dispatch();

            GameplayModel.CollectDice();
        }
    }
}
