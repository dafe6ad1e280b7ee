/*
 * Loads the game's fixed data tables from database files into static arrays, one array per table
 * kind, and serves lookups by typed id. OnInit must run first. It calls ReadDatabase for each
 * kind, which opens a file, walks its fixed-size records and builds one record object per entry.
 * The two text kinds instead attach strings to item and skill records that are already built. Most
 * getters return null for ids outside the loaded array. The item helpers scan item ids to count
 * valid records, or to pick one, by type and rank.
 */
using Telvefen.Lib;
using System;

namespace Telvefen
{
public class CDBParam
{
	/// <summary>
	/// Table kinds that ReadDatabase handles. Invalid and Num lie outside the loaded range, and Num
	/// is the count of real kinds.
	/// </summary>
	public enum Type
	{
		Invalid = -1,

		Font_16 = 0,
		Font_22,
		SeData,
		BgmData,
		Text,
		ObjectData,
		ItemData,
		ItemText,
		SpStatusData,
		SkillData,
		SkillText,
		SpriteData,
		AnimData,
		MapData,
		ShopData,
		AchievementData,
		Num,
	}
	
	/// <summary>
	/// Each array is null until OnInit loads it. ItemText and SkillText have no array of their own,
	/// because their strings are stored on the item and skill records.
	/// </summary>
	private static CDBFontData[]		m_FontData16;
	private static CDBFontData[]		m_FontData22;
	private static CDBSeData[]			m_SeData;
	private static CDBBgmData[]			m_BgmData;
	private static CDBTextData[]		m_TextData;
	private static CDBObjectData[]		m_ObjData;
	private static CDBItemData[]		m_ItemData;
	private static CDBSpStatusData[]	m_SpStatusData;
	private static CDBSkillData[]		m_SkillData;
	private static CDBSpriteData[]		m_SpriteData;
	private static CDBAnimData[]		m_AnimData;
	private static CDBMapData[]			m_MapData;
	private static CDBShopData[]		m_ShopData;
	private static CDBAchievementDataEx[]	m_AchievementData;

	public static void OnInit()
	{
		// Order matters here: ItemText must follow ItemData and SkillText must follow SkillData,
		// since those passes loop over arrays that are already built. A true second argument reads
		// the file from the per-language folder.
		ReadDatabase( Type.Font_16, false, "DBFontData16" );
		ReadDatabase( Type.Font_22, true, "DBFontData22" );
		ReadDatabase( Type.SeData, false, "DBSeData" );
		ReadDatabase( Type.BgmData, false, "DBBgmData" );
		ReadDatabase( Type.Text, true, "DBText" );
		ReadDatabase( Type.ObjectData, false, "DBObjectData" );
		ReadDatabase( Type.ItemData, false, "DBItemData" );
		ReadDatabase( Type.ItemText, true, "DBItemText" );
		ReadDatabase( Type.SpStatusData, true, "DBSpStatusData" );
		ReadDatabase( Type.SkillData, false, "DBSkillData" );
		ReadDatabase( Type.SkillText, true, "DBSkillText" );
		ReadDatabase( Type.SpriteData, false, "DBSpriteData" );
		ReadDatabase( Type.AnimData, false, "DBAnimData" );
		ReadDatabase( Type.MapData, false, "DBMapData" );
		ReadDatabase( Type.ShopData, false, "DBShopData" );
		ReadDatabase( Type.AchievementData, false, "DBAchievement");
	}

	public static void OnExit()
	{
	}

	public static int GetDatabaseRecordNum( Type type )
	{
		// Before OnInit every array is null, so any case here would throw. ItemText and SkillText
		// report the item and skill counts, because their text lives on those records. Invalid,
		// Num and any other value give -1.
		switch( type ) {
		case Type.Font_16:			return m_FontData16.Length;
		case Type.Font_22:			return m_FontData22.Length;
		case Type.SeData:			return m_SeData.Length;
		case Type.BgmData:			return m_BgmData.Length;
		case Type.Text:				return m_TextData.Length;
		case Type.ObjectData:		return m_ObjData.Length;
		case Type.ItemData:			return m_ItemData.Length;
		case Type.ItemText:			return m_ItemData.Length;
		case Type.SpStatusData:		return m_SpStatusData.Length;
		case Type.SkillData:		return m_SkillData.Length;
		case Type.SkillText:		return m_SkillData.Length;
		case Type.SpriteData:		return m_SpriteData.Length;
		case Type.AnimData:			return m_AnimData.Length;
		case Type.MapData:			return m_MapData.Length;
		case Type.ShopData:			return m_ShopData.Length;
		case Type.AchievementData:	return m_AchievementData.Length;
		}
		return -1;
	}

