/*
 * Sends a player who has not passed the gameplay tutorial into the jackpot tutorial scene,
 * starting timers for it first. If the user model has no user id yet, the command stays retained
 * and waits for the first ProfileChanged event before starting. Starting fails the command, stops
 * the watchdog and disconnects from the game server, then loads the tutorial scene with an empty
 * callback.
 */
using com.telrania.zonk.king.service.ftue;
using com.telrania.zonk.king.service.network.api;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using strange.extensions.command.impl;
using com.telrania.dice.legends.service.assetmanagement.api;

namespace com.telrania.dice.legends.controller.application
{
    public class StartTutorialCommand : EventCommand
    {
        [Inject]
        public IGameServer GameServer { get; set; }
        [Inject]
        public ITutorialService TutorialService { get; set; }
        [Inject]
        public IWatchDogService WatchDogService { get; set; }
        [Inject]
        public IAssetProvider AssetProvider { get; set; }
        [Inject]
        public IUserModel UserModel { get; set; }

        public override void Execute()
        {
            if(TutorialService.IsPassed("GameplayTutorial"))
            {
                return;
            }

            TimeTracker.StartTimer(TimeTracker.Elements.JackpotTutorial);
            TimeTracker.StartTimer(GameType.JACKPOT.ToString());

            // A UserId of 0 is taken as "profile not loaded yet". The handler removes itself on
            // its first call, so the tutorial starts only once.
            if (UserModel.UserId == 0)
            {
                Retain();
                UserModel.ProfileChanged += OnProfileChanged;
            }
            else
            {
                StartTutorial();
            }
        }

        private void OnProfileChanged(IUserModel userModel)
        {
            UserModel.ProfileChanged -= OnProfileChanged;
            StartTutorial();
            Release();
        }

        private void StartTutorial()
        {
            // Fail runs on both the immediate and the deferred path, so a sequence containing this
            // command stops here instead of going on to its next step.
            Fail();
            WatchDogService.Stop();
            GameServer.Disconnect();
            AssetProvider.LoadSceneSilent(Scene.TutorialJackpotGameplay.ToString(), () => { });
        }
    }
}
