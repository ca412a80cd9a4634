using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using com.telrania.dice.legends;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.lobby.gameselector;
using com.telrania.dice.legends.view.login;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.view.common.components;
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

        /// <summary>A new data folder holding what an earlier run on the device stored.</summary>
        public static string NewDataPath<T>(DataKey key, T value)
        {
            EngineHost.Reset();
            EngineHost.PersistentDataPath = NewDataPath();
            new PersistentStorageProxy().SaveData(key, value);
            return EngineHost.PersistentDataPath;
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
            return Get<T>(Root);
        }

        /// <summary>From the context the root view starts.</summary>
        public static T Get<T>(ContextView root)
        {
            return ((MVCSContext)root.context).injectionBinder.GetInstance<T>();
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
            Press(Build<LoginButtons>(SceneRoot<LoginScreenView>().gameObject), facebook ? "_facebookLogin" : "_guestLogin", 60);
        }

        /// <summary>Clicks the button a view holds in the field and runs the frames that follow.</summary>
        public static void Press(Component view, string button, int frames = 10)
        {
            Get<Button>(view, button).onClick.Invoke();
            Frames(frames);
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
            FieldOf(target, field).SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)FieldOf(target, field).GetValue(target);
        }

        private static FieldInfo FieldOf(object target, string field)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                {
                    return info;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>An asset registry listing the names (every widget when none is given) in the bundle.</summary>
        public static AssetRegistry Registry(string bundle = "popups", params string[] names)
        {
            var registry = new AssetRegistry();
            Set(registry, "_assets", (names.Length > 0 ? names : Enum.GetNames(typeof(Widget)))
                .Select(n => new AssetRegistry.Entry { Name = n, Path = n, Bundle = bundle }).ToArray());
            return registry;
        }

        /// <summary>The overlay's popup container, as the Preloader scene holds it.</summary>
        public static PopupContainer OverlayPopups()
        {
            return Build<PopupContainer>(SceneRoot<OverlayContextView>().gameObject, "Popups");
        }

        /// <summary>A view under the parent, its serialized parts made and set before it wakes.</summary>
        public static T Build<T>(GameObject parent, string name = null, Action<T> setup = null, params Type[] before) where T : Component
        {
            var go = new GameObject(name ?? typeof(T).Name, before);
            go.SetActive(false);
            go.transform.SetParent(parent.transform, false);
            var view = Fill(go.AddComponent<T>());
            setup?.Invoke(view);
            go.SetActive(true);
            return view;
        }

        /// <summary>The lobby's game carousel, with its slot, button (with its background) and template artwork prefabs.</summary>
        public static GameTemplateScroll Carousel(GameObject root)
        {
            foreach (var type in new[] { "H2H", "Tournament", "Jackpot" })
            {
                Prefab<GameTemplateButton>("buttons", type, button => Part<Image>(button.gameObject, "Background"));
            }
            foreach (var art in new[] { "h2h_beginner", "jackpot_lucky", "tournament_rookie", "h2h_pro", "jackpot_high", "tournament_masters" })
            {
                EngineHost.RegisterAsset("templates", art, EngineHost.NewPrefab(art).AddComponent<Animator>().gameObject);
            }
            return Build<GameTemplateScroll>(root, "Games", scroll =>
            {
                var slot = EngineHost.NewPrefab("Slot");
                Fill(slot.AddComponent<GameTemplateContainer>());
                slot.AddComponent<LayoutElement>().preferredWidth = 800;
                Set(scroll, "_gameTemplateContainerPrefab", slot);
                Get<RectTransform>(scroll, "_buttonsContainer").gameObject.AddComponent<HorizontalLayoutGroup>();
            });
        }

        /// <summary>A popup's prefab under its widget name in the popups bundle.</summary>
        public static T Popup<T>(Widget widget, Action<T> setup = null) where T : Component
        {
            return Prefab("popups", widget.ToString(), setup);
        }

        /// <summary>A prefab of T with its parts, registered under the name in the bundle.</summary>
        public static T Prefab<T>(string bundle, string name, Action<T> setup = null) where T : Component
        {
            var prefab = EngineHost.NewPrefab(name);
            var view = Fill(prefab.AddComponent<T>());
            setup?.Invoke(view);
            EngineHost.RegisterAsset(bundle, name, prefab);
            return view;
        }

        /// <summary>
        /// Gives each empty serialized field of the game's types what a scene would: the field's name
        /// for a string, no elements for an array, else a child part holding that component (filled
        /// the same way, to three levels) or a prefab of it when the field names a prefab.
        /// </summary>
        public static T Fill<T>(T component, int depth = 0) where T : Component
        {
            for (var type = component.GetType(); type.Assembly == typeof(ApplicationRoot).Assembly; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(component) == null))
                {
                    var fieldType = field.FieldType;
                    if (fieldType == typeof(string))
                    {
                        field.SetValue(component, field.Name);
                    }
                    else if (fieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(fieldType.GetElementType()))
                    {
                        field.SetValue(component, Array.CreateInstance(fieldType.GetElementType(), 0));
                    }
                    else if (fieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)
                    {
                        var rect = field.Name.Contains("Prefab") ? EngineHost.NewPrefab(field.Name).AddComponent<RectTransform>()
                            : Part<RectTransform>(component.gameObject, field.Name);
                        field.SetValue(component, fieldType == typeof(GameObject) ? rect.gameObject
                            : typeof(Transform).IsAssignableFrom(fieldType) ? (object)rect
                            : depth < 2 ? Fill(rect.gameObject.AddComponent(fieldType), depth + 1) : rect.gameObject.AddComponent(fieldType));
                    }
                }
            }
            return component;
        }
    }
}
