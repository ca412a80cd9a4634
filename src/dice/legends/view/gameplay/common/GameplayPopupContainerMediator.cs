/*
 * Connects the popup container to the gameplay model. Round-history changes go straight to the
 * view. Each change of scoring combinations shows the bonus hint when the scoring processor
 * reports a positive bonus score for them.
 */
namespace com.telrania.dice.legends.view.gameplay.common
{
    using com.telrania.dice.legends.model.dto;
    using com.telrania.dice.legends.service.gameplay.api;
    using com.telrania.zonk.king.model.game.api;
    using Sfs2X.Entities;
    using strange.extensions.mediation.impl;

    public class GameplayPopupContainerMediator : EventMediator
    {
        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public IScoringProcessor ScoringProcessor { get; set; }

        [Inject]
        public GameplayPopupContainer View { get; set; }

        public override void OnRegister()
        {
            GameplayModel.RoundHistoryChanged += View.OnHistoryChanged;
            GameplayModel.ScoringCombinationsChanged += OnScoringCombinationsChanged;
        }

        private void OnScoringCombinationsChanged()
        {
            if (ScoringProcessor.GetBonusScore(GameplayModel.ScoringCombinations) > 0)
            {
                View.ShowHintBonusScore();
            }
        }

        public override void OnRemove()
        {
            // Unsubscribes the same method groups that OnRegister added. Equal delegates are
            // removed, so the view stops receiving model events.
            GameplayModel.RoundHistoryChanged -= View.OnHistoryChanged;
            GameplayModel.ScoringCombinationsChanged -= OnScoringCombinationsChanged;
        }
    }
}
