/*
 * Draws random item drops and rewards from per-map, per-difficulty drop tables, and maps
 * consumable item ids to and from their own enum. A drawing method looks up the map's difficulty
 * data, picks an ItemId through SetMapDropItemId or a fixed rule, then rolls the item's stats with
 * SetItemParam. Every drawing method clears and fills the single static s_ItemData and returns
 * that same object, so a result is valid only until the next draw. Rank lookups step through a
 * fixed rank ladder, shared by GetUpperItemRank and GetUnderItemRank, to fall back when a rank has
 * no items.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
	/// <summary>
	/// Stateless except for s_ItemData; every method is static and all randomness comes from
	/// Utility.RAND_BS, RAND_F_MM and RAND_F_BS.
	/// </summary>
	public class ItemUtility {

		#region 関数
		/// <summary>
		/// Any ItemId outside the seven consumable cases maps to ExpendItemId.Invalid.
		/// </summary>
		public static ExpendItemId GetExpendItemIdFromItemId( ItemId item_id ) {
			ExpendItemId ei_id = ExpendItemId.Invalid;
			switch ( item_id ) {
			case ItemId.Expend_Herb:		ei_id = ExpendItemId.Herb; break;
			case ItemId.Expend_Apple:		ei_id = ExpendItemId.Apple; break;
			case ItemId.Expend_Potion:		ei_id = ExpendItemId.Potion; break;
			case ItemId.Expend_Ether:		ei_id = ExpendItemId.Ether; break;
			case ItemId.Expend_Carrot:		ei_id = ExpendItemId.Carrot; break;
			case ItemId.Expend_Panacea:		ei_id = ExpendItemId.Panacea; break;
			case ItemId.Expend_Elixir:		ei_id = ExpendItemId.Elixir; break;
			}
			return ei_id;
		}

		/// <summary>
		/// Inverse of GetExpendItemIdFromItemId for the same seven pairs; anything else gives
		/// ItemId.Invalid.
		/// </summary>
		public static ItemId GetItemIdFromExpendItemId( ExpendItemId ei_id ) {
			ItemId item_id = ItemId.Invalid;
			switch ( ei_id ) {
			case ExpendItemId.Herb:		item_id = ItemId.Expend_Herb; break;
			case ExpendItemId.Apple:	item_id = ItemId.Expend_Apple; break;
			case ExpendItemId.Potion:	item_id = ItemId.Expend_Potion; break;
			case ExpendItemId.Ether:	item_id = ItemId.Expend_Ether; break;
			case ExpendItemId.Carrot:	item_id = ItemId.Expend_Carrot; break;
			case ExpendItemId.Panacea:	item_id = ItemId.Expend_Panacea; break;
			case ExpendItemId.Elixir:	item_id = ItemId.Expend_Elixir; break;
			}
			return item_id;
		}

		#region 従来のドロップアイテム抽選
		/// <summary>
		/// Shared buffer and return value for every drawing method here: each one clears and
		/// refills it, so a caller holding an earlier result sees it overwritten by the next draw.
		/// </summary>
		static private CItemData s_ItemData = new CItemData(); // ワーク兼戻り値
		/// <summary>
		/// マップドロップアイテム抽選
		/// </summary>
		/// <param name="map_id">マップID</param>
		/// <param name="diff_type">難易度タイプ</param>
		/// <returns>CitemData：抽選されたItemId
		/// そして補助としてレアリティ、レベルなどの情報を保持する</returns>
		static public CItemData GetMapDropItem( MapId map_id, DifficultyType diff_type, ItemDropType dropType, DropItemLv diLv)
		{
			// Looks up the difficulty row by casting diff_type to an index into m_DiffData.
			CDBMapData mapData = CDBParam.GetMapData( (MapId)map_id );
			CDBMapData.CDifficultyData dd = mapData.m_DiffData[(int)diff_type];
			s_ItemData.Clear();

			// Up to three id draws; a draw that lands on an empty table slot or finds no item at
			// any rank yields Invalid, so retrying raises the chance of a drop before giving up
			// with null.
			for( int i = 0; i < 3; ++i) {
				SetMapDropItemId( ref s_ItemData, dd, dropType, diLv );
				if( s_ItemData.GetItemId() != ItemId.Invalid ) {
					break;
				}
			}
			if( s_ItemData.GetItemId() == ItemId.Invalid ) {
				return null;
			}

			// Stats are rolled only once an id is fixed, because SetItemParam reads the item's
			// type from its database entry.
			SetItemParam( ref s_ItemData, dd, diLv );

			return s_ItemData;
		}


		/// <summary>
		/// マップドロップ拡張アイテム抽選
		/// </summary>
		/// <param name="map_id">マップID</param>
		/// <param name="diff_type">難易度タイプ</param>
		/// <param name="dropType">ドロップタイプ</param>
		/// <param name="diLv">ドロップレベル</param>
		static public CItemData GetMapExDropItem( MapId map_id, DifficultyType diff_type, ItemDropType dropType, DropItemLv diLv ) 
		{
			CDBMapData mapData = CDBParam.GetMapData( (MapId)map_id );
			CDBMapData.CDifficultyData dd = mapData.m_DiffData[(int)diff_type];
			s_ItemData.Clear();

			// Unlike GetMapDropItem, there is a single draw here, so a miss returns null at once.
			SetMapDropItemId( ref s_ItemData, dd, dropType, diLv );
			if( s_ItemData.GetItemId() == ItemId.Invalid ) {
				return null;
			}

			SetItemParam( ref s_ItemData, dd, diLv );

			return s_ItemData;
		}
		
		/// <summary>
		/// 報酬アイテム抽選
		/// </summary>
		/// <param name="map_id">マップID</param>
		/// <param name="diff_type">難易度タイプ</param>
		/// <returns>CitemData：抽選されたItemId
		/// そして補助としてレアリティ、レベルなどの情報を保持する</returns>
		static public CItemData GetRewardItem( MapId map_id, DifficultyType diff_type, ResultRank result_rank ) {

			CDBMapData mapData = CDBParam.GetMapData( map_id );
			CDBMapData.CDifficultyData dd = mapData.m_DiffData[(int)diff_type];
			DropItemLv diLv = DropItemLv.Normal;
			// ResultRank.RankC and any rank not listed, such as RankD, draw at DropItemLv.Normal.
			switch ( result_rank ) {
			case ResultRank.RankS:
				diLv = DropItemLv.RankS;
				break;
			case ResultRank.RankA:
				diLv = DropItemLv.RankA;
				break;
			case ResultRank.RankB:
				diLv = DropItemLv.RankB;
				break;
			case ResultRank.RankC:
				diLv = DropItemLv.Normal;
				break;
			}

				// アイテム生成
				s_ItemData.Clear();
			    // Reward drops always use ItemDropType.Reward, which allows globes, bracelets and
			    // stones but never consumables.
			    SetMapDropItemId( ref s_ItemData, dd, ItemDropType.Reward, diLv );
				if( s_ItemData.GetItemId() == ItemId.Invalid ) {
					return null;
				}
				
				SetItemParam( ref s_ItemData, dd, diLv );

			return s_ItemData;
		}


		/// <summary>
		/// 祝福の指輪報酬アイテム抽選
		/// </summary>
		/// <returns>CitemData：抽選されたItemId
		/// そして補助としてレアリティ、レベルなどの情報を保持する</returns>
		static public CItemData GetCongratulationsRewardItem() {

			// ディフィカルティはハードで固定
			CDBMapData mapData = CDBParam.GetMapData( MapId.S3A8P4 );
			// Stats are rolled from this fixed map's Hard row, whatever map the player is on.
			CDBMapData.CDifficultyData dd = mapData.m_DiffData[(int)DifficultyType.Hard];

			// Congratulations weights favour the higher globe levels and the higher stone bands in
			// the level and rate rolls.
			DropItemLv diLv = DropItemLv.Congratulations;

			// アイテム生成
			s_ItemData.Clear();
			// The id is chosen by a uniform pick rather than through the drop tables, so
			// SetMapDropItemId is bypassed.
			ItemId itemId = GetCongratulationsRewardItemId();
			if( itemId == ItemId.Invalid ) {
				return null;
			}
			s_ItemData.SetItemId( itemId );
						
			SetItemParam( ref s_ItemData, dd, diLv );

			return s_ItemData;
		}
		/// <summary>
		/// Two passes over ids 0 through 157: the first counts matching ids, the second returns the
		/// match whose zero-based position equals the roll. Example: with matches at ids 10, 40 and
		/// 90 and a roll of 1, id 10 brings count to 0, and id 40 is returned. A roll at or past
		/// the count falls through to Invalid.
		/// </summary>
		static ItemId GetCongratulationsRewardItemId() 
		{
			// 条件に合うアイテムIDの総数を求める
			int totalNum = 0;
			for( int i = 0; i < 158; ++i ) {
				if( IsCongratulationsRewardItemId( (ItemId)i ) ) totalNum++;
			}
			int count = Utility.RAND_BS( 0, totalNum );

			// 条件を満たすアイテム内一律で抽選
			for( int i = 0; i < 158; ++i ) {
				ItemId itemId = (ItemId)i;
				if( IsCongratulationsRewardItemId( (ItemId)i ) ) {
					if( count == 0 ) {	//決定
						return itemId;
					}
					count--;
				}
			}

			return ItemId.Invalid;
		}
		
		static bool IsCongratulationsRewardItemId( ItemId ItemId ) 
		{
			// Matches only valid database entries of type GLOBE, BRACELET or STONE whose rank is
			// exactly R5R.
			CDBItemData db = CDBParam.GetItemData( ItemId );
			if( db.m_bValid ) {
				if( db.m_ItemType == ItemType.GLOBE ||
				    db.m_ItemType == ItemType.BRACELET ||
				    db.m_ItemType == ItemType.STONE ) {	// 種別確認
					if( db.m_ItemRank == ItemRank.R5R ) { // ランクが 「SSR5」
						return true;
					}
				}
			}

			return false;
		}


		/// <summary>
		/// 敵ドロップアイテム抽選
		/// </summary>
		/// <param name="item_id">「ItemId」に近い。ドロップ対象の敵が確率で持つ疑似的なアイテムのようなもの</param>
		static public CItemData GetEnemyDropItem( ItemId item_id, MapId map_id, DifficultyType diff_type ) 
		{
			s_ItemData.Clear();
			// The id is taken as given, with no table draw; only the stats are rolled, always at
			// DropItemLv.Normal.
			s_ItemData.SetItemId( item_id );

			switch( s_ItemData.GetDB().m_ItemType ) {
			case ItemType.GLOBE:
			case ItemType.BRACELET:{
				CDBMapData mapData = CDBParam.GetMapData( map_id );
				CDBMapData.CDifficultyData dd = mapData.m_DiffData[(int)diff_type];
				ItemLevel iLevel = GetDropItemLevel_Globe( dd, DropItemLv.Normal );
				byte pw = 0;
				byte at = 0;
				byte df = 0;
				byte md = 0;
				// One stat point per step of the level's integer value, each given at random to
				// one of four stats. Example: a level worth 3 with rolls 0, 2, 0 gives pw=2, df=1.
				for( int i = 0; i < (int)iLevel; ++i ) {
					int n = Utility.RAND_BS( 0, 4 );
					switch( n ) {
					case 0: pw++; break;
					case 1: at++; break;
					case 2: df++; break;
					case 3: md++; break;
					}
				}
				s_ItemData.SetGlobeParam( pw, at, df, md );
				break;}
			case ItemType.STONE:{
				CDBMapData mapData = CDBParam.GetMapData( map_id );
				CDBMapData.CDifficultyData dd = mapData.m_DiffData[(int)diff_type];
				// Stones get a single rate drawn from the map's stone-rate bands.
				float rate = GetDropItemRate_Stone( dd, DropItemLv.Normal );
				s_ItemData.SetStoneParam( rate );
				break;}
				
			case ItemType.EXPEND:
			default:
				break;
			}
			// Consumables get no stats, only the new flag.
			s_ItemData.SetNewFlag( true );
			return s_ItemData;
		}
		#endregion

		/// <summary>
		/// アチーブメント報酬アイテム生成
		/// </summary>
		static public CItemData GetAchievementRewardItem( AchievementId ahId ) 
		{
			CDBAchievementDataEx AhDBEx = CDBParam.GetAchievementDataEx( ahId );
			// アイテム生成
			s_ItemData.Clear();
			// When the achievement has no reward item, the cleared buffer is returned rather than
			// null, so callers must check its id.
			ItemId itemId = AhDBEx.m_RewardItemId;
			if( itemId == ItemId.Invalid ) {
				return s_ItemData;
			}
			s_ItemData.SetItemId( AhDBEx.m_RewardItemId );

			CDBItemData itemDB = CDBParam.GetItemData( itemId );
			switch( itemDB.m_ItemType ) {
			case ItemType.GLOBE:
			case ItemType.BRACELET:{
				//アイテム生成テーブル
				ItemLevel iLevel			= (ItemLevel)AhDBEx.m_RewardItemParam;

				// セット数0個の玉となる抽選
				byte pw = 0;
				byte at = 0;
				byte df = 0;
				byte md = 0;
				for( int i = 0; i < (int)iLevel; ++i ) {
					int n = Utility.RAND_BS( 0, 4 );
					switch( n ) {
					case 0: pw++; break;
					case 1: at++; break;
					case 2: df++; break;
					case 3: md++; break;
					}
				}
				s_ItemData.SetGlobeParam( pw, at, df, md );
				break;}
			case ItemType.STONE:{
				// Percent to fraction: a parameter of 35 gives a rate of 0.35.
				float rate = (float)AhDBEx.m_RewardItemParam/100f;
				s_ItemData.SetStoneParam( rate );
				break;}
				
			case ItemType.EXPEND:
			default:
				break;
			}
			s_ItemData.SetNewFlag( true );
			return s_ItemData;
		}

		/// <summary>
		/// Gives direct access to the shared buffer, which holds whatever the last drawing method
		/// wrote.
		/// </summary>
		static public CItemData GetItemDataWork() 
		{
			return s_ItemData;
		}


		/// <summary>
		/// マップアイテム：アイテムIDのセットの抽選
		/// </summary>
		/// <returns>抽選アイテムのItemRank</returns>
		static ItemRank SetMapDropItemId( ref CItemData rItemData, CDBMapData.CDifficultyData dd, ItemDropType dropType, DropItemLv diLv ) 
		{
			// Splits one roll into 30-wide bands, one per allowed category, checked in the order
			// consumable, globe, stone. Example with ItemDropType.All: randMax is 90; a roll of 45
			// skips consumables (45 becomes 15) and lands in the globe band. Types not listed in
			// the switch give randMax 0 and return Invalid before SetItemId, so the item id is
			// left untouched.
			int rand;
			int randMax;
			ItemId itemId = ItemId.Invalid;
			ItemRank itemRank = ItemRank.Invalid;
			CDBMapData.CItemDropData dropTbl;
			bool bGlobe = false;
			bool bStone = false;
			bool bExpend = false;
			switch( dropType ) {
			case ItemDropType.WeaponOnly:	//	武器です
				bGlobe = true;
				break;
			case ItemDropType.StoneOnly:	//	ストーンです
				bStone = true;
				break;
			case ItemDropType.PotionOnly:	//	ポーションです
				bExpend = true;
				break;
			case ItemDropType.TreasureBox:
			case ItemDropType.Reward:	//	武器ストーンです
				bGlobe = true;
				bStone = true;
				break;
			case ItemDropType.All:	//	全部
				bGlobe = true;
				bStone = true;
				bExpend = true;
				break;
			}


			// 0レアリティ基礎値
			randMax  = ( bGlobe ) ? 30 : 0;
			randMax += ( bStone ) ? 30 : 0;
			randMax += ( bExpend )? 30 : 0;
			if( randMax <= 0 ) {
				return ItemRank.Invalid;
			}

			// 抽選時のレアリティ決定
			ItemRarity iRare = GetItemRarity( dd, diLv );
			rand = Utility.RAND_BS( 0, randMax );
			if( bExpend ) {	//	ポーションです
				if( itemId == ItemId.Invalid ) {
					if( rand < 30 ) {
						int rand2;
						// Consumables and globes walk their table with a fresh roll over the same
						// randMax, subtracting each entry's m_Rate until the value goes negative;
						// if the rates never cover the roll, no entry is chosen and itemId stays
						// Invalid.
						rand2 = Utility.RAND_BS( 0, randMax );
						for( int i = 0; i < dd.m_IDD_Expend.Length; i++ ) {
							dropTbl = dd.m_IDD_Expend[i];
							rand2 -= dropTbl.m_Rate;
							if( rand2 < 0 ) {
								itemRank = GetItemRankTop( (ItemRankGroup)dropTbl.m_ItemRankGroup );
								// The rank is the group's top rank offset by the rarity's integer
								// value; consumables skip AdjustItemRank, so drop level does not
								// move their rank.
								itemRank += (int)iRare;

								// ヒットするまでランクそのものを下げる
								while( (int)itemRank > -1 ) {
									int num = CDBParam.GetItemKindNum( ItemType.EXPEND, itemRank );
									int n   = Utility.RAND_BS( 0, num );
									itemId = CDBParam.GetItemDataId( ItemType.EXPEND, itemRank, n  );
									if( itemId != ItemId.Invalid ) break;
									itemRank = GetUnderItemRank( itemRank );
								}
								break;
							}
						}
					} else {
						rand -= 30;
					}
				}
			}
			if( bGlobe ) {	// 武器です
				if( itemId == ItemId.Invalid ) { 
					if( rand < 30 ) {
						int rand2;
						rand2 = Utility.RAND_BS( 0, randMax );
						for( int i = 0; i < dd.m_IDD_Globe.Length; i++ ) {
							dropTbl = dd.m_IDD_Globe[i];
							rand2 -= dropTbl.m_Rate;
							if( rand2 < 0 ) {
								itemRank = GetItemRankTop( (ItemRankGroup)dropTbl.m_ItemRankGroup );
								itemRank += (int)iRare;
								// RankB moves the rank one step down, RankS and TreasureBox2 one
								// step up, before any items are looked up.
								itemRank = AdjustItemRank( itemRank, diLv );
								// ヒットするまでランクそのものを下げる
								while( (int)itemRank > -1 ) {
									itemId = GetGlobeItemIdFromItemRank( itemRank );
									if( itemId != ItemId.Invalid ) break;
									itemRank = GetUnderItemRank( itemRank );
								}
								break;
							}
						}
					} else {
						rand -= 30;
					}
				}
			}
			if( bStone ) {
				if( itemId == ItemId.Invalid ) { 
					if( rand < 30 ) {
						// Stones reuse the leftover band roll, which is below 30 here, instead of
						// drawing a fresh value.
						for( int i = 0; i < dd.m_IDD_Stone.Length; i++ ) {
							dropTbl = dd.m_IDD_Stone[i];
							rand -= dropTbl.m_Rate;
							if( rand < 0 ) {
								itemRank = GetItemRankTop( (ItemRankGroup)dropTbl.m_ItemRankGroup );
								itemRank += (int)iRare;
								itemRank = AdjustItemRank( itemRank, diLv );
								
								// ヒットするまでランクそのものを下げる
								while( (int)itemRank > -1 ) {
									itemId = GetStoneItemIdFromItemRank( itemRank );
									if( itemId != ItemId.Invalid ) break;
									itemRank = GetUnderItemRank( itemRank );
								}
								break;
							}
						}
					} else {
						rand -= 30;
					}
				}
			}
			// Always writes the result, even Invalid, so a failed draw overwrites any id left from
			// an earlier try.
			rItemData.SetItemId( itemId );
			return itemRank;
		}


		/// <summary>
		/// ItemRankから武器となる「ItemId」を取得する
		/// </summary>
		static ItemId GetGlobeItemIdFromItemRank( ItemRank rank ) {
			// Globes and bracelets at this rank share one pool: a roll below numGlobe picks a
			// globe, otherwise the roll minus numGlobe indexes the bracelets. Example: 3 globes
			// and 2 bracelets with a roll of 4 gives bracelet index 1.
			int numGlobe     = CDBParam.GetItemKindNum( ItemType.GLOBE,     rank );
			int numBrauglets = CDBParam.GetItemKindNum( ItemType.BRACELET,  rank );
			int total = numGlobe + numBrauglets;
			int n = Utility.RAND_BS( 0, total );
			if( n < numGlobe ) {
				return CDBParam.GetItemDataId( ItemType.GLOBE, rank, n );
			} else {
				n -= numGlobe;
				if( n < numBrauglets ) {
					return CDBParam.GetItemDataId( ItemType.BRACELET, rank, n );
				} else {
					n -= numBrauglets;
				}
			}
			return ItemId.Invalid;
		}
		/// <summary>
		/// ItemRankからストーンとなる「ItemId」を取得する
		/// </summary>
		static ItemId GetStoneItemIdFromItemRank( ItemRank rank ) {
			// A roll that does not fall below numStone gives Invalid, which makes the caller try
			// the next lower rank.
			int numStone     = CDBParam.GetItemKindNum( ItemType.STONE,     rank );
			int n = Utility.RAND_BS( 0, numStone );
			if( n < numStone ) {
				return CDBParam.GetItemDataId( ItemType.STONE, rank, n );
			} else {
				n -= numStone;
			}
			return ItemId.Invalid;
		}
		
		/// <summary>
		/// アイテムレアリティ抽選
		/// </summary>
		/// <param name="dd">難易度データ</param>
		/// <returns>アイテムレアリティ</returns>
		static ItemRarity GetItemRarity( CDBMapData.CDifficultyData dd, DropItemLv diLv ) {
			// Each rarity's weight is its drop rate times 100 times a multiplier, truncated to
			// int. Example: a rate of 0.25 for UC under RankB gives (int)(0.25*100*0.75) = 18. The
			// roll then walks the weights; if the total is zero or nothing is hit, Invalid is
			// returned.
			ItemRarity iRare = ItemRarity.Invalid;

			// ドロップレアの合計値を求める
			int weight = 0;
			int[]   w_tbl = new int[(int)ItemRarity.Num];
			float[] r_tbl = new float[(int)ItemRarity.Num];
			int n;
			for( n = 0; n < r_tbl.Length; ++n) {	// 補正initial値
				r_tbl[n] = 1;
			}
			switch( diLv ) {
			case DropItemLv.RankB:
				r_tbl[(int)ItemRarity.UC] = 0.75f;
				r_tbl[(int)ItemRarity.R]  = 0.50f;
				break;
			case DropItemLv.Normal:
			case DropItemLv.TreasureBox1:
			case DropItemLv.RankA:
				break;
			case DropItemLv.TreasureBox2:
			case DropItemLv.RankS:
				r_tbl[(int)ItemRarity.UC] = 1.05f;
				r_tbl[(int)ItemRarity.R]  = 1.10f;
				break;
			case DropItemLv.Congratulations:
				// Congratulations removes common rarity from the draw and all but removes
				// uncommon.
				r_tbl[(int)ItemRarity.C] = 0;
				r_tbl[(int)ItemRarity.UC] = 0.05f;
				r_tbl[(int)ItemRarity.R]  = 1f;
				break;

			}
			for( int i = 0; i < w_tbl.Length; ++i) {
				w_tbl[i] = (int)(dd.m_ItemDropRate[i]*100 * r_tbl[i]);
				weight += w_tbl[i];
			}
			// 抽選する
			int rand = Utility.RAND_BS( 0, weight );
			
			// ドロップ抽選。レアリティ。
			for( int i = 0; i < w_tbl.Length; ++i) {
				rand -= w_tbl[i];
				if( rand < 0 ) {
					iRare = (ItemRarity)i;
					break;
				}
			}
			return iRare;
		}

		
		/// <summary>
		/// 玉のアイテムレベル抽選
		/// </summary>
		/// <param name="dd">難易度データ</param>
		/// <returns>アイテムレベル</returns>
		static ItemLevel GetDropItemLevel_Globe( CDBMapData.CDifficultyData dd, DropItemLv diLv ) {
			// Same weighted draw as GetItemRarity, but over the globe level rates, and only P3 to
			// P5 are rescaled by drop level. If no level is hit, None is returned, which gives no
			// stat points.
			ItemLevel rtnLv = ItemLevel.None;

			// ドロップレアの合計値を求める
			int weight = 0;
			// Levels from None up to P5 are weighted. The array length comes from Num, so Num
			// itself is never rolled.
			int t = (int)ItemLevel.Num;
			int[]   w_tbl = new int[t];
			float[] r_tbl = new float[t];

			int n;
			for( n = 0; n < r_tbl.Length; ++n) {	// 補正initial値
				r_tbl[n] = 1;
			}
			switch( diLv ) {
			case DropItemLv.RankB:
				r_tbl[(int)ItemLevel.P3] = 0.80f;
				r_tbl[(int)ItemLevel.P4] = 0.60f;
				r_tbl[(int)ItemLevel.P5] = 0.40f;
				break;
			case DropItemLv.Normal:
			case DropItemLv.TreasureBox1:
			case DropItemLv.RankA:
				break;
			case DropItemLv.TreasureBox2:
			case DropItemLv.RankS:
				r_tbl[(int)ItemLevel.P3] = 1.05f;
				r_tbl[(int)ItemLevel.P4] = 1.10f;
				r_tbl[(int)ItemLevel.P5] = 1.15f;
				break;
			case DropItemLv.Congratulations:
				r_tbl[(int)ItemLevel.P3] = 1.10f;
				r_tbl[(int)ItemLevel.P4] = 1.20f;
				r_tbl[(int)ItemLevel.P5] = 1.30f;
				break;
			}
			for( int i = 0; i < w_tbl.Length; ++i) {
				w_tbl[i] = (int)(dd.m_DropItemLevel_Globe[i]*100 * r_tbl[i]);
				weight += w_tbl[i];
			}
			// 抽選する
			int rand = Utility.RAND_BS( 0, weight );
			
			// ドロップ抽選。
			for( int i = 0; i < w_tbl.Length; ++i) {
				rand -= w_tbl[i];
				if( rand < 0 ) {
					rtnLv = (ItemLevel)i;
					break;
				}
			}
			
			return rtnLv;
		}


		/// <summary>
		/// ストーンのレート抽選
		/// </summary>
		/// <param name="dd">難易度データ</param>
		/// <returns>ストーンのレート</returns>
		static float GetDropItemRate_Stone( CDBMapData.CDifficultyData dd, DropItemLv diLv ) {
			// Picks one of four rate bands by weight, then a uniform rate inside that band: D1_0
			// covers 0 to 0.25 up to D2_1 at 0.75 to 1. A miss returns 0.
			float rate = 0;

			// ドロップレアの合計値を求める
			int weight = 0;
			int[]   w_tbl = new int[(int)DropItemLevel_Stone.Num];
			float[] r_tbl = new float[6];

			int n;
			for( n = 0; n < r_tbl.Length; ++n) {	// 補正initial値
				r_tbl[n] = 1;
			}
			switch( diLv ) {
			case DropItemLv.RankB:
				r_tbl[(int)DropItemLevel_Stone.D1_1] = 0.80f;
				r_tbl[(int)DropItemLevel_Stone.D2_0] = 0.60f;
				r_tbl[(int)DropItemLevel_Stone.D2_1] = 0.40f;
				break;
			case DropItemLv.Normal:
			case DropItemLv.TreasureBox1:
			case DropItemLv.RankA:
				break;
			case DropItemLv.TreasureBox2:
			case DropItemLv.RankS:
				r_tbl[(int)DropItemLevel_Stone.D1_1] = 1.05f;
				r_tbl[(int)DropItemLevel_Stone.D2_0] = 1.10f;
				r_tbl[(int)DropItemLevel_Stone.D2_1] = 1.15f;
				break;
			case DropItemLv.Congratulations:
				r_tbl[(int)DropItemLevel_Stone.D1_1] = 1.10f;
				r_tbl[(int)DropItemLevel_Stone.D2_0] = 1.20f;
				r_tbl[(int)DropItemLevel_Stone.D2_1] = 1.30f;
				break;
			}
			for( int i = 0; i < w_tbl.Length; ++i) {
				// Stone band rates are scaled by 10 rather than 100, so fractional parts below one
				// tenth are lost to truncation.
				w_tbl[i] = (int)(dd.m_DropItemLevel_Stone[i]*10f * r_tbl[i]);
				weight += w_tbl[i];
			}
			// 抽選する
			int rand = Utility.RAND_BS( 0, weight );
			
			// ドロップ抽選。
			for( int i = 0; i < w_tbl.Length; ++i) {
				rand -= w_tbl[i];
				if( rand < 0 ) {
					switch( (DropItemLevel_Stone)i ) {
					case DropItemLevel_Stone.D1_0:	rate = Utility.RAND_F_MM( 0f,    0.25f ); break;
					case DropItemLevel_Stone.D1_1:	rate = Utility.RAND_F_MM( 0.25f, 0.50f ); break;
					case DropItemLevel_Stone.D2_0:	rate = Utility.RAND_F_MM( 0.50f, 0.75f ); break;
					case DropItemLevel_Stone.D2_1:	rate = Utility.RAND_F_MM( 0.75f, 1f    ); break;
					}
					break;
				}
			}
			
			return rate;
		}

		/// <summary>
		/// ドロップアイテムのパラメータ設定
		/// </summary>
		/// <param name="rItemData">Item data.</param>
		/// <param name="dd">DD.</param>
		/// <param name="diLv">Di lv.</param>
		static void SetItemParam( ref CItemData rItemData, CDBMapData.CDifficultyData dd, DropItemLv diLv ){

			// ---玉とブレスレットのみ
			ItemId itemId = rItemData.GetItemId();
			// The item type comes from the database entry for the id already set, so SetItemId
			// must come first.
			switch( rItemData.GetDB().m_ItemType ) {
			case ItemType.GLOBE:
			case ItemType.BRACELET:{
				// アイテム生成テーブル
				ItemLevel iLevel = GetDropItemLevel_Globe( dd, diLv );

				// セット数０個の玉となる抽選
				byte pw = 0;
				byte at = 0;
				byte df = 0;
				byte md = 0;
				for( int i = 0; i < (int)iLevel; ++i ) {
					int n = Utility.RAND_BS( 0, 4 );
					switch( n ) {
					case 0: pw++; break;
					case 1: at++; break;
					case 2: df++; break;
					case 3: md++; break;
					}
				}
				// The stat split goes to the shared s_ItemData; every caller here passes
				// s_ItemData as rItemData.
				s_ItemData.SetGlobeParam( pw, at, df, md );
				break;}

			// ---ストーンのみ
			case ItemType.STONE:{
				// アイテム生成テーブル
				float rate = GetDropItemRate_Stone( dd, diLv );

				//レート設定設定
				rItemData.SetStoneParam( rate );
				break;}

			case ItemType.EXPEND:
			default:
				break;
			}
			// The new flag is set for every type, consumables included.
			rItemData.SetNewFlag( true );
		}

		/// <summary>
		/// Fixed-percent version of the level and stone draws, tuned by difficulty and result rank
		/// instead of map tables. Normal thresholds accumulate to 1, 6, 15, 30 and 55 on a roll of
		/// 0 to 99, giving P5 through P1 and then None. Example: Hard with RankS makes the five
		/// values 37, 22, 14, 9 and 4, so the thresholds become 4, 13, 27, 49 and 86.
		/// </summary>
		static void SetItemParam( ref CItemData rItemData, DifficultyType diff_type, ResultRank result_rank ) {

			// ---玉とブレスレットのみ
			switch( rItemData.GetDB().m_ItemType ) {
				case ItemType.GLOBE:
				case ItemType.BRACELET:{
					//アイテム生成テーブル
					ItemLevel iLevel;

					// 補正率xx％で各ランクの抽選です。
					int normalP5	= 25;	//0
					int normalP4	= 15;	//1
					int normalP3	=  9;	//2
					int normalP2	=  5;	//3
					int normalP1	=  1;	//4
					switch( diff_type ) {
					case DifficultyType.Normal:						break;
					case DifficultyType.Hard:
						normalP5	+= 10;
						normalP4	+=  5;
						normalP3	+=  3;
						normalP2	+=  2;
						normalP1	+=  1;
						break;
					}
					if( result_rank != ResultRank.Invalid ) {
						int diff = 0;
						switch( result_rank ) {
						case ResultRank.RankS:	diff = 2;	break;
						case ResultRank.RankA:	diff = 1;	break;
						case ResultRank.RankB:	diff = 0;	break;
						case ResultRank.RankC:	diff = -1;	break;
						case ResultRank.RankD:	diff = -2;	break;
						}
						normalP5	+= diff;
						normalP4	+= diff;
						normalP3	+= diff;
						normalP2	+= diff;
						normalP1	+= diff;
					}

					// Turns the separate percentages into cumulative thresholds; the order
					// matters, since each line reads values that later lines change.
					normalP5 += normalP4 + normalP3 + normalP2 + normalP1;
					normalP4 += normalP3 + normalP2 + normalP1;
					normalP3 += normalP2 + normalP1;
					normalP2 += normalP1;

					int n = Utility.RAND_BS( 0, 100 );
					// The smallest threshold, held in normalP1, selects the highest level, P5.
					if( n < normalP1 ) {
						iLevel = ItemLevel.P5;
					}
					else if( n < normalP2 ) {
						iLevel = ItemLevel.P4;
					}
					else if( n < normalP3 ) {
						iLevel = ItemLevel.P3;
					}
					else if( n < normalP4 ) {
						iLevel = ItemLevel.P2;
					}
					else if( n < normalP5 ) {
						iLevel = ItemLevel.P1;
					}
					else {
						iLevel = ItemLevel.None;
					}

					// セット数０個の玉となる抽選
					byte pw = 0;
					byte at = 0;
					byte df = 0;
					byte md = 0;
					for( int i = 0; i < (int)iLevel; ++i ) {
						int m = Utility.RAND_BS( 0, 4 );
						switch( m ) {
						case 0: pw++; break;
						case 1: at++; break;
						case 2: df++; break;
						case 3: md++; break;
						}
					}
					// As in the other overload, the globe stats are written to s_ItemData, not
					// rItemData.
					s_ItemData.SetGlobeParam( pw, at, df, md );
					break;}
					
				// ---ストーンのみ
				case ItemType.STONE:{
					//アイテム生成テーブル
					float rare = 0;

					// 補正率xx％で各ランクの抽選です。
					int normalD1_0	= 28;	//0
					int normalD1_1	= 12;	//1
					int normalD2_0	=  5;	//2
					switch( diff_type ) {
					case DifficultyType.Normal:						break;
					case DifficultyType.Hard:
						normalD1_0	+= 14;
						normalD1_1	+=  8;
						normalD2_0	+=  5;
						break;
					}
					if( result_rank != ResultRank.Invalid ) {
						int diff = 0;
						switch( result_rank ) {
						case ResultRank.RankS:	diff = 5;	break;
						case ResultRank.RankA:	diff = 2;	break;
						case ResultRank.RankB:	diff = 0;	break;
						case ResultRank.RankC:	diff = -2;	break;
						case ResultRank.RankD:	diff = -5;	break;
						}
						normalD1_0	+= diff;
						normalD1_1	+= diff;
						normalD2_0	+= diff;
					}

					// Stone thresholds on Normal accumulate to 5, 17 and 45: below 5 is the top
					// band, and 45 or more falls to the lowest band.
					normalD1_0 += normalD1_1 + normalD2_0;
					normalD1_1 += normalD2_0;

					int n = Utility.RAND_BS( 0, 100 );
					if( n < normalD2_0 ) {
						rare = Utility.RAND_F_BS( 0.75f, 0.25f );
					}
					else if( n < normalD1_1 ) {
						rare = Utility.RAND_F_BS( 0.50f, 0.25f );
					}
					else if( n < normalD1_0 ) {
						rare = Utility.RAND_F_BS( 0.25f, 0.25f );
					}
					else {
						rare = Utility.RAND_F_BS( 0.00f, 0.25f );
					}
					rItemData.SetStoneParam( rare );
					break;}
				case ItemType.EXPEND:
				default:
					break;
			}
			rItemData.SetNewFlag( true );
		}
		
		/// <summary>
		/// ドロップアイテム決まらんで抽選
		/// </summary>
		/// <param name="rItemData">Item data.</param>
		static void SetItemParamRandom( ref CItemData rItemData ) {
			// Draws stats without any table: globes and bracelets get a random point count from
			// RAND_BS(0, 6), split across four stats; stones get a rate from RAND_F_MM(0, 1). The
			// results go to s_ItemData, and no new flag is set.
			CDBItemData iDB = rItemData.GetDB();
			switch( iDB.m_ItemType ) {
				case ItemType.GLOBE:
				case ItemType.BRACELET:
			
					// セット数０個の玉となる抽選
					byte pw = 0;
					byte at = 0;
					byte df = 0;
					byte md = 0;
					for( int i = 0, n = Utility.RAND_BS( 0, 6 ); i < n; ++i ) {
						int m = Utility.RAND_BS( 0, 4 );
						switch( m ) {
						case 0: pw++; break;
						case 1: at++; break;
						case 2: df++; break;
						case 3: md++; break;
						}
					}
					s_ItemData.SetGlobeParam( pw, at, df, md );
					break;
				// ---ストーンのみ
				case ItemType.STONE:{
					float rare = Utility.RAND_F_MM( 0, 1 );
					s_ItemData.SetStoneParam( rare );
					break;}
			}
		}
		
		/// <summary>
		/// 従来版。アイテムレアリティ抽選
		/// </summary>
		/// <param name="diff_type">難易度タイプ</param>
		/// <returns>アイテムレアリティ</returns>
		static ItemRarity GetItemRareLevel( MapId map_id, DifficultyType diff_type, bool bStatus ) {
			// One roll is compared with each rarity's rate in turn, without summing the rates; the
			// first rate above the roll picks that rarity, and C is returned if none is above it.
			int rand = Utility.RAND_BS( 0, 100 );
			
			ItemRarity iRare = ItemRarity.C;
			CDBMapData mapData = CDBParam.GetMapData( map_id );
			CDBMapData.CDifficultyData dd = mapData.m_DiffData[(int)diff_type];
			for( int i = 0; i < (int)ItemRarity.Num; ++i ) {
				if( rand < dd.m_ItemDropRate[i] ) {
					return iRare;
				}
				iRare++;
			}
			
			return ItemRarity.C;
		}
		
		#region アイテムランク用
		/// <summary>
		/// 指定グループの一番上のランクを取得する
		/// </summary>
		/// <param name="group">ランクグループ</param>
		/// <returns>指定グループの一番上のランク</returns>
		public static ItemRank GetItemRankTop( ItemRankGroup group ) {
			// Maps each group to its common rank; any other group gives Invalid.
			ItemRank rank = ItemRank.Invalid;
			switch( group ) {
			case ItemRankGroup.R1:	rank = ItemRank.R1C;	break;
			case ItemRankGroup.R2:	rank = ItemRank.R2C;	break;
			case ItemRankGroup.R3:	rank = ItemRank.R3C;	break;
			case ItemRankGroup.R4:	rank = ItemRank.R4C;	break;
			case ItemRankGroup.R5:	rank = ItemRank.R5C;	break;
			case ItemRankGroup.R6:	rank = ItemRank.R6C;	break;
			}
			return rank;
		}
		

		/// <summary>
		/// ItemRankからレアリティを取得する
		/// </summary>
		public static ItemRarity GetItemRarityFromItemRank( ItemRank rank ) {
			// Drops the group part of a rank and keeps its rarity; Invalid or unlisted ranks give
			// ItemRarity.Invalid.
			ItemRarity rarity = ItemRarity.Invalid;
			switch( rank ) {
			case ItemRank.R1C:	
			case ItemRank.R2C:	
			case ItemRank.R3C:	
			case ItemRank.R4C:	
			case ItemRank.R5C:	
			case ItemRank.R6C:	rarity = ItemRarity.C;	break;
			case ItemRank.R1UC:	
			case ItemRank.R2UC:	
			case ItemRank.R3UC:	
			case ItemRank.R4UC:	
			case ItemRank.R5UC:	
			case ItemRank.R6UC:	rarity = ItemRarity.UC;	break;
			case ItemRank.R1R:	
			case ItemRank.R2R:	
			case ItemRank.R3R:	
			case ItemRank.R4R:	
			case ItemRank.R5R:	
			case ItemRank.R6R:	rarity = ItemRarity.R;	break;
			}
			return rarity;
		}
		

		/// <summary>
		/// 指定ランクの一つ上のランクを取得する
		/// </summary>
		/// <param name="rank">ランク</param>
		/// <returns>指定ランクの一つ上のランク</returns>
		public static ItemRank GetUpperItemRank( ItemRank rank ) {
			// Rank ladder from low to high: R1C, R1UC, R2C, R1R, R2UC, R3C, R2R, R3UC, R4C, R3R,
			// R4UC, R5C, R4R, R5UC, R6C, R5R, R6UC, R6R. Stepping up from R6R gives Invalid, and
			// unlisted ranks are returned unchanged.
			switch( rank ) {
			case ItemRank.R1C:		rank = ItemRank.R1UC;	break;
			case ItemRank.R1UC:		rank = ItemRank.R2C;	break;
			case ItemRank.R2C:		rank = ItemRank.R1R;	break;
			case ItemRank.R1R:		rank = ItemRank.R2UC;	break;
			case ItemRank.R2UC:		rank = ItemRank.R3C;	break;
			case ItemRank.R3C:		rank = ItemRank.R2R;	break;
			case ItemRank.R2R:		rank = ItemRank.R3UC;	break;
			case ItemRank.R3UC:		rank = ItemRank.R4C;	break;
			case ItemRank.R4C:		rank = ItemRank.R3R;	break;
			case ItemRank.R3R:		rank = ItemRank.R4UC;	break;
			case ItemRank.R4UC:		rank = ItemRank.R5C;	break;
			case ItemRank.R5C:		rank = ItemRank.R4R;	break;
			case ItemRank.R4R:		rank = ItemRank.R5UC;	break;
			case ItemRank.R5UC:		rank = ItemRank.R6C;	break;
			case ItemRank.R6C:		rank = ItemRank.R5R;	break;
			case ItemRank.R5R:		rank = ItemRank.R6UC;	break;
			case ItemRank.R6UC:		rank = ItemRank.R6R;	break;
			case ItemRank.R6R:		rank = ItemRank.Invalid;break;
			}
			
			return rank;
		}
		

		/// <summary>
		/// 指定ランクの一つ下のランクを取得する
		/// </summary>
		/// <param name="rank">ランク</param>
		/// <returns>指定ランクの一つ下のランク</returns>
		public static ItemRank GetUnderItemRank( ItemRank rank ) {
			// Exact reverse of GetUpperItemRank on the same ladder; stepping down from R1C gives
			// Invalid, which ends the fallback loops in SetMapDropItemId.
			switch( rank ) {
			case ItemRank.R1C:		rank = ItemRank.Invalid;break;	
			case ItemRank.R1UC:		rank = ItemRank.R1C;	break;	
			case ItemRank.R2C:		rank = ItemRank.R1UC;	break;	
			case ItemRank.R1R:		rank = ItemRank.R2C;	break;	
			case ItemRank.R2UC:		rank = ItemRank.R1R;	break;	
			case ItemRank.R3C:		rank = ItemRank.R2UC;	break;	
			case ItemRank.R2R:		rank = ItemRank.R3C;	break;	
			case ItemRank.R3UC:		rank = ItemRank.R2R;	break;	
			case ItemRank.R4C:		rank = ItemRank.R3UC;	break;	
			case ItemRank.R3R:		rank = ItemRank.R4C;	break;	
			case ItemRank.R4UC:		rank = ItemRank.R3R;	break;	
			case ItemRank.R5C:		rank = ItemRank.R4UC;	break;	
			case ItemRank.R4R:		rank = ItemRank.R5C;	break;	
			case ItemRank.R5UC:		rank = ItemRank.R4R;	break;	
			case ItemRank.R6C:		rank = ItemRank.R5UC;	break;	
			case ItemRank.R5R:		rank = ItemRank.R6C;	break;	
			case ItemRank.R6UC:		rank = ItemRank.R5R;	break;	
			case ItemRank.R6R:		rank = ItemRank.R6UC;	break;	
			}
			return rank;
		}

		/// <summary>
		/// DrunItemLevelに応じたランクを補正する
		/// </summary>
		/// <param name="rank">補正するランク</param>
		/// <param name="diLv">DrunItemLeveld</param>
		/// <returns>補正されたランク</returns>
		private static ItemRank AdjustItemRank( ItemRank rank, DropItemLv diLv ) {
			// Moves a rank one step on the ladder by drop level; at either end of the ladder the
			// result is Invalid.
			switch( diLv ) {
			case DropItemLv.RankB:
				rank = GetUnderItemRank( rank );
				break;
			case DropItemLv.TreasureBox2:
			case DropItemLv.RankS:
				rank = GetUpperItemRank( rank );
				break;
			case DropItemLv.Normal:
			case DropItemLv.TreasureBox1:
			case DropItemLv.RankA:
			case DropItemLv.Congratulations:
				break;
			}
			return rank;
		}
		
		#endregion

		#endregion
	}
}
