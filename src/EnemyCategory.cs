namespace Telvefen
{
	public enum EnemyCategory
	{
		/// <summary>
		/// Num follows the last real entry, so it equals the count of categories and can size
		/// per-category arrays; add new entries above it.
		/// </summary>
		Invalid = -1,

		
		Slime,          // スライム
		SlimeBoss,      // スライムボス
		SlimeBossChild, // スライムボスの子

		Kobold,         // コボルド

		Golem,          // ゴーレム
		GolemBoss,      // ゴーレムボス

		Demon1st,       // デーモン戦闘
		Demon2nd,       // デーモン戦闘(二戦目)
		Demon3rd,       // デーモン戦闘(三戦目)

		Crystal,        // 魔晶石

		Num,
	}
}
