/*
 * Builds the shared character layer on top of CObject. It keeps a fixed table of referenced
 * objects indexed by RefObjId, an operating mode, a state with a phase and timer, a hit shake and
 * an abnormal status set. Each pre-update advances the shake and then the abnormal statuses, and
 * poison or burn ticks go back through OnReceivedDamage. Damage runs in this order: the acceptance
 * gate, HP and MP reduction, the death hook, status rolls for survivors, knockback, and finally
 * SetDamageObject. References are registered in both directions with Reference and Unreference, so
 * ReleaseReference can clear a slot when the held object goes away.
 */
using Telvefen.Lib;
using UnityEngine;

namespace Telvefen{
	// キャラクターオブジェクトの基底
	public abstract class CObject_Character : CObject
	{
		// ----------------------------------------------------------------
		// 参照するオブジェクトのID.
		protected enum RefObjId
		{
			/// <summary>
			/// Invalid is -1 so the first real id is 0, which lets each id be used directly as an
			/// index into m_RefObj; Num is the table size.
			/// </summary>
			Invalid = -1,
			// ↓↓↓↓↓以下にIDを追加（独自ID）↓↓↓↓↓
			Effect_Appear,		// 出現エフェクト.
			Effect_Disappear,	// 消滅エフェクト.
			Effect_GradeUp,		// グレードアップエフェクト.
			Effect_Satellite1,	// サテライトエフェクト1.
			Effect_Satellite2,	// サテライトエフェクト2.
			Effect_Satellite3,	// サテライトエフェクト3.
			Effect_Satellite4,	// サテライトエフェクト4.
			Effect_Satellite5,	// サテライトエフェクト5.
			Effect_Satellite6,	// サテライトエフェクト6.
			Effect_Satellite7,	// サテライトエフェクト7.
			Effect_MagicSprite1,	// 魔法使い召喚妖精エフェクト.
			Effect_MagicSprite2,	// 魔法使い召喚妖精エフェクト.
			Effect_MagicSprite3,	// 魔法使い召喚妖精エフェクト.
			Effect_Cluster,			// スライム派生エフェクト.
			Bullet_Hold,		// 把持弾.
			Effect_EnemyCommon,		// 敵用エフェクト.
			// ↑↑↑↑↑ID追加はここまで↑↑↑↑↑
			Num,
		};

		// 動作
		public enum Mode
		{
			Invalid = -1,

			Game,
			Event,

			Num,
		}

		// ----------------------------------------------------------------
		// 参照オブジェクト.
		private CObject[] m_RefObj;

		// モード.
		private Mode m_Mode = Mode.Invalid;

		// イベント移動目標座標.
		private Vector3 m_EventMoveTargetPos;

		// ----------------------------------------------------------------
		// 状態.
		public enum State
		{
			Invalid = -1,

			Appear,
			Idle,
			Die,
			EventMove,
			Goal,
			StageClear,
			GameOver,
			ChangeAnimState,
			Warp,
			AppearSlimeChild,

			EventGolemFall,// イベント用　ゴーレム落下.
			EventDemonDisappear1,// イベント用　魔王　消滅1.
			EventDemonDisappear2,// イベント用　魔王　消滅2.
			EventDemonAppearTeleport,// イベント用　魔王　テレポート出現.
			EventCrystalAppear, // イベント用　クリスタル出現.
			EventCrystalDisappear, // イベント用　クリスタル消失.

			Num,
		}

		/// <summary>
		/// ChangeState resets the phase and timer together with the state.
		/// </summary>
		protected State m_State = State.Invalid;
		protected int m_StatePhase;
		protected float m_StateTimer;

		// シェイク.
		private float m_ShakeTime;
		private float m_ShakeTimer;
		private float m_ShakeRotate;
		private Vector3 m_ShakePower = new Vector3();
		private bool m_bShake;

		// 状態異常.
		protected CAbnormalStatus m_AbnormalStatus = new CAbnormalStatus();

		// ========================================
		// public:
		// ========================================

		public CObject_Character(ObjectType type) : base(type)
		{
			// One slot per RefObjId, all empty until SetReferenceObject fills them.
			m_RefObj = new CObject[(int)RefObjId.Num];
			for(int i=0 ; i<m_RefObj.Length ; i++){
				m_RefObj[i] = null;
			}
		}

