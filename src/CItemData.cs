/*
 * Holds one inventory item: its id, four value bytes, a "new" flag, a serial number and a cached
 * database record. The database record is looked up by UpdateInfo. Clear, Copy, SetItemId,
 * SetGlobeParam and SetStoneParam all end with UpdateInfo, so the record follows the id. SetValue,
 * SetGlobeValue and SetCombineValue write bytes without refreshing it. What the bytes mean depends
 * on the item type: GLOBE and BRACELET use one count per action grade, and STONE uses byte 0 as a
 * status value. The static m_Work instance is shared scratch space for Swap.
 */
using Telvefen.Lib;

namespace Telvefen
{
	public class CItemData
	{
		
		// =================================================
		// define
		//
		
		// =================================================
		// public
		//
		
		// =================================================
		// private
		//
		
		// パラメータが入っていないときは -1 。 managed_idが入っていていると特定の
		// パラメータに関連付けられる。 -1 でない場合でも、パラメータが見つからないことはある
		private int m_SerialNo = -1;

		/// <summary>
		/// Invalid marks an empty slot; IsValid and the list's compaction test only this field.
		/// </summary>
		private ItemId m_ItemId = ItemId.Invalid;
		/// <summary>
		/// Four bytes for every item; GLOBE and BRACELET use all four (indexed by ActionGrade),
		/// STONE uses only index 0.
		/// </summary>
		private byte[] m_Value = new byte[ 4 ];

		private bool m_bNew ;
		/// <summary>
		/// Null when the id has no database entry; most getters below dereference it without
		/// checking, so they need a valid item.
		/// </summary>
		private CDBItemData m_DB;
		
		// =================================================
		// function
		//

		// 作業用
		private static CItemData m_Work = new CItemData();

		public CItemData()
		{
			Clear();
		}

		// アイテム情報をクリア(初期化)する
		public void Clear()
		{
			m_ItemId = ItemId.Invalid;
			for( int i=0 ; i<m_Value.Length ; i++ ){
				m_Value[i] = 0;
			}
			m_bNew = false;
			m_SerialNo = -1;

			// Refreshes m_DB for the now invalid id, so no record from the previous item stays
			// cached.
			UpdateInfo();
		}
		
		// アイテム情報をコピーする
		public void Copy( CItemData src )
		{
			m_ItemId = src.m_ItemId;
			for( int i=0 ; i<m_Value.Length ; i++ ){
				m_Value[i] = src.m_Value[i];
			}
			m_bNew = src.m_bNew;
			m_SerialNo = src.m_SerialNo;

			// Re-deriving m_DB from the copied id keeps the record in step; for stones it also
			// puts byte 0 back into its range.
			UpdateInfo();
		}

		public bool IsEqual( CItemData src )
		{
			return IsEqual( this, src );
		}

		public void Swap( CItemData src )
		{
			// The order matters: this is saved into scratch before being overwritten, then src is
			// restored from the saved copy.
			m_Work.Copy( this );
			this.Copy( src );
			src.Copy( m_Work );
		}

		public void SetItemId( ItemId item_id )
		{
			// Clearing first drops the previous item's values, new flag and serial number before
			// the new id is set.
			Clear();
			m_ItemId = item_id;

			UpdateInfo();
		}
		public ItemId GetItemId()
		{
			return m_ItemId;
		}

		public void SetValue( int idx, byte val )
		{
			// No range check or UpdateInfo; idx must be 0 to 3.
			m_Value[ idx ] = val;
		}
		public byte GetValue( int idx )
		{
			return m_Value[ idx ];
		}

