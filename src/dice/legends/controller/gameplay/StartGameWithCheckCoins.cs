/*
 * Starts a chosen game if the player's chips cover its cost, and otherwise opens the payment page
 * and waits. When the coins suffice at once, the game is selected and the command ends in Execute.
 * Otherwise the command is retained and listens for a successful purchase, a failed purchase and a
 * profile progress push. A start is attempted only after both the purchase success and the profile
 * push have arrived, in either order, and the chips are checked again at that point. Any failure
 * releases the command and reopens the popup it came from, if one was given.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.service.network.api;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using com.telrania.dice.legends.view.common.widgets;

namespace com.telrania.dice.legends.controller.gameplay {
    public class StartGameWithCheckCoins : EventCommand {
        /// <summary>
        /// Event payload: the popup to show again on failure, which may be null, and the game
        /// template to start.
        /// </summary>
        public class Settings {
            public readonly PopupData Source;
            public readonly GameTemplate Template;

            public Settings( PopupData source, GameTemplate template ) {
                Source = source;
                Template = template;
            }
        }

        [Inject( PlayerType.Me )]
        public ISfsUserProxy<GameUserVariable> UserVariableProxy { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public Signal<PopupData> ShowPopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject]
        public IPaymentsService PaymentService { get; set; }

        [Inject]
        public ILobbyService LobbyService { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }

        private Settings _settings;

        /// <summary>
        /// Both flags start false and are set by the two handlers; TryToStartGame goes on only when
        /// both are true.
        /// </summary>
        private bool _itemBoughtFromMarket;
        private bool _itemReceivedToProfile;

        /// <summary>
        /// Starts the game at once when the coins cover its cost; otherwise opens the payment page
        /// and waits for a purchase.
        /// </summary>
        public override void Execute() {
            _settings = (Settings) evt.data;
            if( IsCoinsEnough() ) {
                StartGame();
                return;
            }

            Retain();
            // The response handler and both event subscriptions added here are removed by the
            // Release override.
            GameServer.AddResponseHandler<ProgressDataPush>( ServiceType.PROFILE, HandleUserProfileProgress );
            PaymentService.BuyItemSuccess += OnBuyItemSuccess;
            // A failed purchase goes straight to the Fail override, which releases and reopens the
            // source popup.
            PaymentService.BuyItemFailed += Fail;
            ShowPopupSignal.Dispatch( new PopupData( Widget.PaymentPage, PopupAssetRegistry ) );
        }

        private void OnBuyItemSuccess() {
            _itemBoughtFromMarket = true;
            TryToStartGame();
        }

        private void HandleUserProfileProgress(ProgressDataPush response) {
            _itemReceivedToProfile = true;
            TryToStartGame();
        }

        private void TryToStartGame() {
            if (!_itemBoughtFromMarket || !_itemReceivedToProfile) {
                return;
            }

            DlLogger.LogInfo( DlLogger.LogCategory.Payments, "StartGameWithCheckCoins, BuyItemSuccess" );
            // Checked again after the purchase, since chips may still fall short; a cost of 1000
            // against 800 chips leads to Fail.
            if( IsCoinsEnough() ) {
                DlLogger.LogInfo( DlLogger.LogCategory.Payments, "StartGameWithCheckCoins, IsCoinsEnough" );
                StartGame();
                // Release rather than Fail, so the source popup is not shown again after a
                // successful start.
                Release();
            }
            else {
                DlLogger.LogInfo( DlLogger.LogCategory.Payments, "StartGameWithCheckCoins, Not Enough coins after purchase" );
                Fail();
            }
        }

        private void StartGame() {
            // The timer key is the game type's enum name.
            TimeTracker.StartTimer( _settings.Template.GameType.ToString() );
            LobbyService.SelectGame( _settings.Template );
        }

        private bool IsCoinsEnough() {
            // Pointing the proxy at the current user before the read makes the PROFILE variable
            // come from this user.
            UserVariableProxy.User = UserModel.User;
            var response = (ProfileDataResponse)UserVariableProxy.GetVariable<ISFSObject>(GameUserVariable.PROFILE).GetClass("data");
            // The comparison is inclusive: a cost of 500 with exactly 500 chips counts as enough.
            return _settings.Template.Cost <= response.UserBalance.Chips;
        }

        public override void Fail() {
            // Fail also releases, so every failure ends the command and drops its subscriptions
            // before the source popup reappears.
            base.Fail();
            Release();
            if( _settings.Source != null ) {
                ShowPopupSignal.Dispatch( _settings.Source );
            }
        }

        public override void Release() {
            base.Release();
            GameServer.RemoveResponseHandler<ProgressDataPush>( ServiceType.PROFILE, HandleUserProfileProgress );
            // Removing a C# event handler that was never added has no effect.
            PaymentService.BuyItemSuccess -= OnBuyItemSuccess;
            PaymentService.BuyItemFailed -= Fail;
        }
    }
}
