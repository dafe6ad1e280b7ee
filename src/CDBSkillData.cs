/*
 * Parses one skill record in two steps. The constructor reads a 28-byte block of ids, MP cost,
 * input type, random offsets, reload time and extra parameters. SetSkillText then reads three
 * 16-bit text ids from a separate record and resolves the name and two info strings through the
 * database. The string fields stay null until SetSkillText runs.
 */
using Telvefen.Lib;

namespace Telvefen
{
	public class CDBSkillData
	{
		public string m_Name;
		public string m_Info1;
		public string m_Info2;
		public ItemId m_ItemId = ItemId.Invalid;
		public ObjectId m_ObjectId = ObjectId.Invalid;
		public SpriteDataId m_SpriteDataId = SpriteDataId.Invalid;
		/// <summary>
		/// This default is always replaced by the constructor's read.
		/// </summary>
		public byte m_Level = 1;
		public byte m_UseMP;

		public PlayerInputType m_InputType;

		public byte m_RandomPosX;
		public byte m_RandomPosY;
		public byte m_RandomAngle;

		public float m_ReloadTime;
		public sbyte[] m_ParamI = new sbyte[4];
		public float[] m_ParamF = new float[2];

		public CDBSkillData(CDatabase db, byte[] bytes, int offset)
		{
			int itemId = Utility.BytesToS16(bytes, offset); offset += 2;
			int objId = Utility.BytesToS16(bytes, offset); offset += 2;
			int sprId = Utility.BytesToS16(bytes, offset); offset += 2;
			m_Level = Utility.BytesToU8(bytes, offset); ++offset;
			m_UseMP = Utility.BytesToU8(bytes, offset); ++offset;
			// The input type is read as an unsigned byte, while the three ids before it are signed
			// 16-bit values.
			int inputType = Utility.BytesToU8(bytes, offset); ++offset;
			m_RandomPosX = Utility.BytesToU8(bytes, offset); ++offset;
			m_RandomPosY = Utility.BytesToU8(bytes, offset); ++offset;
			m_RandomAngle = Utility.BytesToU8(bytes, offset); ++offset;
			m_ReloadTime = Utility.BytesToF32(bytes, offset); offset += 4;
			m_ParamI[0] = Utility.BytesToS8(bytes, offset); ++offset;
			m_ParamI[1] = Utility.BytesToS8(bytes, offset); ++offset;
			m_ParamI[2] = Utility.BytesToS8(bytes, offset); ++offset;
			m_ParamI[3] = Utility.BytesToS8(bytes, offset); ++offset;
			// The two float parameters sit at bytes 20 and 24, right after the four signed byte
			// parameters.
			m_ParamF[0] = Utility.BytesToF32(bytes, offset); offset += 4;
			m_ParamF[1] = Utility.BytesToF32(bytes, offset); offset += 4;

			m_ItemId = (ItemId)(itemId);
			m_ObjectId = (ObjectId)(objId);
			m_SpriteDataId = (SpriteDataId)(sprId);
			m_InputType = (PlayerInputType)(inputType);
		}

		public void SetSkillText(CDatabase db, byte[] bytes, int offset)
		{
			int textId_0 = Utility.BytesToS16(bytes, offset); offset += 2;
			int textId_1 = Utility.BytesToS16(bytes, offset); offset += 2;
			int textId_2 = Utility.BytesToS16(bytes, offset); offset += 2;
			// Steps over the fourth 16-bit slot; the three ids come from the first six bytes.
			offset += 2;
			db.GetString(out m_Name, textId_0);
			db.GetString(out m_Info1, textId_1);
			db.GetString(out m_Info2, textId_2);
		}
	};
}
