/*
 * Achievement identifiers counted from zero; Invalid is -1 and Num equals the real count, 7.
 */
using UnityEngine;

public enum AchievementId
{
	Invalid = -1,
	MonsterSweeper1,
	MonsterSweeper2,
	TreasureHunter,
	CriticalAttack,
	Mottainai,
	GoodJob,
	GrassMaster,

	Num
}
