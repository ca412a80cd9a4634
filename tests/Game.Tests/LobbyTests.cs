using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using com.telrania.dice.legends;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.leaderboard.api;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.service.lobby.impl;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.service.payments.dto;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.view.audio;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gifts;
using com.telrania.dice.legends.view.gifts.collect;
using com.telrania.dice.legends.view.gifts.send;
using com.telrania.dice.legends.view.leaderboard;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.lobby.bottompanel;
using com.telrania.dice.legends.view.lobby.gameselector;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.pp;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.common.components;
using com.telrania.zonk.king.view.common.components.notification;
using com.telrania.zonk.king.view.facebook;
using com.telrania.zonk.king.view.leaderboard;
using com.telrania.zonk.king.view.lobby.userbar;
using com.telrania.zonk.king.view.overlay.notification;
using static Game.Tests.TestHost;

namespace Game.Tests
{
    [Collection("Engine")]
    public class LobbyTests
    {
        [Fact]
        public void LobbyStartShowsThePlayersGamesALevelUpScrollsToTheGamesItUnlocksAndAnAffordableOneStarts()
        {
            // Both locals are assigned by the layout callback when the Lobby scene is built, so
            // they are only non-null after the Lobby constructor has logged in.
            GameTemplateScroll scroll = null;
            UserBar bar = null;
            using (var lobby = new Lobby(root =>
            {
                // Carousel is called before the artwork is registered as missing, so that null
                // asset is in place when the carousel's buttons are first built.
                scroll = Carousel(root);
                // The Masters Cup's artwork is missing from its bundle: its button is built without it.
                EngineHost.RegisterAsset("templates", "tournament_masters", null);
                bar = Build<UserBar>(root, "UserBar");
            }))
            {
                // Right after login the first page of templates has been requested: 6 templates
                // exist, page 0 shows four, and the fourth is locked at level 2.
                var model = lobby.Host.Get<ILobbyModel>();
                Assert.Equal("Lobby", lobby.Host.Loaded.Last());
                Assert.Equal(6, model.TemplateCount);
                Assert.Equal(new[] { 0 }, model.RequestedPages);
                Assert.Equal(new[] { "Beginner Duel", "Lucky Jackpot", "Rookie Cup", "Pro Duel" }, Shown(scroll));
                Assert.Equal(new[] { true, true, true, false }, Unlocked(scroll));
                Assert.Equal("2", Get<TextMeshProUGUI>(bar, "_level").text);
                Assert.Equal("150", Get<TextMeshProUGUI>(bar, "_balance").text);

                // Raising the level by 3 takes it from 2 to 5 and the balance from 150 to 1,650, a
                // gain of 1,500. The frames give the carousel time to request page 1 and scroll to
                // the newly unlocked games.
                lobby.Host.Server.LevelUp("guest-eve", 3);
                Frames(90);

                Assert.Equal(new[] { 0, 1 }, model.RequestedPages);
                // The second page starts with the last game of the first page and adds the two
                // templates that follow it, so 6 templates fill both pages. The Masters Cup, whose
                // artwork is missing, still gets a button, but that button stays locked.
                Assert.Equal(new[] { "Pro Duel", "High Roller Jackpot", "Masters Cup" }, Shown(scroll));
                Assert.Equal(new[] { true, true, false }, Unlocked(scroll));
                Assert.Equal("5", Get<TextMeshProUGUI>(bar, "_level").text);
                Assert.Equal("1,650", Get<TextMeshProUGUI>(bar, "_balance").text);

                // Scrolling back to the start shows page 0 again, and RequestedPages stays { 0, 1
                // }, so a page already fetched is not requested a second time.
                scroll.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0;
                Frames(5);
                Assert.Equal(new[] { "Beginner Duel", "Lucky Jackpot", "Rookie Cup", "Pro Duel" }, Shown(scroll));
                Assert.Equal(new[] { 0, 1 }, model.RequestedPages);

                // Pressing an unlocked, affordable game selects it and loads its gameplay scene
                // straight away.
                Press(Slots(scroll).Single(b => b.GameTemplate.Title == "Beginner Duel"), "_button");
                Assert.Equal("Beginner Duel", model.SelectedGame.Title);
                Assert.Equal("HeadToHeadGameplay", lobby.Host.Loaded.Last());
            }
        }

