/*
 * Decodes a fixed 26-byte item record into typed fields, and takes the name and description text
 * from the database string table in a separate call. The constructor reads the record, and m_Name
 * and m_Info stay unset until SetItemText is called with the item's text record. Four getters read
 * the same three raw parameter arrays as different typed views, and the caller decides which view
 * fits the item.
 */
using UnityEngine;

/*
 ****************************************************************
 *  @brief
 *      アイテムデータベース
 *  @date
 *      2012/8/3
 ****************************************************************
 */
namespace Telvefen
{
	public class CDBItemData
    {
		/// <summary>
		/// Fields come in a fixed order, with offset advanced by each width: four single bytes
		/// (valid, priority, type, rank), three 16-bit values (sprite id, anim id, price), then 4
		/// unsigned bytes, 2 signed bytes and 5 signed shorts of parameters.
		/// </summary>
		public CDBItemData( Lib.CDatabase db, byte[] bytes, int offset )
		{
            int oldOffset = offset;

            // Valid
            sbyte _valid = Lib.Utility.BytesToS8( bytes, offset );
            offset += 1;

            // Priority
            m_Priority = Lib.Utility.BytesToU8( bytes, offset );
            offset += 1;

            // ItemType
            sbyte _itemType    = Lib.Utility.BytesToS8( bytes, offset );
            offset += 1;
            sbyte _itemRank    = Lib.Utility.BytesToS8( bytes, offset );
            offset += 1;
            short _spriteDataId = Lib.Utility.BytesToS16( bytes, offset );
            offset += 2;
            short _animDataId = Lib.Utility.BytesToS16( bytes, offset );
            offset += 2;
            m_Price = Lib.Utility.BytesToS16( bytes, offset );
            offset += 2;

            // Param 1
            for ( int i = 0; i < m_Param1.Length; i++ )
            {
                m_Param1[ i ] = Lib.Utility.BytesToU8( bytes, offset );
                offset += 1;
            }

            // Param 2
            for ( int i = 0; i < m_Param2.Length; i++ )
            {
                m_Param2[ i ] = Lib.Utility.BytesToS8( bytes, offset );
                offset += 1;
            }

            // Param 3
            for ( int i = 0; i < m_Param3.Length; i++ )
            {
                m_Param3[ i ] = Lib.Utility.BytesToS16( bytes, offset );
                offset += 2;
            }

            //***

            m_bValid = ( _valid == 1 );
            // Plain casts keep any raw number, even one that names no enum member.
            m_ItemType = (ItemType)( _itemType );
            m_ItemRank = (ItemRank)( _itemRank );
            m_SpriteDataId = (SpriteDataId)( _spriteDataId );
            m_AnimDataId = (AnimDataId)( _animDataId );
        }

        //****
 
        // テキスト情報の取得
        public void SetItemText( Lib.CDatabase db, byte[] bytes, int offset )
		{
            int oldOffset = offset;

            // アイテム名
            int offsetName = Lib.Utility.BytesToS16( bytes, offset );
            offset += 2;

            // アイテム説明
            int offsetInfo = Lib.Utility.BytesToS16( bytes, offset );
            offset += 2;

            db.GetString( out m_Name, offsetName );
            db.GetString( out m_Info, offsetInfo );

            int size = offset - oldOffset;
        }

        //***

        public string m_Name;
        public string m_Info;

        public ItemType    m_ItemType    = ItemType.INVALID;
        public ItemRank    m_ItemRank    = ItemRank.Invalid;
        public SpriteDataId m_SpriteDataId = SpriteDataId.Invalid;
        public AnimDataId m_AnimDataId = AnimDataId.Invalid;
        public bool m_bValid;
        public byte m_Priority;
        public short       m_Price;
        //***
        //きまり手パラメータ
        private byte[]  m_Param1 = new byte[4];
        private sbyte[] m_Param2 = new sbyte[2];
        private short[] m_Param3 = new short[5];

