/*
 * Runs the player character each frame. It advances the per-frame timers, auto lock-on and its
 * marker, and pad input for dashing, skill actions and items. It also runs scripted sequences for
 * appearing, goal, game over and warping, and drives the orbiting satellite and magic sprite
 * companions. OnUpdatePre runs the timers, then UpdateTargetLock, UpdateOperate, the per-State
 * handler and UpdateMove; OnUpdatePost handles invincibility blinking, HP/MP regeneration and the
 * companions. HP, MP, action gauges and button bindings live in the shared CPlayData singleton, so
 * damage, items and skills all read and write one status record. ChangeMode forces State.Idle
 * unless warping, so callers that want another state call ChangeState after it.
 */
using System;
using Telvefen.Lib;
using UnityEngine;

namespace Telvefen{
	public class CObject_Player: CObject_Character{

		/// <summary>
		/// Seconds of continuous movement with no action running before m_bDash turns on; the gap
		/// between dash smoke puffs is DASH_EFFECT_TIME_BASE plus a random share of
		/// DASH_EFFECT_TIME_RND.
		/// </summary>
		const float DASH_WAIT_TIME = 1.0f;
		const float DASH_EFFECT_TIME_BASE = 0.1f;
		const float DASH_EFFECT_TIME_RND = 0.1f;

		// 自動ロックオンの判定範囲
		const float AUTO_LOCK_SEARCH_ANGLE_FIRST = 50.0f;
		/// <summary>
		/// Once a target is locked, it is dropped when it leaves this angle from the facing
		/// direction (WAIT while the action state is Idle, ATK while an action runs); both are
		/// wider than the FIRST angle used to find it.
		/// </summary>
		const float AUTO_LOCK_SEARCH_ANGLE_WAIT  = 60.0f;
		const float AUTO_LOCK_SEARCH_ANGLE_ATK   = 75.0f;
		const float AUTO_LOCK_SEARCH_DISTANCE = 350.0f;

		// ターゲットマーカーの移動補間レート
		const float LOCK_ICON_POS_MOVE_RATE = 0.25f;

		// ターゲットマーカーのフェード時間
		const float LOCK_ICON_FADE_TIME = 0.1f;

		// アイテム使用時のウエイト時間
		const float ITEM_USE_WAIT_TIME = 0.5f;

		// サテライト
		const int SATELLITE_NUM = 7;
		/// <summary>
		/// Seconds for a new satellite's orbit radius to grow from 0 to full through its
		/// interpolator.
		/// </summary>
		const float SATELLITE_MOVE_TIME = 0.5f;
		/// <summary>
		/// Degrees per second added to the shared orbit angle in m_SatelliteRotate for satellites
		/// of level 1, 2 and 3.
		/// </summary>
		const float SATELLITE_ROTATE_SPEED_LV1 = 80.0f;
		const float SATELLITE_ROTATE_SPEED_LV2 = 100.0f;
		const float SATELLITE_ROTATE_SPEED_LV3 = 110.0f;
		/// <summary>
		/// Delay between a satellite locking on to a target and firing its single shot.
		/// </summary>
		const float SATELLITE_WAIT_TIME = 0.2f;

		// マジックスプライト
		const int MAGIC_SPRITE_NUM = 3;
		/// <summary>
		/// UpdateMagicSprite adds these, multiplied by a level factor of roughly 0.83 to 0.9, to
		/// each sprite's phase angles once per update.
		/// </summary>
		const float MAGIC_SPRITE_MOVE_ANGLE_X = 3.0f;			// 1秒間の動く角度
		const float MAGIC_SPRITE_MOVE_ANGLE_Y = 2.0f;
		const float MAGIC_SPRITE_MOVE_ANGLE_Z = 1.0f;
		const float MAGIC_SPRITE_MOVE_RANGE_X = 40.0f;		// 移動する距離
		const float MAGIC_SPRITE_MOVE_RANGE_Y = 32.0f;
		const float MAGIC_SPRITE_MOVE_RANGE_Z = 16.0f;
		const float MAGIC_SPRITE_WAIT_TIME = 0.2f;

		/// <summary>
		/// Shared cooldown set after shots; IsUsableActionTimer refuses every action while
		/// m_ActionTimer is above zero.
		/// </summary>
		const float ACTION_WAIT_TIME = 0.2f;

		// レベルアップ時のエフェクト表示時間
		const float GRADE_UP_TIME = 1.0f;

		// 瀕死のSE再生時間
		const float DYING_SE_TIME = 0.5f;

		// 無敵時間
		const float INVINCIBLE_TIME_APPEAR = 0.5f;
		const float INVINCIBLE_TIME_DAMAGE = 1.0f;
		
		// ブリンク間隔
		const int BRINK_INTERVALFRAME = 5;

		// ワープ時間
		const float WARP_WAIT_TIME = 2.0f;

		// 地上キャラのアクションアニメの種別
		enum ActionState{
			Invalid = -1,
			Idle = 0,             // 通常
			/// <summary>
			/// One fires once and returns to Idle in the same update; Repeat, Charge and Hold stay
			/// active while their button is held.
			/// </summary>
			One,                  // ショット
			Repeat,               // ショット(タイミング合わせ)
			Charge,               // ショット(チャージ)
			Hold,                 // ショット(ホールド)
			
			Num
		};

		// ダッシュ関連のパラメータ
		float m_DashWaitTimer;		// ダッシュまでの時間計測
		float m_DashEffectTimer;	// ダッシュ中のエフェクト表示間隔計測
		bool m_bDash;				// ダッシュ中かどうか

		// アイテム
		float m_ItemTimer;			// 使いたてもしくは使おうとしたときほとんど ITEM_USE_WAIT_TIME になる
		
		/// <summary>
		/// Four marker animations using consecutive AnimDataId values from LockIcon_U, all drawn at
		/// m_LockIconPos with m_LockIconFade's value as alpha.
		/// </summary>
		Telvefen.Lib.CAnimation[] m_Anim_LockIcon = new Lib.CAnimation[4];
		/// <summary>
		/// World position of the marker, eased toward the target each frame by UpdateTargetLock.
		/// </summary>
		Vector3 m_LockIconPos = new Vector3();
		CFade m_LockIconFade = new CFade();

		// アクション
		ActionState m_ActionState;
		/// <summary>
		/// Step counter inside the current action state: Repeat uses 0, 100, 101, 200, 300 and 301;
		/// Hold uses 0, 1 and 100.
		/// </summary>
		int m_ActionPhase;
		/// <summary>
		/// Firing angle in degrees taken from the character direction when the action starts;
		/// CreateBulletFromActionType replaces it with the direction to m_Target when one is
		/// locked.
		/// </summary>
		int m_ActionAngle;
		float m_ActionTimer;
		/// <summary>
		/// Charge time in seconds, capped at 2.4; each 0.6 seconds is one charge level.
		/// </summary>
		float m_ChargeTimer;
		/// <summary>
		/// True until the action's gauge and the shared cooldown are first found ready; until then
		/// Repeat, Charge and Hold only wait.
		/// </summary>
		bool m_bFirstWait;

		/// <summary>
		/// Which bound action started the current action state; ChangeActionState resets it to
		/// Invalid, so it is assigned after that call.
		/// </summary>
		ActionType m_ActionType = ActionType.Invalid;

		// サテライト
		class CSatelliteData{
			/// <summary>
			/// One satellite slot; slot i owns the reference RefObjId.Effect_Satellite1 + i.
			/// </summary>
			public SkillId m_SkillId = SkillId.Invalid;
			public float m_SkillRate;
			public float m_LifeTime;
			/// <summary>
			/// Above zero while the satellite is locked on and counting down to its shot; zero
			/// while it orbits and searches.
			/// </summary>
			public float m_WaitTime;
			/// <summary>
			/// Slot's base angle on the orbit in degrees, added to the shared per-level angle in
			/// m_SatelliteRotate.
			/// </summary>
			public float m_Rotate;
			public Vector3 m_PosOffset = new Vector3();
			/// <summary>
			/// Orbit half-widths: x and y radius of the ellipse the satellite follows.
			/// </summary>
			public Vector2 m_Distance = new Vector2();
			/// <summary>
			/// Goes from 0 to 1 after spawning and scales the orbit radius, so the satellite drifts
			/// out from the player.
			/// </summary>
			public CInterpolate m_Itpl = new CInterpolate();
			public CObject m_Target = null;
			/// <summary>
			/// Firing direction in degrees toward the locked target.
			/// </summary>
			public float m_Angle;
			public bool m_bUse;
		};
		CSatelliteData[] m_SatelliteData;
		/// <summary>
		/// Shared orbit angle per satellite level (index = level - 1); all satellites of one level
		/// turn together, which keeps their spacing.
		/// </summary>
		float[] m_SatelliteRotate = new float[3];

		// マジックスプライト
		class CMagicSpriteData{
			public SkillId m_SkillId = SkillId.Invalid;
			public float m_SkillRate;
			public float m_LifeTime;
			/// <summary>
			/// Time left before the sprite may fire again.
			/// </summary>
			public float m_WaitTime;
			/// <summary>
			/// Time accumulated in the current burst; reaching reloadNum * interval switches to the
			/// long reload wait.
			/// </summary>
			public float m_ReloadTime;
			public Vector3 m_PosOffset = new Vector3();
			/// <summary>
			/// Phase angles in degrees of the cosine wobble on each axis.
			/// </summary>
			public Vector3 m_MoveAngle = new Vector3();
			public CInterpolate m_Itpl = new CInterpolate();
			public bool m_bUse;
		};
		/// <summary>
		/// One slot per magic sprite level, so only one sprite of each level can be out at a time.
		/// </summary>
		CMagicSpriteData[] m_MagicSpriteData;

		//-------------------------------------

		/* *** 無敵状態 *** */
		float m_InvincibleTimer;	// 無敵状態管理タイマー
		/// <summary>
		/// Cycles 1 to 5 and back to 0 while invincible; OnRender skips the base draw while it
		/// equals 5, which makes the blink.
		/// </summary>
		int	  m_InvincibleCount;	// 点滅制御用カウント

		// HP/MP回復
		float m_RecoveryTimerHp;	// 回復待ち時間カウンタHP
		float m_RecoveryTimerMp;	// 回復待ち時間カウンタMP

		/// <summary>
		/// Counts down from GRADE_UP_TIME; the grade-up effect reference is dropped when it reaches
		/// zero.
		/// </summary>
		float m_GradeUpTimer;

		/// <summary>
		/// Blocks the dying sound from replaying for DYING_SE_TIME after it plays.
		/// </summary>
		float m_DyingSeTimer;

		// ワープしている位置
		Vector3 m_WarpPos = new Vector3();
		/// <summary>
		/// Cooldown during which ObjectEventId.Warp is ignored after one is accepted.
		/// </summary>
		float m_WarpTimer;

		//-------------------------------------
		
		//-------------------------------------
		public CObject_Player() : base( ObjectType.Player )
		{
			// Slots are allocated once here; OnInit and Reset only clear them, and their counts
			// match the seven satellite and three magic sprite RefObjId values handled in
			// ProcReleaseReferenceObject.
			for( int i=0; i<m_Anim_LockIcon.Length; i++ ){
				m_Anim_LockIcon[i] = new CAnimation();
			}

			m_SatelliteData = new CSatelliteData[SATELLITE_NUM];
			for (int i=0; i<m_SatelliteData.Length; i++) {
				m_SatelliteData[i] = new CSatelliteData();
			}

			m_MagicSpriteData = new CMagicSpriteData[MAGIC_SPRITE_NUM];
			for (int i=0; i<m_MagicSpriteData.Length; i++) {
				m_MagicSpriteData[i] = new CMagicSpriteData();
			}
		}

		//-------------------------------------
		public override void OnInit(){
			base.OnInit();

			m_MoveDir.x = 0.0f;
			m_MoveDir.y = 1.0f;

			// ダッシュ関連の初期化
			m_DashWaitTimer = 0.0f;
			m_DashEffectTimer = 0.0f;
			m_bDash = false;

			m_GradeUpTimer = 0.0f;

			for (int i=0; i<m_SatelliteRotate.Length; i++) {
				m_SatelliteRotate[i] = 0.0f;
			}

			SetObjectForce( ObjectForce.Player );	// 自分自身を見方として認識させるために必要
			SetObjectSubType( ObjectSubType.Player );

			// アクション関連の初期化
			m_ActionState = ActionState.Idle;
			m_ActionPhase = 0;
			m_ActionType = ActionType.Invalid;
			m_ActionTimer = 0.0f;
			m_ChargeTimer = 0.0f;
			
			m_InvincibleTimer = 0.0f;
			m_InvincibleCount = 0;
			
			m_GradeUpTimer = 0.0f;

			m_DyingSeTimer = 0.0f;

			// The player starts hidden; the appear sequence or the EventStart event makes it
			// visible.
			SetVisible( false );

			for( int i=0; i<m_Anim_LockIcon.Length; i++ ){
				m_Anim_LockIcon[i].OnInit( SpriteListId.Invalid );
				// Relies on LockIcon_U to LockIcon_R being consecutive enum values.
				m_Anim_LockIcon[i].ChangeAnim( (AnimDataId)((int)AnimDataId.LockIcon_U + i));
				m_Anim_LockIcon[i].SetLoopFlag( true );
			}
			m_LockIconPos.x = 0.0f;
			m_LockIconPos.y = 0.0f;
			m_LockIconPos.z = 0.0f;
			m_LockIconFade.End();

			ClearSatelliteDataAll();
			ClearMagicSpriteDataAll();

			// Event mode keeps input and damage off until an Init event switches to Game; if the
			// mode changes here, ChangeMode also moves the state to Idle.
			ChangeMode( Mode.Event );
		}

		//-------------------------------------
		public override void OnExit(){
			base.OnExit();
			
			for( int i=0; i<m_Anim_LockIcon.Length; i++ ){
				if( m_Anim_LockIcon[i] != null ){
					// The marker animations are released and the array nulled, so OnRender and
					// UpdateTargetLock cannot run on this object after OnExit.
					m_Anim_LockIcon[i].OnExit();
					m_Anim_LockIcon[i] = null;
				}
			}
			m_Anim_LockIcon = null;
		}
		