		// 初期化.
		public override void OnInit()
		{
			base.OnInit();

			// モード.
			m_Mode				= Mode.Invalid;

			// イベント移動目標座標.
			m_EventMoveTargetPos.x	= 0.0f;
			m_EventMoveTargetPos.y	= 0.0f;
			m_EventMoveTargetPos.z	= 0.0f;

			// 状態.
			m_State			= State.Invalid;
			m_StatePhase	= 0;
			m_StateTimer	= 0.0f;

			// シェイク.
			m_ShakeTime		= 0.0f;
			m_ShakeTimer	= 0.0f;
			m_ShakePower.x	= 0.0f;
			m_ShakePower.y	= 0.0f;
			m_bShake		= false;

			// 状態異常.
			m_AbnormalStatus.OnInit();
			m_AbnormalStatus.SetObject( this );
		}

		// 解放.
		public override void OnExit()
		{
			// Clearing through SetReferenceObject rather than nulling the array makes each held
			// object get Unreference and ProcReleaseReferenceObject.
			for(int i=0 ; i<m_RefObj.Length ; i++){
				SetReferenceObject( (RefObjId)i, null);
			}

			base.OnExit();
		}

		public override void OnUpdatePre()
		{
			base.OnUpdatePre();

			// 被弾シェイクの更新処理.
			if( m_bShake ){
				m_ShakeTimer += CSystem.GetInstance().GetFrameTime();
				// A shake time of zero or less makes the shake run until EndShake is called.
				// Otherwise it stops once the accumulated timer reaches the time.
				if( m_ShakeTime <= 0.0f || m_ShakeTimer < m_ShakeTime ){
					// The shake angle advances by a RAND_F_BS amount and is wrapped back below
					// 360.
					m_ShakeRotate += Utility.RAND_F_BS( 60.0f, 240.0f );
					if( m_ShakeRotate >= 360.0f ){
						m_ShakeRotate -= 360.0f;
					}

					float rad = Utility.DegToRad( m_ShakeRotate );
					// The offset follows the angle, scaled per axis by RAND_F_BS(0, power), so x
					// and y amplitudes come from separate powers and z is left as StartShake set
					// it.
					m_PosOffsetShake.x	= Mathf.Cos( rad ) * Utility.RAND_F_BS( 0.0f, m_ShakePower.x );
					m_PosOffsetShake.y	= Mathf.Sin( rad ) * Utility.RAND_F_BS( 0.0f, m_ShakePower.y );
				}else{
					EndShake();
				}
			}

			// Runs every frame after the shake. This may deal poison or burn damage and always
			// rewrites the status speed rates.
			UpdateAbnormalStatus();
		}

		public override void OnUpdatePost()
		{
			base.OnUpdatePost();
		}

		public override void OnRender()
		{
			base.OnRender();
		}