        //如来球パラメータ取得用
        public class ParamGlobe
        {
            public float      m_PriceRate;
            public byte       m_StoneSlot;
            public byte       m_Attack;
            public byte       m_AttackAddInterval;
            public SpStatusId m_SpStatusId   = SpStatusId.Invalid;
            public sbyte      m_SpStatusValue;
            public float      m_SkillRateG1;
            public float      m_SkillRateG2;
            public float      m_SkillRateG3;
            public float      m_SkillRateG4;
            public float      m_AddRateInterval;
        }
        /// <summary>
        /// There is one shared static instance per view. Every GetParamGlobe call, on any item,
        /// overwrites and returns this same object, so copy its fields before calling it again for
        /// another item.
        /// </summary>
        private static ParamGlobe m_ParamGlobe = new ParamGlobe();
        public ParamGlobe GetParamGlobe()
        {
            // Rates are stored as whole-number percentages and scaled by 0.01. A stored 150 gives
            // m_PriceRate 1.5, and an m_Param3[0] of 250 gives m_SkillRateG1 2.5.
            m_ParamGlobe.m_PriceRate          = m_Param1[0] * 0.01f;
            m_ParamGlobe.m_StoneSlot          = m_Param1[1];
            m_ParamGlobe.m_Attack             = m_Param1[2];
            m_ParamGlobe.m_AttackAddInterval  = m_Param1[3];
            m_ParamGlobe.m_SpStatusId         = (SpStatusId)m_Param2[0];
            m_ParamGlobe.m_SpStatusValue      = m_Param2[1];
            m_ParamGlobe.m_SkillRateG1        = m_Param3[0] * 0.01f;
            m_ParamGlobe.m_SkillRateG2        = m_Param3[1] * 0.01f;
            m_ParamGlobe.m_SkillRateG3        = m_Param3[2] * 0.01f;
            m_ParamGlobe.m_SkillRateG4        = m_Param3[3] * 0.01f;
            m_ParamGlobe.m_AddRateInterval    = m_Param3[4] * 0.01f;

            return m_ParamGlobe;
        }

        //勘所玉パラメータ取得用
        public class ParamStone
        {
            public float      m_PriceRate;
            public SpStatusId m_SpStatusId   = SpStatusId.Invalid;
            public short      m_SpStatusValueMin;
            public short      m_SpStatusValueMax;
            public short      m_SpStatusValueInterval;
        }
        /// <summary>
        /// Shared in the same way as m_ParamGlobe, so a later GetParamStone call on any item
        /// replaces its contents.
        /// </summary>
        private static ParamStone m_ParamStone = new ParamStone();
        public ParamStone GetParamStone()
        {
            m_ParamStone.m_PriceRate                = m_Param1[0] * 0.01f;
            // This view reads the status id from m_Param3[0], not from m_Param2, followed by the
            // minimum, maximum and interval in elements 1 to 3.
            m_ParamStone.m_SpStatusId               = (SpStatusId)m_Param3[0];
            m_ParamStone.m_SpStatusValueMin         = m_Param3[1];
            m_ParamStone.m_SpStatusValueMax         = m_Param3[2];
            m_ParamStone.m_SpStatusValueInterval    = m_Param3[3];

            return m_ParamStone;
        }

        //消費パラメータ取得用
        public class ParamExpend
        {
            public short m_RecoveryHp;
            public short m_RecoveryMp;
            public bool m_bRecoveryAbnormalStatus;
        }
        private static ParamExpend m_ParamExpend = new ParamExpend();
        public ParamExpend GetParamExpend()
        {
            m_ParamExpend.m_RecoveryHp                  = m_Param3[0];
            m_ParamExpend.m_RecoveryMp                  = m_Param3[1];
            // Only a stored 1 sets the abnormal-status recovery flag; any other value clears it.
            m_ParamExpend.m_bRecoveryAbnormalStatus     = ( m_Param3[2] == 1 );

            return m_ParamExpend;
        }

        //魔道書パラメータ取得用
        public class ParamGrimoire
        {
            public byte m_SkillLevel;
        }
        private static ParamGrimoire m_ParamGrimoire = new ParamGrimoire();
        public ParamGrimoire GetParamGrimoire()
        {
            // The skill level is the first unsigned parameter byte, so it ranges from 0 to 255.
            m_ParamGrimoire.m_SkillLevel  = m_Param1[0];

            return m_ParamGrimoire;
        }
    }

} // Telvefen
