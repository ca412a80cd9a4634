/*
 * Fills in and runs the end-of-game dialog. Setup takes a Settings value holding the result, the
 * user model, the social flag and two callbacks. It shows winner and loser info with level
 * progress, animates the coin balance and explains abnormal endings, then subscribes the callbacks
 * and fires the animator trigger. The replay and close buttons invoke those callbacks and hide the
 * dialog. The untyped Setup overload lets generic widget code pass Settings boxed as object.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.tween;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.view.gameplay.headtohead.components;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gameplay.common
{
    public class GameplayResultDialog : AnimatedDialog, IWidget
    {
        /// <summary>
        /// Immutable bundle of everything Setup needs. Replay receives whether the result should be
        /// shared, and Close is raised from the close button through the Lobby event.
        /// </summary>
        public struct Settings
        {
            public readonly IGameplayResult GameplayResult;
            public readonly IUserModel UserModel;
            public readonly bool IsSocial;
            public readonly Action<bool> Replay;
            public readonly Action Close;

            public Settings(bool isSocial, IGameplayResult gameplayResult, IUserModel userModel, Action<bool> replay, Action close)
            {
                IsSocial = isSocial;
                GameplayResult = gameplayResult;
                Replay = replay;
                Close = close;
                UserModel = userModel;
            }
        }

        [SerializeField] private ResultPlayerInfo _winner;
        [SerializeField] private ResultPlayerInfo _looser;
        [SerializeField] private Button _replayButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Toggle _shareToggle;
        [SerializeField] private Tween _balance;
        [SerializeField] private TMPro.TextMeshProUGUI _winAmount;
        [SerializeField] private GameObject _loseType;
        [SerializeField] private TMPro.TextMeshProUGUI _loseTypeText;
        [SerializeField] private string _opponentLeftText;
        [SerializeField] private string _failedToLoadText;
        public event Action<bool> Replay;
        public event Action Lobby;

        protected override void Awake()
        {
            base.Awake();

            // Sends one screen hit per dialog instance, when the dialog wakes.
            GoogleAnalytics.Client.SendScreenHit("Popup_GameplayResult");

            if (_replayButton != null)
            {
                _replayButton.onClick.AddListener(OnReplayClick);
            }

            if (_closeButton != null)
            {
                _closeButton.onClick.AddListener(OnLobbyClick);
            }
        }

        private void OnLobbyClick()
        {
            if (Lobby != null)
            {
                Lobby.Invoke();
            }

            Hide();
        }

        private void OnReplayClick()
        {
            if (Replay != null)
            {
                // The share flag is true only when the toggle is both visible in the hierarchy and
                // checked, so a hidden toggle that was left on never requests sharing.
                Replay.Invoke(_shareToggle.gameObject.activeInHierarchy && _shareToggle.isOn);
            }

            Hide();
        }

        public void Setup(Settings args)
        {
            IGameplayResult gameplayResult = args.GameplayResult;
            IUserModel um = args.UserModel;

            // In social games the share toggle is turned on only when the local user won; a
            // non-social game hides it.
            if (args.IsSocial)
            {
                var winner = args.GameplayResult.Winner;
                if (winner != null && winner.User.IsItMe)
                {
                    _shareToggle.gameObject.SetActive(true);
                }
            }
            else
            {
                _shareToggle.gameObject.SetActive(false);
            }

            if (_loseType != null)
            {
                // Load failures and the opponent leaving show an explanatory label with the
                // serialized text; any other finish type hides the label.
                switch (args.GameplayResult.GameFinishType)
                {
                    case GameFinishType.LOAD_FAILED:
                        _loseType.SetActive(true);
                        _loseTypeText.text = _failedToLoadText;
                        break;
                    case GameFinishType.USER_LEAVE:
                        _loseType.SetActive(true);
                        _loseTypeText.text = _opponentLeftText;
                        break;
                    default:
                        _loseType.SetActive(false);
                        break;
                }
            }

            if (_winner != null)
            {
                // Scores are looked up in ScoreTable, keyed by the player objects, so the winner
                // and the loser must both be keys there.
                _winner.SetUser(gameplayResult.Winner, gameplayResult.ScoreTable[gameplayResult.Winner]);
                if (_winner.LevelProgressBar != null)
                {
                    _winner.SetLevelProgress(um.LevelProgress, gameplayResult.LevelProgressDelta);
                }
            }

            if (_looser != null)
            {
                _looser.SetUser(gameplayResult.Loser, gameplayResult.ScoreTable[gameplayResult.Loser]);
                if (_looser.LevelProgressBar != null)
                {
                    _looser.SetLevelProgress(um.LevelProgress, gameplayResult.LevelProgressDelta);
                }
            }

            if (_balance != null)
            {
                // The tween runs from the balance before the game to the current one. For example,
                // a balance of 1500 with a delta of 200 counts up from 1300 to 1500.
                _balance.Setup(Convert.ToInt32(um.CoinsBalance - gameplayResult.CoinBalanceDelta),
                    Convert.ToInt32(um.CoinsBalance));
            }

            if (_winAmount != null)
            {
                // N0 formats with group separators and no decimals; for example, 12500 shows as
                // 12,500 in an English culture.
                _winAmount.text = gameplayResult.CoinBalanceDelta.ToString("N0");
            }

            // The callbacks from Settings are attached to the button events here, so they fire on
            // the first click after Setup.
            Replay += args.Replay;
            Lobby += args.Close;
            Animator.SetTrigger("SettedUp");
        }

        public void Setup(object data)
        {
            // Throws InvalidCastException when data is not a Settings value.
            Setup((Settings) data);
        }
    }
}