		// 被ダメージ受付.
		public override void OnReceivedDamage( Vector3 col_pos, CObject obj, CAttackData atk_data )
		{
			if( !IsReceiveDamage() ){
				return;
			}

			CBaseStatusData status = GetBaseStatusData();
			// s_DamageData is one static object shared by all CObjects. It is cleared and refilled
			// here, so its contents hold only until the next damage call on any object.
			CDamageData total_dmg_data = CObject.s_DamageData;
			total_dmg_data.Clear();
			total_dmg_data.m_bNoDamage			= atk_data.m_bNoDamage;
			total_dmg_data.m_bNoDispDamageEffect= atk_data.m_bNoDamageEffect;
			total_dmg_data.m_bNoDamageSe		= atk_data.m_bNoDamageSe;
			total_dmg_data.m_ElementType		= atk_data.m_ElementType;
			// The poison and MP flags are set just from the attack values being positive.
			total_dmg_data.m_bDamagePoison		= atk_data.m_AttackPoison > 0.0f;
			total_dmg_data.m_bDamageMp			= atk_data.m_AttackMp > 0.0f;
            
			// 被ダメージ計算.
			if( !total_dmg_data.m_bNoDamage ){
				// With m_bNoDamage set, m_Damage keeps whatever Clear left in it.
				total_dmg_data.m_Damage = CalcDamage( atk_data );
			}

			// MPダメージ.
			if( total_dmg_data.m_bDamageMp ){
				total_dmg_data.m_DamageMp = atk_data.m_AttackMp;
			}

			// HP更新.
			status.m_Hp -= total_dmg_data.m_Damage;
			// HP is clamped at zero, e.g. 5 HP taking 8 gives -3, which becomes 0.
			if( status.m_Hp <= 0.0f ){
				status.m_Hp = 0.0f;
			}

			// MP更新.
			status.m_Mp -= total_dmg_data.m_DamageMp;
			if( status.m_Mp <= 0.0f ){
				status.m_Mp = 0.0f;
			}

			// 死亡処理.
			if( status.m_Hp <= 0.0f ){
				// The death hook runs before m_bDead is recorded and before SetDamageObject, so
				// overrides see HP already at zero.
				OnCallbackDead();
			}

			// 被ダメージ演出.
			total_dmg_data.m_bDead = (status.m_Hp <= 0.0f);
			// Additional statuses are rolled only when the hit was survived, in this fixed order.
			if( !total_dmg_data.m_bDead ){
				// 追加効果の状態異常発動判定.
				CheckAdditionAbnormalStatus( AbnormalStatusType.Slow,		atk_data, total_dmg_data );	// 鈍足.
				CheckAdditionAbnormalStatus( AbnormalStatusType.Paralysis,	atk_data, total_dmg_data );	// 麻痺.
				CheckAdditionAbnormalStatus( AbnormalStatusType.Poison,		atk_data, total_dmg_data );	// 毒
				CheckAdditionAbnormalStatus( AbnormalStatusType.Burn,		atk_data, total_dmg_data );	// 火傷
				CheckAdditionAbnormalStatus( AbnormalStatusType.Freeze,		atk_data, total_dmg_data );	// 凍結
				CheckAdditionAbnormalStatus( AbnormalStatusType.Shock,		atk_data, total_dmg_data );	// 衝撃
			}

			// 弾き飛ばし.
			if( atk_data.IsEnableBlow() && m_ObjData.m_Weight > 0 ){
				// 重量加算.
				float weight_rate = GetWeightRate();
				// Knockback needs a positive m_Weight, and both the ground push and the bounce are
				// scaled by GetWeightRate.
				float blow_power = atk_data.GetBlowPower() * weight_rate;
				float blow_power_z = atk_data.GetBlowPowerZ() * weight_rate;

				// 吹き飛ばし
				if( blow_power > 0.0f ){
					Vector2 blow_dir;
					if( atk_data.IsSetBlowDir() ){					
						blow_dir = atk_data.GetBlowDirection();
					}else{
						// Without a set direction, the push points away from the collision point.
						// If that point equals the character position, the attacker's direction
						// vector is used before normalising.
						blow_dir = Telvefen.Lib.Work.Vector2.work1;
						blow_dir.x = m_Pos.x - col_pos.x;
						blow_dir.y = m_Pos.y - col_pos.y;
						if( blow_dir.x == 0.0f && blow_dir.y == 0.0f ){
							Vector3 v = obj.GetDirVector();
							blow_dir.x = v.x;
							blow_dir.y = v.y;
						}
						Telvefen.Lib.Math.Vector2.Normalize(ref blow_dir);
					}

					// e.g. direction (1,0), blow power 3 and weight rate 0.5 give a move vector of
					// (1.5,0).
					SetBlowMoveVector( blow_dir * blow_power );
				}

				// 弾む.
				if( blow_power_z > 0.0f ){
					StartBound( blow_power_z, 1.0f, 1 );
				}

			}


			// 被ダメージセット
			SetDamageObject( col_pos, obj, total_dmg_data );

			// 実績用.
			CAchievementUtility.OnEventReceivedDamage( obj, atk_data, total_dmg_data );
		}

		/// <summary>
		/// Empty hook called from OnReceivedDamage when HP reaches zero.
		/// </summary>
		public virtual void OnCallbackDead()
		{
		}

		// 状態異常追加確定処理.
		void CheckAdditionAbnormalStatus( AbnormalStatusType as_type, CAttackData atk_data, CDamageData dmg_data )
		{
			// A status is started only if this object's data allows that type and the attack's own
			// check for the type passes.
			if( !IsEnableAbnormlStatus( as_type ) ){
				return;
			}
			if( !atk_data.CheckAdditionAbnormalStatus( as_type ) ){
				return;
			}

			bool bNoEffect = m_AbnormalStatus.Start( as_type, atk_data.GetAbnormalStatusTime( as_type ), atk_data.GetAbnormalStatusParam( as_type ) );
			// The third argument is the negation of what Start returned.
			dmg_data.SetAbnormalStatusData( as_type, true, !bNoEffect );
		}

