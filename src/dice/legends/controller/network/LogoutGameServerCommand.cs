/*
 * Logs the player out of the game server after clearing the user's profile data and the gift
 * model. The command stays retained until LogoutSuccess fires, then unsubscribes and releases.
 */
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.zonk.king.service.network.api;
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.network
{
    public class LogoutGameServerCommand : Command
    {
        [Inject] public IGameServer GameServer { private get; set; }

        [Inject] public IUserModel UserModel { private get; set; }
        [Inject] public IGiftsModel GiftsModel { private get; set; }

        
        public override void Execute()
        {
            Retain();
            GameServer.LogoutSuccess += OnLogoutSuccess;
            // The models are cleared before Logout is called, so they are empty whether or not the
            // logout succeeds.
            UserModel.ClearProfileData();
            GiftsModel.Clear();
            GameServer.Logout();
        }

        private void OnLogoutSuccess()
        {
            GameServer.LogoutSuccess -= OnLogoutSuccess;
            Release();
        }
    }
}
