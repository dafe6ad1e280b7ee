/*
 * Holds the parameters of one attack: damage amount, a no-damage switch, poison and MP attack
 * strength, element, knockback, six additional-status slots and a damage random rate. The
 * constructor allocates the status slots and then calls Clear, so one instance can be reset and
 * refilled for each attack. Callers fill it through public fields and setters, and the receiving
 * side reads it back through getters. Knockback is set in two steps, SetBlowParam for strength and
 * angle range and then SetBlowDirection, and IsEnableBlow and IsSetBlowDir report which steps have
 * run. Status rolls in CheckAdditionAbnormalStatus use only the rate and duration stored for that
 * type.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
    public class CAttackData
    {
        //=========================================================
        // Local Variables

        //********************
        // ダメージ関係の値。
        public float   m_Attack;
        public bool    m_bNoDamage;           // NoDamage時はダメージを与えない

        //********************
        // 状態変化の値
        public float   m_AttackPoison;		// 毒攻撃力
        public float   m_AttackMp;			// Mp攻撃力

        //********************
        // 属性関係の値。
        public ElementType m_ElementType;


    	//********************
    	// 吹き飛びの値
    	private Vector2 m_BlowDir;
    	private float m_BlowPower;
    	private float m_BlowPowerZ;
    	/// <summary>
    	/// After Clear this is float.MaxValue, after ClearBlowParam it is 0, and after SetBlowParam
    	/// it is the given range.
    	/// </summary>
    	private float m_BlowAngleRange;
    	private bool m_bBlow;
    	private bool m_bSetBlowDir;


    	//********************
    	// 追加効果の値（被弾側からすると追加効果データ）
    	private AbnormalStatusData[] m_AbnormalStatusData;
        private class AbnormalStatusData
        {
            public float m_Rate;        // 発動確率
            public float m_Time;        // 継続時間
            public float m_Param;       // 追加効果パラメータ。
        };

    	/// <summary>
    	/// Set to 0.1 by Clear and changed only through SetDamageRandomRate.
    	/// </summary>
    	private float m_DamageRandomRate;



        //*******************************************************************
        //
        //	D E M O 
        public bool m_bNoDamageEffect;

        //*******************************************************************
        //
        //	D E M O 
        public bool m_bNoDamageSe;




        //=========================================================
        // Public Methods

        //---------------------------------------------------------
        public CAttackData()
        {
            // Clear indexes into this array, so the array and its slot objects must exist before
            // Clear runs.
            m_AbnormalStatusData = new AbnormalStatusData[6];
            for (int i = 0; i < m_AbnormalStatusData.Length; i++) {
                m_AbnormalStatusData[i] = new AbnormalStatusData();
                m_AbnormalStatusData[i].m_Rate = 0.0f;
                m_AbnormalStatusData[i].m_Time = 0.0f;
            }

            Clear();
        }

        //---------------------------------------------------------
        public void Clear()
        {
            m_Attack = 0.0f;
            m_bNoDamage = false;

            m_AttackPoison = 0.0f;
    		m_AttackMp	   = 0.0f;

            m_ElementType = ElementType.None;

            // Zeroing rate and time is enough to disable each effect, because
            // CheckAdditionAbnormalStatus needs both to be above zero.
            for (int i = 0; i < m_AbnormalStatusData.Length; i++) {
                m_AbnormalStatusData[i].m_Rate = 0.0f;
                m_AbnormalStatusData[i].m_Time = 0.0f;
            }

    		m_BlowDir.x = 1.0f;
    		m_BlowDir.y = 0.0f;
    		m_BlowPower = 0.0f;
    		m_BlowPowerZ = 0.0f;
    		m_BlowAngleRange = float.MaxValue;
    		m_bBlow = false;
    		m_bSetBlowDir = false;

    		m_DamageRandomRate = 0.1f;
    	}

        //---------------------------------------------------------
        /**
         * 追加効果の設定を行う。
         *	@param	type	(in) 追加効果タイプ。
         *	@param	rate	(in) 追加効果発動確率。
         *	@param	time	(in) 追加効果継続時間。
         *	@param	param	(in) 追加効果パラメータ。
         */
        public void SetAbnormalStatusData(AbnormalStatusType type, float rate, float time, float param)
        {
            // The slot object is changed in place, so these values last until the next call for
            // this type or until Clear.
            AbnormalStatusData data = m_AbnormalStatusData[(int)type];
            data.m_Rate = rate;
            data.m_Time = time;
            data.m_Param = param;
        }

        //---------------------------------------------------------
        /**
         * 追加効果の発動確率抽選。
         *	@param	type	(in) 追加効果タイプ。
         *	@return	抽選結果。
         */
        public bool CheckAdditionAbnormalStatus(AbnormalStatusType type)
        {
            AbnormalStatusData data = m_AbnormalStatusData[(int)type];
            // An effect can fire only when both its rate and its duration are positive. The draw
            // passes when the value from Utility.GetRandRate is below m_Rate; for example, a rate
            // of 0.25 passes for any drawn value under 0.25.
            if (data.m_Rate > 0.0f && data.m_Time > 0.0f) {
                float rand = Utility.GetRandRate();
                if (rand < data.m_Rate) {
                    return true;
                }
            }
            return false;
        }

        //---------------------------------------------------------
        /**
         * 追加効果の継続時間を取得する
         *	@param	type	(in) 追加効果タイプ。
         *	@return	継続時間。
         */
        public float GetAbnormalStatusTime(AbnormalStatusType type)
        {
            AbnormalStatusData data = m_AbnormalStatusData[(int)type];
            return data.m_Time;
        }

        //---------------------------------------------------------
        /**
         * 追加効果パラメータを取得する
         *	@param	type	(in) 追加効果タイプ。
         *	@return	パラメータ。
         */
        public float GetAbnormalStatusParam(AbnormalStatusType type)
        {
            AbnormalStatusData data = m_AbnormalStatusData[(int)type];
            return data.m_Param;
        }
        //---------------------------------------------------------
        /**
         * ノックバック設定。
    	 *
    	 *	@param	power(in)	移動量
    	 *	@param	powerz(in)	移動量:Z
    	 *	@param	angle_range(in)	角度範囲
         */
        public void SetBlowParam(float power, float powerZ, float angle_range)
        {
    		// The direction becomes NaN here, so SetBlowDirection must be called after this
    		// method; a direction set before it is overwritten.
    		m_BlowDir.x = float.NaN;
    		m_BlowDir.y = float.NaN;

            m_BlowPower = power;
            m_BlowPowerZ = powerZ;

    		m_BlowAngleRange = angle_range;
    		m_bBlow = true;
        }

        //---------------------------------------------------------
        /**
         * ノックバック方向設定
         */
        public void SetBlowDirection(Vector2 dir)
        {
            // Only the direction and its flag change; strength and m_bBlow keep the values from
            // SetBlowParam.
            m_BlowDir.x = dir.x;
            m_BlowDir.y = dir.y;
    		m_bSetBlowDir = true;
        }

        //---------------------------------------------------------
        /**
         * ノックバック方向設定
         */
        public void SetBlowDirection(Vector3 dir)
        {
            // The Z component of the vector is dropped and only X and Y are kept.
            m_BlowDir.x = dir.x;
            m_BlowDir.y = dir.y;
    		m_bSetBlowDir = true;
        }

        //---------------------------------------------------------
        /**
         * ノックバックパラメータクリア。
         */
        public void ClearBlowParam()
        {
    		// Unlike Clear, this leaves the direction at NaN and the angle range at 0, and
    		// m_bSetBlowDir keeps its current value.
    		m_BlowDir.x = float.NaN;
    		m_BlowDir.y = float.NaN;
            m_BlowPower = 0.0f;
            m_BlowPowerZ = 0.0f;
    		m_BlowAngleRange = 0.0f;
    		m_bBlow = false;
        }

        //---------------------------------------------------------
        /**
         * ブロー方向取得。
         */
        public Vector2 GetBlowDirection( ) { return m_BlowDir; }

        //---------------------------------------------------------
        /**
         * ブローパワー取得。
         */
        public float GetBlowPower( ) { return m_BlowPower; }

        //---------------------------------------------------------
        /**
         * ブローパワー(Z方向)取得。
         */
        public float GetBlowPowerZ() { return m_BlowPowerZ; }

        //---------------------------------------------------------
        /**
         * ブロー角度取得。
         */
        public float GetBlowAngleRange( ) { return m_BlowAngleRange; }

        //---------------------------------------------------------
        /**
         * ブローが有効か。
         */
    	public bool IsEnableBlow( ) { return m_bBlow; }


        //---------------------------------------------------------
        /**
         * ブロー方向が設定済みか。
         */
    	public bool IsSetBlowDir( ) { return m_bSetBlowDir; }

    	//---------------------------------------------------------
    	/**
    	 * ダメージランダムレート設定
    	 *	@param	rate	(in)	ダメージランダムレート
    	 */
    	public void SetDamageRandomRate(float rate) { m_DamageRandomRate = rate; }

    	//---------------------------------------------------------
    	/**
    	 * ダメージランダムレート取得
    	 */
    	public float GetDamageRandomRate() { return m_DamageRandomRate; }
    }
}