		// 被ダメージコリジョン有効判定.
		public override bool IsValidColision_Damage()
		{
			// 被ダメージ受け付け不可の場合.
			if( !base.IsValidColision_Damage() ){
				return false;
			}

			if( !IsReceiveDamage() ){
				return false;
			}

			return true;
		}

		// 指定値移動イベント開始設定.
		public void StartEvent_MoveTime( float x, float y, float z, float rate, CharaDir dir )
		{
			// The single rate sets both animation and movement speed. A direction other than
			// Invalid fixes facing until the state leaves EventMove.
			m_EventMoveTargetPos.x = x;
			m_EventMoveTargetPos.y = y;
			m_EventMoveTargetPos.z = z;
			m_AnimSpeedRate_Action = rate;
			m_MoveSpeedRate_Action = rate;
			if( dir != CharaDir.Invalid ){
				m_bFixDir = true;
				m_bFixDirFirst = true;
				SetCharaDir( dir );
			}
			ChangeState( State.EventMove );
		}

		// イベント中断.
		public void AbortEvent()
		{
			// Restores the action rates to 1. Leaving EventMove through ChangeState also clears
			// the fixed direction.
			m_AnimSpeedRate_Action = 1.0f;
			m_MoveSpeedRate_Action = 1.0f;
			ChangeState( State.Idle );
		}

		// 動作の取得.
		public Mode GetMode(){ return m_Mode; }

		// 状態の取得.
		public State GetState(){ return m_State; }

		// 参照解除の通知.
		public override void ReleaseReference( CObject obj )
		{
			// Every slot holding obj is cleared, with no break, unlike ReleaseReferenceObject.
			for(int i=0 ; i<m_RefObj.Length ; i++){
				if( obj == m_RefObj[i] ){
					SetReferenceObject( (RefObjId)i, null );
				}
			}
			base.ReleaseReference( obj );
		}

		// 状態異常の取得.
		public CAbnormalStatus GetAbnormalStatus(){ return m_AbnormalStatus; }

		// 操作可能判定　※シーンの開始時はプレイヤーの操作を行わないこと.
		public override bool IsEnableOperate()
		{
			// Operating requires the base check, visibility, Game mode, and neither paralysis nor
			// shock.
			if( !base.IsEnableOperate() ){
				return false;
			}
			if( !m_bVisible ){
				return false;
			}

			// 動作チェック.
			if( GetMode() != Mode.Game ){
				return false;
			}

			// 麻痺状態
			if( m_AbnormalStatus.IsValid(AbnormalStatusType.Paralysis) ){
				return false;
			}

			// 衝撃状態
			if( m_AbnormalStatus.IsValid(AbnormalStatusType.Shock) ){
				return false;
			}

			return true;
		}

		public override bool IsEnableMove()
		{
			// イベント移動中は動く
			if( m_State == State.EventMove ){
				return true;
			}

			if( CPlayData.GetInstance().IsGamePause() ){
				return false;
			}

			// 麻痺状態
			if( m_AbnormalStatus.IsValid(AbnormalStatusType.Paralysis) ){
				return false;
			}

			// 衝撃状態
			if( m_AbnormalStatus.IsValid(AbnormalStatusType.Shock) ){
				return false;
			}

			return base.IsEnableMove();
		}

		public override bool IsEnableAbnormlStatus( AbnormalStatusType as_type )
		{
			// Status types not listed here are always allowed.
			switch( as_type )
			{
				case AbnormalStatusType.Slow:				return m_ObjData.m_bEnableSlow;			// 鈍足
				case AbnormalStatusType.Paralysis:			return m_ObjData.m_bEnableParalysis;	// 麻痺
				case AbnormalStatusType.Poison:				return m_ObjData.m_bEnablePoison;		// 毒
				case AbnormalStatusType.Burn:				return m_ObjData.m_bEnableBurn;			// 火傷
				case AbnormalStatusType.Freeze:				return m_ObjData.m_bEnableFreeze;		// 凍結
				case AbnormalStatusType.Shock:				return m_ObjData.m_bEnableShock;		// 衝撃
			}
			return true;
		}

