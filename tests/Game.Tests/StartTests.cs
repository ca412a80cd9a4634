using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.telrania.dice.legends;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.platform;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.login;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.preloader.components;
using com.telrania.zonk.king.service.userservice.api;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The program as the host starts it: ApplicationRoot as the Preloader scene's root, with the
    /// scene's preloader view under it, and the scenes the code loads made of their root views.
    /// </summary>
    [Collection("Engine")]
    public class StartTests
    {
        private readonly List<string> _loaded = new List<string>();
        private ApplicationRoot _root;
        private PreloaderPopupView _preloader;
        private Text _error;
        private Text _progress;

        private void Start(string configXml = null)
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid());
            Web.WebServer.NetworkConfigXml = configXml;
            EngineHost.SceneLoader = name =>
            {
                _loaded.Add(name);
                return name == "Login" ? new[] { new GameObject(name, typeof(LoginScreenView)) } : new GameObject[0];
            };
            _root = new GameObject("Preloader", typeof(ApplicationRoot)).GetComponent<ApplicationRoot>();
            var popup = new GameObject("PreloaderPopup");
            popup.transform.SetParent(_root.transform, false);
            _preloader = popup.AddComponent<PreloaderPopupView>();
            Set(_preloader, "_error", _error = Part<Text>(popup, "Error"));
            Set(_preloader, "_progress", _progress = Part<Text>(popup, "Progress"));
            Set(_preloader, "_spinner", new GameObject("Spinner"));
            Set(_preloader, "_tint", new GameObject("Tint"));
            Frames(60);
        }

        private static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                EngineHost.Frame(1f / 30);
            }
        }

        private static T Part<T>(GameObject parent, string name) where T : Component
        {
            var part = new GameObject(name);
            part.transform.SetParent(parent.transform, false);
            return part.AddComponent<T>();
        }

        private static void Set(object target, string field, object value)
        {
            var type = target.GetType();
            while (type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) == null)
            {
                type = type.BaseType;
            }
            type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
        }

        private T Get<T>()
        {
            return ((MVCSContext)_root.context).injectionBinder.GetInstance<T>();
        }

        private static string ShippedConfig()
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "network-config.xml"));
        }

        [Fact]
        public void FirstStartRunsTheStartUpChainToTheLoginScene()
        {
            Start();

            Assert.Equal(new[] { "Preloader", "Login" }, _loaded);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<LoginScreenView>().context);
            Assert.Equal(string.Empty, _error.text);
            // The shipped config, as the config server gave it, parsed through LoadNetworkConfigCommand.
            var config = RuntimeConfig.NetworkConfig;
            Assert.Equal("http://coupons.localhost/CouponServer/userStats", config.GetServiceConfig<CouponConfig>().GetRequestUrl(CouponConfig.RequestType.UserStats));
            Assert.Equal("http://payments.localhost/capi/update-transaction", config.GetServiceConfig<CApiConfig>().GetRequestUrl(CApiConfig.RequestType.UpdateTransaction));
            Assert.Equal("http://apps.localhost/dicelegends", config.GetSocialVariable<string>(SocialVariables.FbAppUrl));
            Assert.Equal(9933, config.GetSfsEndPoints(NetworkConfig.ConnectionType.Tcp).Single().Port);
            // The manifest loaded: the state machine left Preloader.
            Assert.True(_root.ApplicationStateMachine.IsInState(ApplicationStateMachine.State.Idle));
        }

        [Fact]
        public void MaintenanceStopsTheChainWithItsMessage()
        {
            Start(ShippedConfig().Replace("key=\"MaintenanceMode\" value=\"false\"", "key=\"MaintenanceMode\" value=\"true\""));

            Assert.Equal(new[] { "Preloader" }, _loaded);
            Assert.Equal("We'll be back soon!\nWe're working hard so\nyou can keep rolling", _error.text);
            Assert.True(_root.ApplicationStateMachine.IsInState(ApplicationStateMachine.State.Preloader));
        }

        [Fact]
        public void UnreachableConfigIsReportedAndStopsTheChain()
        {
            Start(string.Empty);

            Assert.Equal(new[] { "Preloader" }, _loaded);
            Assert.StartsWith("Error loading network config:\n503 Service Unavailable", _error.text);
        }

        [Fact]
        public void OneSocialPlatformAnswersItsThreeInterfaces()
        {
            Start();

            var platform = Get<ISocialPlatformProxy>();
            Assert.IsType<SocialPlatform>(platform);
            Assert.Same(platform, Get<ISocialPlatformNotifier>());
            Assert.Same(platform, Get<ISocialPlatform>());
        }

        [Fact]
        public void SceneTransitionGoesThroughThePreloaderShowingProgress()
        {
            Start();
            var machine = _root.ApplicationStateMachine;

            machine.Fire(machine.SceneTransitionTrigger, Scene.Debug);
            Assert.True(machine.IsInState(ApplicationStateMachine.State.Loading));
            Frames(5);

            Assert.Equal(new[] { "Preloader", "Login", "Preloader", "Debug" }, _loaded);
            Assert.Equal(1f.ToString("P0"), _progress.text);
            Assert.True(machine.IsInState(ApplicationStateMachine.State.Idle));
            Assert.Equal(Scene.Debug, _root.CurrentScene);
        }

        [Fact]
        public void PopupFromItsBundleIsSetUpAndClosedByItsButton()
        {
            Start();
            var overlay = new GameObject("Overlay", typeof(OverlayContextView));
            var container = Part<PopupContainer>(overlay, "Popups");
            var tint = new GameObject("Tint");
            Set(container, "_tint", tint);
            var registry = new AssetRegistry();
            Set(registry, "_assets", new[] { new AssetRegistry.Entry { Name = "Dialog", Path = "Assets/Popups/Dialog.prefab", Bundle = "popups" } });
            var prefab = EngineHost.NewPrefab("Dialog");
            var dialog = prefab.AddComponent<Dialog>();
            Set(dialog, "_title", Part<Text>(prefab, "Title"));
            Set(dialog, "_message", Part<Text>(prefab, "Message"));
            Set(dialog, "_confirm", Part<Button>(prefab, "Confirm"));
            Set(dialog, "_cancel", Part<Button>(prefab, "Cancel"));
            EngineHost.RegisterAsset("popups", "Dialog.prefab", prefab);
            var confirmed = 0;

            Get<Signal<PopupData>>().Dispatch(new PopupData(Widget.Dialog, registry,
                new Dialog.Settings(Widget.Dialog, "Still there?", "Reconnect!", () => confirmed++, null, true)));
            Frames(3);

            var shown = container.GetComponentInChildren<Dialog>();
            Assert.Equal("Reconnect!", shown.GetComponentsInChildren<Text>().Single(t => t.name == "Message").text);
            Assert.Single(shown.GetComponentsInChildren<Button>());
            Assert.True(tint.activeSelf);

            shown.GetComponentInChildren<Button>().onClick.Invoke();
            Frames(5);

            Assert.Equal(1, confirmed);
            Assert.Null(container.GetComponentInChildren<Dialog>());
            Assert.False(tint.activeSelf);
        }
    }
}
