/*
 * Starts the lobby either by running its tutorial or by scrolling to the stored position. If the
 * LobbyTutorial tutorial has not been passed, it shows a tinted preloader and loads the tutorial
 * prefab from the tutorial bundle. It then instantiates the prefab under the context view and
 * restores a checkpoint if the tutorial service has saved one. The command stays retained while
 * the asset loads and is released from the load callback. The scroll signal is dispatched only
 * when the tutorial is already passed.
 */
using System;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.zonk.king.service.ftue;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.view.ftue;
using JetBrains.Annotations;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.lobby
{
    public class StartLobbyCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { private get; set; }

        [Inject] public IAssetProvider AssetProvider { private get; set; }

        [Inject] public IGameServer GameServer { private get; set; }

        [Inject] public ITutorialService TutorialService { private get; set; }

        [Inject] public IUserModel UserModel { private get; set; }
        [Inject] public ILobbyModel LobbyModel { private get; set; }
        
        [Inject(OverlayContext.SignalType.ShowPreloader)]
        public Signal<PopupContainer.ScreenLockType> ShowPreloader { private get; set; }
        
        [Inject(OverlayContext.SignalType.HidePreloader)]
        public Signal HidePreloader { private get; set; }
        
        [Inject(dice.legends.view.lobby.SignalType.ScrollLobby)]
        public Signal<int> ScrollLobbySignal { private get; set; }
        
        private const string TutorialName = "LobbyTutorial";
        private const string TutorialBundleName = "tutorial";
        
        public override void Execute()
        {
            if (!TutorialService.IsPassed(TutorialName))
            {
                StartTutorial();
            }
            else
            {
                ScrollLobbySignal.Dispatch (LobbyModel.ScrollPosition);
            }
        }

        public void StartTutorial()
        {
            Retain();
            // This runs once the asset provider delivers the prefab. Both hiding the preloader
            // shown below and releasing the command depend on this callback running.
            Action<GameObject> onLoaded = prefab =>
            {
                HidePreloader.Dispatch();
                var tutorialInst = GameObject.Instantiate(prefab);
                // The prefab must carry a TutorialController; otherwise GetComponent returns null
                // and the next line throws.
                var tutorialController = tutorialInst.GetComponent<TutorialController>();
                // Passing false keeps the prefab's local position, rotation and scale instead of
                // preserving its world placement, so it is laid out relative to the context view.
                tutorialController.transform.SetParent(ContextView.transform, false);

                int currentState;
                // LoadCheckpoint is called only when the service reports a saved state for this
                // tutorial.
                if (TutorialService.GetTutorialState(TutorialName, out currentState))
                {
                    tutorialController.LoadCheckpoint(currentState);
                }
                Release();
            };
            
            ShowPreloader.Dispatch(PopupContainer.ScreenLockType.Tint);
            AssetProvider.LoadAsset(TutorialName, TutorialBundleName, onLoaded);
        }
    }
}
