/*
 * Downloads the network config with Unity's WWW and polls it in a coroutine, then parses the text
 * into RuntimeConfig so later commands, such as the maintenance check, can read server variables.
 * Execute retains the command and passes the download to the injected coroutine manager. On
 * success HandleDownload disposes the request and releases the command. On error it logs,
 * dispatches a loading error with the message, disposes the request, and fails before releasing.
 */
using System.Collections;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.model.login;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace com.telrania.dice.legends.controller.application
{
    public class LoadNetworkConfigCommand : EventCommand
    {
        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }
        [Inject]
        public ILoginModel LoginModel { get; set; }
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        public override void Execute()
        {
            Retain();

            // Only a null ConfigPath falls back to the fixed address; an empty string is not null
            // and is used as it is.
            var path = LoginModel.ConfigPath ?? "https://config.example/network-config.xml";
            var www = new WWW(path);
            DlLogger.LogInfo(DlLogger.LogCategory.Init, "Loading network config from: " + path);
            CoroutineManager.StartCoroutine(HandleDownload(www));
        }

        private IEnumerator HandleDownload(WWW www)
        {
            while (!www.isDone)
            {
                yield return null;
            }

            if (string.IsNullOrEmpty(www.error))
            {
                RuntimeConfig.ParseNetworkConfig(www.text);
                www.Dispose();
                Release();
            }
            else
            {
                DlLogger.LogError(DlLogger.LogCategory.Init, "Error loading network config. " + www.error);
                Dispatcher.Dispatch(PreloaderEvent.LoadingError, "Error loading network config:\n" + www.error);
                www.Dispose();
                this.Fail();
                Release();
            }
        }
    }
}