        [Fact]
        public void SelectingAGameTheCoinsDoNotCoverOpensThePaymentPageWhosePaidBuyStartsIt()
        {
            GameTemplateScroll scroll = null;
            UserBar bar = null;
            using (var lobby = new Lobby(root =>
            {
                scroll = Carousel(root);
                bar = Build<UserBar>(root, "UserBar");
            }))
            {
                // PaymentPage and the success popup must be registered before the press, because
                // the 150-coin balance does not cover Lucky Jackpot and the press opens the
                // payment page.
                PaymentPage();
                Popup<PurchaseSuccessView>(Widget.PurchaseSuccess);

                Press(Slots(scroll).Single(b => b.GameTemplate.Title == "Lucky Jackpot"), "_button");

                var offers = Offers(lobby);
                // The offers are listed from the largest amount down, so index 0 is 15,000 and
                // index 2 is 1,000.
                Assert.Equal(new[] { "15,000", "6,000", "1,000" }, offers.Select(o => o.GetComponentInChildren<TextMeshProUGUI>().text));
                // PayNextPurchase is not set at this point, so this buy fails in the store and the
                // purchase popup opens with its failure content.
                offers[0].onClick.Invoke();
                Frames(10);

                var failure = lobby.Popups.GetComponentInChildren<PurchaseSuccessView>();
                Assert.True(Get<GameObject>(failure, "_failContent").activeSelf);
                Assert.False(Get<GameObject>(failure, "_successContent").activeSelf);
                // After the failure the payment service's BuyItemFailed delegate holds no handler,
                // and the scene has not changed.
                Assert.Null(Get<Action>(lobby.Host.Get<IPaymentsService>(), "BuyItemFailed"));
                Assert.Equal("Lobby", lobby.Host.Loaded.Last());

                // Paid, the 1,000 chips bought reach the balance and the game starts (its scene replaces the user bar).
                Press(failure, "_confirmButton");
                // The failed attempt is dismissed, both the popup and the payment page, before the
                // game is pressed again, so the second attempt opens a fresh payment page.
                Press(lobby.Popups.GetComponentInChildren<PaymentPageView>(), "_closeButton");
                Press(Slots(scroll).Single(b => b.GameTemplate.Title == "Lucky Jackpot"), "_button");
                OnePF.OpenIAB.PayNextPurchase = true;
                Offers(lobby)[2].onClick.Invoke();
                Frames(10);
                // The balance of 150 plus the 1,000 bought gives 1,150, which covers the game, so
                // it starts without another press.
                Assert.Equal(1150, lobby.Host.Get<IUserModel>().CoinsBalance);
                Assert.Equal("Lucky Jackpot", lobby.Host.Get<ILobbyModel>().SelectedGame.Title);
                Assert.Equal("JackpotGameplay", lobby.Host.Loaded.Last());
            }
        }

        [Fact]
        public void BottomPanelCollectsTheHourlyBonusCountsGiftsAndOpensTheLeaderboard()
        {
            LobbyBottomPanelView panel = null;
            UserBar bar = null;
            using (var lobby = new Lobby(root =>
            {
                panel = Build<LobbyBottomPanelView>(root, "BottomPanel");
                bar = Build<UserBar>(root, "UserBar");
            }))
            {
                Popup<LeaderboardView>(Widget.LeaderboardPopup);
                // The bonus panel's particle list is replaced with one inactive object, so the
                // test can see whether collecting turns the particles on.
                var bonus = Get<LobbyBonusPanelView>(panel, "_bonusPanel");
                var particles = new GameObject("Coins");
                particles.SetActive(false);
                Set(Get<ParticleSystemController>(bonus, "_particleSystemController"), "_particles", new[] { particles });
                Frames(5);
                // The gifts count and the ready text are read after five frames, which lets the
                // panel fill in its values from the login data.
                Assert.Equal("2", Get<TextMeshProUGUI>(panel, "_giftsCountText").text);
                Assert.Equal("COLLECT FREE CHIPS", Get<TextMeshProUGUI>(bonus, "_timeText").text);

                // Collecting the hourly bonus adds 500 (150 becomes 650), switches the particles
                // on, disables the button and starts a countdown to the next bonus.
                bonus.CollectButton.onClick.Invoke();
                Frames(70);
                Assert.True(particles.activeSelf);
                Assert.False(bonus.CollectButton.interactable);
                Assert.Equal("FREE COINS IN 0:59:58", Get<TextMeshProUGUI>(bonus, "_timeText").text);
                Assert.Equal("650", Get<TextMeshProUGUI>(bar, "_balance").text);

                // The trailing number given to Press is taken here as the count of frames to run
                // after the click, which gives the leaderboard popup time to open and load its
                // list.
                Press(panel, "_friendsButton", 5);
                var leaderboard = lobby.Popups.GetComponentInChildren<LeaderboardView>();
                Assert.Equal(new[] { "Carl", "Bea", "Eve" }, Rows(leaderboard));
                var friends = Get<Toggle>(leaderboard, "_toggleFriends");
                // ChangeFilter is wired to the toggle by hand, so setting isOn below is what
                // changes the leaderboard's filter.
                friends.onValueChanged.AddListener(leaderboard.ChangeFilter);
                friends.isOn = true;
                Frames(5);
                // The friends filter of a guest has no rows, and the logo image is shown in their
                // place.
                Assert.Empty(Rows(leaderboard));
                Assert.True(Get<Image>(leaderboard, "_logo").gameObject.activeSelf);

                // Back to all players, away and back again before the first list came: one list shows.
                friends.isOn = false;
                friends.isOn = true;
                friends.isOn = false;
                Frames(5);
                // Three quick switches within one frame leave the filter on all players, and the
                // list shows once with no duplicated rows, so the replies to the earlier switches
                // do not add rows of their own.
                Assert.Equal(new[] { "Carl", "Bea", "Eve" }, Rows(leaderboard));
            }
        }

