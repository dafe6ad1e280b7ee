/*
 * Records the outcome of one hit on the receiving side: element, HP and MP damage, no-damage and
 * death flags, poison and MP damage flags, display and sound suppression, and state for six
 * additional statuses. The constructor allocates the status slots before calling Clear, which
 * resets everything so one instance can be reused between hits. For each status type,
 * SetAbnormalStatusData stores whether the effect is applied and whether it was newly applied, and
 * the two Is methods read those flags back.
 */
using UnityEngine;

namespace Telvefen
{
    public class CDamageData
    {

        /// <summary>
        /// One entry per AbnormalStatusType, indexed by the enum's integer value. There are six
        /// entries, so a type value outside 0 to 5 throws IndexOutOfRangeException in every
        /// accessor.
        /// </summary>
        private AbnormalStatusData[] m_AbnormalStatusData;
        private class AbnormalStatusData
        {
            public bool m_bAddition;        // 追加効果を適用しているか。
            public bool m_bAdditionNew;     // 新規に適用した場合はtrueになります。
        };

        //=========================================================
        // Local Variables

        //********************
        // 属性関係の値。
        public ElementType m_ElementType;

        //********************
        // ダメージ値。
        public float   m_Damage;
        public float   m_DamageMp;
        public bool    m_bNoDamage;       // ダメージ無し

        //********************
        // 状態変化の値
        public bool    m_bDamagePoison;            // 毒ダメージ判定。
        public bool    m_bDamageMp;                // Mpダメージ判定。

        //********************
        // 死亡の値(true:死亡した, false:死亡しない)
        public bool m_bDead;

        //*******************************************************************
        //
        //	D E M O 
        public bool m_bNoDispDamage;

        //*******************************************************************
        //
        //	D E M O 
        public bool m_bNoDispDamageEffect;

        //*******************************************************************
        //
        //	D E M O 
        public bool m_bNoDamageSe;



        //=========================================================
        // Public Methods

        //---------------------------------------------------------
        public CDamageData()
        {
            // These entries must exist before Clear, which loops over them.
            m_AbnormalStatusData = new AbnormalStatusData[6];
            for (int i = 0; i < m_AbnormalStatusData.Length; i++) {
                m_AbnormalStatusData[i] = new AbnormalStatusData();
                m_AbnormalStatusData[i].m_bAddition = false;
                m_AbnormalStatusData[i].m_bAdditionNew = false;
            }

            Clear();
        }

        //---------------------------------------------------------
        public void Clear()
        {
            m_ElementType = ElementType.None;

            m_Damage = 0.0f;
            m_DamageMp = 0.0f;
            m_bNoDamage = false;
            
            m_bDamagePoison = false;
            m_bDamageMp = false;

            m_bDead = false;

            m_bNoDispDamage = false;
            m_bNoDispDamageEffect = false;
            m_bNoDamageSe = false;

            // Both flags go back to false, so no effect from a previous hit is still reported.
            for (int i = 0; i < m_AbnormalStatusData.Length; i++) {
                m_AbnormalStatusData[i].m_bAddition = false;
                m_AbnormalStatusData[i].m_bAdditionNew = false;
            }
        }

        //---------------------------------------------------------
        /**
         * 追加効果状態の設定を行う。
         *	@param	type	(in) 追加効果タイプ。
         *	@param	bAdd	(in) 発動しているか。
         *	@param	bAddNew	(in) 新規に発動したか。
         */
        public void SetAbnormalStatusData(AbnormalStatusType type, bool bAdd, bool bAddNew)
        {
            // Both flags are stored exactly as given, in place in the slot, and last until the
            // next call for this type or until Clear.
            AbnormalStatusData data = m_AbnormalStatusData[(int)type];
            data.m_bAddition = bAdd;
            data.m_bAdditionNew = bAddNew;
        }

        //---------------------------------------------------------
        /**
         * 追加効果の発動数をチェック。
         *	@param	type	(in) 追加効果タイプ。
         *	@return	発動していたらtrue、してなかったらfalse。
         */
        public bool IsAdditionAbnormalStatus(AbnormalStatusType type)
        {
            AbnormalStatusData data = m_AbnormalStatusData[(int)type];
            return data.m_bAddition;
        }

        //---------------------------------------------------------
        /**
         * 追加効果が新規に発動したかをチェック。
         *	@param	type	(in) 追加効果タイプ。
         *	@return	新規発動していたらtrue、してなかったらfalse。
         */
        public bool IsAdditionAbnormalStatusNew(AbnormalStatusType type)
        {
            AbnormalStatusData data = m_AbnormalStatusData[(int)type];
            return data.m_bAdditionNew;
        }
    }
}
