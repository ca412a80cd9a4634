/*
 * Drives the login flow end to end. Each test builds a TestHost, which boots the program to the
 * Login scene. It then presses Guest or Facebook through LogIn and runs engine frames, and reads
 * injected models and the host's list of loaded scenes to check the result. InLobby gets lobby
 * tests to the Lobby scene: before login it sets up the dialog registry, the popup container and
 * the settings menu, and stores both tutorials as passed.
 */
using System.Linq;
using com.telrania.dice.legends;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.zonk.king.service.ftue;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.common.components;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestHost;

namespace Game.Tests
{
    /// <summary>
    /// The Engine collection keeps xUnit from running these tests in parallel with others in that
    /// collection, since every TestHost resets the engine's shared state when it is built.
    /// </summary>
    [Collection("Engine")]
    public class LoginTests
    {
        [Fact]
        public void GuestButtonLogsInAndStartsTheTutorial()
        {
            using (var host = new TestHost())
            {
                // With no argument LogIn presses the guest button and runs 60 frames, so the login
                // chain can finish and load its next scene.
                host.LogIn();

                var user = host.Get<IUserModel>();
                Assert.NotEqual(0, user.UserId);
                Assert.Equal(5000, user.CoinsBalance);
                Assert.True(host.Get<IGiftsModel>().GiftsCount > 0);
                // A fresh data folder holds no tutorial state, so the gameplay tutorial is not
                // passed and the chain ends in the tutorial scene instead of the Lobby.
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
                // User.Name carries the platform's user id, while the profile and the model's Name
                // carry the display name, so these asserts check both come from the Facebook
                // login.
                Assert.Equal("10000000000001", user.User.Name);
                Assert.Equal("Alex", user.SnProfile.userName);
                Assert.Equal("Alex", user.Name);
                Assert.Equal("TutorialJackpotGameplay", host.Loaded.Last());
            }

            // Dana's profile gives her timezone with a fraction of an hour.
            Facebook.Unity.FB.StandInUserId = "10000000000004";
            // The Facebook user id is process-wide, so finally puts back the id the other tests
            // expect even when the assert fails.
            try
            {
                using (var host = new TestHost())
                {
                    host.LogIn(facebook: true);
                    // Getting the name back shows the whole chain finished with this profile.
                    Assert.Equal("Dana", host.Get<IUserModel>().Name);
                }
            }
            finally
            {
                Facebook.Unity.FB.StandInUserId = "10000000000001";
            }
        }

        [Fact]
        public void SecondStartLogsInByItselfWithTheStoredGuestToTheSameScene()
        {
            // Both hosts share this folder to act as two starts on one device; because the path is
            // passed in, TestHost leaves it in place on Dispose.
            var data = NewDataPath();
            string guest, scene;
            using (var host = new TestHost(data))
            {
                host.LogIn();
                guest = host.Get<IUserModel>().User.Name;
                scene = host.Loaded.Last();
            }
            // No LogIn here: the second start must log in from the stored guest, so Login never
            // appears in the loaded list.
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
                // Stopping the server drops the connection, and five frames give the watchdog time
                // to show its dialog.
                host.Server.Stop();
                Frames(5);
                var dialog = popups.GetComponentInChildren<Dialog>();
                Assert.Equal("Great!\nTo keep playing, please reconnect!", Get<Text>(dialog, "_message").text);

                // A new server must be running before confirm so the reconnect can log in; it is
                // stopped again once the 60 frames have run.
                var server = GameServer.Server.Start();
                Press(dialog, "_confirm", 60);
                server.Stop();

                Assert.True(host.Get<IGameServer>().IsLoggedIn);
                Assert.Null(popups.GetComponentInChildren<Dialog>());
                Assert.Null(GameObject.Find("_tint"));
                // Lobby ends the list twice: once from the first login and once reloaded after the
                // reconnect.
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
                // Counting the event lets the test check that exactly one logout happened.
                host.Get<IGameServer>().LogoutSuccess += () => loggedOut++;
                // The settings menu opens, as its toggle in the scene does.
                var menu = SceneRoot<LobbyScreenView>().transform.GetChild(0).GetComponent<DropdownMenu>();
                menu.gameObject.SetActive(true);

                menu.FbDisconnectButton.onClick.Invoke();
                Frames(3);
                // Disconnecting asks for confirmation in a dialog; confirming and running 30
                // frames lets logout and the guest login that follows finish.
                Press(popups.GetComponentInChildren<Dialog>(), "_confirm", 30);

                var user = host.Get<IUserModel>();
                Assert.Equal(1, loggedOut);
                Assert.False(Facebook.Unity.FB.IsLoggedIn);
                Assert.Equal(PlatformType.Guest, host.Get<ISocialPlatformProxy>().ActivePlatformType);
                // The guest account replaces the Facebook one, so the user name is no longer the
                // Facebook id and UserId tracks the new user.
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
            // One registry naming only the Dialog prefab serves both the root's system dialogs and
            // the Lobby's popups.
            var registry = Registry("popups", "Dialog");
            PopupContainer container = null;
            // The preloader layout runs during boot, inside the constructor, so container is
            // already set when it is copied to popups below.
            var host = new TestHost(preloaderLayout: scene =>
            {
                Set(scene.GetComponent<ApplicationRoot>(), "_systemDialogsRegistry", registry);
                container = Build<PopupContainer>(scene.transform.GetChild(0).gameObject, "Popups");
            });
            // Layouts is read only when a scene loads, so adding this after construction still
            // applies to the Lobby that login loads.
            host.Layouts["Lobby"] = lobby =>
            {
                Set(lobby.GetComponent<LobbyScreenView>(), "_popupPrefabRegistry", registry);
                Set(lobby.GetComponent<LobbyScreenView>(), "_dropdownMenu", Build<DropdownMenu>(lobby));
            };
            Popup<Dialog>(Widget.Dialog);
            popups = container;

            // The state is a comma-ended list of passed tutorial names, saved before LogIn reads
            // it, so the chain skips both tutorials and goes to the Lobby.
            host.Get<IPersistentStorage<DataKey>>().SaveData<object>(DataKey.TutorialState, "GameplayTutorial,LobbyTutorial,");
            host.LogIn(facebook);
            Assert.Equal("Lobby", host.Loaded.Last());
            return host;
        }
    }
}