        [Fact]
        public void SettingsMenuMutesMusicAndSoundShowsHelpAndAboutAndRatesAndTheBackKeyQuits()
        {
            AudioMixer mixer = null;
            using (var lobby = new Lobby(root =>
            {
                // The mixer is created inside the build callback and kept in the outer local, so
                // the test can read which snapshot the audio system switches to.
                Build<AudioSystem>(root, "Audio", audio => Set(audio, "_audioMixer", mixer = new AudioMixer()));
                Build<InputListener>(root, "Input");
            }))
            {
                Popup<AnimatedDialog>(Widget.HelpPopup);
                Popup<AboutDialog>(Widget.AboutPopup);
                Popup<Dialog>(Widget.Dialog);
                // The menu is built inactive by the Lobby layout, so the lookup includes inactive
                // objects and the menu is then shown by hand.
                var menu = lobby.Root.GetComponentsInChildren<DropdownMenu>(true).Single();
                menu.gameObject.SetActive(true);
                Assert.True(menu.MusicToggle.isOn && menu.SoundToggle.isOn);
                Assert.False(menu.FbDisconnectButton.gameObject.activeSelf);

                // Turning music off selects the music-only mute snapshot, and turning sound off
                // afterwards selects the full mute snapshot, so the snapshot chosen depends on
                // both toggles.
                menu.MusicToggle.isOn = false;
                Assert.Equal("MuteMusic", Get<AudioMixerSnapshot>(mixer, "_current").name);
                menu.SoundToggle.isOn = false;
                Assert.Equal("Mute", Get<AudioMixerSnapshot>(mixer, "_current").name);
                // Hiding and reopening the menu shows both toggles still off, so the mute settings
                // outlive the menu's visibility.
                menu.Hide();
                menu.gameObject.SetActive(true);
                Assert.False(menu.MusicToggle.isOn || menu.SoundToggle.isOn);

                menu.GameRulesButton.onClick.Invoke();
                Frames(3);
                // Opening the rules closes the menu first and then opens the help popup.
                Assert.False(menu.gameObject.activeSelf);
                Assert.Contains("HelpPopup(Clone)", lobby.Popups.GetComponentsInChildren<AnimatedDialog>().Select(d => d.name));
                menu.AboutButton.onClick.Invoke();
                Frames(3);
                Get<Button>(lobby.Popups.GetComponentInChildren<AboutDialog>(), "_supportButton").onClick.Invoke();
                menu.RateUsButton.onClick.Invoke();
                // The support link carries the user id and name of the logged-in guest, and the
                // rate button opens the store page. Both are checked through the captured log.
                Assert.Contains("Application.OpenURL: https://support.example/dice_legends_support_pc_main.do?user_id=3&user_name=Eve", lobby.Log);
                Assert.Contains("Application.OpenURL: market://details?id=com.telrania.dicelegends", lobby.Log);

                // Escape opens a confirmation dialog. Confirming it both asks the engine to quit
                // and logs the user out of the game server.
                EngineHost.PressKey(KeyCode.Escape);
                Frames(3);
                var dialog = lobby.Popups.GetComponentInChildren<Dialog>();
                Assert.Equal("Are you sure you want\nto quit the game?", Get<Text>(dialog, "_message").text);
                Press(dialog, "_confirm", 3);
                Assert.True(EngineHost.QuitRequested);
                Assert.False(lobby.Host.Get<IGameServer>().IsLoggedIn);
            }
        }