		/// <summary>
		/// Unpacks a 16-bit save value. For example, 4179 gives GLOBE values 3,2,1,0 (3 bits each)
		/// and bit 12 set, so the new flag is on.
		/// </summary>
		public void SetCombineValue( ushort val )
		{
			// Without a database record nothing changes, not even the new flag.
			if( m_DB == null ){
				return ;
			}

			switch( m_DB.m_ItemType ){
			case ItemType.GLOBE:
			case ItemType.BRACELET:
				// Each grade keeps only 3 bits, so counts are limited to 0 to 7.
				m_Value[0] = (byte)( val & 7 );
				m_Value[1] = (byte)((val>>3) & 7 );
				m_Value[2] = (byte)((val>>6) & 7 );
				m_Value[3] = (byte)((val>>9) & 7 );
				break;

			case ItemType.STONE:
				m_Value[0] = (byte)( val & 0xFF );
				break;

			case ItemType.EXPEND:
				break;
			}

			// Bits 12 to 14 must equal exactly 1 for the flag; a value of 2 or more there clears
			// it.
			if( (int)((val >> 12)&7) == 1 ){
				m_bNew = true;
			} else {
				m_bNew = false;
			}
		}
		/// <summary>
		/// Reverses SetCombineValue. Values 3,2,1,0 with the new flag set pack back to 4179. The
		/// round trip only holds while each grade count stays within 0 to 7. With no record the
		/// result is 0.
		/// </summary>
		public ushort GetCombineValue()
		{
			ushort ret = 0;
			if( m_DB != null ){
				switch( m_DB.m_ItemType ){
				case ItemType.GLOBE:
				case ItemType.BRACELET:
					ret |= (ushort)(m_Value[0]);
					ret |= (ushort)(m_Value[1]<<3);
					ret |= (ushort)(m_Value[2]<<6);
					ret |= (ushort)(m_Value[3]<<9);
					break;
				case ItemType.STONE:
					ret |= (ushort)(m_Value[0]);
					break;
				case ItemType.EXPEND:
					break;
				}
				ret |= (ushort)( ((m_bNew==true)?1:0) << 12 );
			}
			return ret;
		}

		public CDBItemData GetDB()
		{
			return m_DB;
		}

		// 武器：＋値
		// 防具：ルーンの合計数
		// 特殊：オンの状態ならばそのスロット数
		public int GetAdditionalValue()
		{
			int value = 0;
			// Gives the sum of all four bytes for GLOBE and BRACELET and byte 0 for STONE; any
			// other type gives 0.
			switch( m_DB.m_ItemType ){
			case ItemType.GLOBE:
			case ItemType.BRACELET:
				for( int i=0 ; i<m_Value.Length ; i++ ){
					value += m_Value[i];
				}
				break;
			case ItemType.STONE:
				value = m_Value[0];
				break;
			case ItemType.EXPEND:
				break;
			}
			return value;
		}

		// アイテム名を取得する
		public string GetItemName()
		{
			string name = "None";

			if( m_DB != null ){
				// +n、(n)と数値の付いているものに関してだけ数値を文字列に付け足したものを返すようにしている

				switch( m_DB.m_ItemType ){
				case ItemType.GLOBE:
				case ItemType.BRACELET:

					int value = GetAdditionalValue();
						
					// Japanese names use a full-width suffix only for 1 to 5 and show the bare
					// name above that; English appends "+" and the number, as in "Name+7".
					if( value > 0 ){
						switch( CConfigData.GetInstance().GetLanguageId() ){
						case LanguageId.jp:
							switch( value ){
							case 1: name = m_DB.m_Name + "＋１";break;
							case 2: name = m_DB.m_Name + "＋２";break;
							case 3: name = m_DB.m_Name + "＋３";break;
							case 4: name = m_DB.m_Name + "＋４";break;
							case 5: name = m_DB.m_Name + "＋５";break;
							default: name = m_DB.m_Name;break;
							}
							break;
						case LanguageId.en:
							name = m_DB.m_Name + "+" + value;
							break;
						}
					} else {
						name = m_DB.m_Name;
					}
					break;

				case ItemType.STONE:

					// 精製の数値
					
					int value2 = GetAdditionalValue();
					if( value2 > 0 ){
						// A stone with value 12 becomes "Name(12)".
						name = m_DB.m_Name + "(" + value2 + ")";
					} else {
						name = m_DB.m_Name;
					}
					break;

				case ItemType.EXPEND:
				case ItemType.GRIMOIRE:
					
					name = m_DB.m_Name;
					break;
				}
			} else {
				// No database entry: the enum name of the id followed by ".???" is shown.
				name = "" + m_ItemId + ".???";
			}

			return name;
		}