		//-------------------------------------
		public override void OnUpdatePre(){
			
			// Ended objects skip all player logic, including the base update.
			if( IsEnd() ){
				return;
			}

			float frame_time = Lib.CSystem.GetInstance().GetFrameTime();
			var om = CObjectMan.GetInstance();

			base.OnUpdatePre();

			// アクション関連のタイマー更新
			if( m_ActionTimer > 0.0f ){
				// Each timer here counts down by frame time and clamps at zero, so later checks
				// such as m_ActionTimer > 0 see an exact zero.
				m_ActionTimer -= frame_time;

				if( m_ActionTimer < 0.0f ){
					m_ActionTimer = 0.0f;
				}
			}

			// アクションタイマーの更新
			for( int idx=0; idx<(int)ActionType.Num; idx++ ){
				// Every action's gauge advances each frame, whichever action is active.
				CPlayerActionData a_data = CPlayData.GetInstance().GetPlayerActionData( (ActionType)idx );
				if( a_data != null ){
					a_data.OnUpdate();
				}
			}

			// アイテムタイマーを更新
			if( m_ItemTimer > 0.0f ){
				m_ItemTimer -= frame_time;

				if( m_ItemTimer <= 0.0f ){
					m_ItemTimer = 0.0f;
				}
			}

			// レベルアップのタイマー
			if( m_GradeUpTimer > 0.0f ){
				m_GradeUpTimer -= frame_time;

				if( m_GradeUpTimer <= 0.0f ){
					m_GradeUpTimer = 0.0f;
					
					// Clearing the reference removes the grade-up effect started in ProcEvent.
					SetReferenceObject( RefObjId.Effect_GradeUp, null );
				}
			}

			// ワープのタイマー
			if( m_WarpTimer > 0.0f ){
				m_WarpTimer -= frame_time;

				if( m_WarpTimer <= 0.0f ){
					m_WarpTimer = 0.0f;
				}
			}

			// ターゲットロックの更新
			UpdateTargetLock();

			// 操作の更新
			UpdateOperate();

			// 状態毎更新
			switch( m_State ){
				case State.Appear:
					UpdateState_Appear();
					break;
				case State.Idle:
					UpdateState_Idle();
					break;
				case State.EventMove:
					UpdateState_EventMove();
					break;
				case State.Goal:
					UpdateState_Goal();
					break;
				case State.StageClear:
					UpdateState_StageClear();
					break;
				case State.GameOver:
					UpdateState_GameOver();
					break;
				case State.ChangeAnimState:
					UpdateState_ChangeAnimState();
					break;
				case State.Warp:
					UpdateState_Warp();
					break;
			}

			// Movement is applied after input and the state handlers have run.
			UpdateMove();
		}
		
		//-------------------------------------
		public override void OnUpdatePost(){
			
			float frame_time = Lib.CSystem.GetInstance().GetFrameTime();

			base.OnUpdatePost();
			
			var pd = CPlayData.GetInstance();
			// Invincibility and regeneration stop while the game is paused; the dying-sound timer
			// and the companions below keep updating.
			if(!pd.IsGamePause()){
				// 無敵状態タイマー
				if( m_InvincibleTimer > 0.0f ){
					m_InvincibleTimer -= frame_time;
					// Example: the count goes 1, 2, 3, 4, 5, then 6 wraps to 0, so one frame in
					// six lands on 5.
					m_InvincibleCount += 1;
					if( m_InvincibleCount > BRINK_INTERVALFRAME ){
						m_InvincibleCount = 0;
					}
				}
				else{
					// Zeroing the count when invincibility ends means the player is drawn on every
					// frame again.
					m_InvincibleTimer = 0.0f;
					m_InvincibleCount = 0;
				}
				
				/* *** HP/MPの回復 *** */
				{
					// [HP]
					CPlayerStatusData player = pd.GetPlayerStatusData();
					
					float recovery_rate = 1.0f;
					
					// ステータス状態により回復できる状態にする
					if( IsEnableRecoveryHp() == true && player.m_HpRecovery > 0.0f ){
						// 瀕死になっていない、もしくは瀕死になってから一定時間過ぎている
						// 経過時間を計測
						m_RecoveryTimerHp += frame_time;
						
						// 待ち時間を超えたかどうか
						if( m_RecoveryTimerHp >= player.m_HpRecoveryWaitTime ){
							// Once the wait has passed, the timer is held at the wait time so it
							// cannot grow without bound; OnReceivedDamage zeroes it, which
							// restarts the full wait.
							recovery_rate = 1.0f;
							// あまり大きくなりすぎないように調整
							m_RecoveryTimerHp = player.m_HpRecoveryWaitTime;
						}
						else{
							// まだ回復タイミングではない。
							recovery_rate = 0.0f;
							}
					
						//-------------------------------------
						if( recovery_rate > 0.0f ){
							// Recovery accumulates in fractions: at m_HpRecovery 3 per second and
							// 60 frames per second each frame adds 0.05, so roughly every 20
							// frames one whole point moves into m_Hp and the remainder stays in
							// m_HpRecoveryCount.
							player.m_HpRecoveryCount += player.m_HpRecovery*recovery_rate*frame_time;
							
							if( player.m_HpRecoveryCount >= 1.0f ){
								int t = (int)player.m_HpRecoveryCount;
								player.m_Hp += t;
								
								// Excess above max HP is cut, but the whole integer part is still
								// removed from the count, so surplus gathered while at full HP is
								// discarded.
								if( player.m_Hp > player.m_HpMax ){
									player.m_Hp = player.m_HpMax;
								}
								
								player.m_HpRecoveryCount -= t;
							}
						}
					}
				}
				
				{
					// [MP]
					int all_process_num = 0;
					// Every action type, from the first (Square), counts here.
					for( int i=(int)ActionType.Square; i<(int)ActionType.Num; i++ ){
						CPlayerActionData a_data = CPlayData.GetInstance().GetPlayerActionData( (ActionType)i );
						if( a_data != null ){
							if( a_data.IsUsableAction() == false ){
								all_process_num += 1;
							}
						}
					}
					
					// MP regenerates only while every action gauge reports usable; if any action
					// is still recharging, the MP timer is zeroed, so the wait restarts after the
					// last gauge fills.
					if( all_process_num == 0 ){
						CPlayerStatusData player = pd.GetPlayerStatusData();
						
						float recovery_rate = 1.0f;
						
						// ステータス状態により回復できる状態にする
						if( IsEnableRecoveryMp() == true && player.m_MpRecovery > 0.0f ){
							// 経過時間を計測
							m_RecoveryTimerMp += frame_time;
							
							// 待ち時間を超えたかどうか
							if( m_RecoveryTimerMp >= 4.0f ){
								// Rate by time since MP was last spent or lost: 0 before the
								// status wait time, 1 from then until 2 s, 1 + 1.5*(t-2)/2 from 2
								// to 4 s (t = 3 gives 1.75), and 2.5 from 4 s on with the timer
								// held at 4. The 2- and 4-second checks come before the wait-time
								// check.
								recovery_rate = 2.5f;
								m_RecoveryTimerMp = 4.0f;
							}
							else if( m_RecoveryTimerMp >= 2.0f ){
								recovery_rate = 1.0f + 1.5f * ((m_RecoveryTimerMp - 2.0f)/2.0f);
								Lib.Utility.LIMIT_F( recovery_rate, 1.0f, 2.0f );
							}else if( m_RecoveryTimerMp >= player.m_MpRecoveryWaitTime ){
								recovery_rate = 1.0f;
							}
							else{
								// 吸収モーションなどのために遅らせる
								recovery_rate = 0.0f;
							}
						
							//-------------------------------------
							if( recovery_rate > 0.0f ){
								// Same fractional carry as HP: the integer part is added to m_Mp
								// and capped at m_MpMax.
								player.m_MpRecoveryCount += player.m_MpRecovery*recovery_rate*frame_time;
								
								if( player.m_MpRecoveryCount >= 1.0f ){
									int t = (int)player.m_MpRecoveryCount;
									player.m_Mp += t;

									if( player.m_Mp > player.m_MpMax ){
										player.m_Mp = player.m_MpMax;
									}
									
									player.m_MpRecoveryCount -= t;
								}
							}
						}
					}
					else{
						// タイマー初期化
						m_RecoveryTimerMp = 0.0f;
					}
					
				}
			}
			
			// ピンチ音のタイマー
			if( m_DyingSeTimer > 0.0f ){
				// Counts down without a floor; OnReceivedDamage only checks for zero or less.
				m_DyingSeTimer -= frame_time;
			}
			
			UpdateSatellite();
			UpdateMagicSprite();

			// ホールドショット用の弾は、位置を親に合わせる
			var refer_obj = GetReferenceObject( RefObjId.Bullet_Hold );
			if( refer_obj != null ){
				refer_obj.SetPos( m_Pos );
			}
		}

		//-------------------------------------
		public override void OnRender(){
			// A hidden player draws neither the character nor the lock marker.
			if( m_bVisible == false ){
				return;
			}

			/* 点滅中は、AddCollisionを行わない */
			if( m_InvincibleCount != 5 ){
				// m_InvincibleCount is reset to 0 when invincibility ends, so this skip happens
				// only while blinking.
				base.OnRender();
			}

			// The marker draws while its fade value is above zero, so it stays visible during the
			// fade-out after a release.
			float fade_val = m_LockIconFade.GetValue();
			if( fade_val > 0.0f ){
				Vector3 pos_shift = CGameCamera.GetPosShift();
				for( int i=0; i<m_Anim_LockIcon.Length; i++ ){
					// The marker position is truncated to whole units before the camera shift is
					// added.
					m_Anim_LockIcon[i].SetPos( pos_shift.x + (int)m_LockIconPos.x, pos_shift.y + (int)m_LockIconPos.y, pos_shift.z + (int)m_LockIconPos.z );
					m_Anim_LockIcon[i].SetAlpha( fade_val );
					m_Anim_LockIcon[i].OnRender();
				}
			}
		}

		//-------------------------------------
		public override void OnReceivedDamage( Vector3 col_pos, CObject obj, CAttackData atk_data ){
			var pd = CPlayData.GetInstance();
			// The shared static damage record is read after the base handler runs, for this hit's
			// HP and MP damage.
			CDamageData d = CObject.s_DamageData;
			
			var st = pd.GetPlayerStatusData();
			
			// old_hp is the HP ratio before the base handler applies this hit and new_hp is taken
			// after it, so the dying sound marks the ratio dropping below 0.25 or 0.10 during this
			// one hit.
			float old_hp = st.m_Hp/st.m_HpMax;
			
			base.OnReceivedDamage( col_pos, obj, atk_data );
			
			if( d.m_Damage > 0 ){
				// Any HP damage restarts the HP regeneration wait.
				m_RecoveryTimerHp = 0.0f;

				// A dying sound within the last DYING_SE_TIME blocks another one; the HP gauge
				// shake below still fires for every damaging hit.
				if( m_DyingSeTimer <= 0.0f ){
					bool isSePlay = false;
					
					float new_hp = st.m_Hp/st.m_HpMax;
					
					if( old_hp >= 0.25f && new_hp < 0.25f ){
						isSePlay = true;
					}
					
					if( old_hp >= 0.10f && new_hp < 0.10f ){
						isSePlay = true;
					}
					
					if( isSePlay == true ){
						Lib.CSoundMan.GetInstance().PlaySe( SeId.Dying, 1.0f );
					
						m_DyingSeTimer = DYING_SE_TIME;
					}
				}
	
				CGuidance.GetInstance().ProcEvent( CGuidance.EventId.HpGaugeShake );
			}
			
			// MP damage restarts the MP regeneration ramp from zero.
			if( d.m_DamageMp > 0 ){
				m_RecoveryTimerMp = 0.0f;
			}
		}
		
		//-------------------------------------
		public override void OnGivenDamage( Vector3 col_pos, CObject obj, CAttackData atk_data, CDamageData dmg_data ){
		}
		
		//-------------------------------------
		public override void OnCallbackDead(){
			var pd = CPlayData.GetInstance();
			var st = pd.GetPlayerStatusData();
			
			// With auto item use on, death triggers UseItem(), which fails early if the equipped
			// item's held count is zero or less.
			if( st.m_bAutoItemUse == true ){
				// 死んだ時に自動で回復させる
				UseItem();
			}
		}

		//-------------------------------------
		public override void End( EndType type, CObject obj ){
			base.End( type, obj );
		}

		//-------------------------------------
		public override bool IsValidColision_Damage(){
			// Damage collision needs both the base check and the player conditions in
			// IsReceiveDamage.
			return (base.IsValidColision_Damage() && IsReceiveDamage());
		}

		//-------------------------------------
		protected override bool IsReceiveDamage(){
			// Damage is refused in the Appear, Die and Goal states, in Event mode, while
			// invincible, while m_bMoveBlow or m_bBound is set, and while hidden.
			if( base.IsReceiveDamage() == false ){
				return false;
			}

			if( m_State == State.Appear ){
				return false;
			}

			if( m_State == State.Die ){
				return false;
			}
			
			if( m_State == State.Goal ){
				return false;
			}
			
			if( GetMode() == Mode.Event ){
				return false;
			}
			
			if( m_InvincibleTimer > 0.0f ){
				return false;
			}

			if( m_bMoveBlow == true ){
				return false;
			}

			if( m_bBound == true ){
				return false;
			}

			// 無敵中はダメージ受けない
			if( m_bVisible == false ){
				return false;
			}

			return true;
		}
		
		//-------------------------------------
		public override bool IsEnableOperate(){
			// Input is refused when dead, in the Appear, Die or Goal states, in Event mode, or
			// while hidden; UpdateOperate and the Repeat, Charge and Hold handlers all check this.
			if( base.IsEnableOperate() == false ){
				return false;
			}

			if( IsDead() == true ){
				return false;
			}

			if( m_State == State.Appear ){
				return false;
			}

			if( m_State == State.Die ){
				return false;
			}
			
			if( m_State == State.Goal ){
				return false;
			}
			
			if( GetMode() == Mode.Event ){
				return false;
			}
			
			// 無敵中はダメージ受けない
			if( m_bVisible == false ){
				return false;
			}

			return true;
		}
		
		//-------------------------------------
		public bool IsEnableUseItem(){
			// Items need an unpaused game, Game mode, a visible living player outside the Appear,
			// Die and Goal states, and an expired m_ItemTimer; UseItem sets that timer to 0.5 s
			// after every attempt that gets past its stock check.
			if( CPlayData.GetInstance().IsGamePause() ){
				return false;
			}

			if( m_bVisible == false ){
				return false;
			}

			if( GetMode() != Mode.Game ){
				return false;
			}

			if( IsDead() == true ){
				return false;
			}

			if( m_State == State.Appear ){
				return false;
			}

			if( m_State == State.Die ){
				return false;
			}
			
			if( m_State == State.Goal ){
				return false;
			}
			
			if( GetMode() == Mode.Event ){
				return false;
			}
			
			if( m_ItemTimer > 0.0f ){
				return false;
			}
			
			// 無敵中はダメージ受けない
			if( m_bVisible == false ){
				return false;
			}

			return true;
		}
		
		//-------------------------------------
		public override bool IsEnableAbnormlStatus( AbnormalStatusType as_type ){
			var pd = CPlayData.GetInstance();
			CPlayerStatusData st = pd.GetPlayerStatusData();
			
			// Returning false blocks the status. Each anti flag in the player status covers one
			// type, and anti-paralysis covers both Paralysis and Shock; types without a case are
			// always allowed.
			switch( as_type ){
			case AbnormalStatusType.Poison:
				if( st.m_bAntiPoison == true ){
					return false;
				}
				break;
			case AbnormalStatusType.Slow:
				if( st.m_bAntiSlow == true ){
					return false;
				}
				break;
			case AbnormalStatusType.Paralysis:
			case AbnormalStatusType.Shock:
				if( st.m_bAntiParalysis == true ){
					return false;
				}
				break;
			case AbnormalStatusType.Burn:
				if( st.m_bAntiBurn == true ){
					return false;
				}
				break;
			case AbnormalStatusType.Freeze:
				if( st.m_bAntiFreeze == true ){
					return false;
				}
				break;
			}
			return true;
		}
		
		//-------------------------------------
		public override float GetDamageRate(){
			return CPlayData.GetInstance().GetPlayerStatusData().m_DamageRate;
		}
		
