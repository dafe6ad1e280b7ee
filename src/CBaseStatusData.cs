/*
 * Base holder for a character's HP, MP and attack. Current HP and MP are floats measured against
 * int maxima, and Clear zeroes all five values. GetAttack is virtual so a derived class such as
 * CPlayerStatusData can add bonuses on top of m_Attack.
 */
using UnityEngine;

namespace Telvefen
{
    public class CBaseStatusData 
    {
        //****************************************
        // 体力。
        public float m_Hp;
        public int m_HpMax;
        
        //****************************************
        // 精神力。
        public float m_Mp;
        public int m_MpMax;

        //****************************************
        // 攻撃力。
    	protected float m_Attack;

        //=========================================================
        // Public Methods

        //---------------------------------------------------------
    	public CBaseStatusData()
    	{
    	}

        //---------------------------------------------------------
        public virtual void Clear()
    	{
    		m_Hp = 0;
    		m_HpMax = 0;

    		m_Mp = 0;
    		m_MpMax = 0;

    		m_Attack = 0;
    	}

        //---------------------------------------------------------
        /**
         * 現在の攻撃力を取得する。
         *	@return	現在の攻撃力。
         */
        public virtual float GetAttack() 
        {
            return m_Attack;
        }
    }
}