		public int GetPrice()
		{
			float rate = 1.0f;
			float price = m_DB.m_Price;
			switch( m_DB.m_ItemType ){
			case ItemType.GLOBE:
			case ItemType.BRACELET:
				CDBItemData.ParamGlobe param_globe = m_DB.GetParamGlobe();
				// For example, base price 100, grade total 3 and price rate 0.1 give rate 1.3 and
				// price 130.
				rate = 1.0f + ( ( GetAdditionalValue() * param_globe.m_PriceRate ) );
				price *= rate;
				break;
			case ItemType.STONE:
				CDBItemData.ParamStone param_stone = m_DB.GetParamStone();
				// Equal bounds would divide by zero, so the rate stays 1.
				if( param_stone.m_SpStatusValueMin < param_stone.m_SpStatusValueMax ){
					// Scales linearly from 1 at the minimum to 1 + m_PriceRate at the maximum. For
					// min 10, max 20, value 15 and rate 0.5, the rate is 1.25, so 100 becomes 125.
					rate = 1.0f + ( (float)( m_Value[0]-param_stone.m_SpStatusValueMin ) /
					                        (float)( param_stone.m_SpStatusValueMax-param_stone.m_SpStatusValueMin ) * param_stone.m_PriceRate );
				}
				price *= rate;
				// 10単位にしておく
				price = ((int)price/10)*10;
				break;
			case ItemType.EXPEND:
				break;
			case ItemType.GRIMOIRE:
				break;
			}

			return (int)price;
		}
		
		public void SetNewFlag( bool bFlag )
		{
			m_bNew = bFlag;
		}
		public bool GetNewFlag()
		{
			return m_bNew;
		}

		public void SetSerialNo( int no )
		{
			m_SerialNo = no;
		}
		public int GetSerialNo()
		{
			return m_SerialNo;
		}
		
		public void SetGlobeParam( byte val1, byte val2, byte val3, byte val4 )
		{
			m_Value[ 0 ] = val1;
			m_Value[ 1 ] = val2;
			m_Value[ 2 ] = val3;
			m_Value[ 3 ] = val4;

			UpdateInfo();
		}
		public void SetGlobeValue( ActionGrade grade, byte val )
		{
			// The grade's enum value is used directly as the array index, so it must be 0 to 3.
			m_Value[ (int)grade ] = val;
		}
		public byte GetGlobeValue( ActionGrade grade )
		{
			return m_Value[ (int)grade ];
		}

		public int GetGlobeAttack()
		{
			int atk = 0;
			
			CDBItemData.ParamGlobe param = m_DB.GetParamGlobe();
			atk = param.m_Attack;
			// For example, base 10, interval 2 and a grade total of 3 give 16.
			atk += param.m_AttackAddInterval * GetAdditionalValue();

			return atk;
		}

		public float GetGlobeSkillRate( ActionGrade grade )
		{
			float rate = 1.0f;

			CDBItemData.ParamGlobe param = m_DB.GetParamGlobe();

			switch( grade ){
			case ActionGrade.G1: rate = param.m_SkillRateG1; break;
			case ActionGrade.G2: rate = param.m_SkillRateG2; break;
			case ActionGrade.G3: rate = param.m_SkillRateG3; break;
			case ActionGrade.G4: rate = param.m_SkillRateG4; break;
			}

			// 上乗せ分
			rate += param.m_AddRateInterval * m_Value[(int)grade];

			// Gives the grade's base rate plus m_AddRateInterval times that grade's byte. For
			// example, 1.2 + 0.05 × 2 = 1.3.
			return rate;
		}

		public int GetGlobeStoneSlot()
		{
			CDBItemData.ParamGlobe param_globe = m_DB.GetParamGlobe();
			return param_globe.m_StoneSlot;
		}