		//-------------------------------------
		protected override void SetAnimSet(){
			// 待機
			CAnimSet.CData d = m_AnimSet.m_Data[(int)AnimState.Wait];
			// Wait and Walk have one animation per facing; Surprise and FinishPause use the
			// down-facing animation for all four directions.
			d.m_AnimId[(int)CharaDir.Down] = AnimDataId.PLAYER_EMIL_D_WAIT;
			d.m_AnimId[(int)CharaDir.Right] = AnimDataId.PLAYER_EMIL_R_WAIT;
			d.m_AnimId[(int)CharaDir.Left] = AnimDataId.PLAYER_EMIL_L_WAIT;
			d.m_AnimId[(int)CharaDir.Up] = AnimDataId.PLAYER_EMIL_U_WAIT;
			
			// 移動
			d = m_AnimSet.m_Data[(int)AnimState.Walk];
			d.m_AnimId[(int)CharaDir.Down] = AnimDataId.PLAYER_EMIL_D_WALK;
			d.m_AnimId[(int)CharaDir.Right] = AnimDataId.PLAYER_EMIL_R_WALK;
			d.m_AnimId[(int)CharaDir.Left] = AnimDataId.PLAYER_EMIL_L_WALK;
			d.m_AnimId[(int)CharaDir.Up] = AnimDataId.PLAYER_EMIL_U_WALK;
			
			// ビックリ
			d = m_AnimSet.m_Data[(int)AnimState.Surprise];
			d.m_AnimId[(int)CharaDir.Down] = AnimDataId.PLAYER_EMIL_D_SURPRISE;
			d.m_AnimId[(int)CharaDir.Right] = AnimDataId.PLAYER_EMIL_D_SURPRISE;
			d.m_AnimId[(int)CharaDir.Left] = AnimDataId.PLAYER_EMIL_D_SURPRISE;
			d.m_AnimId[(int)CharaDir.Up] = AnimDataId.PLAYER_EMIL_D_SURPRISE;
			
			// 最終停止
			d = m_AnimSet.m_Data[(int)AnimState.FinishPause];
			d.m_AnimId[(int)CharaDir.Down] = AnimDataId.PLAYER_EMIL_D_FINISH_PAUSE_B;
			d.m_AnimId[(int)CharaDir.Right] = AnimDataId.PLAYER_EMIL_D_FINISH_PAUSE_B;
			d.m_AnimId[(int)CharaDir.Left] = AnimDataId.PLAYER_EMIL_D_FINISH_PAUSE_B;
			d.m_AnimId[(int)CharaDir.Up] = AnimDataId.PLAYER_EMIL_D_FINISH_PAUSE_B;
		}
				
		//-------------------------------------
		public override void ReleaseReference( CObject obj ){
			if( obj == null ){
				return;
			}

			if( obj == m_Target ){
			}

			// Satellite slots aimed at the departing object lose their target, so UpdateSatellite
			// stops using it; the remaining references are released below and then by the base
			// class.
			for (int i=0; i<m_SatelliteData.Length; i++) {
				if (obj == m_SatelliteData[i].m_Target) {
					m_SatelliteData[i].m_Target = null;
				}
			}
			
			ReleaseReferenceObject( obj );
			base.ReleaseReference( obj );
		}

		/* ** ** ** **
		 *  その他
		 * ** ** ** **/
		//-------------------------------------
		// ベースステータス情報を返す
		public override CBaseStatusData GetBaseStatusData(){
			return CPlayData.GetInstance().GetPlayerStatusData();
		}
		
		//-------------------------------------
		public override float GetMoveSpeed(){
			var pd = CPlayData.GetInstance();
			var player = pd.GetPlayerStatusData();
			
			float move_speed = base.GetMoveSpeed();

			// The dash and walk multipliers come from the player status; m_bDash is set by
			// UpdateOperate after a second of movement.
			if (m_bDash) {
				move_speed *= player.m_DashMoveSpeedRate;
			} else {
				move_speed *= player.m_WalkMoveSpeedRate;
			}

			return move_speed;
		}

		/* ** ** ** **
		 *  イベント
		 * ** ** ** **/
		//-------------------------------------
		public override void ProcEvent( ObjectEventId ev, CObject obj = null, int param = 0 ){
			switch( ev ){
			case ObjectEventId.HideAppear:
				// Hides the player and puts it in Idle without changing mode.
				SetVisible( false );
				ChangeState( State.Idle );
				break;
			case ObjectEventId.Init:
				Vector3 pos;
				// Places the player at the map start facing down, recenters the camera and turns
				// on Game mode.
				CMap.GetInstance().GetPlayerStartPos( out pos );		
				SetPos( pos );
				SetCharaDir( CharaDir.Down, true );
				
				CGameCamera.GetInstance().ResetPos();
				
				ChangeMode( Mode.Game );
				break;
			case ObjectEventId.Start:
				// ChangeMode runs first because it forces State.Idle; the ChangeState call after
				// it is what leaves the player in Appear. Goal, StageClear and GameOver follow the
				// same order.
				ChangeMode( Mode.Event );
				
				ChangeState( State.Appear );
				break;
			case ObjectEventId.Goal:
				// ゴールした
				ChangeMode( Mode.Event );
				
				ChangeState( State.Goal );
				break;
			case ObjectEventId.StageClear:
				ChangeMode( Mode.Event );
				
				ChangeState( State.StageClear );
				break;
			case ObjectEventId.GameOver:
				// ゲームオーバー
				ChangeMode( Mode.Event );
				
				ChangeState( State.GameOver );
				break;
			case ObjectEventId.GradeUp:
				// The effect starts only while the timer is below GRADE_UP_TIME, so a second
				// GradeUp in the same frame is ignored, while one that arrives after the timer has
				// ticked starts a new effect and sound.
				if (m_GradeUpTimer < GRADE_UP_TIME) {
					var effect_obj = CObjectMan.GetInstance().AddEffect( EffectId.PlayerGradeUp, 1000, 0.0f );
					if (effect_obj != null) {
						effect_obj.SetRideObject( this );
					}
					SetReferenceObject( RefObjId.Effect_GradeUp, effect_obj );

					Lib.CSoundMan.GetInstance().PlaySe( SeId.GradeUp, 1.0f );
					m_GradeUpTimer = GRADE_UP_TIME;
				}
				break;

			// 以下はイベントの為の処理
			case ObjectEventId.EventStart:	// イベント時のステータスを初期化する
				// Restores a normal, visible, down-facing pose for scripted scenes.
				SetScale( 1.0f );
				SetAlpha( 1.0f );
				SetVisible( true );
				SetCharaDir( CharaDir.Down, true );
				break;
			case ObjectEventId.ChangeAnimState:
				// param carries the AnimState to play; the ChangeAnimState state does no per-frame
				// work, so the animation holds until ReturnIdle.
				AnimState ant_state = (AnimState)param;
				SetAnimState( ant_state, true );
				ChangeState( State.ChangeAnimState );
				break;
			case ObjectEventId.ReturnIdle:
				SetAnimState( AnimState.Wait, true );
				ChangeState( State.Idle );
				break;
			case ObjectEventId.Warp:
				// While m_WarpTimer runs, further Warp events are ignored; UpdateState_Warp moves
				// the player to m_WarpPos, which SetWarpPos sets.
				if (m_WarpTimer <= 0.0f) {
					ChangeState( State.Warp );
					m_WarpTimer = WARP_WAIT_TIME;
				}
				break;
			}
		}

		//-------------------------------------
		public override bool IsDead(){
			// HPが0以下なら死んでいる
			var pd = CPlayData.GetInstance();
			var player = pd.GetPlayerStatusData();
			// Death is read directly from the shared HP, not from this object's state.
			return player.m_Hp <= 0.0f;
		}

		//-------------------------------------
		public override void SetVisible( bool bVisible ){
			m_bVisible = bVisible;
		}

		//-------------------------------------
		public void Reset(){

			// Returns play fields to their start values as OnInit does and also clears every
			// action gauge timer; it leaves the mode, state, force and lock-marker animations as
			// they are.
			m_MoveDir.x = 0.0f;
			m_MoveDir.y = 1.0f;

			// ダッシュ関連の初期化
			m_DashWaitTimer = 0.0f;
			m_DashEffectTimer = 0.0f;
			m_bDash = false;

			m_GradeUpTimer = 0.0f;

			for (int i=0; i<m_SatelliteRotate.Length; i++) {
				m_SatelliteRotate[i] = 0.0f;
			}

			// アクション関連の初期化
			m_ActionState = ActionState.Idle;
			m_ActionPhase = 0;
			m_ActionType = ActionType.Invalid;
			m_ActionTimer = 0.0f;
			for (int i=(int)ActionType.Square; i<(int)ActionType.Num; i++) {
				var atDat = CPlayData.GetInstance().GetPlayerActionData((ActionType)i);
				if (atDat != null) {
					atDat.ClearActionTimer();
				}
			}
			m_ChargeTimer = 0.0f;

			m_InvincibleTimer = 0.0f;
			m_InvincibleCount = 0;

			SetVisible( false );

			m_LockIconPos.x = 0.0f;
			m_LockIconPos.y = 0.0f;
			m_LockIconPos.z = 0.0f;
			m_LockIconFade.End();

			ClearSatelliteDataAll();
			ClearMagicSpriteDataAll();
		}

		//-------------------------------------
		private void Reset_Dead(){
		}
		
		//-------------------------------------
		public bool UseItem(){
			// Uses the equipped expendable and pays for it from stock.
			return UseItem( ExpendItemId.Invalid, false );
		}

		//-------------------------------------
		public bool UseItem( ExpendItemId ei_id, bool bPlayEffect ){
			// bSub marks that the equipped item is used and is paid for; an explicit ei_id skips
			// the stock check and is not consumed.
			bool bSub = false;
			var pd = CPlayData.GetInstance();
			var ps = pd.GetPlayerStatusData();
			
			if( ei_id == ExpendItemId.Invalid ){
				ei_id = ps.GetEquipExpendItem();
				bSub = true;
			}
			
			if( bSub == true && ei_id != ExpendItemId.Invalid ){
				// A held count of zero or less fails before any effect.
				if (pd.GetExpendItemHaveNum( ei_id ) <= 0) {
					return false;
				}
			}
			
			ItemId item_id = ItemUtility.GetItemIdFromExpendItemId( ei_id );
			
			// どれか一つ以上使用処理が行われたら成功
			bool isSuccess = false;
			
			// Each popup number after the first is delayed by another 0.3 s and raised 18 units in
			// y: with both HP and MP restored, HP shows at y+0 at once and MP at y+18 after 0.3 s.
			float recovery_delay = 0.0f;			// 回復し始める遅延時間
			float recovery_add_delta_time = 0.3f;	// 回復し始める時間に加える偏差
			
			// 表示テスト
			float pos_z = 0.0f;
			float add_pos_z = 18.0f;
			
			CDBItemData item = CDBParam.GetItemData( item_id );
			CDBItemData.ParamExpend item_expend = item.GetParamExpend();
			
			//-------------------------------------
			// HPの回復処理
			if( ps.RecoveryHp( item_expend.m_RecoveryHp ) ){
				// A true result from RecoveryHp counts as success; the popup shows the item's
				// amount capped at max HP.
				CNumberObjectMan nom = CNumberObjectMan.GetInstance();
				if( nom != null ){
					int val = ps.m_HpMax >= item_expend.m_RecoveryHp ? item_expend.m_RecoveryHp : ps.m_HpMax;
					nom.AddNumber( m_Pos.x, m_Pos.y+pos_z, m_Pos.z, CNumberObject.Type.Recovery_Green, val, recovery_delay );
	
					recovery_delay += recovery_add_delta_time;
					pos_z += add_pos_z;
				}
				isSuccess = true;
			}
			
			//-------------------------------------
			// MPの回復処理
			if( ps.RecoveryMp( item_expend.m_RecoveryMp ) ){
				CNumberObjectMan nom = CNumberObjectMan.GetInstance();
				if( nom != null ){
					int val = ps.m_MpMax >= item_expend.m_RecoveryMp ? item_expend.m_RecoveryMp : (int)ps.m_MpMax;
					nom.AddNumber( m_Pos.x, m_Pos.y+pos_z, m_Pos.z, CNumberObject.Type.Recovery_Blue, val, recovery_delay );
					
					recovery_delay += recovery_add_delta_time;
					pos_z += add_pos_z;
				}
				isSuccess = true;
			}
			
			//-------------------------------------
			// 状態異常からの回復処理
			if( item_expend.m_bRecoveryAbnormalStatus == true ){
				// Abnormal statuses are cured only when the item has the flag, and count as
				// success only when EndDebuff returns true.
				if( m_AbnormalStatus.EndDebuff() == true ){
					isSuccess = true;
				}
			}
			
			//-------------------------------------
			if( isSuccess == true || bPlayEffect == true ){
				// 成功時(or指定されて場合)は音楽を鳴らす。
				Lib.CSoundMan.GetInstance().PlaySe( SeId.Recovery, m_Pos, 1.0f );
				
				// 回復したら消費する
				if( bSub == true ){
					pd.DecExpendItemHaveNum( ei_id );
				}
				
				// エフェクト
				EffectId ef_id = EffectId.Invalid;
				// The effect depends on the item; an item without a case plays only the sound.
				switch( item_id ){
				case ItemId.Expend_Herb:
					ef_id = EffectId.RecoveryHp_S;
					break;
				case ItemId.Expend_Apple:
				case ItemId.Expend_Potion:
					ef_id = EffectId.RecoveryHp_L;
					break;
				case ItemId.Expend_Ether:
					ef_id = EffectId.RecoveryMp;
					break;
				case ItemId.Expend_Carrot:
					ef_id = EffectId.RecoveryHpAndMp;
					break;
				case ItemId.Expend_Panacea:
					ef_id = EffectId.RecoveryAbnormalStatus;
					break;
				case ItemId.Expend_Elixir:
					ef_id = EffectId.RecoveryElixir;
					break;
				}
				
				if( ef_id != EffectId.Invalid ){
					var effect_obj = CObjectMan.GetInstance().AddEffect( ef_id, 1000 );
					if( effect_obj != null ){
						effect_obj.SetRideObject( this );
					}
				}
			}

			// The item cooldown is set whether or not anything was restored.
			m_ItemTimer = ITEM_USE_WAIT_TIME;
			return isSuccess;
		}

		public void SetWarpPos( float x, float y, float z ){
			m_WarpPos.x = x;
			m_WarpPos.y = y;
			m_WarpPos.z = z;
		}


		//-------------------------------------
		protected override void ChangeMode( Mode mode ){
			// Asking for the current mode returns without touching the state, so a repeated call
			// has no effect.
			if( GetMode() == mode ){
				return;
			}
			
			base.ChangeMode( mode );

			// The Warp state is left alone so UpdateState_Warp can switch modes partway through
			// without being sent to Idle.
			if( m_State != State.Warp ){
				ChangeState( State.Idle );
			}
		}

