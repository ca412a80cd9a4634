/*
 * Keeps one player panel, either the local user's side or the other side, in step with gameplay
 * model events: running scores, round history, the turn timer and the round count. OnRegister
 * subscribes to the model and OnRemove detaches the same handlers. The panel's own player model is
 * learned only when PlayerJoinRoom reports a player on the panel's side. ObservePlayer then stores
 * it in _player and forwards its TotalScoreChanged to the view. OnScoringCombinationsChanged reads
 * _player, so it depends on that join having been seen first. IsItMe decides which side a player
 * belongs to.
 */
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.model.game.api;
using Sfs2X.Entities;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace com.telrania.dice.legends.view.gameplay.common.components.userpanel
{
    public class PlayerPanelMediator : EventMediator
    {
        /// <summary>
        /// Null until a player on this panel's side joins; OnRemove checks it before unsubscribing.
        /// </summary>
        private IPlayerModel _player;

        [Inject]
        public PlayerPanelView View { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public IScoringProcessor ScoringProcessor { get; set; }

        [Inject]
        public Signal<PopupData> ShowPopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        public override void OnRegister()
        {
            GameplayModel.ScoringCombinationsChanged += OnScoringCombinationsChanged;
            GameplayModel.RoundHistoryChanged += OnRoundHistoryChanged;
            GameplayModel.TimerStart += OnGameplayTimer;
            // The view method is bound directly, so OnRemove must remove the same method group to
            // detach it.
            GameplayModel.TimerStop += View.ResetTimer;
            GameplayModel.JoinGameplayRoom += OnJoinGameplayRoom;
            GameplayModel.PlayerJoinRoom += OnPlayerJoinRoom;
            // Only the local user's panel is filled from the injected user model at registration.
            if (View.PlayerIsMe)
            {
                View.SetUser(UserModel);
            }
        }

        private void OnScoringCombinationsChanged()
        {
            var player = GameplayModel.GetCurrentPlayer();
            // Only the panel whose side matches the current player updates its scores.
            if (!IsItMe(player))
            {
                return;
            }
            // History is looked up through _player, not the current player, so it relies on
            // ObservePlayer having run.
            var scorePanels = GameplayModel.GetRoundHistory(_player.UserModel.User).ToList();
            if (scorePanels.Count == 0 || !GameplayModel.RoundDice.Any())
            {
                return;
            }
            // A null combination list counts as 0. Example: RoundScore 150 and combinations worth
            // 100 and 50 give roundScore 300, and the total shown is TotalScore + 300.
            var combinationScore = GameplayModel.ScoringCombinations != null ? GameplayModel.ScoringCombinations.Sum(c => c.Score) : 0;
            var roundScore = player.RoundScore + combinationScore;
            View.SetTotalScore(player.TotalScore + roundScore);
            View.SetRoundScore(roundScore);
            // Combines the latest history entry's Label with the bonus that the scoring processor
            // computes for the current combinations.
            View.SetAdditionalScore(scorePanels.Last().Label + ScoringProcessor.GetBonusScore(GameplayModel.ScoringCombinations));
        }

        private void OnJoinGameplayRoom()
        {
            View.SetRoundCount(GameplayModel.RoundCount);
        }

        private void OnGameplayTimer()
        {
            // Only the current player's panel counts down; the other panel's timer is reset.
            if (IsItMe(GameplayModel.GetCurrentPlayer()))
            {
                View.StartTimer(GameplayModel.TurnTimeLimit);
                return;
            }
            View.ResetTimer();
        }

        public override void OnRemove()
        {
            GameplayModel.ScoringCombinationsChanged -= OnScoringCombinationsChanged;
            GameplayModel.RoundHistoryChanged -= OnRoundHistoryChanged;
            GameplayModel.TimerStart -= OnGameplayTimer;
            GameplayModel.TimerStop -= View.ResetTimer;
            GameplayModel.JoinGameplayRoom -= OnJoinGameplayRoom;
            GameplayModel.PlayerJoinRoom -= OnPlayerJoinRoom;
            // _player stays null if no matching player joined before removal.
            if (_player == null)
            {
                return;
            }
            _player.TotalScoreChanged -= View.SetTotalScore;
        }


        private void OnPlayerJoinRoom(IPlayerModel player)
        {
            if (!IsItMe(player))
            {
                return;
            }
            // Detaches after the first match, so TotalScoreChanged is subscribed once even if more
            // players join.
            GameplayModel.PlayerJoinRoom -= OnPlayerJoinRoom;
            ObservePlayer(player);
        }

        private void ObservePlayer(IPlayerModel player)
        {
            _player = player;
            _player.TotalScoreChanged += View.SetTotalScore;
        }

        private void OnRoundHistoryChanged(User user, System.Collections.Generic.IEnumerable<ScorePanel> scorePanels)
        {
            // Matches on side only: a local user's history fills the local panel, and any other
            // user's history fills the other panel.
            if (user.IsItMe == View.PlayerIsMe)
            {
                View.FillData(scorePanels);
            }
        }

        protected bool IsItMe(IPlayerModel playerModel)
        {
            // True when both are local or both are not. Example: the opponent panel (PlayerIsMe
            // false) and a non-local player (IsItMe false) match.
            return View.PlayerIsMe && playerModel.IsItMe || !View.PlayerIsMe && !playerModel.IsItMe;
        }
    }
}
