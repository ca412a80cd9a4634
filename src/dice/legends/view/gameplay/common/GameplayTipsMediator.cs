/*
 * Drives dice highlighting from two sources. The shared HighlightScoringDice and
 * ClearDiceHighlights signals act on the tips view immediately. Each change of the round's dice
 * clears old markers and, on the local player's turn, schedules markers over all scoring dice
 * after TipDelay seconds. Changes to the table dice make the view refresh its markers.
 */
namespace com.telrania.dice.legends.view.gameplay.common
{
    using System.Linq;
    using com.telrania.dice.legends.service.gameplay.api;
    using com.telrania.zonk.king.model.game.api;
    using com.telrania.zonk.king.view.gameplay.components;
    using strange.extensions.mediation.impl;
    using strange.extensions.signal.impl;

    public class GameplayTipsMediator : EventMediator
    {
        [Inject(GameplaySignal.HighlightScoringDice)]
        public Signal<System.Collections.Generic.IEnumerable<TableDie>> HighlightScoringDice { get; set; }
        
        [Inject(GameplaySignal.ClearDiceHighlights)]
        public Signal ClearDiceHighlights { get; set; }

        [Inject(GameplaySettings.TipDelay)]
        public float TipDelay { get; set; }
        
        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public IScoringProcessor ScoringProcessor { get; set; }
        
        [Inject]
        public GameplayTips View { get; set; }

        [Inject]
        public TableView TableView { get; set; }

        public override void OnRegister()
        {
            HighlightScoringDice.AddListener(View.HighlightDice);
            ClearDiceHighlights.AddListener(View.ClearHighlights);

            GameplayModel.RoundDiceChanged += OnRoundDiceChanged;
            TableView.DiceChanged += View.UpdateHighlights;
        }

        private void OnRoundDiceChanged()
        {
            View.ClearHighlights();

            // No tips are shown when the delay is zero or negative (the context binds 4), or when
            // another player is acting.
            if (TipDelay <= 0 || !GameplayModel.GetCurrentPlayer().IsItMe)
            {
                return;
            }
            
            var scoringCombinations = ScoringProcessor.GetScoringCombinations(GameplayModel.RoundDice);
            if (scoringCombinations == null)
            {
                return;
            }

            // The dice of all combinations are flattened and mapped to their table objects. These
            // are highlighted once the delay passes, unless another dice change clears them first.
            var dice = TableView.GetDice(scoringCombinations.SelectMany(m => m.Dice));
            View.HighlightDice(dice, TipDelay);
        }

        public override void OnRemove()
        {
            HighlightScoringDice.RemoveListener(View.HighlightDice);
            ClearDiceHighlights.RemoveListener(View.ClearHighlights);

            GameplayModel.RoundDiceChanged -= OnRoundDiceChanged;
            TableView.DiceChanged -= View.UpdateHighlights;
        }
    }
}