		//-------------------------------------
		private void ChangeActionState( ActionState act_state ){
			// First undoes what the old state set (fixed facing, slower movement), then applies
			// the new state's settings.
			switch( m_ActionState ){
			case ActionState.Repeat:
			case ActionState.Hold:
				m_bFixDir = false;
				m_bFixDirFirst = false;
				m_MoveSpeedRate_Action = 1.0f;
				break;
			case ActionState.Charge:
				m_MoveSpeedRate_Action = 1.0f;
				break;
			}

			m_ActionState = act_state;
			m_ActionPhase = 0;
			m_ActionType = ActionType.Invalid;

			m_ActionAngle = 0;
			m_ChargeTimer = 0.0f;
			// Every new state begins by waiting for its gauge; see m_bFirstWait.
			m_bFirstWait = true;

			switch( act_state ){
			case ActionState.Idle:
				break;
			case ActionState.Repeat:
				// Repeat fixes the facing and moves at 60% speed; Charge moves at 80%; Hold fixes
				// the facing and moves at 80%.
				m_bFixDir = true;
				m_bFixDirFirst = true;
				m_MoveSpeedRate_Action = 0.6f;
				break;
			case ActionState.Charge:
				m_MoveSpeedRate_Action = 0.8f;
				break;
			case ActionState.Hold:
				m_bFixDir = true;
				m_bFixDirFirst = true;
				m_MoveSpeedRate_Action = 0.8f;
				break;
			}
		}
		
		//-------------------------------------
		private void UpdateTargetLock(){
			bool isTargetSearch = true;

			// ターゲットがすでに死んでいたらターゲットリリース
			if( m_Target != null ){
				// A dead target is dropped before anything else, so the marker never stays on it.
				if( m_Target.IsDead() ){
					ReleaseAutoLockTarget();
				}
			}

			// イベント中、ゲームポーズ中は無効
			var pd = CPlayData.GetInstance();
			// Pause or Event mode drops the lock and skips both the search and the release check
			// this frame.
			if( pd.IsGamePause() == true
			|| GetMode() == Mode.Event ){
				if( m_Target != null ){
					ReleaseAutoLockTarget();
				}

				isTargetSearch = false;
			}

			if( isTargetSearch == true ){
				// サーチ
				if( m_Target == null ){
					if( pd.IsEnableAutoLockOn() ){
						// The search looks for enemies and generators within 50 degrees and 350
						// units that no wall (Attr_Shield) hides.
						CObject obj = CObjectMan.GetInstance().GetNearObject( ObjectType.Enemy, ObjectType.Generator, this, AUTO_LOCK_SEARCH_ANGLE_FIRST, AUTO_LOCK_SEARCH_DISTANCE, (uint)ObjectSubType.Attr_Shield );
						if( obj != null ){
							SetTarget( obj );
		
							for( int i=0; i<m_Anim_LockIcon.Length; i++ ){
								m_Anim_LockIcon[i].ResetFrame();
							}
							
							// If the marker has fully faded out it starts at the player's position
							// and slides to the target; if it is still visible it continues from
							// where it is.
							if( m_LockIconFade.GetValue() == 0.0f ){
								m_LockIconPos.x = m_Pos.x;
								m_LockIconPos.y = m_Pos.y;
								m_LockIconPos.z = m_Pos.z;
							}
							
							// Any running fade is aborted and a fade toward 1 starts.
							m_LockIconFade.Abort();
							m_LockIconFade.StartFade_Time1( LOCK_ICON_FADE_TIME, 1.0f );
						}
					}
				}
				// ターゲットリリースチェック
				else{
					// ターゲットマーカーをリリースする角度
					//（待機アクション中は攻撃アクション中よりターゲットリリース判定が緩くなる）
					float release_angle = m_ActionState != ActionState.Idle ? AUTO_LOCK_SEARCH_ANGLE_ATK : AUTO_LOCK_SEARCH_ANGLE_WAIT;
					
					// The absolute angle between m_DirVec and the direction to the target is
					// compared with release_angle; a target 70 degrees off the facing is dropped
					// while idle but kept during an action.
					Vector2 look_dir = Lib.Work.Vector2.work1;
					Vector2 dir_target = Lib.Work.Vector2.work2;
	
					look_dir.x = m_DirVec.x;
					look_dir.y = m_DirVec.y;
					Lib.Math.Vector2.GetDirectionVector( ref dir_target, m_Pos, m_Target.GetPos() );
	
					float angle = Lib.Math.Vector2.GetVectorAngleRad( look_dir, dir_target );
					// A float.MaxValue result is skipped, so no release is decided from it on that
					// frame.
					if( angle != float.MaxValue ){
						if( Mathf.Abs( angle ) > Utility.DegToRad( release_angle ) ){
							ReleaseAutoLockTarget();
						}
					}
				}
			}
			
			// マーカーに表示されるターゲットを更新
			if( m_Target != null ){
				Vector3 target_pos = m_Target.GetPos();
	
				var pos = Lib.Work.Vector3.work1;
				var dist = Lib.Work.Vector2.work1;
	
				pos.x = target_pos.x;
				pos.y = target_pos.y;
				// The marker sits at the target's base height above its position.
				pos.z = target_pos.z + m_Target.GetObjectData().m_BaseHeight;
	
				// ターゲットマーカーの移動補間
				dist.x = m_LockIconPos.x - pos.x;
				dist.y = m_LockIconPos.y - pos.y;
				// Eases 25% of the remaining gap per frame: a target 100 units away is reached to
				// within 1 unit after about 17 frames, then the marker snaps to it. Only x and y
				// decide the snap; z is eased along with them.
				if( dist.sqrMagnitude > 1.0f ){
					m_LockIconPos.x += ( pos.x - m_LockIconPos.x ) * LOCK_ICON_POS_MOVE_RATE;
					m_LockIconPos.y += ( pos.y - m_LockIconPos.y ) * LOCK_ICON_POS_MOVE_RATE;
					m_LockIconPos.z += ( pos.z - m_LockIconPos.z ) * LOCK_ICON_POS_MOVE_RATE;
				}
				else{
					m_LockIconPos.x = pos.x;
					m_LockIconPos.y = pos.y;
					m_LockIconPos.z = pos.z;
				}
			}
			// The fade keeps updating without a target so a fade-out can finish; the marker
			// animations advance only while the marker is visible.
			m_LockIconFade.OnUpdate();
			if( m_LockIconFade.GetValue() > 0.0f ){
				for( int i=0; i<m_Anim_LockIcon.Length; i++ ){
					m_Anim_LockIcon[i].OnUpdate();
				}
			}
		}
		
		//-------------------------------------
		private void UpdateOperate(){

			if( IsEnableOperate() ){
				var vp = CVirtualPad.GetInstance();
				var pd = CPlayData.GetInstance();

				OperatePeripheral();

				// ターゲットオートロックON/OFF
				if( vp.IsTrigger( BtnId.L1 ) ){
					// L1 toggles auto lock-on in the play data; turning it off drops the current
					// target at once.
					bool isEnable = pd.IsEnableAutoLockOn();
					isEnable = isEnable == true ? false : true;
					pd.SetEnableAutoLockOn( isEnable );
					if( isEnable == false ){
						ReleaseAutoLockTarget();
					}

					CGuidance gui = CGuidance.GetInstance();
					if (gui != null) {
						gui.ProcEvent(CGuidance.EventId.ChangeAutoLockOn);
					}
				}

				// ダッシュの制御
				if( m_ActionState == ActionState.Idle && ( m_Move.x != 0.0f || m_Move.y != 0.0f || m_Move.z != 0.0f ) ){
					// Reached only while m_Move is nonzero on some axis and no action runs;
					// stopping or starting an action resets the timer and ends the dash.
					if( m_bDash == false ){
						// ダッシュするまでの計測中はここに入る。
						m_DashWaitTimer += Lib.CSystem.GetInstance().GetFrameTime();
						if( m_DashWaitTimer >= DASH_WAIT_TIME ){
							m_DashWaitTimer = 0.0f;

							// いきなり残像が発生するように設定しておく
							m_DashEffectTimer = 0.0f;
							
							m_bDash = true;
						}
					}
				}
				else{
					m_DashWaitTimer = 0.0f;
					m_DashEffectTimer = 0.0f;

					m_bDash = false;
				}

				if( m_bDash ){
					// エフェクトはダッシュ開始時に表示させて、その後時間が過ぎたらもう一回表示させる
					m_DashEffectTimer -= Lib.CSystem.GetInstance().GetFrameTime();
					if( m_DashEffectTimer <= 0.0f ){
						CObject_Effect obj = CObjectMan.GetInstance().AddEffect( EffectId.DashSmoke_01, 1000, 0.0f );
						if( obj != null ){
							obj.SetPos( m_Pos.x + Utility.RAND_MM( -5, 5 ), m_Pos.y + Utility.RAND_MM( -5, 5 ), m_Pos.z + Utility.RAND_MM( -5, 5 ) );
						}

						// The timer was zeroed when the dash began, so the first puff appears at
						// once; later puffs follow after DASH_EFFECT_TIME_BASE plus a random share
						// of DASH_EFFECT_TIME_RND.
						m_DashEffectTimer = DASH_EFFECT_TIME_BASE + DASH_EFFECT_TIME_RND * Utility.GetRandRate();
					}
				}

				// 攻撃関連の制御
				if( (int)m_ActionState == (int)ActionState.Idle ){
					// The Idle check is made once before the loop, so if two bound buttons trigger
					// in the same frame the later ActionType wins.
					BtnId btn_id = BtnId.Invalid;
					
					CDBSkillData db_sd;
					for (int i=0; i<(int)ActionType.Num; i++) {
						var actType = (ActionType)i;
						
						db_sd = pd.GetSkillDataFromActionType( actType );
						
						btn_id = pd.GetBtnId( actType );
						if( btn_id != BtnId.Invalid ){
							// ボタンを押した瞬間
							if( CVirtualPad.GetInstance().IsTrigger( btn_id ) ){
								// このボタンを割り当てられているスキルを取得
								if( pd.IsUsableSkillFromActionType( actType ) ){
									// Usability comes from the play data; the skill's input type
									// then selects the action state.
									ActionState as_id = ActionState.Invalid;
									
									switch( db_sd.m_InputType ){
									case PlayerInputType.One:
										as_id = ActionState.One;
										break;
									case PlayerInputType.Repeat:
										as_id = ActionState.Repeat;
										break;
									case PlayerInputType.Charge:
										as_id = ActionState.Charge;
										break;
									case PlayerInputType.Hold:
										as_id = ActionState.Hold;
										break;
									}
									
									ChangeActionState( as_id );
									m_ActionType = actType;

									// The firing angle is taken now, in degrees, from the current
									// facing.
									m_ActionAngle = GetAngleFromCharaDir( m_CharaDir );
								}
							}
						}
					}
				}
			}

			// アイテム
			// 使用条件チェック（使う前に調べたほうがいい）
			if( IsEnableUseItem() ){
				// R1 is read outside the IsEnableOperate block and is gated only by
				// IsEnableUseItem.
				BtnId btn_item_id = BtnId.R1;

				if( CVirtualPad.GetInstance().IsTrigger( btn_item_id ) ){
					UseItem();
				}
			}
		}
		
