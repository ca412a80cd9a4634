/*
 * Starts the program through TestHost with a preloader popup view built in the Preloader scene,
 * keeping its error and progress texts for the asserts. Each test calls Start, optionally with
 * edited config XML, then checks scenes loaded, state machine state, parsed network config, social
 * platform bindings, scene transitions or popups. Dispose stops the host after each test. Config
 * edits work on the XML text of network-config.xml copied beside the test binaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using com.telrania.dice.legends;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.platform;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.login;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.preloader.components;
using com.telrania.zonk.king.service.userservice.api;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestHost;

namespace Game.Tests
{
    /// <summary>
    /// The program as start/ starts it, with the Preloader scene's preloader view under the root.
    /// </summary>
    [Collection("Engine")]
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Set by Start, and Dispose relies on it, so every test must call Start first.
        /// </summary>
        private TestHost _host;
        private Text _error;
        private Text _progress;

        /// <summary>Starts the program with the Preloader scene's preloader view under the root.</summary>
        private void Start(string configXml = null)
        {
            // The layout runs during boot, so both texts are captured before any frame runs.
            _host = new TestHost(configXml: configXml, preloaderLayout: scene =>
            {
                var preloader = Build<PreloaderPopupView>(scene, "PreloaderPopup");
                _error = Get<Text>(preloader, "_error");
                _progress = Get<Text>(preloader, "_progress");
            });
        }

        public void Dispose()
        {
            // xUnit builds a new instance for each test and disposes it, so each host's server
            // stops and its own data folder is deleted.
            _host.Dispose();
        }

        private static string ShippedConfig()
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "network-config.xml"));
        }

        [Fact]
        public void FirstStartRunsTheStartUpChainToTheLoginScene()
        {
            Start();

            // Only Preloader and Login loaded and the error text is empty, so no start-up step
            // reported a failure.
            Assert.Equal(new[] { "Preloader", "Login" }, _host.Loaded);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<LoginScreenView>().context);
            Assert.Equal(string.Empty, _error.text);
            // The shipped config, as the config server gave it, parsed through LoadNetworkConfigCommand.
            var config = RuntimeConfig.NetworkConfig;
            Assert.Equal("http://coupons.localhost/CouponServer/userStats", config.GetServiceConfig<CouponConfig>().GetRequestUrl(CouponConfig.RequestType.UserStats));
            Assert.Equal("http://payments.localhost/capi/update-transaction", config.GetServiceConfig<CApiConfig>().GetRequestUrl(CApiConfig.RequestType.UpdateTransaction));
            Assert.Equal("http://apps.localhost/dicelegends", config.GetSocialVariable<string>(SocialVariables.FbAppUrl));
            Assert.Equal(9933, config.GetSfsEndPoints(NetworkConfig.ConnectionType.Tcp).Single().Port);
            // The manifest loaded: the state machine left Preloader.
            Assert.True(_host.Root.ApplicationStateMachine.IsInState(ApplicationStateMachine.State.Idle));
            // The manifest's bundle hashes, stored for the next start, load back as the dictionary saved.
            Assert.Empty(_host.Get<IPersistentStorage<DataKey>>().LoadData<Dictionary<string, string>>(DataKey.AssetBundleManifest));
        }

        [Fact]
        public void MaintenanceStopsTheChainWithItsMessage()
        {
            // Replace must match the attribute text exactly; if it doesn't, maintenance stays off,
            // the chain reaches Login and the asserts fail.
            Start(ShippedConfig().Replace("key=\"MaintenanceMode\" value=\"false\"", "key=\"MaintenanceMode\" value=\"true\""));

            Assert.Equal(new[] { "Preloader" }, _host.Loaded);
            Assert.Equal("We'll be back soon!\nWe're working hard so\nyou can keep rolling", _error.text);
            Assert.True(_host.Root.ApplicationStateMachine.IsInState(ApplicationStateMachine.State.Preloader));
        }

        [Fact]
        public void FractionalConfigVariableReadsTheSameOnACommaDecimalDevice()
        {
            // The culture switches to de-DE, where the comma is the decimal separator, and the
            // value is read as a double and a float; finally restores the culture for later tests.
            Start(ShippedConfig().Replace("value=\"750\"", "value=\"1.5\""));
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(1.5, RuntimeConfig.NetworkConfig.GetServerVariable<double>(ServerVariables.BlueBoxPollingRate));
                Assert.Equal(1.5f, RuntimeConfig.NetworkConfig.GetServerVariable<float>(ServerVariables.BlueBoxPollingRate));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void UnreachableConfigIsReportedAndStopsTheChain()
        {
            // An empty string is still given to the web server as the config, and the asserts show
            // the load fails with 503 and the chain stops in the Preloader.
            Start(string.Empty);

            Assert.Equal(new[] { "Preloader" }, _host.Loaded);
            Assert.StartsWith("Error loading network config:\n503 Service Unavailable", _error.text);
        }

        [Fact]
        public void OneSocialPlatformAnswersItsThreeInterfaces()
        {
            Start();

            var platform = _host.Get<ISocialPlatformProxy>();
            // Assert.Same checks that all three interfaces resolve to the same object.
            Assert.IsType<SocialPlatform>(platform);
            Assert.Same(platform, _host.Get<ISocialPlatformNotifier>());
            Assert.Same(platform, _host.Get<ISocialPlatform>());
        }

        [Fact]
        public void SceneTransitionGoesThroughThePreloaderShowingProgress()
        {
            Start();
            var machine = _host.Root.ApplicationStateMachine;

            // The machine enters Loading as soon as the trigger fires, before any frame runs.
            machine.Fire(machine.SceneTransitionTrigger, Scene.Debug);
            Assert.True(machine.IsInState(ApplicationStateMachine.State.Loading));
            Frames(5);

            // The Preloader loads again between Login and Debug because each transition goes
            // through it.
            Assert.Equal(new[] { "Preloader", "Login", "Preloader", "Debug" }, _host.Loaded);
            // Formatting with the same P0 pattern under the current culture keeps the expected
            // full-progress text independent of the test machine's culture.
            Assert.Equal(1f.ToString("P0"), _progress.text);
            Assert.True(machine.IsInState(ApplicationStateMachine.State.Idle));
            Assert.Equal(Scene.Debug, _host.Root.CurrentScene);

            // Return goes back to the scene the history holds (Login loads silently, outside it).
            machine.Fire(ApplicationStateMachine.Trigger.Return);
            Frames(5);
            Assert.True(machine.IsInState(ApplicationStateMachine.State.Idle));
            Assert.Equal(Scene.Preloader, _host.Root.CurrentScene);
        }

        [Fact]
        public void PopupFromItsBundleIsSetUpAndClosedByItsButton()
        {
            Start();
            var container = OverlayPopups();
            // The tint is read before any popup shows, so the asserts can see it switch on and
            // off.
            var tint = Get<GameObject>(container, "_tint");
            Popup<Dialog>(Widget.Dialog);
            var confirmed = 0;

            // The popup is asked for through the injected signal, with a registry naming only
            // Dialog; the callback counts confirms.
            _host.Get<Signal<PopupData>>().Dispatch(new PopupData(Widget.Dialog, Registry("popups", "Dialog"),
                new Dialog.Settings(Widget.Dialog, "Still there?", "Reconnect!", () => confirmed++, null, true)));
            Frames(3);

            var shown = container.GetComponentInChildren<Dialog>();
            Assert.Equal("Reconnect!", Get<Text>(shown, "_message").text);
            Assert.Single(shown.GetComponentsInChildren<Button>());
            Assert.True(tint.activeSelf);

            shown.GetComponentInChildren<Button>().onClick.Invoke();
            Frames(5);

            // One press ran the confirm callback exactly once, and the dialog and tint are gone
            // afterwards.
            Assert.Equal(1, confirmed);
            Assert.Null(container.GetComponentInChildren<Dialog>());
            Assert.False(tint.activeSelf);
        }
    }
}