        [Fact]
        public void NotificationBarShowsLevelUpJackpotAndTournamentResultsOneAtATime()
        {
            using (var lobby = new Lobby())
            {
                // The notification bar hangs under the parent of the popup container, and it gets
                // a one-second lifetime and a registry of the three notification prefabs before
                // its first notification arrives.
                var bar = Build<NotificationBar>(lobby.Popups.transform.parent.gameObject, "Notifications", view =>
                {
                    Set(view, "_timeToLive", 1f);
                    Set(view, "_prefabRegistry", Registry("notifications", "LevelUpNotification", "JackpotResultNotification", "TournamentResultNotification"));
                });
                Prefab<LevelUpNotificationView>("notifications", "LevelUpNotification");
                Prefab<JackpotNotification>("notifications", "JackpotResultNotification");
                Prefab<TournamentNotification>("notifications", "TournamentResultNotification");
                var rookieCup = new GameTemplate { Id = 3, Title = "Rookie Cup", BundleName = "templates", AssetName = "tournament_rookie" };

                // A level-up, a jackpot finish and a tournament finish are queued in one go. After
                // five frames only the level-up is shown, and the bar has a single child.
                lobby.Host.Server.LevelUp("guest-eve", 1);
                lobby.Host.Server.Push("guest-eve", ServiceType.JACKPOT, new FinishJackpotPush(new GameTemplate { Id = 2 }));
                lobby.Host.Server.Push("guest-eve", ServiceType.TOURNAMENT, new TournamentFinishGamePush(1, 1500, null, rookieCup));
                Frames(5);
                var levelUp = bar.GetComponentInChildren<LevelUpNotificationView>();
                // Raising the level by 1 shows level 3 with a 500-coin bonus.
                Assert.Equal(new[] { "3", "500" }, new[] { "_level", "_bonusCoins" }.Select(f => Get<TextMeshProUGUI>(levelUp, f).text));
                Assert.Single(bar.transform);

                // Each further 30 frames lets the shown notification's one-second lifetime run out
                // and the next one in the queue take its place, in the order they were pushed.
                Frames(30);
                Assert.Equal("template:2", Get<TextMeshProUGUI>(bar.GetComponentInChildren<JackpotNotification>(), "_textField").text);
                Frames(30);
                var tournament = bar.GetComponentInChildren<TournamentNotification>();
                Assert.Equal("Rookie Cup", Get<TextMeshProUGUI>(tournament, "_tournamentTitle").text);
                Assert.Equal("1,500", Get<TextMeshProUGUI>(tournament, "_prize").text);
                // The tournament notification shows the template's title, the prize with a
                // thousands separator, and one icon built from the template's bundle and asset.
                Assert.Single(Get<RectTransform>(tournament, "_iconContainer"));
                Assert.Single(bar.transform);
            }
        }

