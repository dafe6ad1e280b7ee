/*
 * Enumerates music tracks, with Invalid at -1, tracks numbered 0 to 18, and Num equal to 19, their
 * count.
 */
using UnityEngine;
using UnityEngine.Assertions;

public enum BgmId
{
	Invalid = -1,

	// Begin
	Boss_Slime_1 = 0,
	Boss_Golem_1,
	Boss_Demon_1,
	Boss_Demon_2,
	Boss_Demon_3,
	Escape,
	Map_Cave,
	Map_Forest,
	Map_Lava,
	Town_1,
	Town_2,
	Town_3,
	Town_4,
	Shop,
	StageSelect,
	Credit,
	Config,
	Result_Clear,
	Result_Failed,
	// Max
	Num,
}