		// ========================================
		// protected:
		// ========================================

		// 動作の変更.
		protected virtual void ChangeMode( Mode mode )
		{
			// Setting the same mode does nothing, so overrides of ChangeMode are not re-run for
			// it.
			if( m_Mode == mode ){
				return;
			}
			m_Mode = mode;
		}

		// 状態の変更.
		protected void ChangeState( State state )
		{
			State pre = m_State;
			// Leaving EventMove clears the facing lock that StartEvent_MoveTime set.
			switch( pre )
			{
				case State.EventMove:
					m_bFixDir = false;
					m_bFixDirFirst = false;
					break;
			}
			m_State = state;
			// Phase and timer reset on every call, even when the new state equals the old one.
			m_StatePhase = 0;
			m_StateTimer = 0.0f;
			switch( m_State )
			{
				case State.EventMove:
					break;
			}
		}
		// イベント更新: 移動.
		protected virtual void UpdateState_EventMove()
		{
			float frame_time = CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase )
			{
				case 0:
					{
						// 目標到達判定.
						float move_len = GetMoveSpeed();
						Vector3 to = Telvefen.Lib.Work.Vector3.work1;
		                to.x = m_EventMoveTargetPos.x - m_Pos.x;
		                to.y = m_EventMoveTargetPos.y - m_Pos.y;
		                to.z = m_EventMoveTargetPos.z - m_Pos.z;
						if( to.sqrMagnitude > move_len * move_len ){
		                    // Only x and y steer the movement; z counts toward arrival but is
		                    // never moved here.
		                    m_MoveDir.x = m_EventMoveTargetPos.x - m_Pos.x;
		                    m_MoveDir.y = m_EventMoveTargetPos.y - m_Pos.y;
		                    Telvefen.Lib.Math.Vector3.Normalize( ref m_MoveDir );
		                    m_Move.x  = m_MoveDir.x * move_len;
		                    m_Move.y  = m_MoveDir.y * move_len;
						}else{
							m_AnimSpeedRate_Action = 1.0f;
							m_MoveSpeedRate_Action = 1.0f;
							ChangeState( State.Idle );
						}
					}
					break;
			}
		}

		protected void UpdateAbnormalStatus()
		{
			m_AbnormalStatus.OnUpdate();
			// Slow and freeze rates multiply, e.g. 0.5 and 0.5 give 0.25. The results are written
			// every frame, so they fall back to 1 once the statuses end.
			float move_rate = 1.0f;
			float anim_rate = 1.0f;
			// 鈍足.
			if( m_AbnormalStatus.IsValid( AbnormalStatusType.Slow ) ){
				move_rate *= m_AbnormalStatus.GetValueFloat( AbnormalStatusType.Slow );
			}
			// 毒.
			if( m_AbnormalStatus.IsValid( AbnormalStatusType.Poison ) &&
				m_AbnormalStatus.GetFlag( AbnormalStatusType.Poison ) ){
				// A damage tick uses the character's own position as the collision point and null
				// as the attacker.
				OnReceivedDamage( m_Pos, null, m_AbnormalStatus.GetAttackData( AbnormalStatusType.Poison ) );
			}
			// 麻痺.
			if( m_AbnormalStatus.IsValid( AbnormalStatusType.Paralysis ) ){
				anim_rate = 0.0f;	// アニメーション停止
			}
			// 火傷.
			if( m_AbnormalStatus.IsValid( AbnormalStatusType.Burn ) &&
				m_AbnormalStatus.GetFlag( AbnormalStatusType.Burn ) ){
				OnReceivedDamage( m_Pos, null, m_AbnormalStatus.GetAttackData( AbnormalStatusType.Burn ) );
			}
			// 凍結.
			if( m_AbnormalStatus.IsValid( AbnormalStatusType.Freeze ) ){
				move_rate *= m_AbnormalStatus.GetValueFloat( AbnormalStatusType.Freeze );
			}
			// 衝撃.
			if( m_AbnormalStatus.IsValid( AbnormalStatusType.Shock ) ){
				anim_rate = 0.0f;	// アニメーション停止
			}
			m_MoveSpeedRate_Status = move_rate;
			m_AnimSpeedRate_Status = anim_rate;
		}

