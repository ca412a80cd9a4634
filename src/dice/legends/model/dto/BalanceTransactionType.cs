/*
 * Balance transaction kinds: a start and a win entry for each game mode, purchases of dice,
 * shakers and chips, and bonus or gift collections.
 */
namespace com.telrania.dice.legends.model.dto {
	public enum BalanceTransactionType {
		START_H2H_GAME,
		WIN_H2H_GAME,
		START_TOURNAMENT_GAME,
		WIN_TOURNAMENT_GAME,
		START_JACKPOT_GAME,
		WIN_JACKPOT_GAME,
		BUY_DICE,
		BUY_SHAKER,
		BUY_CHIPS,
		BONUS_LOGIN_SOCIAL_NETWORK,
		LEVEL_UP_BONUS,
		COLLECT_BONUS,
		COLLECT_MEGA_BONUS,
		COLLECT_GIFT,
		COLLECT_DAILY_GIFT
	}
}
