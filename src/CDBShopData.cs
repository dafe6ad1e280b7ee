/*
 * Holds one shop record as 18 raw 16-bit values and interprets them only when asked.
 * IsValidShopData compares the player's stage progress and cleared-stage count with the record's
 * two condition values. It then counts non-Invalid item ids across the globe, stone and grimoire
 * views. The Get methods build those views by writing into static instances that every CDBShopData
 * shares. A returned object is therefore overwritten by the next call on any record and should be
 * read before that.
 */
using Telvefen.Lib;

namespace Telvefen
{
	public class CDBShopData
	{
		/// <summary>
		/// Member order sets both the byte layout and the m_Param index. Num is 18, so a record
		/// spans 36 bytes. Blank takes index 13, so Grimoire1 lands at 14, and inserting a member
		/// moves every later parameter.
		/// </summary>
		private enum ParamId
		{
			Invalid = -1,
			Condition_StageId,
			Condition_ClearStageNum,
			Globe1,
			Globe2,
			Stone1,
			Stone1_Rate,
			Stone2,
			Stone2_Rate,
			Stone3,
			Stone3_Rate,
			Stone4,
			Stone4_Rate,
			Expend1,
			Blank,
			Grimoire1,
			Grimoire2,
			Grimoire3,
			Grimoire4,

			Num,
		}

		/// <summary>
		/// The constructor fills this from the record, two bytes per entry, in ParamId order.
		/// </summary>
		public short[] m_Param = new short[(int)(ParamId.Num)];

		public class ParamGlobe
		{
			public ItemId[] m_ItemId = new ItemId[2];
			public ParamGlobe()
			{
				for (int i = 0; i < m_ItemId.Length; ++i)m_ItemId[i] = ItemId.Invalid;
			}
		}
		public class ParamStone
		{
			public ItemId[] m_ItemId = new ItemId[4];
			/// <summary>
			/// Each rate is the stored value divided by 100, so a stored 25 becomes 0.25.
			/// </summary>
			public float[] m_Rate = new float[4];
			public ParamStone()
			{
				for (int i = 0; i < m_ItemId.Length; ++i)m_ItemId[i] = ItemId.Invalid;
				for (int i = 0; i < m_Rate.Length; ++i)m_Rate[i] = 0.0f;
			}
		}
		public class ParamGrimoire
		{
			public ItemId[] m_ItemId = new ItemId[4];
			public ParamGrimoire()
			{
				for (int i = 0; i < m_ItemId.Length; ++i)m_ItemId[i] = ItemId.Invalid;
			}
		}

		public CDBShopData(CDatabase db, byte[] bytes, int offset)
		{
			for (int i = 0; i < m_Param.Length; ++i)
			{
				m_Param[i] = Utility.BytesToS16(bytes, offset); offset += 2;
			}
		}

		/// <summary>
		/// One instance per view type, shared by all shop records and reused on every Get call.
		/// </summary>
		private static ParamGlobe m_ParamGlobe = new ParamGlobe();
		private static ParamStone m_ParamStone = new ParamStone();
		private static ParamGrimoire m_ParamGrimoire = new ParamGrimoire();
	
		// アイテムセットデータが割り当てられているかどうか
		public bool IsValidShopData()
		{
			// Progress comes from the player's current play data, so the result can change as the
			// game goes on.
			CPlayData playData = CPlayData.GetInstance();
			StageId stageId = playData.GetStageProgress();
			short clearStageNum = playData.GetClearStageNum();

			// アイテムセット取得条件が満たされているか
			if((int)(stageId) < (int)(GetConditionStageId()))return false;
			// Both conditions are minimums; a value equal to the condition passes.
			if((int)(clearStageNum) < GetConditionClearStageNum())return false;
			
			// アイテムが存在しているか
			int availableCount = 0;
			{
				// Only the globe, stone and grimoire ids are counted. A record whose only item is
				// Expend1 returns false.
				ParamGlobe paramInfo = GetParamGlobe();
				for (int i = 0; i < paramInfo.m_ItemId.Length; ++i)
				{
					if(paramInfo.m_ItemId[i] != ItemId.Invalid)++availableCount;
				}
			}
			{
				ParamStone paramInfo = GetParamStone();
				for (int i = 0; i < paramInfo.m_ItemId.Length; ++i)
				{
					if(paramInfo.m_ItemId[i] != ItemId.Invalid)++availableCount;
				}
			}
			{
				ParamGrimoire paramInfo = GetParamGrimoire();
				for (int i = 0; i < paramInfo.m_ItemId.Length; ++i)
				{
					if(paramInfo.m_ItemId[i] != ItemId.Invalid)++availableCount;
				}
			}
			// A record that meets its conditions but lists no items still counts as invalid.
			if(availableCount == 0)return false;

			return true;
		}

		public ParamGlobe GetParamGlobe()
		{
			m_ParamGlobe.m_ItemId[(int)(0)] = (ItemId)m_Param[(int)(ParamId.Globe1)];
			m_ParamGlobe.m_ItemId[(int)(1)] = (ItemId)m_Param[(int)(ParamId.Globe2)];
			return m_ParamGlobe;
		}

		public ParamStone GetParamStone()
		{
			m_ParamStone.m_ItemId[(int)(0)] = (ItemId)m_Param[(int)(ParamId.Stone1)];
			m_ParamStone.m_ItemId[(int)(1)] = (ItemId)m_Param[(int)(ParamId.Stone2)];
			m_ParamStone.m_ItemId[(int)(2)] = (ItemId)m_Param[(int)(ParamId.Stone3)];
			m_ParamStone.m_ItemId[(int)(3)] = (ItemId)m_Param[(int)(ParamId.Stone4)];
			// Example: a stored Stone1_Rate of 50 gives m_Rate[0] = 0.5.
			m_ParamStone.m_Rate[(int)(0)] = m_Param[(int)(ParamId.Stone1_Rate)] / 100.0f;
			m_ParamStone.m_Rate[(int)(1)] = m_Param[(int)(ParamId.Stone2_Rate)] / 100.0f;
			m_ParamStone.m_Rate[(int)(2)] = m_Param[(int)(ParamId.Stone3_Rate)] / 100.0f;
			m_ParamStone.m_Rate[(int)(3)] = m_Param[(int)(ParamId.Stone4_Rate)] / 100.0f;
			return m_ParamStone;
		}

		public ItemId GetParamExpend()
		{
			return (ItemId)m_Param[(int)(ParamId.Expend1)];
		}

		public ParamGrimoire GetParamGrimoire()
		{
			m_ParamGrimoire.m_ItemId[(int)(0)] = (ItemId)m_Param[(int)(ParamId.Grimoire1)];
			m_ParamGrimoire.m_ItemId[(int)(1)] = (ItemId)m_Param[(int)(ParamId.Grimoire2)];
			m_ParamGrimoire.m_ItemId[(int)(2)] = (ItemId)m_Param[(int)(ParamId.Grimoire3)];
			m_ParamGrimoire.m_ItemId[(int)(3)] = (ItemId)m_Param[(int)(ParamId.Grimoire4)];
			return m_ParamGrimoire;
		}

		// この商品がゲームで使用可能になる条件のステージID
		private StageId GetConditionStageId()
		{
			// IsValidShopData compares this with the player's progress by integer value.
			return (StageId)m_Param[(int)(ParamId.Condition_StageId)];
		}

		// この商品が使用可能になる条件のクリアしているステージ数
		private short GetConditionClearStageNum()
		{
			return m_Param[(int)(ParamId.Condition_ClearStageNum)];
		}
	};
}
