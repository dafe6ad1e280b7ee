/*
 * Parses one 76-byte object parameter record. Values that differ by difficulty go into a private
 * two-entry table, and the public fields hold whichever difficulty is active. The constructor
 * reads every field into locals or into the Normal and Hard entries. It then converts flag bytes
 * to bools and raw ids to enums, and ends by calling UpdateDifficultyData(Normal) so the public
 * fields start filled. Later calls to UpdateDifficultyData overwrite eight public fields from the
 * chosen entry. The remaining public fields are shared by both difficulties and are set only in
 * the constructor.
 */
using Telvefen.Lib;

namespace Telvefen
{
	public class CDBObjectData
	{
		/// <summary>
		/// Holds the fields that are stored once per difficulty; the constructor puts Normal at
		/// index 0 and Hard at index 1.
		/// </summary>
		private class DifficultyData
		{
			public short m_Hp;
			public byte m_Attack_Main;
			public byte m_Attack_Sub;
			public float m_MoveSpeed;
			public short m_DropMoney;
			public short m_DropItemRate;
			public float m_BaseScale;

			public ItemId m_DropItemId = ItemId.Invalid;
		}

		/// <summary>
		/// Has exactly two entries. UpdateDifficultyData indexes it with the DifficultyType cast to
		/// int, so only 0 and 1 are in range.
		/// </summary>
		private DifficultyData[] m_DiffData;

		public byte m_Weight;
		public float m_LifeTime;
		/// <summary>
		/// m_Hp, both attacks, m_MoveSpeed, m_DropMoney, m_DropItemRate, m_DropItemId and
		/// m_BaseScale are overwritten on each UpdateDifficultyData call, so direct edits to them
		/// do not last.
		/// </summary>
		public short m_Hp;
		public byte m_Attack_Main;
		public byte m_Attack_Sub;
		public bool m_bAttackEnable;
		public float m_AttackInterval;
		public float m_MoveSpeed;
		public short m_DropMoney;
		public short m_DropItemRate;
		public short m_ColCharaW;
		public short m_ColCharaH;
		public short m_ColMapW;
		public short m_ColMapH;
		public sbyte m_ShadowSize;
		public byte m_Shift;
		public sbyte m_BaseHeight;
		public bool m_bEnableSlow;
		public bool m_bEnableParalysis;
		public bool m_bEnablePoison;
		public bool m_bEnableBurn;
		public bool m_bEnableFreeze;
		public bool m_bEnableShock;
		public bool m_bDisp;
		public bool m_bDispShadow;
		public bool m_bEnableBreak;
		public bool m_bEnableRotate;
		public bool m_bEnableMapCollision;
		public bool m_bEnableGroundCollision;

		public ObjectType m_ObjType = ObjectType.Invalid;
		public ObjectForce m_BaseObjForce = ObjectForce.Invalid;
		public ElementType m_ElementType = ElementType.Invalid;

		public ItemId m_DropItemId = ItemId.Invalid;
		/// <summary>
		/// This default is replaced in the constructor by the Normal entry's scale read from the
		/// record.
		/// </summary>
		public float m_BaseScale = 1.0f;