	public static CDBFontData[] GetFontDataArray( FontType font_type )
	{
		switch( font_type ){
		case FontType.S16:		return m_FontData16;
		case FontType.S22:		return m_FontData22;
		// Fonts other than the two loaded sizes yield null.
		default:				return null;
		}
	}

	public static CDBSeData GetSeData( SeId se_id )
	{
		// A negative or past-the-end id gives null rather than an exception. Most getters below
		// follow the same pattern.
		if( (int)se_id >= 0 && (int)se_id < m_SeData.Length ) {
			return m_SeData[(int)se_id];
		}
		return null;
	}

	public static CDBBgmData GetBgmData( BgmId bgm_id )
	{
		if( bgm_id < 0 || (int)bgm_id >= m_BgmData.Length ) {
			return null;
		}
		return m_BgmData[(int)bgm_id];
	}

	public static CDBTextData GetTextData( TextId txt_id )
	{
		if( (int)txt_id >= 0 && (int)txt_id < m_TextData.Length ) {
			return m_TextData[(int)txt_id];
		}
		return null;
	}

	public static string GetText( TextId txt_id )
	{
		var data = GetTextData( txt_id );
		if( data != null ) {
			return data.m_Text;
		}
		return null;
	}

	public static string GetTextFromString( string str )
	{
		// Enum.Parse throws ArgumentException for a name that TextId lacks, and for a null string
		// because ArgumentNullException derives from it. Both cases leave txtId at Invalid, so the
		// method returns null. A numeric string such as "5" parses to that value even without a
		// named member, and GetText then applies its range check.
		TextId txtId = TextId.Invalid;
		try {
			txtId = (TextId)Enum.Parse( typeof(TextId), str );
		} catch( ArgumentException ) {
			// none
		}
		if( txtId == TextId.Invalid ) {
			return null;
		}
		return GetText( txtId );
	}

	public static CDBObjectData GetObjectData( ObjectId obj_id )
	{
		if( (int)obj_id >= 0 && (int)obj_id < m_ObjData.Length ) {
			return m_ObjData[(int)obj_id];
		}
		return null;
	}

	public static ObjectId GetObjectIdFromDefineString( string def_str )
	{
		// Linear scan that compares the name of each id below the object count. Ids with no named
		// member print as digits, so a numeric string can match too. No match gives
		// ObjectId.Invalid.
		for( int i = 0; i < m_ObjData.Length; i++ ) {
			ObjectId objId = (ObjectId)i;
			if( def_str == objId.ToString() ) {
				return objId;
			}
		}
		return ObjectId.Invalid;
	}

	public static void UpdateDifficultyData( DifficultyType diffType )
	{
		// Pushes the chosen difficulty into every loaded object record, so later reads of object
		// data reflect it.
		for( int i = 0; i < m_ObjData.Length; i++ ) {
			m_ObjData[i].UpdateDifficultyData( diffType );
		}
	}

	public static CDBItemData GetItemData( ItemId item_id )
	{
		// Unlike the other getters, this one returns null instead of throwing when called before
		// the item table is loaded.
		if( m_ItemData == null ) {
			return null;
		}
		if( (int)item_id >= 0 && (int)item_id < m_ItemData.Length ) {
			return m_ItemData[(int)item_id];
		}
		return null;
	}

	public static int GetItemKindNum( ItemType type )
	{
		int num = 0;
		// Scans ids below ItemId.Num rather than the array length, and reads a field on each
		// record it gets. The item table must therefore hold a record for each of those ids.
		// Records not marked valid are skipped.
		for( int i = 0; i < (int)ItemId.Num; i++ ) {
			var itemData = GetItemData( (ItemId)i );
			if( itemData.m_bValid && type == itemData.m_ItemType ) {
				num++;
			}
		}
		return num;
	}

	public static int GetItemKindNum( ItemType type, ItemRankGroup rankGroup )
	{
		int num = 0;
		var rankTop = ItemUtility.GetItemRankTop( rankGroup );
		// Adds up the counts for the group's ranks, one per rarity, starting at its first rank.
		for( int i = 0; i < (int)ItemRarity.Num; i++ ) {
			num += GetItemKindNum( type, rankTop+i );
		}
		return num;
	}