		// 参照オブジェクトの設定
		protected void SetReferenceObject( RefObjId ro_id, CObject obj )
		{
			int id = (int)ro_id;
			// The old object is unreferenced and ProcReleaseReferenceObject runs while the slot is
			// still filled, so that hook can read it through GetReferenceObject.
			if( m_RefObj[id] != null ){
				m_RefObj[id].Unreference( this );
				ProcReleaseReferenceObject( ro_id );
				m_RefObj[id] = null;
			}
			if( obj != null ){
				m_RefObj[id] = obj;
				m_RefObj[id].Reference( this );
			}
		}

		// 参照オブジェクト解放.
		protected void ReleaseReferenceObject( CObject obj )
		{
			for(int i=0 ; i<m_RefObj.Length ; i++){
				if( m_RefObj[i] == obj ){
					m_RefObj[i].Unreference( this );
					// Invalid + 1 + i equals i, the slot's own id.
					ProcReleaseReferenceObject( (RefObjId)((int)RefObjId.Invalid + 1 + i) );
					m_RefObj[i] = null;
					// Only the first matching slot is released.
					break;
				}
			}
		}

		// 参照オブジェクト解放
		protected void ReleaseReferenceObjectAll()
		{
			for(int i=0 ; i<m_RefObj.Length ; i++){
				if( m_RefObj[i] == null ){
					continue;
				}
				
				// Effects and bullets are aborted first. Clearing the slot afterwards still runs
				// ProcReleaseReferenceObject, which may call End on them again.
				ObjectType type = m_RefObj[i].GetObjectType();
				CObject_Effect obj_effect = null;
				CObject_Bullet obj_bullet = null;
				switch( type )
				{
					case ObjectType.Effect:
						obj_effect = m_RefObj[i] as CObject_Effect;
						if( obj_effect != null ){
							obj_effect.End( EndType.Abort );
						}
						break;
					case ObjectType.Bullet:
						obj_bullet = m_RefObj[i] as CObject_Bullet;
						if( obj_bullet != null ){
							obj_bullet.End( EndType.Abort );
						}
						break;
				}
				SetReferenceObject( (RefObjId)i, null );
			}
		}

		// 参照オブジェクトの取得
		protected CObject GetReferenceObject( RefObjId ro_id )
		{
			return m_RefObj[(int)ro_id];
		}

		// 参照オブジェクト解放時の処理
		protected virtual void ProcReleaseReferenceObject( RefObjId ro_id )
		{
			CObject obj = GetReferenceObject( ro_id );
			switch( ro_id )
			{
				case RefObjId.Effect_Appear:
				case RefObjId.Effect_Disappear:
				case RefObjId.Effect_GradeUp:
				case RefObjId.Effect_Cluster:
					// Appear, disappear, grade-up and cluster effects end normally and the held
					// bullet ends by timeout. Other ids are only unreferenced.
					obj.End( EndType.None );
					break;
				case RefObjId.Bullet_Hold:
					obj.End( EndType.Timeout );
					break;
			}
		}

		// シェイク開始.
		protected void StartShake( float time, float power_x, float power_y )
		{
			// Restarts the timer and zeroes the offset; see OnUpdatePre for how the time and
			// powers are used.
			m_ShakeTime			= time;
			m_ShakeTimer		= 0.0f;
			m_ShakePower.x		= power_x;
			m_ShakePower.y		= power_y;
			m_PosOffsetShake.x	= 0.0f;
			m_PosOffsetShake.y	= 0.0f;
			m_PosOffsetShake.z	= 0.0f;
			m_bShake			= true;
		}

		// シェイク終了.
		protected void EndShake()
		{
			m_PosOffsetShake.x = 0.0f;
			m_PosOffsetShake.y = 0.0f;
			m_PosOffsetShake.z = 0.0f;
			m_bShake = false;
		}

		protected bool IsEndShake()
		{
			// True once EndShake has run, whether from timeout or an explicit call.
			return !m_bShake;
		}

		// 被ダメージ受付可能か.
		protected virtual bool IsReceiveDamage()
		{
			// Damage is refused while the game is paused or the character is dead.
			if( CPlayData.GetInstance().IsGamePause() ){
				return false;
			}
			if( IsDead() ){
				return false;
			}
			return true;
		}
	};
}