        [Fact]
        public void FacebookConnectFromTheGiftsPopupMergesTheGuestAndItsGiftsAreCollectedAndSent()
        {
            LobbyBottomPanelView panel = null;
            UserBar bar = null;
            // The layout callback is kept in a variable so the second Lobby below can reuse it.
            // Each time it runs it reassigns panel and bar to the views of the lobby being built.
            Action<GameObject> views = root =>
            {
                panel = Build<LobbyBottomPanelView>(root, "BottomPanel");
                bar = Build<UserBar>(root, "UserBar");
            };
            using (var lobby = new Lobby(views))
            {
                Popup<GiftsDialogView>(Widget.GiftsPopup);
                Popup<FbSuccessView>(Widget.FbSuccess);
                Popup<Dialog>(Widget.Dialog);
                // Bea's client (user 1) sends a coupon to Alex, the Facebook account Eve connects.
                Web.WebServer.Handle(RuntimeConfig.NetworkConfig.GetServiceConfig<CouponConfig>().GetRequestUrl(CouponConfig.RequestType.CreateSend),
                    new Dictionary<string, string> { { "userId", "1" }, { "sessionId", "1" }, { "firstName", "Bea" }, { "lastName", "Sample" }, { "typeId", "1" }, { "receiver", "10000000000001" } });
                Press(panel, "_giftsButton", 5);
                Press(lobby.Popups.GetComponentInChildren<GiftsDialogView>(), "_fbConnectButton");
                Press(lobby.Popups.GetComponentInChildren<FbSuccessView>(), "_okBtn");
                var gifts = lobby.Popups.GetComponentInChildren<GiftsDialogView>();
                // After the Facebook connect, the gifts popup shows the invite button and lists
                // the account's friends as send targets.
                Assert.True(Get<Button>(gifts, "_inviteFriendsButton").gameObject.activeSelf);
                var friends = Get<GiftsSendView>(gifts, "_sendContent").GetComponentsInChildren<GiftSendItemView>();
                Assert.Equal(new[] { "Carl Sample", "Bea Sample" }, friends.Select(f => Get<TextMeshProUGUI>(f, "_name").text));
                Press(friends[0], "_button", 5);
                Assert.True(friends[0].IsSent);

                // Switching to the collect tab lists daily gifts and then coupons. The panel count
                // of 3 matches the rows that can be collected, one row fewer than the four listed.
                gifts.SetCollectGifts();
                Frames(5);
                var collect = Get<GiftsCollectView>(gifts, "_collectContent");
                Assert.Equal("Collect 50 gifts max each day", Get<TextMeshProUGUI>(collect, "_footerText").text);
                Assert.Equal("3", Get<TextMeshProUGUI>(panel, "_giftsCountText").text);
                var daily = collect.GetComponentsInChildren<DailyGiftItemView>();
                var coupon = collect.GetComponentsInChildren<GiftCollectItemView>().Single();
                Assert.Equal(new[] { "Carl Sample", "Bea Sample", "Bea" }, daily.Select(d => Get<TextMeshProUGUI>(d, "_name").text)
                    .Append(Get<TextMeshProUGUI>(coupon, "_name").text));
                Assert.Equal("10000000000002", coupon.Coupon.senderSnId);
                // Each collect adds 100, as 1,250 to 1,350 shows. Collecting two items and sending
                // a second gift (friends[1]) takes the count from 3 down to 1.
                Press(daily[0], "_collectButton", 70);
                Assert.Equal("1,250", Get<TextMeshProUGUI>(bar, "_balance").text);
                Press(coupon, "_collectGiftButton", 70);
                Assert.Equal("1,350", Get<TextMeshProUGUI>(bar, "_balance").text);
                Assert.True(daily[0].IsCollected && coupon.IsCollected && friends[1].IsSent);
                Assert.Equal("1", Get<TextMeshProUGUI>(panel, "_giftsCountText").text);

                // Another device of hers collects the last daily gift: this row's collect fails and is offered again.
                lobby.Host.Get<IGameServer>().SendRequest<CollectDailyGiftRequest, CollectDailyGiftResponse>(ServiceType.GIFT, new CollectDailyGiftRequest(), r => { });
                Press(daily[1], "_collectButton", 70);
                // After the refused collect, the row's button is shown again, its spinner is
                // hidden and the row is not marked collected.
                Assert.True(Get<Button>(daily[1], "_collectButton").gameObject.activeSelf);
                Assert.False(Get<GameObject>(daily[1], "_spinner").activeSelf || daily[1].IsCollected);

                // Inviting friends shows a success dialog. Confirming it leaves one gifts popup,
                // which is a new instance, and its send tab reports that every gift has been sent.
                Press(gifts, "_inviteFriendsButton", 5);
                var dialog = lobby.Popups.GetComponentInChildren<Dialog>();
                Assert.Equal("Invite was sent successfully!", Get<Text>(dialog, "_message").text);
                Press(dialog, "_confirm");
                var reopened = lobby.Popups.GetComponentsInChildren<GiftsDialogView>().Single();
                Assert.NotSame(gifts, reopened);
                reopened.SetSendGifts();
                Frames(5);
                Assert.True(Get<GameObject>(Get<GiftsSendView>(reopened, "_sendContent"), "_allGiftsWereSent").activeSelf);
            }

            // Carl, who got Alex's gift above, logs in with Facebook on his own device and collects it.
            using (var carl = new Lobby(views, "10000000000003"))
            {
                Popup<GiftsDialogView>(Widget.GiftsPopup);
                Press(panel, "_giftsButton", 5);
                var gifts = carl.Popups.GetComponentInChildren<GiftsDialogView>();
                gifts.SetCollectGifts();
                Frames(5);
                var coupon = Get<GiftsCollectView>(gifts, "_collectContent").GetComponentsInChildren<GiftCollectItemView>().Single();
                Assert.Equal("Alex", Get<TextMeshProUGUI>(coupon, "_name").text);
                Assert.Equal("10000000000001", coupon.Coupon.senderSnId);
                // The coupon sent earlier is collected on the other account, adding 100 to its
                // 54,000 balance.
                Assert.Equal("54,000", Get<TextMeshProUGUI>(bar, "_balance").text);
                Press(coupon, "_collectGiftButton", 70);
                Assert.Equal("54,100", Get<TextMeshProUGUI>(bar, "_balance").text);
            }
        }