		public CDBObjectData(CDatabase db, byte[] bytes, int offset)
		{
			m_DiffData = new DifficultyData[2];
			for (int i = 0; i < m_DiffData.Length; ++i)
			{
				m_DiffData[i] = new DifficultyData();
			}
			// 各難易度によって異なるパラメータ
			sbyte type;
			sbyte force;
			sbyte element;
			int attackValue;
			short dropItemId_0;
			short dropItemId_1;
			sbyte bEnableSlow;
			sbyte bEnableParalysis;
			sbyte bEnablePoison;
			sbyte bEnableBurn;
			sbyte bEnableFreeze;
			sbyte bEnableShock;
			sbyte unk0;
			sbyte bDisp;
			sbyte bDispShadow;
			sbyte bEnableRotate;
			sbyte bEnableBreak;
			sbyte bEnableMapCollision;
			sbyte bEnableGroundCollision;
			// These aliases exist because the record mixes Normal and Hard values rather than
			// storing each difficulty as one block.
			DifficultyData diffNormal = m_DiffData[0];
			DifficultyData diffHard = m_DiffData[1];

			// Fields are packed with no padding. For example, LifeTime sits at byte 4, the attack
			// flag at 16, the two scales at 52 and 56, and the last collision flag at 75.
			type = Utility.BytesToS8(bytes, offset); offset += 1;
			force = Utility.BytesToS8(bytes, offset); offset += 1;
			element = Utility.BytesToS8(bytes, offset); offset += 1;
			m_Weight = Utility.BytesToU8(bytes, offset); ++offset;
			m_LifeTime = Utility.BytesToF32(bytes, offset); offset += 4;
			// Hp, attack, speed and scale store Normal and Hard side by side. Drop money, item id
			// and rate are grouped per difficulty instead: Normal at bytes 32 to 37 and Hard at 38
			// to 43.
			diffNormal.m_Hp = Utility.BytesToS16(bytes, offset); offset += 2;
			diffHard.m_Hp = Utility.BytesToS16(bytes, offset); offset += 2;
			diffNormal.m_Attack_Main = Utility.BytesToU8(bytes, offset); ++offset;
			diffNormal.m_Attack_Sub = Utility.BytesToU8(bytes, offset); ++offset;
			diffHard.m_Attack_Main = Utility.BytesToU8(bytes, offset); ++offset;
			diffHard.m_Attack_Sub = Utility.BytesToU8(bytes, offset); ++offset;
			// Attack enable is stored as a 32-bit integer; only zero or nonzero matters.
			attackValue = Utility.BytesToS32(bytes, offset); offset += 4;
			m_AttackInterval = Utility.BytesToF32(bytes, offset); offset += 4;
			diffNormal.m_MoveSpeed = Utility.BytesToF32(bytes, offset); offset += 4;
			diffHard.m_MoveSpeed = Utility.BytesToF32(bytes, offset); offset += 4;
			diffNormal.m_DropMoney = Utility.BytesToS16(bytes, offset); offset += 2;
			dropItemId_0 = Utility.BytesToS16(bytes, offset); offset += 2;
			diffNormal.m_DropItemRate = Utility.BytesToS16(bytes, offset); offset += 2;
			diffHard.m_DropMoney = Utility.BytesToS16(bytes, offset); offset += 2;
			dropItemId_1 = Utility.BytesToS16(bytes, offset); offset += 2;
			diffHard.m_DropItemRate = Utility.BytesToS16(bytes, offset); offset += 2;
			m_ColCharaW = Utility.BytesToS16(bytes, offset); offset += 2;
			m_ColCharaH = Utility.BytesToS16(bytes, offset); offset += 2;
			m_ColMapW = Utility.BytesToS16(bytes, offset); offset += 2;
			m_ColMapH = Utility.BytesToS16(bytes, offset); offset += 2;
			diffNormal.m_BaseScale = Utility.BytesToF32(bytes, offset); offset += 4;
			diffHard.m_BaseScale = Utility.BytesToF32(bytes, offset); offset += 4;
			m_ShadowSize = Utility.BytesToS8(bytes, offset); ++offset;
			m_Shift = Utility.BytesToU8(bytes, offset); ++offset;
			m_BaseHeight = Utility.BytesToS8(bytes, offset); ++offset;

			bEnableSlow = Utility.BytesToS8(bytes, offset); ++offset;
			bEnableParalysis = Utility.BytesToS8(bytes, offset); ++offset;
			bEnablePoison = Utility.BytesToS8(bytes, offset); ++offset;
			bEnableBurn = Utility.BytesToS8(bytes, offset); ++offset;
			bEnableFreeze = Utility.BytesToS8(bytes, offset); ++offset;
			bEnableShock = Utility.BytesToS8(bytes, offset); ++offset;
			// Reading this byte keeps the display and collision flags at bytes 70 to 75.
			unk0 = Utility.BytesToS8(bytes, offset); ++offset;
			bDisp = Utility.BytesToS8(bytes, offset); ++offset;
			bDispShadow = Utility.BytesToS8(bytes, offset); ++offset;
			bEnableRotate = Utility.BytesToS8(bytes, offset); ++offset;
			bEnableBreak = Utility.BytesToS8(bytes, offset); ++offset;
			bEnableMapCollision = Utility.BytesToS8(bytes, offset); ++offset;
			bEnableGroundCollision = Utility.BytesToS8(bytes, offset); ++offset;

			// The casts do not check that a value names a defined enum member.
			m_ObjType = (ObjectType)type;
			m_BaseObjForce = (ObjectForce)force;
			m_ElementType = (ElementType)element;
			m_bAttackEnable = (attackValue != 0);
			m_bAttackEnable = (attackValue != 0);
			diffNormal.m_DropItemId = (ItemId)dropItemId_0;
			diffHard.m_DropItemId = (ItemId)dropItemId_1;
			// Any nonzero flag byte means true.
			m_bEnableSlow = (bEnableSlow != 0);
			m_bEnableParalysis = (bEnableParalysis != 0);
			m_bEnablePoison = (bEnablePoison != 0);
			m_bEnableBurn = (bEnableBurn != 0);
			m_bEnableFreeze = (bEnableFreeze != 0);
			m_bEnableShock = (bEnableShock != 0);
			m_bDisp = (bDisp != 0);
			m_bDispShadow = (bDispShadow != 0);
			m_bEnableRotate = (bEnableRotate != 0);
			m_bEnableBreak = (bEnableBreak != 0);
			m_bEnableMapCollision = (bEnableMapCollision != 0);
			m_bEnableGroundCollision = (bEnableGroundCollision != 0);

			// This call must come after all of diffNormal is filled. Without it the per-difficulty
			// public fields keep their defaults: zero, Invalid, or a scale of 1.0.
			UpdateDifficultyData(DifficultyType.Normal);
		}

		/// <summary>
		/// Copies the eight per-difficulty values of the chosen entry into the public fields. A
		/// DifficultyType whose int value is outside 0 to 1 throws IndexOutOfRangeException.
		/// </summary>
		public void UpdateDifficultyData(DifficultyType diffType)
		{
			DifficultyData diffData = m_DiffData[(int)(diffType)];
			m_Hp = diffData.m_Hp;
			m_Attack_Main = diffData.m_Attack_Main;
			m_Attack_Sub = diffData.m_Attack_Sub;
			m_MoveSpeed = diffData.m_MoveSpeed;
			m_DropMoney = diffData.m_DropMoney;
			m_DropItemId = diffData.m_DropItemId;
			m_DropItemRate = diffData.m_DropItemRate;
			m_BaseScale = diffData.m_BaseScale;
		}
	};
}