		// 精製
		public void SetStoneParam( float param_rate )
		{
			param_rate = Utility.LOOP_F( param_rate, 0, 1 );

			CDBItemData.ParamStone param_stone = m_DB.GetParamStone();
			// With no spread between the bounds the value is fixed at the minimum.
			if( param_stone.m_SpStatusValueMin == param_stone.m_SpStatusValueMax ){
				// 差がない場合
				m_Value[ 0 ] = (byte) param_stone.m_SpStatusValueMin;
			} else {

				short work = (short)( param_stone.m_SpStatusValueMin + ( param_stone.m_SpStatusValueMax-param_stone.m_SpStatusValueMin )*param_rate );
				work = (short)( (work/param_stone.m_SpStatusValueInterval)*param_stone.m_SpStatusValueInterval );
				m_Value[ 0 ] = (byte)work;
			}

			// UpdateInfo also passes the stone value through LOOP_I with the database min and max.
			UpdateInfo();
		}
		public byte GetStoneSpStatusValue()
		{
			return m_Value[ 0 ];
		}

		public static CItemData GetWork()
		{
			// This is the same object Swap writes into, so its contents change on every Swap.
			return m_Work;
		}

		public bool IsValid()
		{
			if( m_ItemId == ItemId.Invalid ){
				return false;
			} else {
				return true;
			}
		}

		public static bool IsEqual( CItemData data1, CItemData data2 )
		{
			// The serial number is not compared, so two entries with different serials can still
			// be equal.
			if( (data1.m_ItemId == data2.m_ItemId ) &&
			    (data1.m_Value[0] == data2.m_Value[0] ) &&
			    (data1.m_Value[1] == data2.m_Value[1] ) &&
			    (data1.m_Value[2] == data2.m_Value[2] ) &&
			    (data1.m_Value[3] == data2.m_Value[3] ) &&
			    (data1.m_bNew == data2.m_bNew) ){
				return true;
			} else {
				return false;
			}
		}

		public static ItemId GetItemIdFromSkillId( SkillId skill_id )
		{
			CDBSkillData db = CDBParam.GetSkillData( skill_id );
			if( db != null ){
				return db.m_ItemId;
			}

			return ItemId.Invalid;
		}

		public static SkillId GetSkillIdFromItemId( ItemId item_id )
		{
			// Scans skill ids 0 to 47 and returns the first one whose skill names this item; if
			// none matches it returns Invalid.
			for( int i=0 ; i<48 ; i++ ){
				CDBSkillData db = CDBParam.GetSkillData( (SkillId)i );
				if( db != null ){
					if( db.m_ItemId == item_id ){
						return (SkillId)i;
					}
				}
			}
			return SkillId.Invalid;
		}

		// =================================================
		// private function
		//

		private void UpdateInfo()
		{
			// Runs after every change of id so that the type-dependent rules below use the current
			// record.
			m_DB = CDBParam.GetItemData( m_ItemId );

			if( m_DB != null ){

				// DB情報をもとに有効範囲の値に変換する
				
				switch( m_DB.m_ItemType ){
				case ItemType.GLOBE:
					break;

				case ItemType.BRACELET:
					break;

				case ItemType.STONE:
					CDBItemData.ParamStone param_stone = m_DB.GetParamStone();
					// Stone values are kept in the database range through LOOP_I.
					m_Value[0] = (byte)Telvefen.Lib.Utility.LOOP_I( m_Value[0], param_stone.m_SpStatusValueMin, param_stone.m_SpStatusValueMax );
					break;

				case ItemType.EXPEND:
					break;

				case ItemType.GRIMOIRE:
					break;
				}

			} else {
				// An unknown id keeps its id and serial number, but its values and new flag are
				// reset so no stale data remains.
				for( int i=0 ; i<m_Value.Length ; i++ ){
					m_Value[i] = 0;
				}
				m_bNew = false;
			}

		}
		
	}
	
}
