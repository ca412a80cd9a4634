using System;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.ftue;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.service.network.api;

namespace com.telrania.zonk.king.service.ftue
{
    /// <summary>
    /// Keeps the tutorial state on the server (PROFILE tutorial status) and a copy on the device,
    /// so progress made offline, as in the gameplay tutorial, is sent on the next load.
    /// </summary>
    public class TutorialService : ITutorialService
    {
        [Inject] public ITutorialState TutorialState { get; set; }
        [Inject] public IGameServer GameServer { get; set; }
        [Inject] public IUserModel UserModel { get; set; }
        [Inject] public IPersistentStorage<DataKey> PersistentStorage { get; set; }

        public bool IsPassed(string tutorialName)
        {
            return TutorialState.PassedTutorials.Contains(tutorialName);
        }

        public void PassTutorial(string tutorialName)
        {
            TutorialState.PassTutorial(tutorialName);
            Save();
        }

        public bool GetTutorialState(string tutorialName, out int tutorialState)
        {
            // A tutorial with no stored state gives false and 0.
            return TutorialState.ActiveTutorialState.TryGetValue(tutorialName, out tutorialState);
        }

        public void SetTutorialState(string tutorialName, int tutorialState)
        {
            // Adds the tutorial or overwrites its state.
            TutorialState.ActiveTutorialState[tutorialName] = tutorialState;
            Save();
        }

        /// <summary>
        /// onComplete runs only once the server answers, and TutorialState is filled only then.
        /// </summary>
        public void LoadTutorialState(Action onComplete)
        {
            GameServer.SendRequest<GetTutorialStatusRequest, GetTutorialStatusResponse>(ServiceType.PROFILE,
                new GetTutorialStatusRequest(UserModel.UserId), response =>
                {
                    // The server's status is used only when the device holds no copy.
                    var status = response.Status;
                    // The device's copy is the newest: it is written on every change, online or not.
                    if (PersistentStorage.HasKey(DataKey.TutorialState))
                    {
                        // Save stores the status as an object, so it comes back here as that
                        // string.
                        status = (string)PersistentStorage.LoadData<object>(DataKey.TutorialState);
                        if (status != response.Status)
                        {
                            // Sends the device's copy so the server catches up with changes made
                            // while it was not reached.
                            SendStatus(status);
                        }
                    }
                    TutorialState.Deserialize(status);
                    onComplete();
                });
        }

        private void Save()
        {
            // The device's copy is written before the send, on every change, so it is never older
            // than the server's.
            var status = TutorialState.Serialize();
            PersistentStorage.SaveData<object>(DataKey.TutorialState, status);
            // Offline changes are not queued. They reach the server through the next
            // LoadTutorialState.
            if (GameServer.IsConnected)
            {
                SendStatus(status);
            }
        }

        private void SendStatus(string status)
        {
            GameServer.SendRequest<SaveTutorialStatusRequest, SaveTutorialStatusResponse>(ServiceType.PROFILE, new SaveTutorialStatusRequest(status), response =>
            {
                // A failed save is only logged. The device's copy still differs, so the next load
                // sends it again.
                if (response.Result.ErrorCode != ErrorCode.OK)
                {
                    DlLogger.LogError(DlLogger.LogCategory.Main, "Tutorial status not saved: " + response.Result.ErrorMessage);
                }
            });
        }
    }
}
