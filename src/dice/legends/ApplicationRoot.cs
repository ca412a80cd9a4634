/*
 * Unity entry object for the game. In Awake it starts crash reporting and analytics, keeps itself
 * alive across scene loads, and builds and starts ApplicationContext. After injection it listens
 * on the load and unload scene signals and keeps a stack of earlier scenes, so an unload returns
 * to the scene before. It also disconnects the game server on quit, reactivates the Facebook app
 * on resume, and runs coroutines for the context, which binds it as ICoroutineManager.
 */
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.restservice;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.zonk.king.service.assetmanagement.api;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.service.restservice;
using com.telrania.zonk.king.service.userservice.api;
using com.telrania.zonk.king.view.common.components;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.CrashLog;

namespace com.telrania.dice.legends
{
    public class ApplicationRoot : ContextView, ICoroutineManager
    {
        /// <summary>
        /// Inspector-assigned and exposed below so the context can bind them in its constructor.
        /// </summary>
        [SerializeField] private AssetRegistry _systemDialogsRegistry;
        [SerializeField] private Texture2D _defaultUserImage;

        [SerializeField] private DlLogger.LogLevel _logLevel;
        [SerializeField] private DlLogger.LogCategory[] _logFilter;

        /// <summary>
        /// Holds the scene left behind by each LoadScene; UnloadScene pops it, so the two calls
        /// must pair up.
        /// </summary>
        private readonly Stack<Scene> _sceneTransitionHistory = new Stack<Scene>();
        public IAssetRegistry SystemDialogsRegistry { get { return _systemDialogsRegistry; } }
        public Texture2D DefaultUserImage { get { return _defaultUserImage; } }

        [Inject] public IGameServer GameServer { get; set; }
        [Inject] public IAssetProvider AssetProvider { get; set; }
        [Inject] public ApplicationStateMachine ApplicationStateMachine { get; set; }

        [Inject(ApplicationContext.SignalType.LoadScene)] public Signal<Scene> LoadSceneSignal { get; set; }
        [Inject(ApplicationContext.SignalType.UnloadScene)] public Signal UnloadSceneSignal { get; set; }

        [Inject] public ISocialPlatformProxy PlatformProxy { get; set; }

        public Scene CurrentScene { get; private set; }

        /// <summary>
        /// The injected properties are still null here, because the context only gets its bindings
        /// during Start.
        /// </summary>
        public void Awake()
        {
            CrashReporting.Init("YOUR_CRASH_REPORTING_APP_ID", RuntimeConfig.VersionLabel, String.Empty);
            // The root must outlive scene loads, since scene changes go through
            // AssetProvider.LoadScene and the context lives on this object.
            DontDestroyOnLoad(gameObject);

            GoogleAnalytics.StartTracking();

            DlLogger.SetLogLevel(_logLevel);
            TimeTracker.StartTimer(TimeTracker.Elements.Initial);
                        
            context = new ApplicationContext(this, true);
            context.Start();
        }

        [PostConstruct]
        public void PostConstruct()
        {
            // Listeners are attached here because the signals are only set once injection has run.
            LoadSceneSignal.AddListener(LoadScene);
            UnloadSceneSignal.AddListener(UnloadScene);
        }

        public void OnApplicationQuit()
        {
            // Disconnect is skipped when no connection is open.
            if (GameServer.IsConnected)
            {
                GameServer.Disconnect();
            }
        }

        /// <summary>
        /// Becomes false once this component is disabled or its GameObject is inactive.
        /// </summary>
        public bool IsExist { get { return isActiveAndEnabled; } }

        private void LoadScene(Scene scene)
        {
            // The scene being left is pushed first; on the very first load CurrentScene still
            // holds its initial default value.
            _sceneTransitionHistory.Push(CurrentScene);
            // CurrentScene changes at once, before loading finishes; only the completion callback
            // fires Complete on the state machine.
            AssetProvider.LoadScene(scene.ToString(), () => ApplicationStateMachine.Fire(ApplicationStateMachine.Trigger.Complete));
            CurrentScene = scene;
        }

        private void UnloadScene()
        {
            // Pop throws InvalidOperationException when no earlier LoadScene left an entry.
            Scene previousScene = _sceneTransitionHistory.Pop();
            AssetProvider.LoadScene(previousScene.ToString(), () => ApplicationStateMachine.Fire(ApplicationStateMachine.Trigger.Complete));
            CurrentScene = previousScene;
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            // Acts only on resume (pauseStatus false) and only when Facebook is the active
            // platform.
            if (pauseStatus == true
                || PlatformProxy.ActivePlatformType != PlatformType.Facebook)
            {
                return;
            }

            if (Facebook.Unity.FB.IsInitialized)
            {
                Facebook.Unity.FB.ActivateApp();
            }
            else
            {
                // If the SDK is not initialized yet, ActivateApp runs as the Init callback once
                // initialization completes.
                Facebook.Unity.FB.Init(Facebook.Unity.FB.ActivateApp);
            }
        }

        /// <summary>
        /// Explicit implementations forward to MonoBehaviour through base, so they do not clash
        /// with the inherited methods of the same name.
        /// </summary>
        Coroutine ICoroutineManager.StartCoroutine(IEnumerator routine)
        {
            return base.StartCoroutine(routine);
        }

        void ICoroutineManager.StopCoroutine(Coroutine routine)
        {
            base.StopCoroutine(routine);
        }
    }
}
