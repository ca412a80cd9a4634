/*
 * Scene harness that shows a head-to-head result dialog built from inspector values. Awake creates
 * and starts an empty context for this view. Start then builds a winner and a loser, wraps their
 * scores and deltas in a GameplayResult, and passes the dialog settings to the first IWidget found
 * on this object or its children.
 */
using com.telrania.dice.legends.model.user;
using strange.extensions.context.impl;
using System.Collections.Generic;
using UnityEngine;

namespace test.gameplay.dialog.result
{
    public class HeadToHeadResultTest : ContextView
    {
        [SerializeField] private Texture2D _winnerImage;
        [SerializeField] private Texture2D _loserImage;
        [SerializeField] private int _winnerScore;
        [SerializeField] private int _loserScore;
        [SerializeField] private double _coinBalance;
        [SerializeField] private double _coinBalanceDelta;       
        [SerializeField] private float _levelProgressDelta;
        [SerializeField] private int _levelExpirience;
        [SerializeField] private int _previousLevelExpirience;
        [SerializeField] private int _nextLevelExpirience;

        /// <summary>
        /// Maps no bindings; it only gives this view a started context.
        /// </summary>
        public class Context : MVCSContext
        {
            public Context(MonoBehaviour view, bool autoMapping) : base(view, autoMapping)
            {
            }

            protected override void mapBindings()
            {
            }
        }

        public void Awake()
        {
            context = new Context(this, true);
            context.Start();
        }
        /// <summary>
        /// Unity runs Start after Awake, so the context is already started when the widget is set
        /// up.
        /// </summary>
        public void Start()
        {
            // Only the winner gets a coin balance and level progress from the three experience
            // values; the loser carries just an image.
            UserModel winner = new UserModel() { Image = _winnerImage, CoinsBalance = _coinBalance };
            winner.SetLevelProgress(_levelExpirience, _previousLevelExpirience, _nextLevelExpirience);
            UserModel loser = new UserModel() { Image = _loserImage };                     
            // ScoreTable uses the two user objects as keys; they are separate instances, so the
            // initializer adds two entries.
            var gameplayResult = new com.telrania.zonk.king.model.game.impl.GameplayResult()
            {
                ScoreTable = new Dictionary<com.telrania.dice.legends.model.user.api.IUserModel,  int>()
                {
                    {winner, _winnerScore},
                    {loser, _loserScore}
                },
                Winner = winner,
                Loser = loser,
                CoinBalanceDelta = _coinBalanceDelta,
                LevelProgressDelta = _levelProgressDelta,
            };

            var settings = new com.telrania.dice.legends.view.gameplay.common.GameplayResultDialog.Settings
            (
                false,
                gameplayResult,
                winner,
                null,
                null
            );

            // Searches this object first, then its children; if no widget is found the call
            // returns null and Setup throws.
            var component = GetComponentInChildren<com.telrania.dice.legends.view.common.widgets.IWidget>();
            component.Setup(settings);
        }
    }
}
