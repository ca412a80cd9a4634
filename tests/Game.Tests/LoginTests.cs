using System.Linq;
using com.telrania.dice.legends;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.zonk.king.service.ftue;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class LoginTests
    {
        [Fact]
        public void GuestButtonLogsInAndStartsTheTutorial()
        {
            using (var host = new TestHost())
            {
                host.LogIn();

                var user = host.Get<IUserModel>();
                Assert.NotEqual(0, user.UserId);
                Assert.Equal(5000, user.CoinsBalance);
                Assert.True(host.Get<IGiftsModel>().GiftsCount > 0);
                Assert.False(host.Get<ITutorialService>().IsPassed("GameplayTutorial"));
                Assert.Equal("TutorialJackpotGameplay", host.Loaded.Last());
            }
        }

        [Fact]
        public void FacebookButtonLogsInWithTheFacebookProfile()
        {
            using (var host = new TestHost())
            {
                host.LogIn(facebook: true);

                var user = host.Get<IUserModel>();
                Assert.NotEqual(0, user.UserId);
                Assert.Equal("10000000000001", user.User.Name);
                Assert.Equal("Alex", user.SnProfile.userName);
                Assert.Equal("Alex", user.Name);
                Assert.Equal("TutorialJackpotGameplay", host.Loaded.Last());
            }
        }

        [Fact]
        public void SecondStartLogsInByItselfWithTheStoredGuestToTheSameScene()
        {
            var data = TestHost.NewDataPath();
            string guest, scene;
            using (var host = new TestHost(data))
            {
                host.LogIn();
                guest = host.Get<IUserModel>().User.Name;
                scene = host.Loaded.Last();
            }
            using (var host = new TestHost(data))
            {
                Assert.Equal(new[] { "Preloader", scene }, host.Loaded);
                Assert.Equal(guest, host.Get<IUserModel>().User.Name);
            }
        }

        [Fact]
        public void LostConnectionBringsTheWatchDogDialogWhoseReconnectReturnsToTheLobby()
        {
            PopupContainer popups;
            using (var host = InLobby(false, out popups))
            {
                host.Server.Stop();
                TestHost.Frames(5);
                var dialog = popups.GetComponentInChildren<Dialog>();
                Assert.Equal("Great!\nTo keep playing, please reconnect!", dialog.GetComponentsInChildren<Text>().Single(t => t.name == "Message").text);

                var server = GameServer.Server.Start();
                dialog.GetComponentsInChildren<Button>().Single(b => b.name == "Confirm").onClick.Invoke();
                TestHost.Frames(60);
                server.Stop();

                Assert.True(host.Get<IGameServer>().IsLoggedIn);
                Assert.Null(popups.GetComponentInChildren<Dialog>());
                Assert.Null(GameObject.Find("Tint"));
                Assert.Equal(new[] { "Lobby", "Lobby" }, host.Loaded.Skip(host.Loaded.Count - 2));
            }
        }

        [Fact]
        public void FacebookLogoutInTheLobbyLogsOutAndBackInAsGuest()
        {
            PopupContainer popups;
            using (var host = InLobby(true, out popups))
            {
                var loggedOut = 0;
                host.Get<IGameServer>().LogoutSuccess += () => loggedOut++;
                // The settings menu opens, as its toggle in the scene does.
                var menu = TestHost.SceneRoot<LobbyScreenView>().transform.GetChild(0).GetComponent<DropdownMenu>();
                menu.gameObject.SetActive(true);

                menu.FbDisconnectButton.onClick.Invoke();
                TestHost.Frames(3);
                popups.GetComponentInChildren<Dialog>().GetComponentsInChildren<Button>().Single(b => b.name == "Confirm").onClick.Invoke();
                TestHost.Frames(30);

                var user = host.Get<IUserModel>();
                Assert.Equal(1, loggedOut);
                Assert.False(Facebook.Unity.FB.IsLoggedIn);
                Assert.Equal(PlatformType.Guest, host.Get<ISocialPlatformProxy>().ActivePlatformType);
                Assert.NotEqual("10000000000001", user.User.Name);
                Assert.Equal(user.User.Id, user.UserId);
            }
        }

        /// <summary>
        /// Logs in to the lobby (both tutorials passed on this device). The Preloader scene holds
        /// the root's system dialogs registry (naming a Dialog prefab) and the overlay's popup
        /// container; the Lobby scene its popup registry and the settings menu.
        /// </summary>
        private static TestHost InLobby(bool facebook, out PopupContainer popups)
        {
            var registry = new AssetRegistry();
            TestHost.Set(registry, "_assets", new[] { new AssetRegistry.Entry { Name = "Dialog", Path = "Assets/Popups/Dialog.prefab", Bundle = "popups" } });
            PopupContainer container = null;
            var host = new TestHost(preloaderLayout: scene =>
            {
                TestHost.Set(scene.GetComponent<ApplicationRoot>(), "_systemDialogsRegistry", registry);
                container = TestHost.Part<PopupContainer>(scene.transform.GetChild(0).gameObject, "Popups");
                foreach (var part in new[] { "Tint", "Preloader" })
                {
                    var lockPart = new GameObject(part);
                    lockPart.transform.SetParent(container.transform, false);
                    TestHost.Set(container, "_" + part.ToLower(), lockPart);
                }
            });
            host.Layouts["Lobby"] = lobby =>
            {
                TestHost.Set(lobby.GetComponent<LobbyScreenView>(), "_popupPrefabRegistry", registry);
                var parts = new GameObject("DropdownMenu");
                parts.transform.SetParent(lobby.transform, false);
                var menu = parts.AddComponent<DropdownMenu>();
                foreach (var toggle in new[] { "_mainToggleButton", "_soundToggle", "_musicToggle" })
                {
                    TestHost.Set(menu, toggle, TestHost.Part<Toggle>(parts, toggle));
                }
                foreach (var button in new[] { "_fbConnect", "_fbDisconnect", "_gameRulesButton", "_aboutButton", "_rateUsButton" })
                {
                    TestHost.Set(menu, button, TestHost.Part<Button>(parts, button));
                }
                var fbContainer = new GameObject("FbContainer");
                fbContainer.transform.SetParent(parts.transform, false);
                TestHost.Set(menu, "_fbContainer", fbContainer);
                TestHost.Set(lobby.GetComponent<LobbyScreenView>(), "_dropdownMenu", menu);
            };
            var prefab = EngineHost.NewPrefab("Dialog");
            var dialog = prefab.AddComponent<Dialog>();
            TestHost.Set(dialog, "_title", TestHost.Part<Text>(prefab, "Title"));
            TestHost.Set(dialog, "_message", TestHost.Part<Text>(prefab, "Message"));
            TestHost.Set(dialog, "_confirm", TestHost.Part<Button>(prefab, "Confirm"));
            TestHost.Set(dialog, "_cancel", TestHost.Part<Button>(prefab, "Cancel"));
            EngineHost.RegisterAsset("popups", "Dialog.prefab", prefab);
            popups = container;

            host.Get<IPersistentStorage<DataKey>>().SaveData<object>(DataKey.TutorialState, "GameplayTutorial,LobbyTutorial,");
            host.LogIn(facebook);
            Assert.Equal("Lobby", host.Loaded.Last());
            return host;
        }
    }
}
