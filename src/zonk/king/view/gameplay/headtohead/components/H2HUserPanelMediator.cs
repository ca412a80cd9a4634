/*
 * Extends the player panel for head-to-head play. When an opponent connects, the panel on the
 * matching side shows that player's user. On each change of current player, only the panel whose
 * side matches stays active. Base registration runs first and base removal runs before the
 * head-to-head handlers are detached.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.model.game.api;
using com.telrania.zonk.king.model.h2h.api;
using Sfs2X.Entities;
using strange.extensions.signal.impl;

namespace com.telrania.zonk.king.view.gameplay.headtohead.components
{
    public class H2HUserPanelMediator : PlayerPanelMediator
    {
        [Inject]
        public IH2HGameplayModel H2HGameplayModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            H2HGameplayModel.CurrentPlayerChanged += OnCurrentPlayerChanged;
            H2HGameplayModel.OpponentConnected += OnOpponentConnected;
        }

        private void OnOpponentConnected(IPlayerModel playerModel)
        {
            if (IsItMe(playerModel))
            {
                View.SetUser(playerModel.UserModel);
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            H2HGameplayModel.CurrentPlayerChanged -= OnCurrentPlayerChanged;
            H2HGameplayModel.OpponentConnected -= OnOpponentConnected;
        }

        private void OnCurrentPlayerChanged(IPlayerModel playerModel)
        {
            // Example: the local panel is active on the local player's turn and hidden on the
            // other player's turn.
            View.PlayerPanel.SetActive(IsItMe(playerModel));
        }
    }
}
