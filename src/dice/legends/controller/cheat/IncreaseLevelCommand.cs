/*
 * Simulates a level-up without the server. It builds a progress push for the next level locally
 * and hands it to the profile extension proxy as a response. Game templates that unlock at that
 * level are included in the push.
 */
using System.Collections;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.zonk.king.service.network.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.cheat {
    public class IncreaseLevelCommand : EventCommand {
        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

		[Inject]
		public ILobbyModel LobbyModel { get; set; }
            
        public override void Execute() {
			var templates = new ArrayList();
		    // Collects every template whose GameLevel equals the level being reached, e.g. level 5
		    // templates when the user is at level 4.
		    for (int i = 0; i < LobbyModel.TemplateCount; i++) {
		        GameTemplate gameTemplate;
		        if (LobbyModel.TryGetTemplate( i, out gameTemplate ) && gameTemplate.GameLevel == UserModel.Level + 1) {
                    templates.Add( gameTemplate );
                }
		    }
            // Built from the current model. With Level 4, NextLevelExpirience 1000 and
            // PreviousLevelExpirience 400, the balance gets level 5 and 1001, and the push carries
            // 1000, 6 and 2·1000−400 = 1600.
            var result = new ProgressDataPush(new UserBalance(
					UserModel.CoinsBalance, UserModel.Level+1,
						UserModel.NextLevelExpirience+1), BalanceTransactionType.LEVEL_UP_BONUS, 2000, UserModel.NextLevelExpirience,
							UserModel.Level + 2, (UserModel.NextLevelExpirience * 2) - UserModel.PreviousLevelExpirience,
							templates);
			// Handing the push to HandleResponse lets the profile proxy process it the way it
			// processes a received response.
			GameServer.GetExtensionProxy(ServiceType.PROFILE).HandleResponse(result, null);
        }
    }
}