        [Fact]
        public void PaidPurchaseShowsItsSuccessAndTheReminderThatFollowsConnectsFacebook()
        {
            UserBar bar = null;
            using (var lobby = new Lobby(root => bar = Build<UserBar>(root, "UserBar")))
            {
                PaymentPage();
                Popup<PurchaseSuccessView>(Widget.PurchaseSuccess);
                Popup<FbConnectView>(Widget.FbReminder);
                Popup<FbSuccessView>(Widget.FbSuccess);
                // The buy is paid, so the success content shows the amount bought and the payment
                // page closes. The balance reaches 15,150 (150 plus 15,000) only after a further
                // 60 frames.
                Press(bar, "_getChipsButton", 5);
                OnePF.OpenIAB.PayNextPurchase = true;
                Offers(lobby)[0].onClick.Invoke();
                Frames(10);
                var success = lobby.Popups.GetComponentInChildren<PurchaseSuccessView>();
                Assert.True(Get<GameObject>(success, "_successContent").activeSelf);
                Assert.Equal("15,000", Get<TextMeshProUGUI>(success, "_amount").text);
                Assert.Null(lobby.Popups.GetComponentInChildren<PaymentPageView>());
                Frames(60);
                Assert.Equal("15,150", Get<TextMeshProUGUI>(bar, "_balance").text);

                // Confirming the success popup brings up the Facebook reminder. Connecting from it
                // adds 1,000 (15,150 becomes 16,150), hides the connect button in the user bar and
                // returns the connect state machine to Idle.
                Press(success, "_confirmButton", 5);
                Press(lobby.Popups.GetComponentInChildren<FbConnectView>(), "_connect");
                Press(lobby.Popups.GetComponentInChildren<FbSuccessView>(), "_okBtn", 70);
                Assert.Equal(PlatformType.Facebook, lobby.Host.Get<ISocialPlatformProxy>().ActivePlatformType);
                Assert.Equal("16,150", Get<TextMeshProUGUI>(bar, "_balance").text);
                Assert.False(Get<Button>(bar, "_fbConnectButton").gameObject.activeSelf);
                Assert.True(Get<FacebookConnectFsm>(lobby.Root.GetComponent<LobbyScreenView>()).IsInState(FacebookConnectFsm.FbState.Idle));
            }
        }

        [Fact]
        public void RecoveryConfirmsThePurchasesTheStoreStillHoldsAndEndsOnceThoughTheServerRefusesOne()
        {
            UserBar bar = null;
            using (var lobby = new Lobby(root => bar = Build<UserBar>(root, "UserBar")))
            {
                PaymentPage();
                Popup<PurchaseSuccessView>(Widget.PurchaseSuccess);
                Press(bar, "_getChipsButton", 5);
                var payments = lobby.Host.Get<IPaymentsService>();
                var recovered = 0;
                // The counter counts RecoveryComplete events, so the test can check that recovery
                // ends exactly once.
                payments.RecoveryComplete += () => recovered++;
                // An earlier run paid two offers in the store and ended before consuming them; the server had confirmed the first.
                var capi = RuntimeConfig.NetworkConfig.GetServiceConfig<CApiConfig>();
                var user = new Dictionary<string, string> { { "userId", lobby.Host.Get<IUserModel>().UserId.ToString() }, { "paymentPageId", "1" } };
                // Each offer gets a server transaction whose ticket is read from the JSON body,
                // and is then paid in the store with that ticket. Only the first transaction is
                // also confirmed on the server.
                foreach (var (option, sku) in new[] { ("1", "coins_1000"), ("3", "coins_15000") })
                {
                    var created = Web.WebServer.Handle(capi.GetRequestUrl(CApiConfig.RequestType.CreateTransaction), new Dictionary<string, string>(user) { { "paymentOptionId", option } });
                    var ticket = BaseJsonDto.ExtractResult<CreateTransactionResponse>(System.Text.Encoding.UTF8.GetString(created.Body)).TransactionTicket.ToString();
                    OnePF.OpenIAB.PayNextPurchase = true;
                    OnePF.OpenIAB.purchaseProduct(sku, ticket);
                    if (option == "1")
                        Web.WebServer.Handle(capi.GetRequestUrl(CApiConfig.RequestType.UpdateTransaction), new Dictionary<string, string>(user) { { "transactionTicket", ticket } });
                }

                // Recovery credits both held purchases: 150 plus 1,000 plus 15,000 gives 16,150,
                // and RecoveryComplete fires once even though the server refuses one of them.
                payments.RecoveryPurchases();
                Frames(10);
                Assert.Equal(1, recovered);
                Assert.Equal(16150, lobby.Host.Get<IUserModel>().CoinsBalance);

                // A later buy is no part of the recovery.
                OnePF.OpenIAB.PayNextPurchase = true;
                // The later 1,000 buy takes the balance to 17,150 and does not raise the recovery
                // count.
                Offers(lobby)[2].onClick.Invoke();
                Frames(10);
                Assert.Equal(17150, lobby.Host.Get<IUserModel>().CoinsBalance);
                Assert.Equal(1, recovered);
            }
        }

