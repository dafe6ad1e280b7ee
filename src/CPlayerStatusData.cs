/*
 * Builds a player's stats from equipment and tracks grade progression through mana points.
 * Equipment is one globe, six stone slots and a selected consumable. CalcPlayerParam resets every
 * derived value to its default, applies the globe and then each stone through CalcPlayerParam_Item
 * and CalcSpStatus, clamps the results, and derives max HP, max MP and attack. AddManaPoint
 * advances the grade through a table of per-step thresholds and recalculates whenever a grade is
 * gained. Equip methods return replaced items to the CPlayData item list unless the temporary flag
 * is set, and they do not recalculate, so CalcPlayerParam must run before new equipment affects
 * stats.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
    public class CPlayerStatusData : CBaseStatusData
    {
        //=========================================================
        // Local Variables

        //****************************************
        // アイテム装備時に付与される属性値
        private float m_ItemAttack;

        /// <summary>
        /// Flat bonuses from AddHp and AddMp entries, added to the base in GetMaxHpFromActionGrade
        /// and GetMaxMpFromActionGrade.
        /// </summary>
        private int m_ItemAddHpMax=0;
        private int m_ItemAddMpMax=0;

        //****************************************
        // ActionGrade。

        // Mp値
        private int           m_ManaPoint = 0;
        // ランク
        private ActionGrade   m_Grade = ActionGrade.G1;

        // 各スキルのスキル発動レート比。
        private float[]        m_SkillRate;
        // 次のランクになるための必要Mp値。
        private int[]          m_NecessaryManaPoint;
        // 各属性の補正値。
        private float[]        m_ElementRate;

        //========================================
        // ＳＰ値ステータス
        //----------------------------------------
        // HP回復値。(比率)
        public float    m_HpRecovery = 0.0f;
        public float    m_HpRecoveryCount = 0.0f;
        /// <summary>
        /// 0.6 after recalculation; each HpRecoveryWait entry adds 5.0 to it.
        /// </summary>
        public float    m_HpRecoveryWaitTime;

        // MP回復値。(比率)
        public float    m_MpRecovery = 0.0f;
        public float    m_MpRecoveryCount = 0.0f;
        public float    m_MpRecoveryWaitTime;


        // Mpが増加する時の値比率。
        public float    m_ManaRate = 0.0f;
        // 歩く速さの比率。
        public float    m_WalkMoveSpeedRate;
        // 走る速さの比率。
        public float    m_DashMoveSpeedRate;

        // ダメージ算出でのランダム幅。
        public float    m_DamageRandomRate = 0.0f;

        // 攻撃後のリチャージ時間比率。
        public float    m_AddChargeTimeRate = 1.0f;
        // スキルの使用後ののリロード時間比率。
        public float    m_ReloadTimeRate = 1.0f;

        // コイン増加の追加。
        public int      m_AddDropCoinRate = 0;
        // アイテムドロップの追加。
        public int      m_AddItemDropRandomValue = 0;

        // ハーブドロップの追加。
        public int  m_AddHerbDropRandomValue = 0;
        // ウェポンドロップの追加。
        public int  m_AddWeaponDropRandomValue = 0;
        // ストーンドロップの追加。
        public int  m_AddStoneDropRandomValue = 0;
        // ポーションドロップの追加。
        public int  m_AddPotionDropRandomValue = 0;

        // スキルMpの消費比率。
        public float    m_UseMpRate = 1.0f;
        // 受けるダメージの比率。
        public float    m_DamageRate = 1.0f;
        // HPが少ないと与えるダメージが上昇する効果(HP100以下の時)
        public int      m_AdrenalineRushAttack=0;
        // 被ダメージ回復。
        public float    m_HpRecoveryFromDamageRate;

        // 各属性値が上昇する。
        public bool     m_bAntiPoison = false;
        /// <summary>
        /// Each Anti flag is set by its own SpStatus entry, or all five at once by
        /// InvAbnormalStatus, and cleared again by CalcPlayerParam.
        /// </summary>
        public bool     m_bAntiSlow = false;
        public bool     m_bAntiParalysis = false;
        public bool     m_bAntiBurn = false;
        public bool     m_bAntiFreeze = false;
        // 自動でアイテムを拾う。
        public bool     m_bAutoItemUse = false;


        //****************************************
        // 装備品
        // 装備中の玉
        private CItemData m_EquipGlobe;
        // 装備中の宝石
        private CItemData[] m_EquipStone;
        // 装備中の消費アイテム。
        private ExpendItemId m_EquipExpendItemId;

    	// プレイヤー情報の一時状態
    	private	bool	m_bTemporary;
        //=========================================================
        // Public Methods

        //---------------------------------------------------------
        /**
         * コンストラクタ。
         */
        public CPlayerStatusData ()
    	{
            // The constructor only allocates the equipment and the three four-entry tables. Mana
            // thresholds, rates and maxima are filled when Clear runs, so Clear must be called
            // before use.
            m_EquipGlobe = new CItemData();
            
            // Six stone slots; EquipGlobe and IsEnableEquipGlobe compare these slot indexes
            // against the globe's slot count.
            m_EquipStone = new CItemData[6];
            for (int i = 0; i < m_EquipStone.Length; i++) {
                m_EquipStone[i] = new CItemData();
            }

            // These tables are indexed by ActionGrade for skill rates and thresholds and by
            // ElementType for element rates, so those enum values must fall within 0 to 3.
            m_SkillRate = new float[4];
            m_NecessaryManaPoint = new int[4];
            m_ElementRate = new float[4];
        }
    	
    	//---------------------------------------------------------
    	public override void Clear()
    	{
    		// Resets base HP, MP and attack first. Most values reset below are set again by the
    		// CalcPlayerParam calls at the end.
    		base.Clear();

    		//--------------------
    		// アイテム計算による属性値。
    		m_ItemAttack = 0.0f;

    		m_ItemAddHpMax = 0;
    		m_ItemAddMpMax = 0;

    		m_HpRecovery = 0.0f;
    		m_HpRecoveryCount = 0.0f;
    		m_HpRecoveryWaitTime = 0.6f;

    		m_MpRecovery = 0.0f;
    		m_MpRecoveryCount = 0.0f;
    		m_MpRecoveryWaitTime = 0.6f;

    		m_ManaRate = 1.0f;
    		m_WalkMoveSpeedRate = 1.0f;
    		m_DashMoveSpeedRate = 1.5f;
    		m_DamageRandomRate = 0.1f;
    		m_AddChargeTimeRate = 1.0f;
    		m_ReloadTimeRate = 1.0f;

    		m_AddDropCoinRate = 0;
    		m_AddItemDropRandomValue = 0;

    		m_AddHerbDropRandomValue = 0;
    		m_AddWeaponDropRandomValue = 0;
    		m_AddStoneDropRandomValue = 0;
    		m_AddPotionDropRandomValue = 0;
    		m_UseMpRate = 1.0f;
    		m_DamageRate = 1.0f;

    		m_AdrenalineRushAttack = 0;

    		m_bAntiPoison = false;
    		m_bAntiSlow = false;
    		m_bAntiParalysis = false;
    		m_bAntiBurn = false;
    		m_bAntiFreeze = false;

    		//--------------------
    		// アクション計算パラメータをクリア。
    		m_ManaPoint = 0;
    		m_Grade = ActionGrade.G1;
    		for (int i = 0; i < m_SkillRate.Length; i++) {
    			m_SkillRate[i] = 1.0f;
    		}
    		for (int i = 0; i < m_NecessaryManaPoint.Length; i++) {
    			m_NecessaryManaPoint[i] = 0;
    		}

    		//--------------------
    		// 属性パラメータクリア。
    		for (int i = 0; i < m_ElementRate.Length; i++) {
    			m_ElementRate[i] = 1.0f;
    		}

    		//--------------------
    		// 装備品クリア。
    		m_EquipGlobe.Clear();
    		for (int i = 0; i < m_EquipStone.Length; i++) {
    			m_EquipStone[i].Clear();
    		}

    		// Herb is the consumable selected after a reset.
    		m_EquipExpendItemId = ExpendItemId.Herb;

    		// パラメータを再計算する。
    		CalcPlayerParam();

    		// ResetPlayerParam then returns the grade to G1, recalculates again and fills HP and
    		// MP to the new maxima.
    		ResetPlayerParam();
    	}


    	//---------------------------------------------------------
        /**
         * プレイヤーステータスデータをコピーする。
    	 *	@param	src	(in)	コピー元。
         */
        public void Copy(CPlayerStatusData src)
        {
            // Clear runs first, so grade, mana points, HP and MP are not taken from src. Only the
            // globe, the stones and the selected consumable are copied, and everything else is
            // recomputed from them.
            Clear();

            //--------------------
            // 装備品コピー。
            m_EquipGlobe.Copy(src.m_EquipGlobe);
            for (int i = 0; i < m_EquipStone.Length; i++) {
                m_EquipStone[i].Copy(src.m_EquipStone[i]);
            }

            m_EquipExpendItemId = src.m_EquipExpendItemId;


            // パラメータを再計算する。
            CalcPlayerParam();

            ResetPlayerParam();
        }

    	//---------------------------------------------------------
    	public void ResetPlayerParam()
    	{
    		//--------------------
    		// 累計経験値クリア。
    		m_ManaPoint = 0;
    		m_Grade = ActionGrade.G1;

    		//--------------------
    		// 最大HP/MPを設定する。
    		m_Hp = m_HpMax;
    		m_Mp = m_MpMax;

    		// 再計算する。
    		CalcPlayerParam();

    		//--------------------
    		// 最大HP/MPを設定する。
    		m_Hp = m_HpMax;
    		// This second fill is needed because CalcPlayerParam has just rewritten m_HpMax and
    		// m_MpMax for grade G1; the first fill used the values from before the recalculation.
    		m_Mp = m_MpMax;
    	}

        //---------------------------------------------------------
        /**
         * プレイヤーパラメータを再計算する。
         */
        public void CalcPlayerParam()
        {
            //--------------------
            // アイテム計算による属性値。
            m_ItemAttack = 0.0f;

            m_ItemAddHpMax = 0;
            m_ItemAddMpMax = 0;

            //--------------------
            // ランクによる最大値を取得する。
            m_HpMax = 200;
    		m_MpMax = 200;

            //--------------------
            // SP値ステータスをクリアする。
            m_HpRecovery = 0.0f;
            // MP recovery starts from 20 while HP recovery starts from 0; MpRecovery entries add
            // to this base.
            m_MpRecovery = 20.0f;
            m_HpRecoveryWaitTime = 0.6f;
            m_MpRecoveryWaitTime = 0.6f;

            m_ManaRate = 1.0f;
            m_WalkMoveSpeedRate = 1.0f;
            m_DashMoveSpeedRate = 1.5f;
            m_DamageRandomRate = 0.1f;
            m_AddChargeTimeRate = 1.0f;
            m_ReloadTimeRate = 1.0f;

    		m_AddDropCoinRate = 0;
    		m_AddItemDropRandomValue = 0;

    		m_AddHerbDropRandomValue = 0;
    		m_AddWeaponDropRandomValue = 0;
    		m_AddStoneDropRandomValue = 0;
    		m_AddPotionDropRandomValue = 0;
    		m_UseMpRate = 1.0f;
            m_DamageRate = 1.0f;


            m_AdrenalineRushAttack = 0;

    		m_bAntiPoison = false;
    		m_bAntiSlow = false;
            m_bAntiParalysis = false;
    		m_bAntiBurn = false;
    		m_bAntiFreeze = false;
            m_bAutoItemUse = false;

            m_HpRecoveryFromDamageRate = 0.0f;

            //--------------------
            // スキルの発動比率パラメータをクリア。
            for (int i = 0; i < m_SkillRate.Length; i++) {
                m_SkillRate[i] = 1.0f;
            }

            //--------------------
            // Mpの必要値をクリアする。
            m_NecessaryManaPoint[(int)ActionGrade.G1] = 0;
            // Thresholds are per step, not cumulative. AddManaPoint subtracts each one when it
            // advances a grade, so going from G1 to G4 takes 2500 + 4000 + 5000 = 11500 effective
            // points, and the G1 entry is never read.
            m_NecessaryManaPoint[(int)ActionGrade.G2] = 2500;
            m_NecessaryManaPoint[(int)ActionGrade.G3] = 4000;
            m_NecessaryManaPoint[(int)ActionGrade.G4] = 5000;

            //--------------------
            // 属性パラメータクリア。
            for (int i = 0; i < m_ElementRate.Length; i++) {
                m_ElementRate[i] = 1.0f;
            }

            //--------------------
            // 玉の計算。
            CalcPlayerParam_Item( m_EquipGlobe );

            //--------------------
            // 宝石の計算。
            for ( int i = 0; i < (int)m_EquipStone.Length; i++ ) {
                // The globe must be applied before the stones. A globe overwrites m_ItemAttack and
                // every skill rate with its own values, so applying it later would discard the
                // stones' AddInt and skill boost contributions.
                CalcPlayerParam_Item( m_EquipStone[i] );
            }

            //--------------------
            // 計算した値を調整する。

            m_UseMpRate = Mathf.Clamp( m_UseMpRate, 0.0f, 2.0f );
            // Only the values clamped here are bounded. For example, walk speed stays within 0.5
            // to 3.0 and skill rates within 0.5 to 5.0, while the coin, item, weapon, stone and
            // potion drop additions, the recovery values and the damage random rate keep their
            // summed values.
            m_DamageRate = Mathf.Clamp( m_DamageRate, 0.0f, 2.0f );


            m_WalkMoveSpeedRate = Mathf.Clamp(m_WalkMoveSpeedRate, 0.5f, 3.0f );
            m_DashMoveSpeedRate = Mathf.Clamp(m_DashMoveSpeedRate, 0.75f, 4.5f );
            for (int i = 0; i < m_SkillRate.Length; i++) {
                m_SkillRate[i] = Mathf.Clamp(m_SkillRate[i], 0.5f, 5.0f );
            }

            for ( int i = 0; i < m_ElementRate.Length; i++ ) {
                m_ElementRate[i] = Mathf.Clamp( m_ElementRate[i], 0.5f, 3.0f );
            }

            // Charge time rate cannot go below 1.0, so QuickCharge can only raise it, up to 2.0.
            // Reload rate is kept within 0.5 to 2.0, so QuickReload can at most halve the result
            // of GetActionReloadTime.
            m_AddChargeTimeRate = Mathf.Clamp(m_AddChargeTimeRate, 1.0f, 2.0f );
            m_ReloadTimeRate = Mathf.Clamp(m_ReloadTimeRate, 0.5f, 2.0f );
    		m_AddHerbDropRandomValue = Mathf.Clamp( m_AddHerbDropRandomValue, 0, 100 ); 



            //--------------------
            // 最大値調整。
            m_HpMax = GetMaxHpFromActionGrade(m_Grade);
            // Maxima are derived only after clamping, because max MP reads the clamped skill
            // rates.
            m_MpMax = GetMaxMpFromActionGrade(m_Grade);

            //--------------------
            // パラメータを更新する。
            m_Attack = m_ItemAttack;
        }

        //---------------------------------------------------------
        /**
         * プレイヤー装備によるパラメータ再計算。
    	 *	@param	data	(in)	アイテム、玉、宝石
         */
        public void CalcPlayerParam_Item( CItemData data )
        {
            //--------------------
            // アイテムが無かったら計算しない。
            if (data.GetItemId()==ItemId.Invalid){
                return;
            }
    		// Items with no database entry are skipped as well and add nothing.
    		CDBItemData db=data.GetDB();
            if (db==null){
                return;
            }
            //--------------------
            // アイテムタイプで計算。
            switch(db.m_ItemType){
                // Globes and bracelets share one path; any item type other than these and STONE is
                // ignored.
                case ItemType.GLOBE:
                case ItemType.BRACELET:{
                        CDBItemData.ParamGlobe prm=db.GetParamGlobe();

                        //--------------------
                        // 玉パラメータ。
                        m_ItemAttack = data.GetGlobeAttack();

                        // These assignments replace the current values, unlike the += used in
                        // CalcSpStatus, so a globe sets the base that later stones add to.
                        m_SkillRate[(int)ActionGrade.G1] = data.GetGlobeSkillRate( ActionGrade.G1 );
                        m_SkillRate[(int)ActionGrade.G2] = data.GetGlobeSkillRate( ActionGrade.G2 );
                        m_SkillRate[(int)ActionGrade.G3] = data.GetGlobeSkillRate( ActionGrade.G3 );
                        m_SkillRate[(int)ActionGrade.G4] = data.GetGlobeSkillRate( ActionGrade.G4 );
                        // メイン計算積項目。
                        CalcSpStatus(prm.m_SpStatusId,prm.m_SpStatusValue);
                    }break;
                // A stone takes its status id from the database but its value from the item
                // instance through GetStoneSpStatusValue, whereas a globe uses the value from the
                // database.
                case ItemType.STONE:{
                        CDBItemData.ParamStone prm=db.GetParamStone();
                        // メイン計算積項目。
                        CalcSpStatus(prm.m_SpStatusId,data.GetStoneSpStatusValue());
                    }break;
            }
        }

        //---------------------------------------------------------
        /**
         * プレイヤー装備武器ステータス計算。
         *  @param  sp_type 各属性変化
         *  @param  param  (in) 引数
         */
        public void CalcSpStatus(SpStatusId sp_type,short param)
        {
            // Percentage entries are scaled by 0.01, so param 20 on AddMoveRate moves walk from
            // 1.0 to 1.2 and dash from 1.5 to 1.7. Flat entries such as AddHp and AddCoinRate add
            // param unchanged, and ids not listed change nothing.
            switch (sp_type) {
            case SpStatusId.AddHp:
                m_ItemAddHpMax += param;
                break;
            case SpStatusId.AddMp:
                m_ItemAddMpMax += param;
                break;
            case SpStatusId.AddInt:
                m_ItemAttack += param;
                break;

            case SpStatusId.HpRecovery:// 回復力上昇
            // HP recovery gains half the param; for example, 10 adds 5.0.
            m_HpRecovery += param * 0.5f;
            break;
            case SpStatusId.MpRecovery:// 魔力＋
                m_MpRecovery += param;
                break;
            case SpStatusId.HpRecoveryWait:
                // This entry ignores param and always adds 50 to HP recovery and 5.0 to the HP
                // wait time.
                m_HpRecovery += 50.0f;
                m_HpRecoveryWaitTime += 5.0f;
                break;

            case SpStatusId.AddCoinRate:// コイン
                m_AddDropCoinRate += param;
                break;
            case SpStatusId.AddItemDropRate:// ドロップ増加
                m_AddItemDropRandomValue += param;
                break;

            case SpStatusId.AddMoveRate:// 移動速度
                m_WalkMoveSpeedRate += param * 0.01f;
                m_DashMoveSpeedRate += param * 0.01f;

                break;
            case SpStatusId.AddDashRate:
                m_DashMoveSpeedRate += param * 0.01f;

                break;
            case SpStatusId.AddDmgRndRate:
                m_DamageRandomRate += param * 0.01f;
                break;
            case SpStatusId.AddManaRate:// 魔法注入
                m_ManaRate += param * 0.01f;
                break;
            case SpStatusId.ReduceUseMp:// 魔力消費
                // Lowers the MP cost rate; param 30 takes it from 1.0 to 0.7, and the later clamp
                // keeps it at 0 or more.
                m_UseMpRate -= param * 0.01f; 
                break;
            case SpStatusId.AddSkillRateAndUseMp:// 攻撃力＋ 魔力消費
                // Raises all four skill rates and the MP cost rate by the same fraction; for
                // example, param 10 gives skill rates of 1.1 and a cost rate of 1.1.
                m_SkillRate[0] += param * 0.01f;
                m_SkillRate[1] += param * 0.01f;
                m_SkillRate[2] += param * 0.01f;
                m_SkillRate[3] += param * 0.01f;
                m_UseMpRate += param * 0.01f;
                break;

            case SpStatusId.ReduceDamage:// 絶対防御 
                // Lowers the rate of damage taken; the clamp in CalcPlayerParam stops it at 0.
                m_DamageRate -= param * 0.01f;
                break;
            case SpStatusId.AntiPoison:// 状態異常無効-毒
                m_bAntiPoison=true;
                break;
            case SpStatusId.AntiParalysis://  状態異常無効-麻痺
    		    m_bAntiParalysis		= true;
    		    break;
            case SpStatusId.AntiSlow:// 状態異常無効-幻惑
    		    m_bAntiSlow		= true;
    		    break;
            case SpStatusId.AntiFreeze://  状態異常無効-凍結
    		    m_bAntiFreeze		= true;
    		    break;
            case SpStatusId.AntiBurn:// 状態異常無効-炎上
    		    m_bAntiBurn		= true;
    		    break;
    	    // Sets all five Anti flags at once, the same flags the five individual entries above
    	    // set.
    	    case SpStatusId.InvAbnormalStatus:// 状態異常無効
    		    m_bAntiPoison		= true;
    		    m_bAntiParalysis	= true;
    		    m_bAntiSlow		    = true;
    		    m_bAntiFreeze		= true;
    		    m_bAntiBurn		    = true;
    		    break;
    	    // Each SkillBoost entry raises one skill rate, at index 0 through 3 respectively.
    	    case SpStatusId.SkillBoostG1:// リズム1.
    		    m_SkillRate[0] += param * 0.01f;
    		    break;
    	    case SpStatusId.SkillBoostG2:// リズム2
    		    m_SkillRate[1] += param * 0.01f;
    		    break;
    	    case SpStatusId.SkillBoostG3:// リズム3
    		    m_SkillRate[2] += param * 0.01f;
    		    break;
    	    case SpStatusId.SkillBoostG4:// リズム4S
    		    m_SkillRate[3] += param * 0.01f;
    		    break;

    	    case SpStatusId.AutoItemUse:// アイテム自動使用
    		    m_bAutoItemUse	= true;
    		    break;
    	    case SpStatusId.HpRecoveryFromDamage:// 殺意の波動
    		    m_HpRecoveryFromDamageRate += param * 0.01f;
    		    break;

    	    case SpStatusId.AdrenalineRush:
                m_AdrenalineRushAttack += param;
                break;

            case SpStatusId.AddDropHerbRate:// 草ドロップ増加
                m_AddHerbDropRandomValue += param;
                break;
            case SpStatusId.AddDropWeaponRate:// 神器ドロップ増加
                m_AddWeaponDropRandomValue += param;
                break;
            case SpStatusId.AddDropStoneRate:// 石ドロップ増加
                m_AddStoneDropRandomValue += param;
                break;
            case SpStatusId.AddDropPotionRate:// 薬ドロップ増加
                m_AddPotionDropRandomValue += param;
                break;
            case SpStatusId.QuickCharge:// チャージ速度増加。
                // Raises the charge time rate; CalcPlayerParam keeps it within 1.0 to 2.0.
                m_AddChargeTimeRate += param * 0.01f;
                break;
            case SpStatusId.QuickReload:// リロード速度増加。
                // Subtracts because GetActionReloadTime multiplies the reload time by this rate;
                // param 20 turns 1.0 into 0.8, so a reload of 10 becomes 8.
                m_ReloadTimeRate -= param * 0.01f;
                break;
            case SpStatusId.BoostMagicNone:// 無属性ボスト
                // Element boosts index m_ElementRate by ElementType; CalcPlayerParam later clamps
                // each rate to 0.5 through 3.0.
                m_ElementRate[(int)ElementType.None] += param * 0.01f;
                break;
            case SpStatusId.BoostMagicFire:// 火属性ボスト
                m_ElementRate[(int)ElementType.Fire] += param * 0.01f;
                break;
            case SpStatusId.BoostMagicIce:// 氷属性ボスト
                m_ElementRate[(int)ElementType.Ice] += param * 0.01f;
                break;
            case SpStatusId.BoostMagicThunder:// 雷属性ボスト
                m_ElementRate[(int)ElementType.Thunder] += param * 0.01f;
                break;



            }
            
        }

        //---------------------------------------------------------
        /**
         * 獲得経験値の分、マナポイントを増加させる。
         * @param	add_mana	(in) 獲得した経験値。
         * @return	ランクが増えていたらtrue、増えていなかったらfalse。
         */
        public bool AddManaPoint(int add_mana)
        {
            // At the top grade nothing is added and no change is reported.
            if (m_Grade == ActionGrade.G4) {
                return false;
            }

            bool bAddGrade = false;

            float mana = (float)add_mana;
            // The gain is scaled by the mana rate plus 0.008 and then truncated; with a rate of
            // 1.0, a gain of 1000 adds 1008 points.
            mana *= (m_ManaRate + 0.008f);
            m_ManaPoint += (int)mana;

            // One call can pass several grades. At G1 with 0 points, 7000 effective points pass
            // 2500 (leaving 4500 at G2), then 4000 (leaving 500 at G3), and stop below 5000.
            while (m_Grade < ActionGrade.G4) {
                if (m_ManaPoint >= m_NecessaryManaPoint[(int)m_Grade + 1]) {
                    m_ManaPoint = m_ManaPoint - m_NecessaryManaPoint[(int)m_Grade + 1];
                    m_Grade = (ActionGrade)(m_Grade + 1);
                    
                    bAddGrade = true;
                }
                else {
                    break;
                }

                // クリア。
                if (m_Grade == ActionGrade.G4) {
                    // Points are dropped on reaching G4, where GetNecessaryManaPoint reports -1.
                    m_ManaPoint = 0;
                }
            }

            // Recalculation is needed after a grade change because GetMaxMpFromActionGrade adds
            // one term per grade reached.
            if (bAddGrade) {
                // プレイヤーパラメータを再計算する。
                //　スキルレートが変わる為。
                CalcPlayerParam();
            }
            return bAddGrade;
        }




        //---------------------------------------------------------
        /**
         * マナポイントを取得する。
         * @return マナポイント。
         */
        public int GetManaPoint()
        {
            return m_ManaPoint;
        }
        //---------------------------------------------------------
        /**
         * ランクを取得する。
         * @return ランク。
         */
        public ActionGrade GetGrade()
        {
            return m_Grade;
        }

        //---------------------------------------------------------
        /**
         * スキルのレートを取得する。
         * @param   grade   (in) 算出するスキルレートのランク。
         * @return  スキルのレート。
         */
        public float GetSkillRate(ActionGrade grade)
        {
            return m_SkillRate[(int)grade];
        }

        //---------------------------------------------------------
        /**
         * 必要マナポイントを取得する。
         * @return 必要マナポイント。
         */
        public int GetNecessaryManaPoint()
        {
            // -1 at G4 means there is no further grade. Otherwise the result is the per-step
            // amount for the next grade, to be compared with the points left over since the last
            // grade.
            if (m_Grade == ActionGrade.G4) {
                return -1;
            }
            return m_NecessaryManaPoint[(int)m_Grade + 1];
        }

    	//---------------------------------------------------------
    	/**
    	 * プレイヤーの属性レートを取得する。
    	 *	@param	type	(in) 属性タイプ。
    	 */
    	public float GetElementRate(ElementType type)
    	{
    		return m_ElementRate[(int)type];
    	}

    	//---------------------------------------------------------
    	/**
    	 * プレイヤーのマックスHPをランクから取得する。
    	 *	@param	grade	(in) ランク
    	 *	@return	プレイヤーのマックスHP。
    	 */
    	public int GetMaxHpFromActionGrade(ActionGrade grade)
    	{
    		// Max HP is 200 plus the item HP bonus, passed to Utility.LIMIT_I with bounds 200 and
    		// 999; the grade argument does not enter the result.
    		int hp = 200;
    		hp += m_ItemAddHpMax;
    		hp = Utility.LIMIT_I(hp, 200, 999);
    		return hp;
    	}

    	//---------------------------------------------------------
    	/**
    	 * プレイヤーのマックスMPをランクから取得する。
    	 *	@param	grade	(in)	ランク
    	 *	@return プレイヤーのマックスMP。
    	 */
    	public int GetMaxMpFromActionGrade(ActionGrade grade)
    	{
    		int mp = 150;
    		// One term per grade index from 0 up to grade. With all skill rates at 1.0, each term
    		// is (int)(50 * 1.005) = 50, so grade index 1 gives 150 + 50 + 50 = 250 before items.
    		// The added 0.005 keeps a rate stored just under a round value, such as 1.2, from
    		// truncating one point low.
    		for (int i = 0; i <= (int)grade; i++) {
    			mp += (int)(50.0f * (m_SkillRate[i]+0.005f));
    		}
    		mp += m_ItemAddMpMax;
    		mp = Utility.LIMIT_I(mp, 200, 999);
    		return mp;
    	}

    	//---------------------------------------------------------
    	/**
    	 * プレイヤーのHPを回復させる。
    	 *	@param	point	(in) 回復させるHPポイント。
    	 *	@return	回復結果。(true:した, false:回復不可)
    	 */
    	public bool RecoveryHp(int point)
    	{
    		// Returns false for a non-positive amount or when HP is already at or above the
    		// maximum, so callers can tell whether anything was restored.
    		if (point<=0){
    			return false;
    		}
    		if (m_Hp >= m_HpMax) {
    			return false;
    		}

    		// The amount is capped at the maximum and the result is capped again; for example, 150
    		// of 200 HP with 80 restored ends at 200.
    		if (point > m_HpMax) {
    			point = m_HpMax;
    		}

    		m_Hp += point;
    		if (m_Hp > m_HpMax) {
    			m_Hp = m_HpMax;
    		}

    		return true;
    	}

    	//---------------------------------------------------------
    	/**
    	 * プレイヤーのMPを回復させる。
    	 *	@param	point	(in) 回復させるMPポイント。
    	 *	@return	回復結果。(true:した, false:回復不可)
    	 */
    	public bool RecoveryMp(int point)
    	{if (point<=0){
    			// Same rules as RecoveryHp, applied to MP and m_MpMax.
    			return false;
    		}
    		if (m_Mp >= m_MpMax) {
    			return false;
    		}

    		if (point > m_MpMax) {
    			point = m_MpMax;
    		}

    		m_Mp += point;
    		if (m_Mp > m_MpMax) {
    			m_Mp = m_MpMax;
    		}

    		return true;
    	}

    	//---------------------------------------------------------
    	/**
    	 * 玉を設定する。
    	 *	@param	itemdata	(in) 玉、宝石
    	 */
    	public void SetEquipGlobe(CItemData itemdata)
    	{
    		// Unlike EquipGlobe, this copies the globe in without returning the old globe or any
    		// stones to the item list.
    		m_EquipGlobe.Copy(itemdata);
    	}

    	//---------------------------------------------------------
    	/**
    	 * 玉を装備する。
    	 *	@param	itemdata	(in) 玉、宝石
    	 */
    	public void EquipGlobe(CItemData itemdata)
    	{
    		
    		//--------------------
    		// 　玉のスロット数にあわせて 
    		// 		　削除する宝石があった場合 
    		//			　アイテムリストに返却する。
    		int slot_num = itemdata.GetGlobeStoneSlot();
    		// Stones in slots at or beyond the new globe's slot count are removed. With 2 slots,
    		// slots 2 to 5 are emptied, and unless the temporary flag is set each stone is first
    		// returned to the CPlayData item list.
    		for (int i = 0; i < m_EquipStone.Length; i++) {
    			if (i >= slot_num) {
    				// スロット数が1だったら2～6は外すので
    				if (m_EquipStone[i].IsValid()) {
    					
    					if (!m_bTemporary) {
                            CPlayData.GetInstance().AddItem(m_EquipStone[i]);
                        }
    					m_EquipStone[i].Clear();
    				}
    			}
    		}

    		//--------------------
    		// 　今回装備している玉をアイテムリストに戻す。
    		// 		要らないから破棄は駄目。アイテムタイプ毎に所持数上限があるかもしれないので。
    		//			一旦収集品扱いに戻す。
    		if (!m_bTemporary && m_EquipGlobe.IsValid()) {
                // The old globe is returned to the item list and globes are cleaned up before the
                // copy below overwrites it. Stats change only when CalcPlayerParam next runs.
                CPlayData.GetInstance().AddItem(m_EquipGlobe);

                CPlayData.GetInstance().CleanupItemList( ItemType.GLOBE );
            }

    		//--------------------
    		// 新しい玉を装備する。
    		m_EquipGlobe.Copy(itemdata);
    	}

        //---------------------------------------------------------
        /**
         * 玉を装備できるかチェックする。
         *	@param	itemdata	(in) 玉、宝石
         */
        public bool IsEnableEquipGlobe(CItemData itemdata)
        {
    		// In the temporary state nothing is returned to the item list, so there is no capacity
    		// to check.
    		if(m_bTemporary){
    			return true;
    		}

            //--------------------
            // 　玉のスロット数にあわせて 
            // 		　削除する宝石があった場合 
            //			　アイテムリストに返却するので余裕があるか。
            int slot_num = itemdata.GetGlobeStoneSlot();
            int equip_num = 0;
            // Counts the stones EquipGlobe would remove, using the same slot test.
            for (int i = 0; i < m_EquipStone.Length; i++) {
                if (i >= slot_num) {
                    // スロット数が1だったら2～6は外すので
                    if (m_EquipStone[i].IsValid()) {
                        equip_num++;
                    }
                }
            }
            int kindnum = CPlayData.GetInstance().GetItemKindNum(ItemType.STONE);
            int kindnummax = CPlayData.GetInstance().GetItemKindNumMax(ItemType.STONE);
            // Fails when the stones removed plus the stone kinds already held exceed the stone
            // kind limit; for example, 2 removed with 9 held and a limit of 10.
            if (equip_num + kindnum > kindnummax) {
                return false;
            }

            return true;
        }

    	//---------------------------------------------------------
    	/**
    	 * 装備中の玉を取得する。
    	 *	@return	玉、宝石
    	 */
    	public CItemData GetEquipGlobe()
    	{
    		return m_EquipGlobe;
    	}

    	//---------------------------------------------------------
    	/**
    	 * 宝石を設定する。
    	 *	@param	idx			(in) 宝石スロットの番号。
    	 *	@param	item_data	(in) アイテムデータ。
    	 */
    	public void SetEquipStone(int idx, CItemData item_data)
    	{
    		// Copies without returning the previous stone to the item list; idx must be 0 to 5.
    		m_EquipStone[idx].Copy(item_data);
    	}

    	//---------------------------------------------------------
    	/**
    	 * 宝石を装備する。
    	 *	@param	idx			(in) 宝石スロットの番号。
    	 *	@param	item_data	(in) アイテムデータ。
    	 */
    	public void EquipStone(int idx, CItemData item_data)
    	{
            // Unless the temporary flag is set, the previous stone is returned and the stone list
            // cleaned up before the slot is overwritten. Stats update only on the next
            // CalcPlayerParam.
            if (!m_bTemporary && m_EquipStone[idx].IsValid()) {
                CPlayData.GetInstance().AddItem(m_EquipStone[idx]);

                // 所持できる宝石の所持数が超えていないか。
                CPlayData.GetInstance().CleanupItemList( ItemType.STONE );
            }

    		m_EquipStone[idx].Copy(item_data);
    	}

    	//---------------------------------------------------------
    	/**
    	 * 宝石を取得する。
    	 *	@param	idx	(in) 宝石スロットの番号。
    	 *	@return	宝石、玉。
    	 */
    	public CItemData GetEquipStone(int idx)
    	{
    		return m_EquipStone[idx];
    	}

    	//---------------------------------------------------------
    	/**
    	 * 宝石スロット数を取得する。
    	 *	@return	スロット数。
    	 */
    	public int GetStoneSlotNum()
    	{
    		int slot = 0;
    		CDBItemData globe_db = m_EquipGlobe.GetDB();
    		// Without globe data there are no stone slots.
    		if (globe_db!=null){
    			CDBItemData.ParamGlobe param = globe_db.GetParamGlobe();
    			slot = param.m_StoneSlot;
    		}
    		return slot;
    	}

    	//---------------------------------------------------------
    	/**
    	 * 宝石スロットは有効か。
    	 *	@param	idx	(in) 宝石スロットの番号。
    	 *	@return	有効か。
    	 */
    	public bool IsEnableStoneSlot(int idx)
    	{
    		bool ret = false;
    		CDBItemData globe_db = m_EquipGlobe.GetDB();
    		if (globe_db!=null){
    			CDBItemData.ParamGlobe param = globe_db.GetParamGlobe();
    			// A slot is usable only when its index is below the globe's slot count; for a
    			// globe with 2 slots, these are slots 0 and 1.
    			ret = idx < param.m_StoneSlot;
    		}
    		return ret;
    	}

        //---------------------------------------------------------
        /**
         * 宝石を外すことが可能か。
         */
        public bool IsEnableUnequipStone()
        {
            int kindnum = CPlayData.GetInstance().GetItemKindNum(ItemType.STONE);
            int kindnummax = CPlayData.GetInstance().GetItemKindNumMax(ItemType.STONE);
            // Unequipping needs room for one more stone kind in the item list.
            if (kindnum+1 > kindnummax) {
                return false;
            }
            return true;
        }

    	//---------------------------------------------------------
    	/**
    	 * 消費アイテムを装備する。
    	 *	@param	ei_id	(in) 変更する消費アイテムのＩＤ。
    	 */
    	public void EquipExpendItem(ExpendItemId ei_id)
    	{
    		m_EquipExpendItemId = ei_id;
    	}

    	//---------------------------------------------------------
    	/**
    	 * 装備中の消費アイテムIDを取得する。
    	 *	@return	消費アイテムID。
    	 */
    	public ExpendItemId GetEquipExpendItem()
    	{
    		return m_EquipExpendItemId;
    	}

    	//---------------------------------------------------------
    	/**
    	 * プレイヤー情報の一時状態フラグを設定
    	 *	@param	bFlag	(in)	state.
    	 */
    	public void SetTemporaryFlag(bool bFlag)
    	{m_bTemporary = bFlag;}
    	//---------------------------------------------------------
    	/**
    	 * NEWフラグの解除
    	 */
    	public void ResetNewFlagAll( )
    	{
    		// Clears the new flag on the globe and on all six stones.
    		m_EquipGlobe.SetNewFlag(false);
    		for(int i = 0;i < m_EquipStone.Length;i++){
    			m_EquipStone[i].SetNewFlag(false);
    		}
    	}

        //---------------------------------------------------------
        /**
         * 現在の攻撃力を取得する
         */
        public override float GetAttack()
        {
            // Starts from m_Attack, which CalcPlayerParam sets from the item attack.
            float attack = m_Attack;

            // HPが１００以下で効果発動中か。
            if (m_AdrenalineRushAttack > 0 && m_Hp <= 100.0f) {
                // The bonus grows as HP falls below 100 and applies only while the bonus is
                // positive. With a bonus of 30 and 40 HP the rate is 0.6, giving 18 before
                // Utility.LOOP_F is applied with bounds 1 and the bonus.
                float rate = 1.0f - (m_Hp / 100.0f);
                float attack_add = m_AdrenalineRushAttack * rate;
                attack_add = Utility.LOOP_F(attack_add, 1.0f, m_AdrenalineRushAttack);
                // 現在の攻撃力に加味する。
                attack = attack + attack_add;
            }

            return attack;
        }

    	//---------------------------------------------------------
    	/**
    	 * 最大の移動レート取得
    	 */
    	public float GetMaxMoveSpeedRate()
    	{
    		// Returns the larger of the walk and dash rates; after clamping, dash can reach 4.5
    		// and walk 3.0.
    		if(m_WalkMoveSpeedRate > m_DashMoveSpeedRate){
    			return m_WalkMoveSpeedRate;
    		}

    		return m_DashMoveSpeedRate;
    	}
    };
}
