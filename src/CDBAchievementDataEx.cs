/*
 * Reads an achievement record by letting the base class parse its own part of the byte buffer,
 * then reading two more signed 16-bit values after it as the reward item id and the reward
 * parameter.
 */
using UnityEngine;

/*
 ****************************************************************
 *  @brief
 *      アチーブメントデータベース（アチーブメントの実績｜アチーブメントの実績報酬）
 *  @date
 *      2013/8/3
 ****************************************************************
 */
namespace Telvefen
{
	public class CDBAchievementDataEx : Lib.CDBAchievementData
	{
		public CDBAchievementDataEx( Lib.CDatabase db, byte[] bytes, int offset ) : base( db, bytes, offset )
        {
            int oldOffset = offset;
            // GetDataSize gives the length of the base portion, so the reward fields start right
            // after it.
            offset += GetDataSize();

            short _itemId = Lib.Utility.BytesToS16( bytes, offset );
            offset += 2;

            short _itemParam = Lib.Utility.BytesToS16( bytes, offset );
            offset += 2;

            m_RewardItemId = (ItemId)( _itemId );
            m_RewardItemParam = _itemParam;
        }

        public short m_RewardItemParam;
        public ItemId m_RewardItemId = ItemId.Invalid;
    }

} // Telvefen
