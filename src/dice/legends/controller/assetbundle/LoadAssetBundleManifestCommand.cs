/*
 * Loads the asset bundle manifest for the current platform and advances the application state
 * machine once it arrives. Execute retains the command and subscribes to the loader's Complete
 * event. OnLoadingComplete then branches on the loader's Error text. On success it fires the
 * Complete trigger and releases one frame later through a coroutine. On error it dispatches a
 * loading-error event carrying the message, then fails and releases at once.
 */
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.service.assetmanagement.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections;
using UnityEngine;

namespace com.telrania.dice.legends.controller.assetbundle {
    public class LoadAssetBundleManifestCommand : EventCommand {
        /// <summary>
        /// Kept between Execute and the completion callback so the handler can read Error and
        /// unsubscribe.
        /// </summary>
        private IAssetLoader _loader;

        [Inject]
        public IAssetBundleProxy AssetBundleProxy { get; set; }

        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        [Inject]
        public ApplicationStateMachine ApplicationStateMachine { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        public override void Execute() {
            DlLogger.LogInfo(DlLogger.LogCategory.Preloading, "loading asset bundle manifest");
            // Keeps the command alive past Execute; both paths through OnLoadingComplete end in
            // Release.
            Retain();

            _loader = AssetBundleProxy.LoadManifest( RuntimeConfig.CurrentPlatform );
            _loader.Complete += OnLoadingComplete;
        }

        private IEnumerator StartApplication() {
            // Waiting for the end of the frame delays Release until the end of the frame in which
            // the Complete trigger was fired.
            yield return new WaitForEndOfFrame();
            Release();
        }

        private void OnLoadingComplete( object asset ) {
            _loader.Complete -= OnLoadingComplete;
            DlLogger.LogInfo( DlLogger.LogCategory.Preloading, "Asset bundle manifest loaded." );

            // A null or empty Error counts as success.
            if( string.IsNullOrEmpty( _loader.Error ) ) {
                ApplicationStateMachine.Fire( ApplicationStateMachine.Trigger.Complete );
            }
            else {
                DlLogger.LogInfo( DlLogger.LogCategory.Preloading, "Asset bundle manifest error:" + _loader.Error );
                Dispatcher.Dispatch( PreloaderEvent.LoadingError, "Error loading asset bundle manifest:\n" + _loader.Error );

                // Fail comes before Release so the command ends marked as failed; the return skips
                // the coroutine below.
                Fail();
                Release();
                return;
            }

            CoroutineManager.StartCoroutine( StartApplication() );
        }
    }
}