		//-------------------------------------
		private void UpdateState_Appear(){
			float frame_time = Lib.CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase ){
			case 0:
				// 出現時は、最初に見えなくして、１秒待ってから登場する
				SetVisible( false );
				// Starts squashed to zero width and double height and fully transparent; the 0.5 s
				// invincibility runs out during the 1 s wait, but IsReceiveDamage already refuses
				// damage in the Appear state.
				SetScale( 0.0f, 2.0f );
				SetAlpha( 0.0f );

				m_InvincibleTimer = INVINCIBLE_TIME_APPEAR;
				m_InvincibleCount = 0;
				
				CObject_Effect effect_obj = CObjectMan.GetInstance().AddEffect( EffectId.PlayerAppear, 1000, 0.0f );
				if (effect_obj != null) {
					effect_obj.SetRideObject( this );
				}
				SetReferenceObject( RefObjId.Effect_Appear, effect_obj );

				// 待ち時間
				m_StateTimer = 1.0f;
				m_StatePhase++;
				break;
			case 1:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){

						Lib.CSoundMan.GetInstance().PlaySe( SeId.Warp_1, m_Pos, 1.0f );

						// ふわっと登場
						SetVisible( true );

						m_StateTimer = 0.4f;
						m_StatePhase++;
					}
				}
				break;
			case 2:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer > 0.0f ){
						const float time = 0.4f;							// 全体の時間
						const float scale_yzero_x = 0.0f;					// 開始時のスケール値
						const float scale_yzero_y = 2.0f;					// 開始時のスケール値
						const float delta_scale_yzero_x = 1.0f;			// 全体のスケール変化値
						const float delta_scale_yzero_y = -1.0f;			// 全体のスケール変化値

						// time_rate goes from 0 to 1 as the 0.4 s timer runs out; with 0.1 s left
						// it is 0.75, giving scale (0.75, 1.25) and alpha 0.75.
						float time_rate = 1.0f - m_StateTimer / time;
						float next_scale_yzero_x = scale_yzero_x + delta_scale_yzero_x * time_rate;
						float next_scale_yzero_y = scale_yzero_y + delta_scale_yzero_y * time_rate;
						float next_alpha = time_rate;
						SetScale( next_scale_yzero_x, next_scale_yzero_y );
						SetAlpha( next_alpha );
					}
					else{
						// Exact final values are set because the timer can pass below zero on the
						// last frame.
						SetScale( 1.0f, 1.0f );
						SetAlpha( 1.0f );
						
						m_StateTimer = INVINCIBLE_TIME_APPEAR;
						m_StatePhase++;
					}
				}
				break;
			case 3:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){
						SetReferenceObject( RefObjId.Effect_Appear, null );
						
						// Switching to Game mode through ChangeMode also moves the state to Idle,
						// which ends the sequence.
						ChangeMode( Mode.Game );
					}
				}
				break;
			}
		}
		
		//-------------------------------------
		private void UpdateState_Goal(){
			float frame_time = Lib.CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase ){
			// Reverse of the appear: the disappear effect plays for 1 s, then the player narrows
			// to zero width and double height while fading, then after a short pause references
			// and companions are cleared and the player is hidden.
			case 0:
				SetScale( 1.0f, 1.0f );
				SetAlpha( 1.0f );
				
				CObject_Effect effect_obj = CObjectMan.GetInstance().AddEffect( EffectId.PlayerDisappear, 1000, 0.0f );
				if (effect_obj != null) {
					effect_obj.SetRideObject( this );
					// The effect reference is set only when the effect was created.
					SetReferenceObject( RefObjId.Effect_Appear, effect_obj );
				}
				
				// 待ち時間
				m_StateTimer = 1.0f;
				m_StatePhase++;
				break;
			case 1:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){
						// ふわっと消える

						Lib.CSoundMan.GetInstance().PlaySe( SeId.Warp_1, m_Pos, 1.0f );
	
						SetReferenceObject( RefObjId.Effect_Appear, null );
						
						m_StateTimer = 0.4f;
						m_StatePhase++;
					}
				}
				break;
			case 2:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer > 0.0f ){
						const float time = 0.4f;							// 全体の時間
						const float scale_yzero_x = 1.0f;					// 開始時のスケール値
						const float scale_yzero_y = 1.0f;					// 開始時のスケール値
						const float delta_scale_yzero_x = -1.0f;			// 全体のスケール変化値
						const float delta_scale_yzero_y = 1.0f;			// 全体のスケール変化値

						float time_rate = 1.0f - m_StateTimer / time;
						float next_scale_yzero_x = scale_yzero_x + delta_scale_yzero_x * time_rate;
						float next_scale_yzero_y = scale_yzero_y + delta_scale_yzero_y * time_rate;
						float next_alpha = 1.0f - time_rate;
						SetScale( next_scale_yzero_x, next_scale_yzero_y );
						SetAlpha( next_alpha );
					}
					else{
						SetScale( 0.0f, 2.0f );
						SetAlpha( 0.0f );
						
						m_StateTimer = INVINCIBLE_TIME_APPEAR;
						m_StatePhase++;
					}
				}
				break;
			case 3:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){
						// ステージクリアする時は必要ないかもしれないけど一応ここで開放しておく
						ReleaseReferenceObjectAll();

						ClearSatelliteDataAll();
						ClearMagicSpriteDataAll();
						
						SetVisible( false );
						
						// ステージクリア演出に移行
						ChangeMode( Mode.Game );
					}
				}
				break;
			}
		}
		
		//-------------------------------------
		private void UpdateState_StageClear(){
			float frame_time = Lib.CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase ){
			case 0:
				// ちょっと待つ
				m_StateTimer = 0.0f;
				// The timer is zeroed, so the FinishPause animation starts on the next update;
				// phase 2 then holds with no work.
				m_StatePhase++;
				break;
			case 1:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){
						
						SetAnimState( AnimState.FinishPause, true );
							
						m_StatePhase++;
					}
				}
				break;
			case 2:
				// ここはフェードアウトしていく
				break;
			}
		}
		
		//-------------------------------------
		private void UpdateState_GameOver(){
			float frame_time = Lib.CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase ){
			// Sequence: 1 s wait; drop the lock and show the game-over effect and Surprise
			// animation for 2 s; warp sound and a 0.4 s narrow-and-fade; 0.5 s pause; then cleanup
			// with the player hidden.
			case 0:
				// 無敵状態から少し待つ
				m_StateTimer = 1.0f;
				m_StatePhase++;
				break;
			case 1:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){
						SetScale( 1.0f, 1.0f );
						SetAlpha( 1.0f );
						
						ReleaseAutoLockTarget();
						
						CObject_Effect effect_obj = CObjectMan.GetInstance().AddEffect( EffectId.PlayerGameOver, 1000, 0.0f );
						if (effect_obj != null) {
							effect_obj.SetRideObject( this );
							SetReferenceObject( RefObjId.Effect_Appear, effect_obj );
						}
						
						SetAnimState( AnimState.Surprise, true );
						
						m_StateTimer = 2.0f;
						m_StatePhase++;
					}
				}
				break;
			case 2:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){

						Lib.CSoundMan.GetInstance().PlaySe( SeId.Warp_1, m_Pos, 1.0f );

						SetReferenceObject( RefObjId.Effect_Appear, null );
						
						m_StateTimer = 0.4f;
						m_StatePhase++;
					}
				}
				break;
			case 3:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer > 0.0f ){
						const float time = 0.4f;							// 全体の時間
						const float scale_yzero_x = 1.0f;					// 開始時のスケール値
						const float scale_yzero_y = 1.0f;					// 開始時のスケール値
						const float delta_scale_yzero_x = -1.0f;			// 全体のスケール変化値
						const float delta_scale_yzero_y = 1.0f;			// 全体のスケール変化値

						float time_rate = 1.0f - m_StateTimer / time;
						float next_scale_yzero_x = scale_yzero_x + delta_scale_yzero_x * time_rate;
						float next_scale_yzero_y = scale_yzero_y + delta_scale_yzero_y * time_rate;
						float next_alpha = 1.0f - time_rate;
						SetScale( next_scale_yzero_x, next_scale_yzero_y );
						SetAlpha( next_alpha );
					}
					else{
						SetScale( 0.0f, 2.0f );
						SetAlpha( 0.0f );
						
						m_StateTimer = INVINCIBLE_TIME_APPEAR;
						m_StatePhase++;
					}
				}
				break;
			case 4:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){
						// ステージクリアする時は必要ないかもしれないけど一応ここで開放しておく
						ReleaseReferenceObjectAll();

						ClearSatelliteDataAll();
						ClearMagicSpriteDataAll();

						SetVisible( false );

						// ステージクリア演出に移行
						ChangeMode( Mode.Game );
					}
				}
				break;
			}
		}
		
		//-------------------------------------
		private void UpdateState_ChangeAnimState(){
			switch( m_StatePhase ){
			case 0:
				break;
			}
		}

		//-------------------------------------
		private void UpdateState_Warp(){
			float frame_time = Lib.CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase ){
			case 0:
				SetScale( 1.0f, 1.0f );
				SetAlpha( 1.0f );
				
				// Event mode turns off input and damage during the warp; the Warp state survives
				// this ChangeMode call.
				ChangeMode( CObject_Character.Mode.Event );

				// 待ち時間
				m_StateTimer = 0.2f;
				m_StatePhase++;
				break;
			case 1:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){
						
						Lib.CSoundMan.GetInstance().PlaySe( SeId.Warp_2, m_Pos, 1.0f );
						
						m_StateTimer = 0.3f;
						m_StatePhase++;
					}
				}
				break;
			case 2:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer > 0.0f ){
						const float time = 0.3f;							// 全体の時間
						const float scale_yzero_x = 1.0f;					// 開始時のスケール値
						const float scale_yzero_y = 1.0f;					// 開始時のスケール値
						const float delta_scale_yzero_x = -1.0f;			// 全体のスケール変化値
						const float delta_scale_yzero_y = 1.0f;			// 全体のスケール変化値

						// The same narrow-and-fade as the goal sequence, over 0.3 s.
						float time_rate = 1.0f - m_StateTimer / time;
						float next_scale_yzero_x = scale_yzero_x + delta_scale_yzero_x * time_rate;
						float next_scale_yzero_y = scale_yzero_y + delta_scale_yzero_y * time_rate;
						float next_alpha = 1.0f - time_rate;
						SetScale( next_scale_yzero_x, next_scale_yzero_y );
						SetAlpha( next_alpha );
					}
					else{
						SetScale( 0.0f, 2.0f );
						SetAlpha( 0.0f );
						
						m_StateTimer = 0.2f;
						m_StatePhase++;
					}
				}
				break;
			case 3:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){
						// ワープ位置に移動
						SetPos( m_WarpPos );
						// UpdatePosPrev runs right after SetPos so the previous position also
						// matches the destination.
						UpdatePosPrev();
						
						m_StateTimer = 0.3f;
						m_StatePhase++;
					}
				}
				break;
			case 4:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){
						SetScale( 0.0f, 2.0f );
						SetAlpha( 0.0f );
						
						Lib.CSoundMan.GetInstance().PlaySe( SeId.Warp_2, m_Pos, 1.0f );

						m_StateTimer = 0.3f;
						m_StatePhase++;
					}
				}
				break;
			case 5:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer > 0.0f ){
						const float time = 0.3f;							// 全体の時間
						const float scale_yzero_x = 0.0f;					// 開始時のスケール値
						const float scale_yzero_y = 2.0f;					// 開始時のスケール値
						const float delta_scale_yzero_x = 1.0f;			// 全体のスケール変化値
						const float delta_scale_yzero_y = -1.0f;			// 全体のスケール変化値

						float time_rate = 1.0f - m_StateTimer / time;
						float next_scale_yzero_x = scale_yzero_x + delta_scale_yzero_x * time_rate;
						float next_scale_yzero_y = scale_yzero_y + delta_scale_yzero_y * time_rate;
						float next_alpha = time_rate;
						SetScale( next_scale_yzero_x, next_scale_yzero_y );
						SetAlpha( next_alpha );
					}
					else{
						SetScale( 1.0f, 1.0f );
						SetAlpha( 1.0f );
						
						m_StateTimer = 0.2f;
						m_StatePhase++;
					}
				}
				break;
			case 6:
				{
					m_StateTimer -= frame_time;
					if( m_StateTimer <= 0.0f ){
						// A fresh 0.5 s of invincibility covers the arrival; ChangeState(Idle) is
						// needed because ChangeMode leaves the Warp state in place.
						m_InvincibleTimer = INVINCIBLE_TIME_APPEAR;
						m_InvincibleCount = 0;
						
						ChangeMode( Mode.Game );
						ChangeState( State.Idle );
					}
				}
				break;
			}
		}
		
		//-------------------------------------
		private void UpdateState_Idle(){

			// In State.Idle the action sub-state picks the handler; Invalid has no case.
			switch( m_ActionState ){
			case ActionState.Idle:
				UpdateActionState_Idle();
				break;
			case ActionState.One:
				UpdateActionState_One();
				break;
			case ActionState.Repeat:
				UpdateActionState_Repeat();
				break;
			case ActionState.Charge:
				UpdateActionState_Charge();
				break;
			case ActionState.Hold:
				UpdateActionState_Hold();
				break;
			}
		}

		//-------------------------------------
		private void UpdateActionState_Idle(){
		}

		//-------------------------------------
		private void UpdateActionState_One(){

			// Fires only if the shared cooldown and this action's gauge allow it; either way the
			// state returns to Idle in this same update.
			if( IsUsableActionTimer( m_ActionType ) ){
				CreateBulletFromActionType( m_ActionType, m_ActionAngle, ChargeLevel.Invalid );

				// ウェイト時間
				m_ActionTimer = ACTION_WAIT_TIME;
				
				// ゲージを減らす
				var a_data = CPlayData.GetInstance().GetPlayerActionData( m_ActionType );
				// The gauge is set with parameter 1.0; Repeat uses 1.25 for its first follow-up
				// shot.
				a_data.SetActionTimer( 1.0f );
			}
			else{
				// ゲージを使いきったら下げるのは少し猶予を与える
				m_RecoveryTimerMp = 0.0f;
			}

			ChangeActionState( ActionState.Idle );
		}

		//-------------------------------------
		private void UpdateActionState_Repeat(){
			var pd = CPlayData.GetInstance();
			BtnId btn_id = pd.GetBtnId( m_ActionType );

			// Releasing the button or losing control ends the repeat at once.
			if( IsEnableOperate() == false
			|| CVirtualPad.GetInstance().IsOn( btn_id ) == false ){

				ChangeActionState( ActionState.Idle );
				return;
			}

			// 繰り返しショットで初回のショットはボタンを押した瞬間に打たれるようにしておく
			if( m_bFirstWait == true && IsUsableActionTimer( m_ActionType ) ){
				m_bFirstWait = false;
			}

			// ボタンが押されているか？
			if( m_bFirstWait == false ){
				// Phases: 0 fires, 100 sets the wait with gauge parameter 1.25, 101 waits for the
				// gauge, then 200 fires, 300 sets parameter 1.0 and 301 waits before returning to
				// 200, so only the first gap uses 1.25.
				switch( m_ActionPhase ){

				case 0:
				case 200:
					// While the skill is not usable the phase holds and retries every frame; the
					// phase advances whatever CreateBulletFromActionType returns.
					if( pd.IsUsableSkillFromActionType( m_ActionType ) ){
						CreateBulletFromActionType( m_ActionType, m_ActionAngle, ChargeLevel.Invalid );

						// 遷移
						if (m_ActionPhase == 0) {
							m_ActionPhase = 100;
						} else {
							m_ActionPhase = 300;
						}
					}
					break;

				case 100:
				case 300:
					// ウェイト時間
					m_ActionTimer = ACTION_WAIT_TIME;

					var as_data = pd.GetPlayerActionData( m_ActionType );
					if (as_data != null) {
						float param = 1.0f;

						if (m_ActionPhase == 100) {
							param = 1.25f;
						}

						as_data.SetActionTimer( param );
					}

					// 遷移
					m_ActionPhase += 1;
					break;

				case 101:
				case 301:
					// ウェイト待ち
					var a_data = pd.GetPlayerActionData( m_ActionType );
					if (a_data != null) {
						if (a_data.IsUsableAction()) {
							m_ActionPhase = 200;
						}
					}
					break;
				}
			}
		}

		//-------------------------------------
		private void UpdateActionState_Charge(){
			var pd = CPlayData.GetInstance();
			var vp = CVirtualPad.GetInstance();

			BtnId btn_id = pd.GetBtnId( m_ActionType );

			// 魔法が使用可能になるまで削除しない（ウエイトゲージが溜まるまでは待機状態にはなっているだろうから、待機状態になったら繰り返しショットかホールドに移行するはず）
			if( m_bFirstWait == true ){
				if( IsUsableActionTimer( m_ActionType ) ){
					m_bFirstWait = false;
				}
				else if( vp.IsOn( btn_id ) == false ){
					ChangeActionState( ActionState.Idle );
					return;
				}
			}

			// ボタンが押されているか？
			if( m_bFirstWait == false ){
				bool isOnBtn = vp.IsOn( btn_id );
				bool isEnableOperate = IsEnableOperate();

				// ボタンが押されていて、かつ入力を受け付ける状態
				if( isOnBtn == true && isEnableOperate != false ){

					// たまり始め
					bool bFirst = false;
					// bFirst marks the first charging frame so that no level-up effect plays for
					// it.
					if( m_ChargeTimer == 0.0f ){
						bFirst = true;
					}

					// Level = truncate((t - 0.01) / 0.6): t = 0 gives -0.017, which truncates to
					// 0; t = 0.6 gives 0.98 and level 0; t = 0.61 gives level 1; the 2.4 cap gives
					// 3.98 and level 3.
					ChargeLevel c_lvNow = (ChargeLevel)((int)((m_ChargeTimer-0.01f)/0.6f));
					ChargeLevel c_lvNext = c_lvNow;

					// ゲージフォースレベルに応じて加算レベル変動
					var pstatDat = pd.GetPlayerStatusData();
					
					// Charge speed scales with the status m_AddChargeTimeRate.
					m_ChargeTimer += Lib.CSystem.GetInstance().GetFrameTime() * pstatDat.m_AddChargeTimeRate;
					if (  m_ChargeTimer > 2.4f ) {
						m_ChargeTimer = 2.4f;
					}

					// エフェクト（溜め）
					const float show_cluster_time = 0.3f;
					var cluster_obj = GetReferenceObject( RefObjId.Effect_Cluster );
					// The cluster effect appears after 0.3 s of charge and grows with it: scale =
					// 0.6 + 0.4 * t / 2.4, so 0.8 at t = 1.2.
					if( m_ChargeTimer >= show_cluster_time && cluster_obj == null ){
						cluster_obj = CObjectMan.GetInstance().AddEffect( EffectId.Cluster, 1000, 0.0f );
						if( cluster_obj != null ){
							cluster_obj.SetPosOffset( 0.0f, 0.0f, m_ObjData.m_BaseHeight );

							cluster_obj.SetRideObject( this );
							SetReferenceObject( RefObjId.Effect_Cluster, cluster_obj );
						}
					}
					if( cluster_obj != null ){
						const float max_scale = 1.0f;
						const float min_scale = 0.6f;
						float scale = min_scale + (max_scale - min_scale) * (m_ChargeTimer/2.4f);
						cluster_obj.SetScale( scale );
					}
					
					// エフェクト（溜めのレベルアップ）
					ChargeLevel c_lvNew2 = (ChargeLevel)((int)((m_ChargeTimer-0.01f)/0.6f));
					if( bFirst == false && c_lvNow != c_lvNew2 ){
						// Uses the level being left, so crossing into level 1 plays Charge_Lv1 + 0.
						int c_num = (int)EffectId.Charge_Lv1 + (int)c_lvNow;
						
						var effect_obj = CObjectMan.GetInstance().AddEffect( (EffectId)c_num, 1000 );
						if( effect_obj != null ){
							effect_obj.SetPosOffset( 0.0f, 0.0f, m_ObjData.m_BaseHeight );
							effect_obj.SetRideObject( this );
						}
						
						// 音の再生
						// （音を聞き分けられないので音は少し高めで再生）
						const float base_pitch = 0.8f;	// Lv0
						// Pitch 0.8 + 0.2 * (old level - 1): leaving level 0 plays at 0.6, level 1
						// at 0.8 and level 2 at 1.0.
						float add_pitch = 0.2f * (float)((int)c_lvNow-1);
						CSoundMan.GetInstance().PlaySe( SeId.Charge_1, m_Pos, base_pitch + add_pitch );
						
					}
				}else{
					// 発射
					if( isEnableOperate != false ){

						// With control, the level is clamped to 0..Lv3 and the bullet fired;
						// without control nothing fires, but the cluster effect is still removed
						// and the state returns to Idle.
						ChargeLevel c_lv = (ChargeLevel)((int)((m_ChargeTimer-0.01f)/0.6f));
						c_lv = (ChargeLevel) Lib.Utility.LIMIT_I( (int)c_lv, 0, (int)ChargeLevel.Lv3);

						CreateBulletFromActionType( m_ActionType, m_ActionAngle, c_lv );

						// ウェイト時間
						m_ActionTimer = ACTION_WAIT_TIME;

						// ゲージを減らす
						var a_data = pd.GetPlayerActionData( m_ActionType );
						if (a_data != null) {
							a_data.SetActionTimer( 1.0f );
						}
					}
					
					// エフェクト削除
					SetReferenceObject( RefObjId.Effect_Cluster, null );

					ChangeActionState( ActionState.Idle );
				}
			}
		}

		//-------------------------------------
		private void UpdateActionState_Hold(){
			var pd = CPlayData.GetInstance();
			BtnId btn_id = pd.GetBtnId( m_ActionType );

			bool bOn = CVirtualPad.GetInstance().IsOn( btn_id );
			bool bEna = IsEnableOperate();

			// イベント中に抜けた
			if( bOn == false
			|| bEna == false){

				// 生成された魔法をキャンセルする
				SetReferenceObject( RefObjId.Bullet_Hold, null );

				ChangeActionState( ActionState.Idle );
				return;
			}

			// 発射可能になるまでは待つ（ゲージが溜まるまではホールドできない）
			if( m_bFirstWait == true && IsUsableActionTimer( m_ActionType ) ){
				m_bFirstWait = false;
			}

			// ボタンが押されている
			if( m_bFirstWait == false ){
				// Phases: 0 sets the cooldown and gauge, 1 waits for the gauge, 100 creates the
				// held bullet or, if it already exists, pays MP again through UseMp to power it
				// up, then loops back to 0.
				switch( m_ActionPhase ){
				case 0:
					// ウェイト時間
					m_ActionTimer = ACTION_WAIT_TIME;
					{
						var as_data = pd.GetPlayerActionData( m_ActionType );
						if (as_data != null) {
							as_data.SetActionTimer( 1.0f );
						}
					}

					// 遷移
					m_ActionPhase += 1;
					break;
				case 1:
					{
						// ウェイト待ち
						var act_data = CPlayData.GetInstance().GetPlayerActionData( m_ActionType );
						if (act_data.IsUsableAction()) {
							m_ActionPhase = 100;
						}
					}
					break;
				case 100:
					{
						CObject obj = GetReferenceObject( RefObjId.Bullet_Hold );

						if( CPlayData.GetInstance().IsUsableSkillFromActionType( m_ActionType ) ){
							if( obj == null ){
								CreateBulletFromActionType( m_ActionType, m_ActionAngle, ChargeLevel.Invalid );
							}else{
								// 魔法をパワーアップ
								UseMp( m_ActionType );
							}

							// 少し待つのはやめる。すぐ打てるように
							m_ActionPhase = 0;
						}
						// ホールド解除
						else if( obj != null ){
							// When the skill can no longer be used the held bullet is dropped, but
							// the state stays Hold until the button is released.
							SetReferenceObject( RefObjId.Bullet_Hold, null );
						}
					}
					break;
				}
			}
		}

		//-------------------------------------
		protected override void ProcReleaseReferenceObject( RefObjId ro_id ){
			// Satellite and magic sprite ids map to slot index = id minus the first id of their
			// range, which relies on those RefObjId values being consecutive; the slot is cleared
			// and its effect object ended.
			switch( ro_id ){
			case RefObjId.Effect_Satellite1:
			case RefObjId.Effect_Satellite2:
			case RefObjId.Effect_Satellite3:
			case RefObjId.Effect_Satellite4:
			case RefObjId.Effect_Satellite5:
			case RefObjId.Effect_Satellite6:
			case RefObjId.Effect_Satellite7:
				ClearSatelliteData((int)ro_id-(int)RefObjId.Effect_Satellite1);
				CObject satellite = GetReferenceObject(ro_id);
				satellite.End();
				break;

			case RefObjId.Effect_MagicSprite1:
			case RefObjId.Effect_MagicSprite2:
			case RefObjId.Effect_MagicSprite3:
				ClearMagicSpriteData((int)ro_id-(int)RefObjId.Effect_MagicSprite1);
				CObject obj = GetReferenceObject(ro_id);
				obj.End();
				break;

			default:
				base.ProcReleaseReferenceObject( ro_id );
				break;
			}
		}

		//-------------------------------------
		private bool IsEnableShot(){
			if( m_State == State.Idle ){
				return true;
			}

			return false;
		}
		
		//-------------------------------------
		private bool IsEnableRecoveryHp(){
			// 以下ステータス異常中は回復できない。
			if( m_AbnormalStatus.IsValid( AbnormalStatusType.Poison ) ){
				return false;
			}
			
			if( m_AbnormalStatus.IsValid( AbnormalStatusType.Burn ) ){
				return false;
			}
			
			// Poison or Burn stops HP regeneration; MP regeneration has no status block.
			return true;
		}
		
		//-------------------------------------
		private bool IsEnableRecoveryMp(){
			return true;
		}
		
		//-------------------------------------
		private bool CreateBulletFromActionType( ActionType act_type, int angle_base, ChargeLevel c_lv ){
			bool isCreate = false;
	
			var pd = CPlayData.GetInstance();
			// An action with no skill bound creates nothing and costs nothing.
			SkillId skill_id = pd.GetSkillIdFromActionType( act_type );
			if( skill_id == SkillId.Invalid ){
				return isCreate;
			}
			
			CPlayerStatusData p_stat = pd.GetPlayerStatusData();
			CDBSkillData db_sd = CDBParam.GetSkillData( skill_id );
			
			// Cost scales with m_UseMpRate and must be fully available: m_UseMP 10 at rate 0.8
			// needs 8 MP.
			float use_mp = db_sd.m_UseMP*p_stat.m_UseMpRate;
			
			if( p_stat.m_Mp >= use_mp ){
				
				// 強さ値計算
				var act_grade = pd.GetActionGradeFromActionType( act_type );
				CDBObjectData db_obj = CDBParam.GetObjectData( db_sd.m_ObjectId );
				float skill_rate = p_stat.GetSkillRate( act_grade );
				float element_rate = p_stat.GetElementRate( db_obj.m_ElementType );
				
				float combine_rate = skill_rate * element_rate;
				
				// 打つ角度をターゲットを考慮して計算しなおす
				// ターゲットがいるなら
				int angle = angle_base;
				// With a target, the angle is recomputed from the +x axis toward the target and
				// truncated to whole degrees, replacing the facing angle.
				if( m_Target != null ){
					Vector3 target_pos = m_Target.GetPos();
					
					//-------------------------------------
					Vector2 a = Lib.Work.Vector2.work1;
					Vector2 b = Lib.Work.Vector2.work2;
					
					a.x = 1.0f;
					a.y = 0.0f;
					b.x = target_pos.x - m_Pos.x;
					b.y = target_pos.y - m_Pos.y;
					Lib.Math.Vector2.Normalize( ref b );
					angle = (int)Lib.Utility.RadToDeg( Lib.Math.Vector2.GetVectorAngleRad( a, b ) );
				}
				
				if( db_sd.m_RandomAngle > 0 ){
					// The random spread adds up to plus or minus m_RandomAngle degrees.
					angle += Lib.Utility.RAND_MM( -db_sd.m_RandomAngle, db_sd.m_RandomAngle );
				}
				
				switch( skill_id ){
				case SkillId.Satellite_Lv1:
				case SkillId.Satellite_Lv2:
				case SkillId.Satellite_Lv3:
					// Satellites and magic sprites become companions; MP is spent only if a slot
					// was filled.
					isCreate = AddSatellite( p_stat, db_sd, skill_id, combine_rate );
					break;
				case SkillId.MagicSprite_Lv1:
				case SkillId.MagicSprite_Lv2:
				case SkillId.MagicSprite_Lv3:
					isCreate = AddMagicSprite( p_stat, db_sd, skill_id, combine_rate );
					break;
				case SkillId.IceWall_Lv1:
				case SkillId.IceWall_Lv2:
				case SkillId.IceWall_Lv3:
					{
						CreateBullet_IceWall( p_stat, db_sd, angle, combine_rate );
						// Ice wall and lightning count as created whatever their bullet calls
						// return, so their MP is spent whenever this case runs.
						isCreate = true;
					}
					break;
				case SkillId.Lightning_Lv1:
				case SkillId.Lightning_Lv2:
				case SkillId.Lightning_Lv3:
					{
						CreateBullet_Lightning( p_stat, db_sd, combine_rate, c_lv );
						isCreate = true;
					}
					break;
				default:
					{
						int ofx = Lib.Utility.RAND_MM( -db_sd.m_RandomPosX, db_sd.m_RandomPosX );
						int ofy = Lib.Utility.RAND_MM( -db_sd.m_RandomPosY, db_sd.m_RandomPosY );
						bool isPlayMagicSound = true;
						
						// Charged shots use consecutive ObjectIds: the base id plus the charge
						// level.
						ObjectId oid = ( c_lv != ChargeLevel.Invalid ? (ObjectId)((int)db_sd.m_ObjectId + c_lv) : db_sd.m_ObjectId );
						ObjectSubType ost = ObjectSubType.Invalid;
						
						// 同時に生成できる個数を制限する
						switch( skill_id ){
						case SkillId.BurstBomb_Lv1:
						case SkillId.BurstBomb_Lv2:
						case SkillId.BurstBomb_Lv3:
							{
								// The limit is kept per grade: the subtypes from BurstBomb_G1 on
								// follow the action grade.
								ost = (ObjectSubType)((int)ObjectSubType.BurstBomb_G1 + (int)act_grade);
								
								CObjectMan om = CObjectMan.GetInstance();
								CObjectArray a = om.GetObjectArrayFromObjectSubType( ObjectType.Bullet, ost );
								
								// 新しく作られるので、生成上限値まで破棄処理を行う
								int num = a.GetNum() - db_sd.m_ParamI[0] + 1;
								// Ends enough of the oldest live bombs (lowest serial number,
								// skipping ones already ending) to make room for the new one: with
								// a limit m_ParamI[0] of 3 and 3 in the array, num is 1 and the
								// oldest is ended.
								for( int i=0; i<num; i++ ){
	
									// 初期化
									int min = int.MaxValue;
									int pos = -1;
									
									// 最も番号の若いやつから破棄していく。
									for( int j=0; j<a.GetNum(); j++ ){
										if( a.GetObject( j ).IsEnd() == false && min > a.GetObject( j ).GetSerialNo() ){
											min = a.GetObject( j ).GetSerialNo();
											pos = j;
										}
									}
									
									// 見つかっていたら、破棄
									if( pos >= 0 ){
										a.GetObject( pos ).End();
									}
								}
							}
							break;
						// フリーズミストは同時に画面に２つ以上生成させないようにする
						case SkillId.FreezeMist_Lv1:
						case SkillId.FreezeMist_Lv2:
						case SkillId.FreezeMist_Lv3:
							ost = ObjectSubType.FreezeMist;
							
							//-------------------------------------
							{
								CObjectMan om = CObjectMan.GetInstance();
								int num = om.GetObjectNumFromObjectSubType( ObjectType.Bullet, ost );
								// An existing freeze mist blocks creation: with isPlayMagicSound
								// false no bullet is made, isCreate stays false and no MP is
								// spent.
								if( num > 0 ){
									isPlayMagicSound = false;
								}
							}
							break;
						case SkillId.GravityField_Lv1:
						case SkillId.GravityField_Lv2:
						case SkillId.GravityField_Lv3:
							// Existing gravity fields of the same grade, and below it all thunder
							// blades, are ended so only the new one remains.
							ost = (ObjectSubType)((int)ObjectSubType.GravityField_G1 + (int)act_grade);
							
							{
								CObjectMan om = CObjectMan.GetInstance();
								var a = om.GetObjectArrayFromObjectSubType( ObjectType.Bullet, ost );
								for( int i=0; i<a.GetNum(); i++ ){
									a.GetObject( i ).End();
								}
							}
							break;
						case SkillId.ThunderBlade_Lv1:
						case SkillId.ThunderBlade_Lv2:
						case SkillId.ThunderBlade_Lv3:
							ost = ObjectSubType.ThunderBlade;
							
							{
								CObjectMan om = CObjectMan.GetInstance();
								var a = om.GetObjectArrayFromObjectSubType( ObjectType.Bullet, ost );
								for( int i=0; i<a.GetNum(); i++ ){
									a.GetObject( i ).End();
								}
							}
							break;
						}
						
						if( isPlayMagicSound != false ){
							CObject_Bullet obj = CreateBullet_Simple( oid, m_Pos.x + ofx, m_Pos.y + ofy, m_Pos.z + m_ObjData.m_BaseHeight, ost, angle, 0.0f );
							// An empty bullet pool creates nothing, so no MP is spent.
							if( obj == null ){
								break;
							}
							// Attack, the combined skill and element rate, and the damage spread
							// come from the player status.
							obj.SetAttackValue( p_stat.GetAttack(), combine_rate, p_stat.m_DamageRandomRate, true );
						
							if( m_Target != null ){
								obj.SetTarget( m_Target );
							}
							
							// ターゲットへの設定をしていない場合はターゲット移動をする。
							if( m_Target == null ){
								// 移動攻撃系は遠くに座標をセットして、ターゲット移動で移動し続けるようにする。
								if( skill_id == SkillId.MagicRay_Lv1 ||
									skill_id == SkillId.MagicRay_Lv2 ||
									skill_id == SkillId.MagicRay_Lv3  ){
									// Without a target the ray aims at a point along the facing,
									// move speed * AUTO_LOCK_SEARCH_ANGLE_WAIT * lifetime * 0.5
									// away; speed 4 and lifetime 1 give 120 units.
									var dir_angle_vec = Lib.Work.Vector2.work1;
									var target_pos = Lib.Work.Vector3.work1;

									GetDirVectorFromCharaDir( ref dir_angle_vec, m_CharaDir );
									
									float dist = db_obj.m_MoveSpeed * ( AUTO_LOCK_SEARCH_ANGLE_WAIT * db_obj.m_LifeTime * 0.5f);
									dir_angle_vec.x *= dist;
									dir_angle_vec.y *= dist;
									target_pos.x = m_Pos.x + dir_angle_vec.x;
									target_pos.y = m_Pos.y + dir_angle_vec.y;
									target_pos.z = m_Pos.z;
									obj.SetTargetPos( target_pos );
								}
							}
							
							// 足元に出現するタイプ
							if( skill_id == SkillId.FreezeMist_Lv1 ||
								skill_id == SkillId.FreezeMist_Lv2 ||
								skill_id == SkillId.FreezeMist_Lv3 ){
								// Freeze mist and, below, thunder blade are set to (0, 0, base
								// height) and ride the player.
								obj.SetPos( 0.0f, 0.0f, m_ObjData.m_BaseHeight );
								obj.SetRideObject( this );
							}
							
							// ホールドのエフェクトを作った場合は
							// オフセットさせた後画像を座標に合わせる
							if( skill_id == SkillId.ThunderShock_Lv1 ||
								skill_id == SkillId.ThunderShock_Lv2 ||
								skill_id == SkillId.ThunderShock_Lv3 ){
								// Thunder shock becomes the Hold bullet: OnUpdatePost moves it to
								// the player each frame, and the offset puts it m_Shift *
								// m_BaseScale ahead in the facing direction.
								SetReferenceObject( RefObjId.Bullet_Hold, obj );
								
								// ちょっとだけ前に
								obj.SetPos( m_Pos );
								var dir = Lib.Work.Vector2.work1;
								GetDirVectorFromCharaDir( ref dir, m_CharaDir );
								dir.x *= db_obj.m_Shift * db_obj.m_BaseScale;
								dir.y *= db_obj.m_Shift * db_obj.m_BaseScale;
								obj.SetPosOffset( dir.x, dir.y, m_ObjData.m_BaseHeight );
							}
							
							// 足元に出現するタイプ
							if( skill_id == SkillId.ThunderBlade_Lv1 ||
								skill_id == SkillId.ThunderBlade_Lv2 ||
								skill_id == SkillId.ThunderBlade_Lv3 ){
								obj.SetPos( 0.0f, 0.0f, m_ObjData.m_BaseHeight );
								obj.SetRideObject( this );
							}
							
							isCreate = true;
						}
					}
					break;
				}
				
				if( isCreate == true ){
					// 攻撃の魔法を生成できたら、魔力減少
					UseMp( use_mp );
				}
			}
			else{
				// MP消費量が足りない場合はタイマリセット
				m_RecoveryTimerMp = 0.0f;
			}
	
			return isCreate;
		}
		
		//-------------------------------------
		private void CreateBullet_IceWall( CPlayerStatusData psd, CDBSkillData sd, int angle, float skill_rate ){
	
			float		col_maxlen, add_col;
			float		width, rand_w;
			ObjectId	bullet_oid;
	
			Vector3		set_pos = Lib.Work.Vector3.work1;
			
			// 単発のデータを取得
			bullet_oid = (ObjectId)( (int)ObjectId.Bullet_Get_IceWall_A + ((int)sd.m_ObjectId - (int)ObjectId.BULLET_ICE_WALL_1 ));

			//-------------------------------------
			// 長さ、当たり半径から、作成数を算出。
			CDBObjectData d = CDBParam.GetObjectData( sd.m_ObjectId );
			// Wall length = move speed * AUTO_LOCK_SEARCH_ANGLE_WAIT * lifetime; the piece object
			// is the skill's offset from BULLET_ICE_WALL_1 applied to Bullet_Get_IceWall_A.
			col_maxlen = d.m_MoveSpeed * ( AUTO_LOCK_SEARCH_ANGLE_WAIT * d.m_LifeTime );
			// Each piece adds m_Attack_Sub to the player's attack.
			add_col	= d.m_Attack_Sub;

			CDBObjectData sub_d = CDBParam.GetObjectData( bullet_oid );
			width		= sub_d.m_ColCharaW * sub_d.m_BaseScale;
			rand_w		= sub_d.m_Shift;
				
			//-------------------------------------
			// 壁生成開始座標を算出
			Vector2 vel = Lib.Work.Vector2.work1;
				
			vel.x = col_maxlen;
			vel.y = 0.0f;
			
			Lib.Math.Vector2.Rotate( ref vel, Utility.DegToRad( angle ) );
		
			var pos0 = Lib.Work.Vector3.work2;
			var pos1 = Lib.Work.Vector3.work3;
			var dir = Lib.Work.Vector3.work4;

			pos0.x = m_Pos.x;
			pos0.y = m_Pos.y;
			pos0.z = 0.0f;
			
			dir.x = m_Pos.x + vel.x;
			dir.y = m_Pos.y + vel.y;
			dir.z = 0.0f;
			
			// A map collision along the line shortens the wall to the hit point; otherwise the
			// wall runs its full length.
			if( CMap.GetInstance().CheckThroughCollision( out pos1, pos0, dir, 1.0f ) != false ){
				set_pos.x = pos1.x;
				set_pos.y = pos1.y;
				set_pos.z = 0.0f;
			}else{
				set_pos.x = dir.x;
				set_pos.y = dir.y;
				set_pos.z = 0.0f;
			}
			//-------------------------------------
			
			// 時分割、一定間隔で生成していく。
			float z		  = 0.0f;
			//-------------------------------------
			float wait_time   = 0.00f;						// つながって出現させるため待機なし
		
			// レンジまで増加させる(レンジ＝壁の始点を基準とした距離)
			float range = 0.0f;
		
			float add_rate = 1.1f;	// 連続的につながるように増やす
			// Pieces are spaced 1.1 piece widths apart along the line, the first one step out from
			// the player.
			float wall_func_add_len   = width  * add_rate;		// 壁長（壁の進行先へ配置するスケール値）
		
			//-------------------------------------
			// 引き伸ばすベクトルの計算
			// 長さ：壁長
			// 方向：壁始点→生成座標
			var col_vec = Lib.Work.Vector2.work1;
			var dir_vec = Lib.Work.Vector2.work2;
			var add_vec = Lib.Work.Vector2.work3;

			col_vec.x = ( set_pos.x - m_Pos.x );	// 生成座標－壁始点ベクトル
			col_vec.y = ( set_pos.y - m_Pos.y );
			Lib.Math.Vector2.Normalize( ref col_vec );	// 正規化
			col_vec.x *= wall_func_add_len;				// 壁の構成単位データ長さに変更
			col_vec.y *= wall_func_add_len;
			//-------------------------------------
			add_vec.x   = m_Pos.x + col_vec.x;					// 壁始点に設置
			add_vec.y   = m_Pos.y + col_vec.y;

			dir_vec.x   = set_pos.x - add_vec.x;		// vecを引き延ばした点から生成位置までのベクトル
			dir_vec.y   = set_pos.y - add_vec.y;
			// Pieces are placed while range <= range_max - width/2. Example: width 20 gives a step
			// of 22; with the end point 110 away the first piece is at 22 and range_max is 88, so
			// pieces land at 22, 44, 66 and 88 before range 88 passes 78.
			float range_max = dir_vec.magnitude;		// 長さをだす
			
			// ここはアナログのため、ほんとはもう少し高い値を設定する（当たり半径から計算をするパターンにする？）
			// （当たり半径だと、プレイヤーが短くなり、移動時の調節が必要になるので予測がしにくい）
			while( range <= range_max-( width*0.5f ) ){
			
				int ofx = Utility.RAND_MM( -sd.m_RandomPosX, sd.m_RandomPosX );
				int ofy = Utility.RAND_MM( -sd.m_RandomPosY, sd.m_RandomPosY );
				
				CObject_Bullet obj = CreateBullet_Simple( bullet_oid, add_vec.x+ofx, add_vec.y+ofy, z, ObjectSubType.Invalid, 0.0f, wait_time );
				if( obj != null ){
					obj.SetAttackValue( psd.GetAttack()+add_col, skill_rate, psd.m_DamageRandomRate, true );
				}
					  
				// 壁の始点から、壁の生成座標へ向かう（vecの方向ベクトル）に沿って、1単位分の壁長距離づつ配置していく
				add_vec.x += col_vec.x;
				add_vec.y += col_vec.y;
		    
				// Each piece appears 0.02 s after the one before, so the wall grows outward.
				wait_time += 0.02f;
				range   += width * add_rate;
			}
			
			//-------------------------------------
			// SE再生
			CSoundMan.GetInstance().PlaySe( SeId.IceWall, m_Pos, 1.0f );

		}
		
		//-------------------------------------
		private void CreateBullet_Lightning( CPlayerStatusData psd, CDBSkillData sd, float skill_rate, ChargeLevel c_lv ){
			
			CDBObjectData o_data = CDBParam.GetObjectData( sd.m_ObjectId );
			float add_time;
			int count;
			// The charge level picks both the object (base + level) and the count m_ParamI[level].
			ObjectId oid = (ObjectId)((int)sd.m_ObjectId + (int)c_lv);
			count = sd.m_ParamI[(int)c_lv];
			
			//-------------------------------------
			float col_w = ((float)o_data.m_ColCharaW );
			float col_h = ((float)o_data.m_ColCharaH );
			// Start offsets are random shares of the collision size; each strike then steps 0.65
			// width and 0.85 height and wraps by twice the size. With w = 10 and a start of 4, x
			// runs 4, -9.5, -3, 3.5, -10.
			float ofx	= col_w * Utility.GetRandRate();
			float ofy	= col_h * Utility.GetRandRate();

			add_time = 0.0f;

			// 作成数分だけ作成
			for( int i=0; i < count; i++ ){

				CObject_Bullet obj = CreateBullet_Simple( oid, m_Pos.x+ofx, m_Pos.y+ofy, m_Pos.z+m_ObjData.m_BaseHeight, ObjectSubType.Invalid, 0.0f, add_time );
				if( obj != null ){
					obj.SetAttackValue( psd.GetAttack(), skill_rate, psd.m_DamageRandomRate, true );
				}
				
				// 位置をずらす
				ofx += col_w * 0.65f;
				if( ofx >= col_w ){
					ofx -= col_w * 2.0f;
				}
				ofy += col_h * 0.85f;
				if( ofy >= col_h ){
					ofy -= col_h * 2.0f;
				}
				
				// Strikes are 0.2 s apart.
				add_time += 0.2f;
			}
		}
		
		//-------------------------------------
		private bool AddSatellite(  CPlayerStatusData psd, CDBSkillData db_sd, SkillId skill_id, float skill_rate ){
			int cnt = 0;
			// m_ParamI[0] caps how many satellites may be out at once; the first free slot is
			// used.
			int max = db_sd.m_ParamI[0];
			for (int i=0; i<m_SatelliteData.Length; i++) {
				if (m_SatelliteData[i].m_bUse) {
					cnt++;
				}
			}
			
			if (cnt < max) {// 空いたスロットがあった
				for (int i=0; i<m_SatelliteData.Length; i++) {
					if (!m_SatelliteData[i].m_bUse) {
						CDBObjectData o_data = CDBParam.GetObjectData( db_sd.m_ObjectId );
						CSatelliteData satD = m_SatelliteData[i];
						
						CObject_Effect obj = CObjectMan.GetInstance().AddEffect( EffectId.SatelliteBall, 1000, 0.0f );

						if( obj != null ){
							obj.SetPos( m_Pos );
							obj.SetScale( o_data.m_BaseScale, o_data.m_BaseScale );

							// m_ParamI[1] sets the lifetime; the orbit x radius is 40 plus 10 per
							// level above 1 and y is 80% of that, so level 2 orbits on a 50 by 40
							// ellipse.
							int satLv = (int)skill_id - (int)SkillId.Satellite_Lv1;
							int satNum = db_sd.m_ParamI[0];
							float satLifeTime = db_sd.m_ParamI[1];
							float offset = Mathf.Max(db_sd.m_RandomPosX, db_sd.m_RandomPosY);
							float rotOfs = Utility.DegToRad(Utility.RAND_BS(0, 360));

							satD.m_SkillId = skill_id;
							satD.m_SkillRate = skill_rate;
							satD.m_LifeTime = satLifeTime;
							satD.m_Distance.x = MAGIC_SPRITE_MOVE_RANGE_X + satLv * 10.0f;
							satD.m_Distance.y = satD.m_Distance.x * 0.8f;
							// The base angle uses integer arithmetic: 360 * i / satNum with satNum
							// 7 puts slot 1 at 51 and slot 2 at 102 degrees.
							satD.m_Rotate = 360 * i / satNum;
							satD.m_Itpl.End();
							satD.m_Itpl.SetValue( 0.0f );
							satD.m_Itpl.Start( CInterpolate.Type.Normal, 0.0f, SATELLITE_MOVE_TIME, 1.0f );
							satD.m_bUse = true;

							// Slot i owns RefObjId.Effect_Satellite1 + i, so releasing that
							// reference also clears this slot.
							var refObjId = (RefObjId)((int)RefObjId.Effect_Satellite1 + i);
							SetReferenceObject( refObjId, obj );
							return true;
						}
					}
				}
			}

			return false;
		}
		
		//-------------------------------------
		private void ClearSatelliteData(int idx) {
			CSatelliteData satD = m_SatelliteData[idx];
			satD.m_SkillId = SkillId.Invalid;
			satD.m_SkillRate = 0.0f;
			satD.m_LifeTime = 0.0f;
			satD.m_WaitTime = 0.0f;
			satD.m_Rotate = 0.0f;
			satD.m_Distance.x = 0.0f;
			satD.m_Distance.y = 0.0f;
			satD.m_PosOffset.x = 0.0f;
			satD.m_PosOffset.y = 0.0f;
			satD.m_PosOffset.z = 0.0f;
			satD.m_Itpl.End();
			satD.m_Target = null;
			satD.m_Angle = 0.0f;
			satD.m_bUse = false;
		}

		//-------------------------------------
		private void ClearSatelliteDataAll() {
			for (int i=0; i<m_SatelliteData.Length; i++) {
				ClearSatelliteData( i );
			}
		}

		//-------------------------------------
		private void UpdateSatellite() {
			float frame_time = Lib.CSystem.GetInstance().GetFrameTime();

			// Each level's shared angle advances by its speed and wraps at 360; level 1 moves
			// about 1.33 degrees per frame at 60 frames per second.
			for (int i=0; i<m_SatelliteRotate.Length; i++) {
				float rSpd = 0.0f;
				switch (i) {
					case 0:
						rSpd = SATELLITE_ROTATE_SPEED_LV1;
						break;
					case 1:
						rSpd = SATELLITE_ROTATE_SPEED_LV2;
						break;
					case 2:
						rSpd = SATELLITE_ROTATE_SPEED_LV3;
						break;
				}

				m_SatelliteRotate[i] += frame_time * rSpd;
				if (m_SatelliteRotate[i] >= 360.0f) {
					m_SatelliteRotate[i] -= 360.0f;
				}
			}

			for (int i=0; i<m_SatelliteData.Length; i++) {
				if (!m_SatelliteData[i].m_bUse) {
					continue;
				}

				bool isDestroy = false;
				var satD = m_SatelliteData[i];
				var refObjId = (RefObjId)((int)RefObjId.Effect_Satellite1 + i);
				var satObj = GetReferenceObject(refObjId);

				if (satD.m_Itpl.IsBusy()) {
					satD.m_Itpl.OnUpdate();
				}

				// Orbit offset: cos and sin of the base angle plus the level's shared angle on the
				// ellipse, scaled by the spawn interpolator; the height is base height + 20.
				int satLv = (int)satD.m_SkillId - (int)SkillId.Satellite_Lv1;
				float rot = Utility.DegToRad(satD.m_Rotate + m_SatelliteRotate[satLv]);
				float itpl = satD.m_Itpl.GetValue();
				satD.m_PosOffset.x = Mathf.Cos(rot) * satD.m_Distance.x * itpl;
				satD.m_PosOffset.y = Mathf.Sin(rot) * satD.m_Distance.y * itpl;
				satD.m_PosOffset.z = m_ObjData.m_BaseHeight + 20.0f;

				// After spawning, a locked satellite (m_WaitTime above zero) tracks its target,
				// fires once and is then destroyed; an unlocked one searches all around, and its
				// lifetime ticks only while nothing is found.
				if (!satD.m_Itpl.IsBusy()) {

					if (satD.m_WaitTime > 0.0f) {
						Vector3 pos = satObj.GetPos();
						CDBSkillData skill_data = CDBParam.GetSkillData( satD.m_SkillId );
						if (satD.m_Target != null) {
							// 範囲外になったらターゲットはリリース
							CDBObjectData obj_data = CDBParam.GetObjectData( skill_data.m_ObjectId );
							Vector2 dTmp = Lib.Work.Vector2.work1;
							Vector3 tarPos = satD.m_Target.GetPos();
							dTmp.x = tarPos.x - pos.x;
							dTmp.y = tarPos.y - pos.y;

							// The target is dropped when it moves beyond the bullet's reach, speed
							// * AUTO_LOCK_SEARCH_ANGLE_WAIT * lifetime * 0.5, compared as squared
							// lengths.
							float dist = obj_data.m_MoveSpeed * ( AUTO_LOCK_SEARCH_ANGLE_WAIT * obj_data.m_LifeTime * 0.5f );
							float dTmpD = dTmp.x * dTmp.x + dTmp.y * dTmp.y;
							float distD = dist * dist;

							if (dTmpD > distD) {
								satD.m_Target = null;
							}
						}
						if (satD.m_Target != null) {
							satD.m_Angle = Lib.Math.Vector2.GetVectorAngleDegFromPos( pos, satD.m_Target.GetPos() );
						}
						satD.m_WaitTime -= frame_time;
						if (satD.m_WaitTime < 0.0f) {
							CPlayerStatusData player = CPlayData.GetInstance().GetPlayerStatusData();
							// The shot leaves from the satellite's current position at the last
							// aimed angle, using the rate captured when the skill was cast.
							CObject_Bullet bull_obj = CreateBullet_Simple( skill_data.m_ObjectId, pos.x, pos.y, pos.z, ObjectSubType.Invalid, satD.m_Angle, 0.0f );
							if( bull_obj != null ){
								bull_obj.SetAttackValue( player.GetAttack(), satD.m_SkillRate, player.m_DamageRandomRate, true );
							}

							satD.m_WaitTime = 0.0f;
							isDestroy = true;// 一遍攻撃させたら消す
						}
					} else {
						var newPos = Lib.Work.Vector3.work1;

						var om = CObjectMan.GetInstance();
						CDBSkillData db_sd = CDBParam.GetSkillData( satD.m_SkillId );
						CDBObjectData db_obj = CDBParam.GetObjectData( db_sd.m_ObjectId );
						
						newPos.x = m_Pos.x + satD.m_PosOffset.x;
						newPos.y = m_Pos.y + satD.m_PosOffset.y;
						newPos.z = m_Pos.z + satD.m_PosOffset.z;
						
						float dist = db_obj.m_MoveSpeed * ( AUTO_LOCK_SEARCH_ANGLE_WAIT * db_obj.m_LifeTime * 0.5f);
		
						// The search is centred on the orbit position with a full 360-degree
						// angle.
						var obj = om.GetNearObject( ObjectType.Enemy, ObjectType.Generator, null, newPos, m_DirVec, 360.0f, dist, db_obj.m_ColMapW * 4, (uint)ObjectSubType.Attr_Shield );
						if (obj != null) {
							satD.m_Angle = Lib.Math.Vector2.GetVectorAngleDegFromPos( newPos, obj.GetPos() );
							satD.m_Target = obj;
							satD.m_WaitTime = SATELLITE_WAIT_TIME;
						} else {
							satD.m_LifeTime -= frame_time;
							
							if (satD.m_LifeTime <= 0.0f) {
								isDestroy = true;
							}	
						}
					}
				}

				if (isDestroy) {
					satObj.End( CObject.EndType.Timeout );
					SetReferenceObject( refObjId, null );
					ClearSatelliteData( i );
				} else {
					// While locked (m_WaitTime nonzero) the satellite is not moved, so it keeps
					// its spot until it fires.
					if (satD.m_WaitTime == 0.0f) {
						satObj.SetPos( m_Pos.x + satD.m_PosOffset.x, m_Pos.y + satD.m_PosOffset.y, m_Pos.z + satD.m_PosOffset.z );
					}
				}
			}
		}
		
		//-------------------------------------
		private bool AddMagicSprite( CPlayerStatusData psd, CDBSkillData sd, SkillId skill_id, float skill_rate ){
			// One sprite per level: the slot index is the level offset, and a busy slot refuses
			// the cast, so no MP is spent.
			int idx = (int)skill_id - (int)SkillId.MagicSprite_Lv1;
			CMagicSpriteData magD = m_MagicSpriteData[idx];
			if (magD.m_bUse) {
				return false;
			}

			CDBObjectData o_data = CDBParam.GetObjectData( sd.m_ObjectId );
			CObject_Effect obj = CObjectMan.GetInstance().AddEffect( EffectId.MagicSpriteBall, 1000, 0.0f );
			if (obj != null) {
				obj.SetPos( m_Pos );
				obj.SetScale( o_data.m_BaseScale, o_data.m_BaseScale );

				int lv = (int)skill_id - (int)SkillId.Satellite_Lv1;
				float lifeTime = sd.m_ParamI[1];
				float offset = Mathf.Max(sd.m_RandomPosX, sd.m_RandomPosY);
				float rotOfs = Utility.DegToRad(Utility.RAND_BS(0, 360));

				magD.m_SkillId = skill_id;
				magD.m_SkillRate = skill_rate;
				magD.m_LifeTime = lifeTime;
				// Random starting phases give each sprite its own wobble path.
				magD.m_MoveAngle.x = Utility.RAND_F_BS(0.0f, 360.0f);
				magD.m_MoveAngle.y = Utility.RAND_F_BS(0.0f, 360.0f);
				magD.m_MoveAngle.z = Utility.RAND_F_BS(0.0f, 360.0f);
				magD.m_Itpl.End();
				magD.m_Itpl.SetValue( 0.0f );
				// The sprite drifts out over MAGIC_SPRITE_WAIT_TIME as the interpolator goes from
				// 0 to 1.
				magD.m_Itpl.Start( CInterpolate.Type.Normal, 0.0f, MAGIC_SPRITE_WAIT_TIME, 1.0f );
				magD.m_bUse = true;

				var refObjId = (RefObjId)((int)RefObjId.Effect_MagicSprite1 + idx);
				SetReferenceObject( refObjId, obj );
				return true;
			}
			return false;
		}

		//-------------------------------------
		private void ClearMagicSpriteData(int idx) {
			var magD = m_MagicSpriteData[idx];
			magD.m_SkillId = SkillId.Invalid;
			magD.m_SkillRate = 0.0f;
			magD.m_LifeTime = 0.0f;
			magD.m_WaitTime = 0.0f;
			magD.m_PosOffset.x = 0.0f;
			magD.m_PosOffset.y = 0.0f;
			magD.m_PosOffset.z = 0.0f;
			magD.m_Itpl.End();
			magD.m_bUse = false;
		}

		//-------------------------------------
		private void ClearMagicSpriteDataAll() {
			for (int i=0; i<m_MagicSpriteData.Length; i++) {
				ClearMagicSpriteData( i );
			}
		}
		//-------------------------------------
		private void UpdateMagicSprite() {
			float frame_time = Lib.CSystem.GetInstance().GetFrameTime();

			for (int i=0; i<m_MagicSpriteData.Length; i++) {
				if (!m_MagicSpriteData[i].m_bUse) {
					continue;
				}

				bool isDestroy = false;
				var magD = m_MagicSpriteData[i];
				var refObjId = (RefObjId)((int)RefObjId.Effect_MagicSprite1 + i);
				var magObj = GetReferenceObject(refObjId);

				if (magD.m_Itpl.IsBusy()) {
					magD.m_Itpl.OnUpdate();
				}

				int lv = (int)magD.m_SkillId - (int)SkillId.MagicSprite_Lv1;
				// Level factor 0.8 + 0.1 * (lv + 1) / 3: level 1 gives about 0.833 and level 3
				// gives 0.9.
				float mag = (0.8f + 0.1f * (lv+1) / 3);

				magD.m_MoveAngle.x += MAGIC_SPRITE_MOVE_ANGLE_X * mag;
				if (magD.m_MoveAngle.x > 360.0f) {
					magD.m_MoveAngle.x -= 360.0f;
				}
				magD.m_MoveAngle.y += MAGIC_SPRITE_MOVE_ANGLE_Y * mag;
				if (magD.m_MoveAngle.y > 360.0f) {
					magD.m_MoveAngle.y -= 360.0f;
				}
				magD.m_MoveAngle.z += MAGIC_SPRITE_MOVE_ANGLE_Z * mag;
				if (magD.m_MoveAngle.z > 360.0f) {
					magD.m_MoveAngle.z -= 360.0f;
				}
				float itpl = magD.m_Itpl.GetValue();
				// The offset is a separate cosine on each axis, up to 40, 32 and 16 units, plus a
				// height of base height + 10.
				magD.m_PosOffset.x = Mathf.Cos( Utility.DegToRad(magD.m_MoveAngle.x) ) * MAGIC_SPRITE_MOVE_RANGE_X * itpl;
				magD.m_PosOffset.y = Mathf.Cos( Utility.DegToRad(magD.m_MoveAngle.y) ) * MAGIC_SPRITE_MOVE_RANGE_Y * itpl;
				magD.m_PosOffset.z = Mathf.Cos( Utility.DegToRad(magD.m_MoveAngle.z) ) * MAGIC_SPRITE_MOVE_RANGE_Z * itpl + m_ObjData.m_BaseHeight + 10.0f;

				if (!magD.m_Itpl.IsBusy()) {

					// Fires in bursts: each shot adds interval to both timers, and when
					// m_ReloadTime reaches reloadNum * interval the wait becomes reloadTime. With
					// 3 shots, interval 0.2 and reload 1.5, shots fire at 0, 0.2 and 0.4 s, then
					// pause 1.5 s.
					if (magD.m_WaitTime <= 0.0f) {
						var pos = magObj.GetPos();

						var om = CObjectMan.GetInstance();
						CDBSkillData db_sd = CDBParam.GetSkillData( magD.m_SkillId );
						CDBObjectData db_obj = CDBParam.GetObjectData( db_sd.m_ObjectId );
						var player = CPlayData.GetInstance().GetPlayerStatusData();
						
						float dist = db_obj.m_MoveSpeed * ( AUTO_LOCK_SEARCH_ANGLE_WAIT * db_obj.m_LifeTime * 0.5f);
		
						var obj = om.GetNearObject( ObjectType.Enemy, ObjectType.Generator, null, pos, m_DirVec, 360.0f, dist, db_obj.m_ColMapW * 4, (uint)ObjectSubType.Attr_Shield );
						if (obj != null) {
							float angle = Lib.Math.Vector2.GetVectorAngleDegFromPos( pos, obj.GetPos() );

							CObject_Bullet bull_obj = CreateBullet_Simple( db_sd.m_ObjectId, pos.x, pos.y, pos.z, ObjectSubType.Invalid, angle, 0.0f );
							if( bull_obj != null ){
								bull_obj.SetAttackValue( player.GetAttack(), magD.m_SkillRate, player.m_DamageRandomRate, true );
							}
							
							int reloadNum = db_sd.m_ParamI[0];
							float interval = db_sd.m_ParamF[0];
							float reloadTime = db_sd.m_ParamF[1];
							float reloadOverTime =  reloadNum * interval;
							magD.m_WaitTime += interval;
							magD.m_ReloadTime += interval;
							
							if (magD.m_ReloadTime >= reloadOverTime) {
								magD.m_WaitTime = reloadTime;
								magD.m_ReloadTime = 0.0f;
							}
						} else {
							// With no enemy in reach the burst counter decays back toward zero.
							if (magD.m_ReloadTime > 0.0f) {
								magD.m_ReloadTime -= frame_time;
								if (magD.m_ReloadTime <= 0.0f) {
									magD.m_ReloadTime = 0.0f;
								}
							}
							
						}
					} else {
						magD.m_WaitTime -= frame_time;
					}

					// Lifetime ticks on every update after spawning, with or without a target.
					magD.m_LifeTime -= frame_time;
					if (magD.m_LifeTime <= 0.0f) {
						isDestroy = true;
					}	
				}

				if (isDestroy) {
					magObj.End( CObject.EndType.Timeout );
					SetReferenceObject( refObjId, null );
					ClearMagicSpriteData( i );
				} else {
					// Unlike satellites, sprites follow the player every frame.
					magObj.SetPos( m_Pos.x + magD.m_PosOffset.x, m_Pos.y + magD.m_PosOffset.y, m_Pos.z + magD.m_PosOffset.z );
				}
			}
		}
		
		//-------------------------------------
		private void ReleaseAutoLockTarget(){
			// Releasing also fades the marker out; with no target nothing happens, so a running
			// fade is not restarted.
			if( m_Target == null ){
				return;
			}

			SetTarget( null );
			
			m_LockIconFade.Abort();
			m_LockIconFade.StartFade_Time1( LOCK_ICON_FADE_TIME, 0.0f );
		}

		//-------------------------------------
		private bool UseMp( ActionType act_type ){
			
			CPlayerStatusData player = CPlayData.GetInstance().GetPlayerStatusData();
			SkillId skill_id =  CPlayData.GetInstance().GetSkillIdFromActionType( act_type );
			CDBSkillData skill_data = CDBParam.GetSkillData( skill_id );
			// The cost is truncated to whole MP: 10 * 0.85 = 8.5 charges 8.
			int use_mp = (int)((float)skill_data.m_UseMP * player.m_UseMpRate);		//　状態効果/装備品効果などによる消費MP変動値
			
			return UseMp( (float)use_mp );
		}
		
		//-------------------------------------
		private bool UseMp( float Use_mp ){
			
			CPlayerStatusData player = CPlayData.GetInstance().GetPlayerStatusData();
			// Any MP spent restarts the regeneration ramp.
			player.m_Mp -= Use_mp;
			
			m_RecoveryTimerMp = 0.0f;
			
			return true;
		}
		
		//-------------------------------------
		private bool IsUsableActionTimer( ActionType actType ){
			// Both the shared shot cooldown and this action's gauge must be ready; missing action
			// data counts as ready.
			if( m_ActionTimer > 0.0f ){
				return false;
			}
			
			// アクションタイマーに空きがあるか？
			var act_d = CPlayData.GetInstance().GetPlayerActionData( actType );
			if (act_d != null && !act_d.IsUsableAction() ){
				return false;
			}
			
			return true;
		}
	}
}