	public static int GetItemKindNum( ItemType type, ItemRank rank )
	{
		int num = 0;
		// Same scan as the type-only count, narrowed to one rank.
		for( int i = 0; i < (int)ItemId.Num; i++ ) {
			var itemData = GetItemData( (ItemId)i );
			if( itemData.m_bValid && itemData.m_ItemType == type && itemData.m_ItemRank == rank ) {
				num++;
			}
		}
		return num;
		}

	public static ItemId GetItemDataId( ItemType item_type, int idx )
	{
		int num = 0;
		// Returns the idx-th valid item of the type in id order, counting from zero, so idx from 0
		// up to GetItemKindNum(type) - 1 maps to an id. For example, if the matching valid items
		// are ids 4, 9 and 12, idx 1 returns 9: the counter is 0 at id 4 and 1 at id 9. An idx of
		// 3 runs past the end and gives ItemId.Invalid.
		for( short i = 0; i < (int)ItemId.Num; i++ ) {
			var itemData = GetItemData( (ItemId)i );
			if( itemData.m_bValid && itemData.m_ItemType == item_type ) {
				if( num == idx ) {
					return (ItemId)i;
				}
				num++;
			}
		}
		return ItemId.Invalid;
	}

	public static ItemId GetItemDataId( ItemType item_type, ItemRank item_rank, int idx )
	{
		int num = 0;
		// Same as above, but it counts only items that also have the given rank, which pairs it
		// with GetItemKindNum(type, rank).
		for( short i = 0; i < (int)ItemId.Num; i++ ) {
			var itemData = GetItemData( (ItemId)i );
			if( itemData.m_bValid && itemData.m_ItemType == item_type && itemData.m_ItemRank == item_rank ) {
				if( num == idx ) {
					return (ItemId)i;
				}
				num++;
			}
		}
		return ItemId.Invalid;
	}

	public static CDBSpStatusData GetSpStatusData( SpStatusId type )
	{
		if( (int)type >= 0 && (int)type < m_SpStatusData.Length ) {
			return m_SpStatusData[(int)type];
		}
		return null;
	}

	public static string GetSpStatusInfo( SpStatusId type )
	{
		CDBSpStatusData data = GetSpStatusData( type );
		if( data != null ) {
			return data.m_Info;
		}
		return null;
	}

	public static CDBSkillData GetSkillData( SkillId skill_id )
	{
		// Checks against the SkillId enum range rather than the array length, so it relies on the
		// skill table holding at least SkillId.Num records.
		if( (int)skill_id > (int)SkillId.Invalid && (int)skill_id < (int)SkillId.Num ) {
			return m_SkillData[(int)skill_id];
		}
		return null;
	}

	public static CDBSpriteData GetSpriteData( SpriteDataId sd_id )
	{
		if( (int)sd_id >= 0 && (int)sd_id < m_SpriteData.Length ) {
			return m_SpriteData[(int)sd_id];
		}
		return null;
	}

	public static  CDBAnimData GetAnimData( AnimDataId anim_id )
	{
		if( (int)anim_id >= 0 && (int)anim_id < m_AnimData.Length ) {
			return m_AnimData[(int)anim_id];
		}
		return null;
	}

	public static CDBMapData GetMapData( MapId map_id )
	{
		// The id must fall inside both the MapId enum range and the loaded table; failing either
		// check gives null.
		if( (int)map_id > (int)MapId.Invalid && (int)map_id < (int)MapId.Num ) {
			if( (int)map_id >= 0 && (int)map_id < m_MapData.Length ) {
				return m_MapData[(int)map_id];
			}
			return null;
		}
		return null;
	}

	public static CDBMapData.CDifficultyData GetMapDifficultyData( MapId map_id, DifficultyType diff_type )
	{
		CDBMapData mapData = GetMapData( map_id );
		if( mapData != null ) {
			// diff_type is used directly as an index into the map's per-difficulty array. Only the
			// map id is checked.
			return mapData.m_DiffData[(int)diff_type];
		}
		return null;
	}

	public static CDBShopData GetShopData( ShopLineupId sl_id )
	{
		if( (int)sl_id >= 0 && (int)sl_id < m_ShopData.Length ) {
			return m_ShopData[(int)sl_id];
		}
		return null;
	}
	
	public static CDBAchievementDataEx GetAchievementDataEx( AchievementId achievementId )
	{
		if (achievementId >= 0 && (int)achievementId < m_AchievementData.Length)
		{
			return m_AchievementData[(int)achievementId];
		}
		return null;
	}

