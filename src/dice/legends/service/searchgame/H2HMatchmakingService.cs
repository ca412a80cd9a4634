/*
 * Starts and cancels head-to-head opponent search on the game server. StartMatchmaking sends an
 * analytics event and then a search request for the game currently selected in the lobby. Its
 * response handler calls onFail only when the result code is not OK; an OK response is only
 * logged. InterruptMatchmaking sends a cancel request whose outcome, good or bad, is only logged
 * and never reported to the caller.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;
using com.telrania.zonk.king.service.network.api;
using com.telrania.zonk.king.service.searchgame.api;

namespace com.telrania.dice.legends.service.searchgame {
    public class H2HMatchmakingService : IMatchmakingService {
        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        public void StartMatchmaking(System.Action onFail)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "h2h Start matchmaking");
            // Analytics hit for the search, with -1 passed as the event value.
            GoogleAnalytics.Client.SendEventHit("Play Game", "Search Game", "H2h", -1, false);
            GameServer.SendRequest<H2hSearchGameRequest, H2hSearchGameResponse>(
                ServiceType.H2H,
                new H2hSearchGameRequest(LobbyModel.SelectedGame.Id),
                (response) => {
                    // Success only logs here; no callback is invoked on this path.
                    if (response.Result.ErrorCode == ErrorCode.OK) {
                        DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Opponent found");
                    } else {
                        DlLogger.LogError(DlLogger.LogCategory.Gameplay, "MatchMaking Error: " + response.Result.ErrorMessage);
                        // onFail runs after the error is logged and must not be null, or this
                        // handler throws.
                        onFail();
                    }
                }
            );
        }

        public void InterruptMatchmaking()
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Interrupt matchmaking");
            GameServer.SendRequest<H2hSearchGameCancelRequest, H2hSearchGameCancelResponse>(
                ServiceType.H2H,
                new H2hSearchGameCancelRequest(),
                (response) => {
                    if (response.Result.ErrorCode == ErrorCode.OK) {
                        DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Cearching opponent Interrupted");
                    } else {
                        // A failed cancel is logged with both code and message and is not surfaced
                        // to the caller.
                        DlLogger.LogError(DlLogger.LogCategory.Gameplay, string.Format("MatchMaking Cancelling Error: {0}, {1}", response.Result.ErrorCode, response.Result.ErrorMessage));
                    }
                }
            );
        }
    }
}
