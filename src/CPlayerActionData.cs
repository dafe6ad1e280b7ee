/*
 * Tracks one player action: the chosen skill and its cached database entry, the action type and
 * the button it maps to, and a cooldown timer. OnUpdate counts the timer down by the frame time
 * and stops at zero, and IsUsableAction reports ready once the timer is zero or below.
 * SetActionTimer starts the cooldown from GetActionReloadTime. That method looks up the skill for
 * the current action type through CPlayData, so SetActionType must be called first.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
    public class CPlayerActionData
    {
        //=========================================================
        // Local Variables

        //********************
        // 選択したスキルのID。
        private SkillId     m_SkillId = SkillId.Invalid;
        private ActionType  m_ActionType = ActionType.Invalid;
        private BtnId       m_BtnId = BtnId.Invalid;

        //********************
        // スキルのリロードの値。
        // リロードタイマー
        private float m_ActionTimer = 0.0f;

        //********************
        // 選択したスキルのデータ。
        private CDBSkillData m_SkillData = null;
        


        //=========================================================
        // Public Methods

        //---------------------------------------------------------
        public CPlayerActionData ()
        {
        }

        //---------------------------------------------------------
        public void OnUpdate()
        {
            //--------------------
            // アクションタイマー
            if (m_ActionTimer > 0.0f) {
                //--------------------
                // 経過時間取得。
                float dt = CSystem.GetInstance().GetFrameTime();

                // Clamped at zero so a long frame leaves no negative remainder; for example, 0.01
                // left with a 0.016 frame becomes 0.
                m_ActionTimer -= dt;
                if (m_ActionTimer < 0.0f) {
                    m_ActionTimer = 0.0f;
                }
            }
        }

        //---------------------------------------------------------
        /**
         * アクションのデータクリア。
         */
        public void Clear()
        {
            m_SkillId = SkillId.Invalid;
            m_ActionType = ActionType.Invalid;
            m_BtnId = BtnId.Invalid;

            m_ActionTimer = 0.0f;

            m_SkillData = null;
        }

        //---------------------------------------------------------
        /**
         * スキルIDを設定。
         *  @param  skill_id    (in) スキルID。
         */
        public void SetSkillId(SkillId skill_id)
        {
            m_SkillId = skill_id;
            // The database entry is fetched once here and cached, so GetSkillData returns it
            // without another lookup.
            m_SkillData = CDBParam.GetSkillData(skill_id);
        }

        //---------------------------------------------------------
        /**
         * スキルIDを取得。
         *  @return スキルID。
         */
        public SkillId GetSkillId()
        {
            
            return m_SkillId;
        }

        //---------------------------------------------------------
        /**
         * スキルデータを取得。
         *  @return スキルデータ。
         */
        public CDBSkillData GetSkillData()
        {
            return m_SkillData;
        }

        //---------------------------------------------------------
        /**
         * アクティベートタイプを設定。
         */
        public void SetActionType(ActionType act_type)
        {
            m_ActionType = act_type;
            // Each face action maps to one button id; an action value not listed leaves m_BtnId
            // unchanged.
            switch (m_ActionType) {
                case ActionType.Invalid:    m_BtnId = BtnId.Invalid; break;
                case ActionType.Square:     m_BtnId = BtnId.DRL; break;
                case ActionType.Cross:      m_BtnId = BtnId.DRD; break;
                case ActionType.Triangle:   m_BtnId = BtnId.DRU; break;
                case ActionType.Circle:     m_BtnId = BtnId.DRR; break;
            }
        }

        //---------------------------------------------------------
        /**
         * アクティベートタイプを取得。
         * @return アクティベートタイプ。
         */
        public ActionType GetActionType()
        {
            return m_ActionType;
        }

        //---------------------------------------------------------
        /**
         * ボタンＩＤを取得。
         * @return ボタンID。
         */
        public BtnId GetBtnId()
        {
            return m_BtnId;
        }

        //---------------------------------------------------------
        /**
         * アクションタイマーをクリア。
         */
        public void ClearActionTimer()
        {
            m_ActionTimer = 0.0f;
        }

        //---------------------------------------------------------
        /**
         * アクションタイマーにスキルのリロードタイムを設定する。
         * @param   rate            (in) スキルのリロードタイムの発動率。
         * @param   bCalcSpStatus   (in) SP値ステータスの計算を加えるか。
         */
        public void SetActionTimer(float rate, bool bCalcSpStatus = true)
        {
            m_ActionTimer = GetActionReloadTime(rate, bCalcSpStatus);
        }

        //---------------------------------------------------------
        /**
         * アクションタイマー取得。
         * @return アクションタイマー。
         */
        public float GetActionTimer()
        {
            return m_ActionTimer;
        }

        //---------------------------------------------------------
        /**
         * アクションのリロード時間を取得する。
         * @param   rate            (in) スキルのリロードタイムの発動率。
         * @param   bCalcSpStatus   (in) SP値ステータスの計算を加えるか。
         * @return  アクションのリロード時間。
         */
        public float GetActionReloadTime(float rate, bool bCalcSpStatus)
        {
            // The skill comes from CPlayData using the current action type, not from m_SkillData,
            // so the action type must already be set for the intended action.
            CDBSkillData skill_data = CPlayData.GetInstance().GetSkillDataFromActionType(m_ActionType);
            CPlayerStatusData player_status = CPlayData.GetInstance().GetPlayerStatusData();

            float time = skill_data.m_ReloadTime;
            // リロードタイム増減のSP値を加味する。
            if (bCalcSpStatus) {
                // CPlayerStatusData.CalcPlayerParam clamps m_ReloadTimeRate to 0.5 through 2.0, so
                // this step can at most halve or double the base time.
                time *= player_status.m_ReloadTimeRate;
            }

            // 発動レートを加味する。
            time *= rate;

            // Example: a reload time of 10, a player rate of 0.8 and a caller rate of 1.5 give 10
            // * 0.8 * 1.5 = 12.
            return time;
        }

        //---------------------------------------------------------
        /**
         * スキルの使用が可能か。
    	 *
    	 *	神器の使用が可能か。という意味を含む。
         */
        public bool IsUsableAction()
        {
    		return m_ActionTimer <= 0.0f;
        }

    };
}