        [Fact]
        public void FacebookConnectFromTheMenuThenAShareAndTheLogoutBackToTheGuest()
        {
            LobbyBottomPanelView panel = null;
            using (var lobby = new Lobby(root => panel = Build<LobbyBottomPanelView>(root, "BottomPanel")))
            {
                Popup<LeaderboardView>(Widget.LeaderboardPopup);
                Popup<FbConnectView>(Widget.FbConnect);
                Popup<FbSuccessView>(Widget.FbSuccess);
                Popup<Dialog>(Widget.Dialog);
                var menu = lobby.Root.GetComponentsInChildren<DropdownMenu>(true).Single();
                menu.gameObject.SetActive(true);
                menu.FbConnectButton.onClick.Invoke();
                Frames(5);
                Press(lobby.Popups.GetComponentInChildren<FbConnectView>(), "_connect");
                Press(lobby.Popups.GetComponentInChildren<FbSuccessView>(), "_okBtn");
                Assert.Equal("10000000000001", lobby.Host.Get<IUserModel>().User.Name);

                // The first share's permission dialog is declined: nothing is posted.
                FB.StandInDeclined = new[] { "publish_actions" };
                ((LobbyService)lobby.Host.Get<ILobbyService>()).Dispatcher.Dispatch(typeof(FbShareOgCommand),
                    new FbShareOgCommand.OgActionObject("/me/dicelegends:won", "jackpot", "Alex", "Lucky Jackpot"));
                Frames(5);
                Assert.Contains(lobby.Log, line => line.EndsWith("publish_actions permission approved: False"));
                Assert.DoesNotContain(lobby.Log, line => line.StartsWith("OgSharing"));
                FB.StandInDeclined = new string[0];
                ((LobbyService)lobby.Host.Get<ILobbyService>()).Dispatcher.Dispatch(typeof(FbShareOgCommand),
                    new FbShareOgCommand.OgActionObject("/me/dicelegends:won", "jackpot", "Alex", "Lucky Jackpot"));
                Frames(5);
                Assert.Contains(lobby.Log, line => line.StartsWith("OgSharing Success"));

                menu.gameObject.SetActive(true);
                Assert.True(menu.FbDisconnectButton.gameObject.activeSelf);
                menu.FbDisconnectButton.onClick.Invoke();
                Frames(5);
                // The confirm is pressed with no extra frames, and the loop then runs frames one
                // at a time until the server logout has finished, so the leaderboard is opened
                // while the guest login is still in progress.
                Press(lobby.Popups.GetComponentInChildren<Dialog>(), "_confirm", 0);
                // The leaderboard opened while the guest logs in again gets its list once that login is done.
                var server = lobby.Host.Get<IGameServer>();
                while (server.IsLoggedIn) Frames(1);
                // The list counter is attached only after the logout, so it counts just the lists
                // that arrive for the guest session and the later login.
                var lists = 0;
                lobby.Host.Get<ILeaderboardModel>().GotList += list => lists++;
                Press(panel, "_friendsButton", 20);
                Assert.Equal(1, lists);
                Assert.Equal(PlatformType.Guest, lobby.Host.Get<ISocialPlatformProxy>().ActivePlatformType);
                Assert.Equal("guest-eve", lobby.Host.Get<IUserModel>().User.Name);
                Assert.False(FB.IsLoggedIn);
                menu.gameObject.SetActive(true);
                Assert.True(menu.FbConnectButton.gameObject.activeSelf);
                // The next start on Eve's device logs in as the guest she went back to.
                Assert.Equal((int) PlatformType.Guest, lobby.Host.Get<IPersistentStorage<DataKey>>().LoadData<int>(DataKey.ActiveLoginType));
                // A later login (Facebook again, already merged) asks for no list.
                menu.FbConnectButton.onClick.Invoke();
                Frames(20);
                Assert.Equal("10000000000001", lobby.Host.Get<IUserModel>().User.Name);
                Assert.Equal(1, lists);
            }
        }

        [Fact]
        public void FacebookConnectTheServerRefusesShowsTheErrorAndKeepsTheGuest()
        {
            using (var lobby = new Lobby())
            {
                Popup<FbConnectView>(Widget.FbConnect);
                Popup<ErrorDialog>(Widget.ErrorPopup);
                // The guest token the device keeps is one the server does not know.
                lobby.Host.Get<IPersistentStorage<DataKey>>().SaveData(DataKey.GuestAuthToken, "guest-gone");
                var menu = lobby.Root.GetComponentsInChildren<DropdownMenu>(true).Single();
                menu.gameObject.SetActive(true);
                menu.FbConnectButton.onClick.Invoke();
                Frames(5);
                Press(lobby.Popups.GetComponentInChildren<FbConnectView>(), "_connect");

                // The connect state machine stops in its error-popup state, and the user keeps the
                // guest's name and id 3.
                Assert.True(Get<FacebookConnectFsm>(lobby.Root.GetComponent<LobbyScreenView>()).IsInState(FacebookConnectFsm.FbState.ErrorPopup));
                Assert.NotNull(lobby.Popups.GetComponentInChildren<ErrorDialog>());
                Assert.Equal("guest-eve", lobby.Host.Get<IUserModel>().User.Name);
                Assert.Equal(3, lobby.Host.Get<IUserModel>().UserId);
            }
        }

