/*
 * Lists gameplay sound identifiers with explicit values from zero to seven.
 */
using UnityEngine;

namespace com.telrania.zonk.king.view.gameplay.common.components.sfx
{
	public enum GameplaySound
	{
		ShakeOneDice = 0,
		ShakeThreeDice = 1,
		ShakeSixDice = 2,
		CollectDice = 3,
		PlayerTurn = 4,
		Farkle = 5,
		BonusRound= 6,
		DiceClick = 7
	}
}
