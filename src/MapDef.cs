/*
 * Defines map geometry constants and two 32-entry lookup tables indexed by the same collision
 * type. MapColBit values mark sides with one bit each and combine with bitwise OR. MapCheckBit
 * values select check kinds. tblCollisionBit gives each type's side set, and tblColCheckBit gives
 * its check bits. Entries 16 to 31 repeat the side sets of 0 to 15 but carry Ground only.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
	public class MapColBit
	{
		public const int NONE = 0;
		/// <summary>
		/// Each side has its own bit, so sets combine by OR; for example L | U = 4 | 1 = 5.
		/// </summary>
		public const int U = 1 << 0;
		public const int D = 1 << 1;
		public const int L = 1 << 2;
		public const int R = 1 << 3;
	}
	public class MapCheckBit
	{
		public const uint None = 0;
		public const uint Both = 1 << 0;
		public const uint Ground = 1 << 1;
	}

	public class MapDef
	{
		public const int BASE_SCALE = 2;
		public const int CHIP_SIZE = 16;
		public const int TILE_SIZE = 64;
		public const int TEX_SIZE = 1024;
		public const float UV_SIZE = 64.0f;

		public const int TILE_NUM_X = 16;
		public const int TILE_NUM_Y = 16;
		/// <summary>
		/// Written as a literal; it must stay equal to TILE_NUM_X × TILE_NUM_Y = 16 × 16.
		/// </summary>
		public const int TILE_NUM = 256;

		public const int ENEMY_NO_NUM = 4;
		public const int EVENT_NO_NUM = 8;
		public const int PHASE_NUM = 8;

		/// <summary>
		/// Entry 0 sets all four sides (value 15) and entry 15 sets none. Entries 16 to 31 repeat 0
		/// to 15 exactly. Entries 13 and 14 hold the same sides as 1 and 2.
		/// </summary>
		public static int[] tblCollisionBit = new int[]
		{
			(MapColBit.L | MapColBit.U | MapColBit.R | MapColBit.D),
			(MapColBit.U),
			(MapColBit.D),
			(MapColBit.L),
			(MapColBit.R),
			(MapColBit.L | MapColBit.U),
			(MapColBit.U | MapColBit.R),
			(MapColBit.L | MapColBit.D),
			(MapColBit.R | MapColBit.D),
			(MapColBit.L | MapColBit.U | MapColBit.R),
			(MapColBit.L | MapColBit.D | MapColBit.R),
			(MapColBit.L | MapColBit.U | MapColBit.D),
			(MapColBit.U | MapColBit.R | MapColBit.D),
			(MapColBit.U),
			(MapColBit.D),
			(MapColBit.NONE),

			(MapColBit.L | MapColBit.U | MapColBit.R | MapColBit.D),
			(MapColBit.U),
			(MapColBit.D),
			(MapColBit.L),
			(MapColBit.R),
			(MapColBit.L | MapColBit.U),
			(MapColBit.U | MapColBit.R),
			(MapColBit.L | MapColBit.D),
			(MapColBit.R | MapColBit.D),
			(MapColBit.L | MapColBit.U | MapColBit.R),
			(MapColBit.L | MapColBit.D | MapColBit.R),
			(MapColBit.L | MapColBit.U | MapColBit.D),
			(MapColBit.U | MapColBit.R | MapColBit.D),
			(MapColBit.U),
			(MapColBit.D),
			(MapColBit.NONE),
		};

		/// <summary>
		/// Entries 0 to 14 hold Both | Ground (value 3), entries 16 to 30 hold Ground (value 2),
		/// and entries 15 and 31 hold None. These must stay aligned index for index with
		/// tblCollisionBit.
		/// </summary>
		public static uint[] tblColCheckBit = new uint[]
		{
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,	
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,	
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.Both | MapCheckBit.Ground,
			MapCheckBit.None,

			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.Ground,
			MapCheckBit.None,	
		};
	}
}
