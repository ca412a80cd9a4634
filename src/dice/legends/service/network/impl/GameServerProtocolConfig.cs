/*
 * Builds, once per instance, the routing table the network layer uses to name server commands. For
 * each server service it fills a map from request, response and push DTO types to that service's
 * command value. It then wraps each map in a SmartFoxExtensionProxy keyed by ServiceType in
 * NetworkExtensions. A proxy stores the map it is given, and when it creates a request for a DTO
 * type it looks that type up to build the extension command name. Each constructor call builds
 * fresh maps and proxies, so nothing is shared between instances.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.zonk.king.service.network.api;

namespace com.telrania.dice.legends.service.network.impl
{
    public class GameServerProtocolConfig
    {
        /// <summary>
        /// Holds one proxy per ServiceType, and the constructor fills it with eight entries. The
        /// field is readonly, so it cannot be reassigned, but the dictionary itself stays mutable
        /// and entries can still be added or replaced.
        /// </summary>
        public readonly IDictionary<ServiceType, ISfsExtensionProxy> NetworkExtensions;
        /// <summary>
        /// Set to V1 in the constructor and, being readonly, not changed afterwards.
        /// </summary>
        public readonly VersionType ProtocolVersion;

        /// <summary>
        /// All maps are built with collection initializers, which call Add for each entry. Listing
        /// the same DTO type twice in one map therefore throws ArgumentException here, and the
        /// whole config fails to construct. A type may still appear in two different maps, since
        /// each map goes to a separate proxy.
        /// </summary>
        public GameServerProtocolConfig()
        {
            ProtocolVersion = VersionType.V1;

            // A request DTO and its response DTO share one command value, so
            // SmartFoxExtensionProxy.CreateRequest produces the same command name for either. For
            // example, creating a request for ProfileDataRequest on the PROFILE proxy joins the
            // text of ServiceType.PROFILE and ProfileCommandType.GET_PROFILE_INFO with a dot. A
            // push type such as ProgressDataPush appears alone, with no request partner.
            var ProfileCommands = new Dictionary<System.Type, ProfileCommandType>
                                  {
                                      { typeof (ProfileDataRequest), ProfileCommandType.GET_PROFILE_INFO },
                                      { typeof (ProfileDataResponse), ProfileCommandType.GET_PROFILE_INFO },
                                      { typeof (ProgressDataPush), ProfileCommandType.PROGRESS_DATA_PUSH },
                                      { typeof (LoginSocialNetworkAccountRequest), ProfileCommandType.LOGIN_SOCIAL_NETWORK_ACCOUNT },
                                      { typeof (LoginSocialNetworkAccountResponse), ProfileCommandType.LOGIN_SOCIAL_NETWORK_ACCOUNT },
                                      { typeof (LogoutSocialNetworkAccountRequest), ProfileCommandType.LOGOUT_SOCIAL_NETWORK_ACCOUNT },
                                      { typeof (LogoutSocialNetworkAccountResponse), ProfileCommandType.LOGOUT_SOCIAL_NETWORK_ACCOUNT },
                                      { typeof (GetTutorialStatusRequest), ProfileCommandType.GET_TUTORIAL_STATUS },
                                      { typeof (GetTutorialStatusResponse), ProfileCommandType.GET_TUTORIAL_STATUS },
                                      { typeof (SaveTutorialStatusRequest), ProfileCommandType.SAVE_TUTORIAL_STATUS },
                                      { typeof (SaveTutorialStatusResponse), ProfileCommandType.SAVE_TUTORIAL_STATUS },
                                      { typeof (ValidateExistSnIdRequest), ProfileCommandType.VALIDATE_EXIST_SN },
                                      { typeof (ValidateExistSnIdResponse), ProfileCommandType.VALIDATE_EXIST_SN }
                                  };

            // Holds two commands, SEARCH_GAME and SEARCH_CANCEL, each shared by a request type and
            // its response type. A DTO type missing from this map makes CreateRequest on the H2H
            // proxy throw KeyNotFoundException, because it indexes the map directly.
            var H2HCommands = new Dictionary<System.Type, H2hCommandType>
                              {
                                  { typeof (H2hSearchGameRequest), H2hCommandType.SEARCH_GAME },
                                  { typeof (H2hSearchGameResponse), H2hCommandType.SEARCH_GAME },
                                  { typeof (H2hSearchGameCancelRequest), H2hCommandType.SEARCH_CANCEL },
                                  { typeof (H2hSearchGameCancelResponse), H2hCommandType.SEARCH_CANCEL }
                              };

            // Five lobby commands, each pairing a request with its response. The order of entries
            // has no effect, as lookups go by type.
            var LobbyCommands = new Dictionary<System.Type, LobbyCommandType>
                                {
                                    { typeof (GameTemplateRequest), LobbyCommandType.GET_GAME_TEMPLATE },
                                    { typeof (GameTemplateResponse), LobbyCommandType.GET_GAME_TEMPLATE },
                                    { typeof (GameTemplatePageRequest), LobbyCommandType.GET_GAME_TEMPLATE_PAGE },
                                    { typeof (GameTemplatePageResponse), LobbyCommandType.GET_GAME_TEMPLATE_PAGE },
                                    { typeof (GameTemplateRoundRequest), LobbyCommandType.GET_GAME_TEMPLATE_ROUNDS },
                                    { typeof (GameTemplateRoundResponse), LobbyCommandType.GET_GAME_TEMPLATE_ROUNDS },
                                    { typeof (UserGameTemplateIndexRequest), LobbyCommandType.GET_USER_GAME_TEMPLATE_INDEX },
                                    { typeof (UserGameTemplateIndexResponse), LobbyCommandType.GET_USER_GAME_TEMPLATE_INDEX },
                                    { typeof (GameLeaderBoardRequest), LobbyCommandType.GET_LEADER_BOARD },
                                    { typeof (GameLeaderBoardResponse), LobbyCommandType.GET_LEADER_BOARD }
                                };

            // GetCheatDiceRequest maps to its own command, GET_CHEAT_DICE, and has no response
            // type in this map. The other gameplay entries come in request and response pairs.
            var GamePlayCommands = new Dictionary<System.Type, GamePlayCommandType>
                                   {
                                       { typeof (GetDiceRequest), GamePlayCommandType.GET_DICE },
                                       { typeof (GetCheatDiceRequest), GamePlayCommandType.GET_CHEAT_DICE },
                                       { typeof (GetDiceResponse), GamePlayCommandType.GET_DICE },
                                       { typeof (CollectDiceRequest), GamePlayCommandType.COLLECT_DICE },
                                       { typeof (CollectDiceResponse), GamePlayCommandType.COLLECT_DICE },
                                       { typeof (SelectDiceRequest), GamePlayCommandType.SELECT_DICE },
                                       { typeof (SelectDiceResponse), GamePlayCommandType.SELECT_DICE },
                                       { typeof (DeSelectDiceRequest), GamePlayCommandType.DESELECT_DICE },
                                       { typeof (DeSelectDiceResponse), GamePlayCommandType.DESELECT_DICE },
                                       { typeof (ClientReadyRequest), GamePlayCommandType.CLIENT_READY },
                                       { typeof (ClientReadyResponse), GamePlayCommandType.CLIENT_READY }
                                   };

            // Tournament search and top-rating lookups come in request and response pairs.
            // TournamentGameMatchedPush and TournamentFinishGamePush each map to a command of
            // their own, with no request type beside them.
            var TournamentCommands = new Dictionary<System.Type, TournamentCommandType>
                                     {
                                         { typeof (TournamentSearchGameRequest), TournamentCommandType.SEARCH_GAME },
                                         { typeof (TournamentSearchGameResponse), TournamentCommandType.SEARCH_GAME },
                                         { typeof (TournamentGameMatchedPush), TournamentCommandType.MATCHED },
                                         { typeof (TournamentFinishGamePush), TournamentCommandType.TOURNAMENT_FINISH_GAME },
                                         { typeof (GetTopRatingTournamentRequest), TournamentCommandType.GET_TOP_RATING },
                                         { typeof (GetTopRatingTournamentResponse), TournamentCommandType.GET_TOP_RATING }
                                     };

            // Each of the three request commands pairs a request with its response, and
            // FinishJackpotPush stands alone under JACKPOT_FINISH_GAME.
            var JackpotCommands = new Dictionary<System.Type, JackpotCommandType>
                                 {
                                     { typeof (JackpotSearchGameRequest), JackpotCommandType.SEARCH_GAME },
                                     { typeof (JackpotSearchGameResponse), JackpotCommandType.SEARCH_GAME },
                                     { typeof (JackpotLastWinnerRequest), JackpotCommandType.JACKPOT_LAST_WINNER },
                                     { typeof (JackpotLastWinnerResponse), JackpotCommandType.JACKPOT_LAST_WINNER},
                                     { typeof (JackpotLiveFeedRequest), JackpotCommandType.JACKPOT_LIVE_FEED },
                                     { typeof (JackpotLiveFeedResponse), JackpotCommandType.JACKPOT_LIVE_FEED},
                                     { typeof (FinishJackpotPush), JackpotCommandType.JACKPOT_FINISH_GAME}
                                 };

            // Holds two commands, COLLECT_BONUS and AVAILABLE_BONUS, each shared by a request type
            // and its response type.
            var BonusCommands = new Dictionary<System.Type, BonusCommandType>
                                {
                                    { typeof (CollectBonusRequest), BonusCommandType.COLLECT_BONUS },
                                    { typeof (CollectBonusResponse), BonusCommandType.COLLECT_BONUS },
                                    { typeof (AvailableBonusRequest), BonusCommandType.AVAILABLE_BONUS },
                                    { typeof (AvailableBonusResponse), BonusCommandType.AVAILABLE_BONUS }
                                };

            // Follows the same pattern as the bonus map: two commands, each shared by a request
            // type and its response type, served under ServiceType.GIFT.
            var DailyGiftCommands = new Dictionary<System.Type, DailyGiftCommandType>
                                    {
                                        { typeof (GetDailyGiftRequest), DailyGiftCommandType.GET_DAILY_GIFTS },
                                        { typeof (GetDailyGiftResponse), DailyGiftCommandType.GET_DAILY_GIFTS },
                                        { typeof (CollectDailyGiftRequest), DailyGiftCommandType.COLLECT_DAILY_GIFT },
                                        { typeof (CollectDailyGiftResponse), DailyGiftCommandType.COLLECT_DAILY_GIFT }
                                    };

            // Each proxy is created with the same ServiceType as its key, because the proxy uses
            // that value as the prefix of every command name it builds. A proxy stored under one
            // key but built with another ServiceType would prefix its commands with the other
            // service. The generic argument must match the command enum of the map passed in, or
            // the call does not compile.
            NetworkExtensions = new Dictionary<ServiceType, ISfsExtensionProxy>
                                {
                                    { ServiceType.PROFILE, new SmartFoxExtensionProxy<ProfileCommandType>(ServiceType.PROFILE, ProfileCommands) },
                                    { ServiceType.H2H, new SmartFoxExtensionProxy<H2hCommandType>(ServiceType.H2H, H2HCommands) },
                                    { ServiceType.LOBBY, new SmartFoxExtensionProxy<LobbyCommandType>(ServiceType.LOBBY, LobbyCommands) },
                                    { ServiceType.GAME_PLAY, new SmartFoxExtensionProxy<GamePlayCommandType>(ServiceType.GAME_PLAY, GamePlayCommands) },
                                    { ServiceType.TOURNAMENT, new SmartFoxExtensionProxy<TournamentCommandType>(ServiceType.TOURNAMENT, TournamentCommands) },
                                    { ServiceType.JACKPOT, new SmartFoxExtensionProxy<JackpotCommandType>(ServiceType.JACKPOT, JackpotCommands)},
                                    { ServiceType.BONUS, new SmartFoxExtensionProxy<BonusCommandType>(ServiceType.BONUS, BonusCommands)},
                                    { ServiceType.GIFT, new SmartFoxExtensionProxy<DailyGiftCommandType>(ServiceType.GIFT, DailyGiftCommands)},
                                };
        }
    }
}