	private static void ReadDatabase( Type type, bool bLocalize, string filename )
	{
		int nRecordNum = 0, nRecordSize = 0, pos = 0;
		byte[] img = null;
		string fname = null;
		CDatabase pDB = null;

		// Localized tables sit in a subfolder named after the configured language id, so the
		// language must be set before OnInit runs.
		if( bLocalize ) {
			var langId = CConfigData.GetInstance().GetLanguageId();
			fname = "Database/" + langId.ToString() + "/" + filename;
		}
		else {
			fname = "Database/" + filename;
		}

		pDB = new CDatabase();
		pDB.Open( fname );
		img = pDB.GetImage();

		// Only table 0 of the file is read, and its records are laid out back to back from its
		// image offset.
		nRecordNum = pDB.GetRecordNum( 0 );
		nRecordSize = pDB.GetRecordSize( 0 );

		// Each record is built from the shared image at pos, then pos advances by the record size.
		// With an offset of 16 and a size of 32, records start at 16, 48, 80 and so on.
		pos = pDB.GetImageOffset( 0 );

		switch( type ) {
		case Type.Font_16:
			m_FontData16 = new Lib.CDBFontData[nRecordNum];
			for( int i = 0; i < m_FontData16.Length; i++ ) {
				m_FontData16[i] = new CDBFontData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.Font_22:
			m_FontData22 = new Lib.CDBFontData[nRecordNum];
			for( int i = 0; i < m_FontData22.Length; i++ ) {
				m_FontData22[i] = new CDBFontData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.SeData:
			m_SeData = new Lib.CDBSeData[nRecordNum];
			for( int i = 0; i < m_SeData.Length; i++ ) {
				m_SeData[i] = new CDBSeData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.BgmData:
			m_BgmData = new Lib.CDBBgmData[nRecordNum];
			for( var i = 0; i < m_BgmData.Length; i++ ) {
				m_BgmData[i] = new CDBBgmData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.Text:
			m_TextData = new CDBTextData[nRecordNum];
			for( int i = 0; i < m_TextData.Length; i++ ) {
				m_TextData[i] = new CDBTextData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;
			
		case Type.ObjectData:
			m_ObjData = new CDBObjectData[nRecordNum];
			for( int i = 0; i < m_ObjData.Length; i++ ) {
				m_ObjData[i] = new CDBObjectData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.ItemData:
			m_ItemData = new CDBItemData[nRecordNum];
			for( int i = 0; i < m_ItemData.Length; i++ ) {
				m_ItemData[i] = new CDBItemData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.ItemText:
			// In this text pass, text records are matched to item records by position. The loop
			// length comes from the item table, not from nRecordNum, so both files must list their
			// records in the same order.
			for( int i = 0; i < m_ItemData.Length; i++ ) {
				m_ItemData[i].SetItemText( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.SpStatusData:
			m_SpStatusData = new CDBSpStatusData[nRecordNum];
			for( int i = 0; i < m_SpStatusData.Length; i++ ) {
				m_SpStatusData[i] = new CDBSpStatusData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.SkillData:
			m_SkillData = new CDBSkillData[nRecordNum];
			for( int i = 0; i < m_SkillData.Length; i++ ) {
				m_SkillData[i] = new CDBSkillData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.SkillText:
			// Same positional pairing, here matching skill text to the skill records already
			// loaded.
			for( int i = 0; i < m_SkillData.Length; i++ ) {
				m_SkillData[i].SetSkillText( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.SpriteData:
			m_SpriteData = new CDBSpriteData[nRecordNum];
			for( int i = 0; i < m_SpriteData.Length; i++ ) {
				m_SpriteData[i] = new CDBSpriteData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.AnimData:
			m_AnimData = new CDBAnimData[nRecordNum];
			for( int i = 0; i < m_AnimData.Length; i++ ) {
				m_AnimData[i] = new CDBAnimData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;
			
		case Type.MapData:
			m_MapData = new CDBMapData[nRecordNum];
			for( int i = 0; i < m_MapData.Length; i++ ) {
				m_MapData[i] = new CDBMapData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.ShopData:
			m_ShopData = new CDBShopData[nRecordNum];
			for( int i = 0; i < m_ShopData.Length; i++ ) {
				m_ShopData[i] = new CDBShopData( pDB, img, pos );
				pos += nRecordSize;
			}
			break;

		case Type.AchievementData:
			m_AchievementData = new CDBAchievementDataEx[nRecordNum];
			for ( int i = 0; i < m_AchievementData.Length; i++ )
			{
				m_AchievementData[i] = new CDBAchievementDataEx( pDB, img, pos );
				pos += nRecordSize;
			}
			break;
		}
		// The database is closed once every record of this kind has been built.
		pDB.Close();
		pDB = null;
	}
}
}
