using UnityEngine;

namespace Telvefen
{
	// アイテム関連のデータ定義をまとめる
	public class ItemDef
	{
		/// <summary>
		/// Components run from 0 to 255, as in LibDef's colours; SetColor divides them by 255, so
		/// 0xff here is full intensity.
		/// </summary>
		public static Color COLOR_NORMAL = new Color(0xff, 0xff, 0xff, 0xff);
		public static Color COLOR_VALUE_DOWN = new Color(0xff, 0x80, 0x80, 0xff);
		public static Color COLOR_VALUE_UP = new Color(0xa0, 0xd4, 0xff, 0xff);
		public static Color COLOR_INVALID = new Color(0x80, 0x80, 0x80, 0xff);

		public const int ITEM_LIST_NUM = 100; // アイテムリストに登録されているアイテム数

		public const int EXPEND_ITEM_KIND_NUM = 7;
		public const int EXPEND_ITEM_HAVE_NUM = 9;
		public const int ITEM_LEVEL_MIN = 0;
		public const int ITEM_LEVEL_MAX = 5;
		public const int ADD_ITEM_RANK_MIN_GLOBE = 0;
		public const int ADD_ITEM_RANK_MAX_GLOBE = 1;
		public const int ADD_ITEM_RANK_MIN_STONE = 0;
		public const int ADD_ITEM_RANK_MAX_STONE = 2;
		public const int BRACELET_STONE_SLOT_NUM = 6;
		public const int STONE_LV_NUM = 4;
		/// <summary>
		/// Selling returns a tenth of the enhancement cost, e.g. 500 yields 50.
		/// </summary>
		public const float SELL_PRICE_RATE = 0.1f; // 売却価格:強化合成費の１０％
		public const int MAP_ITEM_DROP_RATE_VALUE = 4; // マプアイテムドロップレート参照値

		public const int MANA_POINT_S = 100; // MPパーツ（小）で回復する量
		public const int MANA_POINT_M = 300; // MPパーツ（中）で回復する量
		public const int MANA_POINT_L = 800; // MPパーツ（大）で回復する量
		public const int MANA_MP_RECOVERY_S = 20; // 秘術MP回復パーツ（小）で回復する量
		public const int MANA_MP_RECOVERY_M = 100; // 秘術MP回復パーツ（中）で回復する量
		public const int MANA_MP_RECOVERY_L = 300; // 秘術MP回復パーツ（大）で回復する量
	}
}
