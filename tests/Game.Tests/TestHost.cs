using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.telrania.dice.legends;
using com.telrania.dice.legends.view.login;
using com.telrania.zonk.king.view.login.components;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests
{
    /// <summary>
    /// Starts the program as start/ does (game server stand-in, ApplicationRoot with the overlay,
    /// scenes from start's table) and gives tests the engine's frames and the scene's parts.
    /// </summary>
    public sealed class TestHost : IDisposable
    {
        public readonly List<string> Loaded = new List<string>();
        /// <summary>What a scene holds besides its root view, set up before the root wakes.</summary>
        public readonly Dictionary<string, Action<GameObject>> Layouts = new Dictionary<string, Action<GameObject>>();
        public readonly GameServer.Server Server;
        public readonly ApplicationRoot Root;
        private readonly string _ownDataPath;

        public TestHost(string dataPath = null, string configXml = null, Action<GameObject> preloaderLayout = null)
        {
            EngineHost.Reset();
            _ownDataPath = dataPath == null ? NewDataPath() : null;
            EngineHost.PersistentDataPath = dataPath ?? _ownDataPath;
            Web.WebServer.NetworkConfigXml = configXml;
            Server = GameServer.Server.Start();
            Root = Start.Program.Boot(preloaderLayout);
            EngineHost.SceneLoader = name =>
            {
                Loaded.Add(name);
                Action<GameObject> layout;
                Layouts.TryGetValue(name, out layout);
                return Start.Program.LoadScene(name, layout);
            };
            Frames(60);
        }

        public static string NewDataPath()
        {
            return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
        }

        public void Dispose()
        {
            Server.Stop();
            Web.WebServer.NetworkConfigXml = null;
            if (_ownDataPath != null && Directory.Exists(_ownDataPath))
            {
                Directory.Delete(_ownDataPath, true);
            }
        }

        public static void Frames(int count = 5)
        {
            for (var i = 0; i < count; i++)
            {
                EngineHost.Frame(1f / 30);
            }
        }

        public T Get<T>()
        {
            return ((MVCSContext)Root.context).injectionBinder.GetInstance<T>();
        }

        /// <summary>The root view of the scene last loaded with that name.</summary>
        public static T SceneRoot<T>() where T : Component
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// Builds the Login scene's buttons under its root, presses one (Guest or Facebook) and
        /// runs frames until the login chain has loaded its next scene.
        /// </summary>
        public void LogIn(bool facebook = false)
        {
            var buttons = new GameObject("LoginButtons");
            buttons.SetActive(false);
            buttons.transform.SetParent(SceneRoot<LoginScreenView>().transform, false);
            var view = buttons.AddComponent<LoginButtons>();
            var facebookLogin = Part<Button>(buttons, "Facebook");
            var guestLogin = Part<Button>(buttons, "Guest");
            Set(view, "_facebookLogin", facebookLogin);
            Set(view, "_guestLogin", guestLogin);
            buttons.SetActive(true);
            (facebook ? facebookLogin : guestLogin).onClick.Invoke();
            Frames(60);
        }

        /// <summary>A child object holding one component, as a scene or prefab would.</summary>
        public static T Part<T>(GameObject parent, string name) where T : Component
        {
            var part = new GameObject(name);
            part.transform.SetParent(parent.transform, false);
            return part.AddComponent<T>();
        }

        /// <summary>Sets a serialized field, as the engine does from a scene or prefab.</summary>
        public static void Set(object target, string field, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
