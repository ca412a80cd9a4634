/*
 * Sets up the lobby scene's StrangeIoC context: its injected values, the view-to-mediator pairs
 * and the command chains that the lobby's signals and events trigger. The constructor copies a
 * game-type-to-prefab-name table and the scene view's two asset registries into fields, and
 * mapBindings binds them as values. When the context starts, one sequence loads the profile, sets
 * up and starts the lobby, then starts the Facebook connect service. The other bindings are chains
 * for logout, account merge, purchase and login failure, each run step by step by the sequential
 * command binder.
 */
using com.telrania.dice.legends.controller.common;
using com.telrania.dice.legends.controller.ftue;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.lobby;
using com.telrania.dice.legends.controller.network;
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.controller.social;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.view.audio;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.ftue.lobby;
using com.telrania.dice.legends.view.lobby.bottompanel;
using com.telrania.dice.legends.view.lobby.gameselector;
using com.telrania.dice.legends.view.lobby.userbar;
using System.Collections.Generic;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.zonk.king.service.userservice.api;
using com.telrania.zonk.king.view;
using com.telrania.zonk.king.view.common.components;
using com.telrania.zonk.king.view.ftue;
using com.telrania.zonk.king.view.lobby;
using com.telrania.zonk.king.view.lobby.userbar;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.lobby
{
    public class LobbyContext : MVCSContext
    {
        /// <summary>
        /// Keys are the three game types that have a lobby button; a type not listed here has no
        /// prefab name to look up.
        /// </summary>
        private readonly IDictionary<GameType, string> _buttonPrefabs;
        private readonly IAssetRegistry _buttonPrefabRegistry;
        private readonly IAssetRegistry _popupPrefabRegistry;

        public LobbyContext(LobbyScreenView view, bool autoMapping)
            : base(view, autoMapping)
        {
            _buttonPrefabs = new Dictionary<GameType, string>
            {
                { GameType.H2H, "H2H" },
                { GameType.TOURNAMENT, "Tournament" },
                { GameType.JACKPOT, "Jackpot" }
            };
            _buttonPrefabRegistry = view.ButtonViewPrefabRegistry;
            _popupPrefabRegistry = view.PopupPrefabRegistry;
        }


        protected override void mapBindings()
        {
            // In a sequence each command waits for the one before it to finish, and Once drops the
            // binding after the first START, so the startup chain never runs again.
            commandBinder
                .Bind(ContextEvent.START)
                    .InSequence()
                    .To<RequestUserProfileCommand>()
                    .To<SetupLobbyCommand>()
                    .To<StartLobbyCommand>()
                    .To<FbStartConnectServiceCommand>()
                    .Once();

            // The table is bound under the ButtonPrefab name, so only injection points that ask
            // for that name receive it.
            injectionBinder.Bind<IDictionary<GameType, string>>().ToName(VariableType.ButtonPrefab).ToValue(_buttonPrefabs);
            // This registry is bound without a name, so any unnamed IAssetRegistry injection in
            // this context gets the popup registry. The lobby mediators that open popups depend on
            // this.
            injectionBinder.Bind<IAssetRegistry>().ToValue(_popupPrefabRegistry);
            // The same interface under the ButtonPrefab name returns the button prefab registry
            // instead, so the two registries never collide.
            injectionBinder.Bind<IAssetRegistry>().ToName(VariableType.ButtonPrefab).ToValue(_buttonPrefabRegistry);
            // One signal instance is created here and handed to every injectee that asks for the
            // ScrollLobby name, so they all share it.
            injectionBinder.Bind<Signal<int>>().ToName(SignalType.ScrollLobby).ToValue(new Signal<int>());

            // ToSingleton makes every injection of the state machine receive the same instance.
            injectionBinder.Bind<FacebookConnectFsm>().ToSingleton();
            // There is no ToSingleton here, so the binder builds a new service for each injection.
            injectionBinder.Bind<IFacebookConnectService>().To<FacebookConnectService>();

            mediationBinder.Bind<InputListener>().ToMediator<LobbyInputMediator>();
            mediationBinder.Bind<LobbyBonusPanelView>().ToMediator<LobbyBonusPanelMediator>();
            mediationBinder.Bind<UserBar>().ToMediator<UserBarMediator>();
            mediationBinder.Bind<GameTemplateScroll>().ToMediator<GameTemplateScrollMediator>();
            mediationBinder.Bind<GameTemplateButton>().ToMediator<GameTemplateButtonMediator>();
            mediationBinder.Bind<MegabonusDialogView>().ToMediator<MegabonusPopupMediator>();
            mediationBinder.Bind<LobbyBottomPanelView>().ToMediator<LobbyBottomPanelMediator>();
            mediationBinder.Bind<DropdownMenu>().ToMediator<ContextMenuMediator>();
            // The tutorial view is registered under its TutorialController abstraction, so the
            // mediator is bound through that type.
            mediationBinder.Bind<LobbyTutorial>().ToAbstraction<TutorialController>().ToMediator<LobbyTutorialMediator>();
            mediationBinder.Bind<AudioSystem>().ToMediator<AudioSystemMediator>();

            // These commands are keyed by their own type and have no event name.
            commandBinder.Bind<GetLeaderBoardCommand>().To<GetLeaderBoardCommand>();

            commandBinder.Bind<FbLoginCommand>().To<FbLoginCommand>();
            commandBinder.Bind<FbSendNotificationCommand>().To<FbSendNotificationCommand>();

            // Logout falls back to a guest session: it leaves Facebook and the game server,
            // selects the guest social identity, logs in again and reloads the profile, bonus,
            // gifts and tutorial state in that order.
            commandBinder.Bind<FbLogoutCommand>().InSequence()
                .To<FbLogoutCommand>()
                .To<LogoutGameServerCommand>()
                .To<SocialSelectGuestCommand>()
                .To<LoginSocialCommand>()
                .To<LoginGameServerCommand>()
                .To<RequestUserProfileCommand>()
                .To<RequetBonusStateCommand>()
                .To<RequestGiftsStateCommand>()
                .To<LoadTutorialStateCommand>();
            commandBinder.Bind<FbShowReminderPopup>().To<FbShowReminderPopup>();
            commandBinder.Bind<FbInviteFriends>().To<FbInviteFriends>();
            
            commandBinder.Bind<StartGameWithCheckCoins>().To<StartGameWithCheckCoins>();

            // After the item is bought, the success handling runs and then the Facebook reminder
            // popup.
            commandBinder.Bind<BuyCostItemCommand>().InSequence()
                .To<BuyCostItemCommand>()
                .To<PurchaseSuccessfullCommand>()
                .To<FbShowReminderPopup>();

            // The merge chain selects Facebook and logs in socially before it merges, then
            // restarts the game-server session and reloads state as the logout chain does.
            commandBinder.Bind<FbMergeAccountCommand>().InSequence()
                .To<SocialSelectFacebookCommand>()
                .To<LoginSocialCommand>()
                .To<FbMergeAccountCommand>()
                .To<LogoutGameServerCommand>()
                .To<LoginGameServerCommand>()
                .To<RequestUserProfileCommand>()
                .To<RequetBonusStateCommand>()
                .To<RequestGiftsStateCommand>()
                .To<LoadTutorialStateCommand>();

            // A failed or cancelled social login first reverts to the guest identity and then runs
            // the lobby-specific handler.
            commandBinder.Bind(LoginEvent.LoginFail).InSequence()
                .To<SocialSelectGuestCommand>()
                .To<SocialLoginFailLobbyCommand>();
            commandBinder.Bind(LoginEvent.LoginCancel).InSequence()
                .To<SocialSelectGuestCommand>()
                .To<SocialLoginCancelLobbyCommand>();

            // Pooled commands are reused from a pool instead of being built anew for each
            // dispatch.
            commandBinder.Bind<LoadGameTemplatePageCommand>().To<LoadGameTemplatePageCommand>().Pooled();
            commandBinder.Bind<FindGameTeplateLobbyIndexCommand>().To<FindGameTeplateLobbyIndexCommand>().Pooled();
        }
    }
}