        /// <summary>The payment page's prefab: an offer is a button with the amount and the price.</summary>
        private static void PaymentPage()
        {
            // The callback adds two text parts, Amount and Price, to the offer prefab before the
            // page builds its items, so each offer button has text to show.
            Popup<PaymentPageView>(Widget.PaymentPage, page =>
            {
                var item = Get<Button>(page, "_itemPrefab").gameObject;
                Part<TextMeshProUGUI>(item, "Amount");
                Part<TextMeshProUGUI>(item, "Price");
            });
        }

        private static Button[] Offers(Lobby lobby)
        {
            // Returns the buttons of the open payment page in display order. Index 0 is the
            // largest offer.
            return Get<RectTransform>(lobby.Popups.GetComponentInChildren<PaymentPageView>(), "_itemsContainer").GetComponentsInChildren<Button>();
        }

        private static string[] Rows(LeaderboardView leaderboard)
        {
            // Returns the name shown on each leaderboard row, in row order, and an empty array
            // when the container has no rows.
            return Get<RectTransform>(leaderboard, "_itemsContainer").GetComponentsInChildren<LeaderboarItem>()
                .Select(row => Get<TextMeshProUGUI>(row, "_name").text).ToArray();
        }

        private static IEnumerable<GameTemplateButton> Slots(GameTemplateScroll scroll)
        {
            // Goes through the carousel's PageSize slots and keeps only the active ones that hold
            // a button view, so empty slots at the end of a page are left out.
            return Enumerable.Range(0, scroll.PageSize).Select(scroll.GetButton)
                .Where(slot => slot.gameObject.activeSelf && slot.View != null).Select(slot => slot.View);
        }

        private static string[] Shown(GameTemplateScroll scroll)
        {
            return Slots(scroll).Select(b => b.GameTemplate.Title).ToArray();
        }

        private static bool[] Unlocked(GameTemplateScroll scroll)
        {
            return Slots(scroll).Select(b => Get<Button>(b, "_button").interactable).ToArray();
        }

        /// <summary>
        /// The program on Eve's device: her guest token is kept, the Login scene's Guest button logs
        /// her in, and the Lobby scene is made of its root with the menu and the views given.
        /// </summary>
        private sealed class Lobby : IDisposable
        {
            /// <summary>
            /// Host is the test host that owns this lobby's services and scene list. Dispose
            /// releases it last.
            /// </summary>
            public readonly TestHost Host;
            public readonly PopupContainer Popups;
            public readonly List<string> Log = new List<string>();
            public GameObject Root;
            private readonly string _standInUser = FB.StandInUserId;

            /// <summary>With a Facebook user, that user's device instead: a Facebook login from a new data folder.</summary>
            public Lobby(Action<GameObject> sceneViews = null, string facebookUser = null)
            {
                // The engine log is hooked before login, so the messages logged during login are
                // captured too.
                EngineHost.Logged += OnLogged;
                FB.LogOut();
                FB.StandInUserId = facebookUser ?? _standInUser;
                // Without a Facebook user, the host gets a new data path that already holds the
                // guest token. With one, it gets a null path, which the summary above calls a new
                // data folder.
                Host = new TestHost(facebookUser == null ? NewDataPath(DataKey.GuestAuthToken, "guest-eve") : null);
                Popups = OverlayPopups();
                // The layout must be registered before LogIn, because the login ends with the
                // Lobby scene loaded and this callback builds its registries, menu and test views.
                Host.Layouts["Lobby"] = root =>
                {
                    Root = root;
                    root.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
                    var view = root.GetComponent<LobbyScreenView>();
                    Set(view, "_popupPrefabRegistry", Registry());
                    // The registry of button prefabs holds one prefab per game type, which the
                    // carousel uses to build its buttons.
                    Set(view, "_buttonViewPrefabRegistry", Registry("buttons", "H2H", "Tournament", "Jackpot"));
                    Set(view, "_dropdownMenu", Build<DropdownMenu>(root, "Menu"));
                    // The test's own views are added last, after the screen view's registries and
                    // menu are in place.
                    sceneViews?.Invoke(root);
                };
                // Passing true asks for a Facebook login, and false logs in with the guest token
                // saved above.
                Host.LogIn(facebookUser != null);
            }

            private void OnLogged(LogType type, string message)
            {
                Log.Add(message);
            }

            public void Dispose()
            {
                // Dispose undoes every static change made in the constructor or by the tests,
                // including the declined permissions, so state does not carry over into the next
                // fact of the collection.
                EngineHost.Logged -= OnLogged;
                FB.StandInUserId = _standInUser;
                FB.StandInDeclined = new string[0];
                Host.Dispose();
            }
        }
    }
}
