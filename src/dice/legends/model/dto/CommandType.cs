/*
 * Groups request command codes by area: gameplay, jackpot, lobby and profile. Each enum numbers
 * its members from zero, so the same number appears in several enums and means something only
 * together with its enum type.
 */
namespace com.telrania.dice.legends.model.dto
{
	public enum GamePlayCommandType
	{
		GET_DICE = 0,
		GET_CHEAT_DICE = 1,
		SELECT_DICE = 2,
		DESELECT_DICE = 3,
		COLLECT_DICE = 4,
		CLIENT_READY = 5,
	}

	public enum JackpotCommandType
	{
		SEARCH_GAME = 0,
		JACKPOT_FINISH_GAME = 1,
		JACKPOT_LIVE_FEED = 2,
		JACKPOT_LAST_WINNER = 3,
	}

	public enum LobbyCommandType
	{
		GET_GAME_TEMPLATE = 0,
		GET_GAME_TEMPLATE_PAGE = 1,
		GET_USER_GAME_TEMPLATE_INDEX = 2,
		GET_GAME_TEMPLATE_ROUNDS = 3,
		GET_LEADER_BOARD = 4,
	}

	public enum ProfileCommandType
	{
		GET_PROFILE_INFO = 0,
		LOGIN_SOCIAL_NETWORK_ACCOUNT = 1,
		LOGOUT_SOCIAL_NETWORK_ACCOUNT = 2,
		GET_TUTORIAL_STATUS = 3,
		SAVE_TUTORIAL_STATUS = 4,
		PROGRESS_DATA_PUSH = 5,
		VALIDATE_EXIST_SN = 6,
	}
}
