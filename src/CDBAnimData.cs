/*
 * Decodes one animation record of seven (frame, sprite data id) pairs of signed 16-bit values, 28
 * bytes in all, and counts how many leading pairs are in use.
 */
using UnityEngine;

/*
 ****************************************************************
 *  @brief
 *      アニメデータベース
 *  @date
 *      2012/8/3
 ****************************************************************
 */
namespace Telvefen
{
    public class CDBAnimData
    {
        public int m_SprNum;
        public const int SPR_NUM = 7;
        public short[] m_Frame = new short[ SPR_NUM ];
		public short[] m_SprDataID = new short[ SPR_NUM ];

		public CDBAnimData( Lib.CDatabase db, byte[] bytes, int offset )
		{
			for ( int i = 0; i < m_SprDataID.Length; i++ )
			{
				m_Frame[ i ] = Lib.Utility.BytesToS16( bytes, offset );
				offset += 2;
				m_SprDataID[ i ] = Lib.Utility.BytesToS16( bytes, offset );
				offset += 2;
			}

			// データ量を計算
			m_SprNum = 0;
			for ( int j = 0; j < m_SprDataID.Length; j++ )
			{
				// A pair of frame 0 and id -1 ends the list. For example, three used pairs
				// followed by (0, -1) give m_SprNum 3, and a record with no such pair gives 7.
				if ( m_Frame[ j ] == 0 && m_SprDataID[ j ] == -1 )
				{
					break;
				}
				else
				{
					m_SprNum++;
				}
			}
		}
    }

} // Telvefen
