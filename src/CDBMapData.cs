/*
 * Parses one fixed-layout map record from a byte buffer, reading fields in sequence while a local
 * offset advances past each one. The header fills stage, area, phase, the two time values and the
 * clear colour. Four six-byte layer records and a three-byte gap follow, then two difficulty
 * blocks that hold the enemy-generation and item-drop tables. The two 16-bit text ids read first
 * are turned into the graphic and map file names through db.GetString only after every binary
 * field is read. The layout is fixed only by read order and skip counts, so any change to a field
 * shifts every later offset.
 */
using Telvefen.Lib;

namespace Telvefen
{
	public class CDBMapData
	{
		public byte m_StageNo;
		public byte m_AreaNo;
		public byte m_PhaseNo;
		public byte m_LimitTime;
		public byte m_RegularTime;
		public byte m_ClearColorR;
		public byte m_ClearColorG;
		public byte m_ClearColorB;
		/// <summary>
		/// Holds one layer's settings, read as six single bytes: three layer types, scroll X,
		/// scroll Y and the loop flag.
		/// </summary>
		public class CLayerData
		{
			public sbyte m_ScrollValueX;
			public sbyte m_ScrollValueY;
			public bool m_bLoop;
			/// <summary>
			/// The constructor writes indices 0 to 2 only, so this length must stay 3.
			/// </summary>
			public MapLayerType[] m_LayerType = new MapLayerType[3];
		}
		/// <summary>
		/// The constructor creates all four entries; the array length sets the loop count, so
		/// resizing it changes how many bytes are read, at six per layer.
		/// </summary>
		public CLayerData[] m_LayerData = new CLayerData[4];
		public class CEnemyGenerateData
		{
			public short m_Rate;
			public ObjectId m_ObjectId = ObjectId.Invalid;
		}
		public class CItemDropData
		{
			public sbyte m_Rate;
			public ItemRankGroup m_ItemRankGroup = ItemRankGroup.Invalid;
		}
		/// <summary>
		/// Holds one difficulty's tables. The array lengths set how many bytes the constructor
		/// reads per block: 24 + 6 + 4 + 10 + 10 + 10 + 3 = 67.
		/// </summary>
		public class CDifficultyData
		{
			public CEnemyGenerateData[] m_EnemyGenerateData = new CEnemyGenerateData[6];
			public sbyte[] m_DropItemLevel_Globe = new sbyte[6];
			public sbyte[] m_DropItemLevel_Stone = new sbyte[4];
			public CItemDropData[] m_IDD_Expend = new CItemDropData[5];
			public CItemDropData[] m_IDD_Globe = new CItemDropData[5];
			public CItemDropData[] m_IDD_Stone = new CItemDropData[5];
			public sbyte[] m_ItemDropRate = new sbyte[3];
		}
		/// <summary>
		/// Filled by the constructor with two entries, at indices 0 and 1.
		/// </summary>
		public CDifficultyData[] m_DiffData;
		public string m_FileNameGraphic = string.Empty;
		public string m_FileNameMap = string.Empty;
		public CDBMapData(CDatabase db, byte[] bytes, int offset)
		{
			// The ids are kept in locals until the end of the constructor, so all string lookups
			// happen after the binary reads.
			int textId_0 = Utility.BytesToS16(bytes, offset); offset += 2;
			int textId_1 = Utility.BytesToS16(bytes, offset); offset += 2;
			m_StageNo = Utility.BytesToU8(bytes, offset); ++offset;
			m_AreaNo = Utility.BytesToU8(bytes, offset); ++offset;
			m_PhaseNo = Utility.BytesToU8(bytes, offset); ++offset;
			m_LimitTime = Utility.BytesToU8(bytes, offset); ++offset;
			// This step advances two bytes, so the byte after RegularTime is never read; the clear
			// colour sits at record bytes 10 to 12.
			m_RegularTime = Utility.BytesToU8(bytes, offset); offset += 2;
			m_ClearColorR = Utility.BytesToU8(bytes, offset); ++offset;
			m_ClearColorG = Utility.BytesToU8(bytes, offset); ++offset;
			m_ClearColorB = Utility.BytesToU8(bytes, offset); ++offset;
			for (int l = 0; l < m_LayerData.Length; ++l)
			{
				m_LayerData[l] = new CLayerData();
				{
					// Layer types are read as signed bytes and cast without a range check.
					m_LayerData[l].m_LayerType[0] = (MapLayerType)Utility.BytesToS8(bytes, offset); ++offset;
					m_LayerData[l].m_LayerType[1] = (MapLayerType)Utility.BytesToS8(bytes, offset); ++offset;
					m_LayerData[l].m_LayerType[2] = (MapLayerType)Utility.BytesToS8(bytes, offset); ++offset;
					m_LayerData[l].m_ScrollValueX = Utility.BytesToS8(bytes, offset); ++offset;
					m_LayerData[l].m_ScrollValueY = Utility.BytesToS8(bytes, offset); ++offset;
					sbyte bLoop = Utility.BytesToS8(bytes, offset); ++offset;
					// Any nonzero byte means true.
					m_LayerData[l].m_bLoop = (bLoop != 0);
				}
			}
			// Skips three bytes, so difficulty data starts at record byte 13 + 24 + 3 = 40.
			offset += 3;
			m_DiffData = new CDifficultyData[2];
			for (int e = 0; e < m_DiffData.Length; ++e)
			{
				CDifficultyData d = new CDifficultyData();
				m_DiffData[e] = d;
				{
					for (int l = 0; l < d.m_EnemyGenerateData.Length; ++l)
					{
						d.m_EnemyGenerateData[l] = new CEnemyGenerateData();
						// Each enemy entry takes four bytes: a 16-bit rate, then a 16-bit object
						// id.
						d.m_EnemyGenerateData[l].m_Rate = Utility.BytesToS16(bytes, offset); offset += 2;
						d.m_EnemyGenerateData[l].m_ObjectId = (ObjectId)(Utility.BytesToS16(bytes, offset)); offset += 2;
					}
					for (int l = 0; l < d.m_DropItemLevel_Globe.Length; ++l)
					{
						d.m_DropItemLevel_Globe[l] = Utility.BytesToS8(bytes, offset); offset += 1;
					}
					for (int l = 0; l < d.m_DropItemLevel_Stone.Length; ++l)
					{
						d.m_DropItemLevel_Stone[l] = Utility.BytesToS8(bytes, offset); offset += 1;
					}
					for (int l = 0; l < d.m_IDD_Expend.Length; ++l)
					{
						d.m_IDD_Expend[l] = new CItemDropData();
						// Each item-drop entry takes two bytes: a signed rate, then the rank
						// group.
						d.m_IDD_Expend[l].m_Rate = Utility.BytesToS8(bytes, offset); offset += 1;
						d.m_IDD_Expend[l].m_ItemRankGroup = (ItemRankGroup)(Utility.BytesToS8(bytes, offset)); offset += 1;
					}
					for (int l = 0; l < d.m_IDD_Globe.Length; ++l)
					{
						d.m_IDD_Globe[l] = new CItemDropData();
						d.m_IDD_Globe[l].m_Rate = Utility.BytesToS8(bytes, offset); offset += 1;
						d.m_IDD_Globe[l].m_ItemRankGroup = (ItemRankGroup)(Utility.BytesToS8(bytes, offset)); offset += 1;
					}
					for (int l = 0; l < d.m_IDD_Stone.Length; ++l)
					{
						d.m_IDD_Stone[l] = new CItemDropData();
						d.m_IDD_Stone[l].m_Rate = Utility.BytesToS8(bytes, offset); offset += 1;
						d.m_IDD_Stone[l].m_ItemRankGroup = (ItemRankGroup)(Utility.BytesToS8(bytes, offset)); offset += 1;
					}
					for (int l = 0; l < d.m_ItemDropRate.Length; ++l)
					{
						d.m_ItemDropRate[l] = Utility.BytesToS8(bytes, offset); offset += 1;
					}
				}
				// One byte is skipped after each block, so a block spans 68 bytes and the whole
				// record is 40 + 2 × 68 = 176 bytes.
				offset += 1;
			}
			// Resolved after parsing; db.GetString writes straight into the fields through out
			// parameters.
			db.GetString(out m_FileNameGraphic, textId_0);
			db.GetString(out m_FileNameMap, textId_1);
		}
	}
}
