/*
 * Runs an enemy spawner that keeps its own spawned enemies topped up to a count set by difficulty
 * and boss status, and dies like an enemy when its HP runs out. OnInit sets the spawn count and
 * interval, builds a weighted table of enemy IDs from the map's difficulty data and arms the first
 * timer. Each frame OnUpdatePre drives the Idle or Die state and puts out a periodic DarkBall
 * effect. In Idle, a timer picks an ID from the table and places it on a ring around the spawner.
 * Spawned enemies are tagged with this object's serial number, so the live count can be read back.
 * In Die, a three-phase sequence squashes and fades the object, then ends it.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen {
public class CObject_Generator : CObject_Character {

	// 定数.

	// 敵生成間隔時間 初回.
	public const float ENEMY_GENERATE_INTERVAL_TIME_FIRST		= 3.0f;
	// 敵生成間隔時間 ボス待機初回.
	public const float ENEMY_GENERATE_INTERVAL_TIME_WAIT		= 3.0f;
	// 敵生成間隔時間 ボス待機.
	public const float ENEMY_GENERATE_WAIT_TIME					= 1.0f;
	// 敵生成間隔時間 ランダム幅 割合.
	public const float ENEMY_GENERATE_INTERVAL_TIME_RND_RATE	= 0.25f;

	// 敵を置く演出 基準時間.
	public const float EFFECT_GENERATE_TIME						= 0.6f;
	// 敵を置く演出 ランダム幅.
	public const float EFFECT_GENERATE_TIME_RND					= 0.2f;

	// 最大ジェネレート情報数.
	public const int GEN_OBJ_LIST_NUM							= 16;


	// クラス.

	// ジェネレート情報.
	public class CGenerateObjectData {
		// コンストラクタ.
		public CGenerateObjectData() {
		}
		// ID.
		public ObjectId		m_ObjectId;
		// ランダム値.
		public int			m_RandomValue;
	}
	/// <summary>
	/// Weighted spawn table. Only the first m_GenObjDataNum slots are in use, and
	/// m_TotalRandomValue is the sum of their m_RandomValue weights.
	/// </summary>
	protected CGenerateObjectData[] m_GenObjData;
	protected int m_GenObjDataNum;				// ジェネレート情報数.
	protected int m_TotalRandomValue;			// ジェネレートランダム総数.
	protected int m_GenerateNum;				// 生成数.
	protected float m_GenerateInterval;			// 生成間隔時間.
	protected float m_GenerateTimer;			// 生成タイマー.
	protected bool m_bGenerateWait;				// 生成待機中.
	protected float m_EffectTimer;				// エフェクト出現タイマー.
	protected bool m_bBossGenerator;			// ボス生成か.

	// コンストラクタ.
	public CObject_Generator() : base(ObjectType.Generator) {
		// All GEN_OBJ_LIST_NUM (16) slots are allocated once here and then reused. OnInit only
		// resets their contents, so the table can never hold more than 16 entries.
		m_GenObjData = new CGenerateObjectData[GEN_OBJ_LIST_NUM];
		for ( int i = 0; i < m_GenObjData.Length; i++ ) {
			m_GenObjData[i] = new CGenerateObjectData();
		}
	}

	// 初期化.
	public override void OnInit() {
		base.OnInit();

		m_MoveDir.x				= 0.0f;
		m_MoveDir.y				= 0.0f;

		for ( int i = 0; i < m_GenObjData.Length; i++ ) {
			m_GenObjData[i].m_ObjectId		= ObjectId.Invalid;
			m_GenObjData[i].m_RandomValue	= 0;
		}
		m_GenObjDataNum			= 0;
		m_TotalRandomValue		= 0;


		m_GenerateTimer			= 0.0f;
		m_bGenerateWait			= false;
		m_EffectTimer			= EFFECT_GENERATE_TIME;
		m_bBossGenerator		= false;

		// Each of the 16 *_BOSS generator IDs marks a boss generator. This raises the spawn count
		// on Normal and Hard, lengthens the interval to 12 s, and adds the attached light effect
		// below.
		switch ( m_ObjectId ) {
		case ObjectId.ENEMY_GENERATOR_S1A1_BOSS:
		case ObjectId.ENEMY_GENERATOR_S1A2_BOSS:
		case ObjectId.ENEMY_GENERATOR_S1A3_BOSS:
		case ObjectId.ENEMY_GENERATOR_S1A4_BOSS:
		case ObjectId.ENEMY_GENERATOR_S2A1_BOSS:
		case ObjectId.ENEMY_GENERATOR_S2A2_BOSS:
		case ObjectId.ENEMY_GENERATOR_S2A3_BOSS:
		case ObjectId.ENEMY_GENERATOR_S2A4_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A1_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A2_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A3_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A4_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A5_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A6_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A7_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A8_BOSS:
			// ボス生成ジェネレーター設定.
			m_bBossGenerator = true;
			break;
		}

		// マップIDから敵を決める.
		CPlayData play_data					= CPlayData.GetInstance();


		// 生成数/生成間隔取得.
		DifficultyType difficulty			= play_data.GetDifficultyType();

		// Example: on Hard, a non-boss generator keeps up to 3 of its enemies alive with a 10 s
		// base interval. Any difficulty other than Normal or Hard allows 1 enemy every 10 s,
		// whether or not it is a boss generator.
		switch ( difficulty ) {
		case DifficultyType.Normal:
			if ( m_bBossGenerator ) {
				m_GenerateNum			= 3;
				m_GenerateInterval		= 12.0f;
			} else {
				m_GenerateNum			= 2;
				m_GenerateInterval		= 10.0f;
			}
			break;
		case DifficultyType.Hard:
			if ( m_bBossGenerator ) {
				m_GenerateNum			= 4;
				m_GenerateInterval		= 12.0f;
			} else {
				m_GenerateNum			= 3;
				m_GenerateInterval		= 10.0f;
			}
			break;
		default:
			m_GenerateNum			= 1;
			m_GenerateInterval		= 10.0f;
			break;
		}

		// On map S3A6P4 these three boss generators spawn one fewer enemy. On the default
		// difficulty, 1 becomes 0, and UpdateState_Idle then never spawns anything.
		if ( m_ObjectId == ObjectId.ENEMY_GENERATOR_S3A5_BOSS ||
			 m_ObjectId == ObjectId.ENEMY_GENERATOR_S3A6_BOSS ||
			 m_ObjectId == ObjectId.ENEMY_GENERATOR_S3A7_BOSS ) {

			MapId map_id		= play_data.GetMapId();
			if ( map_id == MapId.S3A6P4 ) {
				m_GenerateNum--;
			}
		}

		// 生成データ取得.
		MapId map_id2						= play_data.GetMapId();
		CDBMapData.CDifficultyData diff_data;

		diff_data			= CDBParam.GetMapDifficultyData( map_id2, difficulty );

		// Rows with a zero or negative weight, or an Invalid ID, are skipped, so they add nothing
		// to the total and can never be picked. At most 16 usable rows fit in the table.
		for ( int i = 0; i < diff_data.m_EnemyGenerateData.Length; i++ ) {
			CDBMapData.CEnemyGenerateData gen_data	= diff_data.m_EnemyGenerateData[i];

			if ( gen_data.m_Rate <= 0 || gen_data.m_ObjectId == ObjectId.Invalid ) {
				continue;
			}

			AddGenerateObjectId( gen_data.m_ObjectId, gen_data.m_Rate );
		}

		// The first spawn uses the 3 s FIRST base instead of the difficulty interval, so the first
		// enemy appears after 2.25 to 3 s if GetRandRate stays within 0 to 1.
		m_GenerateTimer		= GetGenerateTimeRandom( true );

		if ( m_bBossGenerator ) {
			// ボス生成ジェネレーターの光.
			CObject_Effect eff	= CObjectMan.GetInstance().AddEffect( EffectId.EnemyLight_Generator,
														   1000, 0.0f );
			if ( eff != null ) {
				eff.SetScale( m_ObjData.m_BaseScale );
				// The light rides on the generator and is registered as Effect_EnemyCommon, so
				// ProcReleaseReferenceObject can end it when that reference is released.
				eff.SetRideObject( this );
				SetReferenceObject( RefObjId.Effect_EnemyCommon, eff );
			}
		}

		SetObjectForce( ObjectForce.Enemy );

		// パラメータセット.
		m_ObjAtkData.m_Attack			= m_ObjData.m_Attack_Main;
		m_ObjAtkData.SetBlowParam( 10.0f, 4.0f, 0.0f );

		ChangeState( State.Idle );
	}
	
	// 解放.
	public override void OnExit() {
		// Skips the base teardown for an object whose OnInit never completed.
		if ( !m_bInit ) {
			return;
		}

		base.OnExit();
	}

	// 開始処理.
	public override void OnStart() {
		base.OnStart();
	}

	// 更新前.
	public override void OnUpdatePre() {
		if ( IsEnd() ) {
			return;
		}

		// 加算前共通処理.
		base.OnUpdatePre();

		// 状態別更新.
		switch ( m_State ) {
		case State.Idle:
			UpdateState_Idle();
			break;
		case State.Die:
			UpdateState_Die();
			break;
		}

		// エフェクト処理.
		m_EffectTimer			-= CSystem.GetInstance().GetFrameTime();
		// The timer starts at 0.6 s in OnInit, so the first DarkBall appears 0.6 s after init. The
		// effect keeps coming during the Die state as well, until the object ends.
		if ( m_EffectTimer <= 0.0f ) {

			CObject_Effect obj	= CObjectMan.GetInstance().AddEffect( EffectId.DarkBall,
													1000, 0.0f );
			if ( obj != null ) {
				obj.SetPos( m_Pos.x, m_Pos.y );
				obj.SetScale( m_ObjData.m_BaseScale );
			}

			// The next delay is 0.6 s plus up to 0.2 s. For example, a rate of 0.5 gives 0.7 s.
			m_EffectTimer		= EFFECT_GENERATE_TIME + EFFECT_GENERATE_TIME_RND * Utility.GetRandRate();
		}

		// 当たり判定の更新.
		UpdateCollision();
	}

	// 更新後.
	public override void OnUpdatePost() {
		if ( IsEnd() ) {
			return;
		}

		// 加算前共通処理.
		base.OnUpdatePost();
	}

	// 描画.
	public override void OnRender() {
		
		base.OnRender();
	}

	// ダメージを受けた時の処理.
	public override void OnReceivedDamage( Vector3 col_pos, CObject obj, CAttackData atk_data ) {
		base.OnReceivedDamage( col_pos, obj, atk_data );

		// The shared static damage record is read after the base call. When it reports death, the
		// state becomes Die, and from then on IsReceiveDamage switches off both collision checks.
		CDamageData damage_data		= CObject.s_DamageData;

		// HPが0になったら死亡状態へ.
		if ( damage_data.m_bDead ) {
			ChangeState( State.Die );
		}
	}

	// マップ当たり判定.
	public override void OnCollideMap( Vector3 col_vec ) {
		if ( IsEnd() ) {
			return;
		}
	}

	// アニメセット.
	protected override void SetAnimSet() {
		
		switch ( m_ObjectId ) {
		case ObjectId.ENEMY_GENERATOR_S1A1:
		case ObjectId.ENEMY_GENERATOR_S1A1_BOSS:
		case ObjectId.ENEMY_GENERATOR_S1A2:
		case ObjectId.ENEMY_GENERATOR_S1A2_BOSS:
		case ObjectId.ENEMY_GENERATOR_S1A3:
		case ObjectId.ENEMY_GENERATOR_S1A3_BOSS:
		case ObjectId.ENEMY_GENERATOR_S1A4:
		case ObjectId.ENEMY_GENERATOR_S1A4_BOSS:
		case ObjectId.ENEMY_GENERATOR_S2A1:
		case ObjectId.ENEMY_GENERATOR_S2A1_BOSS:
		case ObjectId.ENEMY_GENERATOR_S2A2:
		case ObjectId.ENEMY_GENERATOR_S2A2_BOSS:
		case ObjectId.ENEMY_GENERATOR_S2A3:
		case ObjectId.ENEMY_GENERATOR_S2A3_BOSS:
		case ObjectId.ENEMY_GENERATOR_S2A4:
		case ObjectId.ENEMY_GENERATOR_S2A4_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A1:
		case ObjectId.ENEMY_GENERATOR_S3A1_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A2:
		case ObjectId.ENEMY_GENERATOR_S3A2_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A3:
		case ObjectId.ENEMY_GENERATOR_S3A3_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A4:
		case ObjectId.ENEMY_GENERATOR_S3A4_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A5:
		case ObjectId.ENEMY_GENERATOR_S3A5_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A6:
		case ObjectId.ENEMY_GENERATOR_S3A6_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A7:
		case ObjectId.ENEMY_GENERATOR_S3A7_BOSS:
		case ObjectId.ENEMY_GENERATOR_S3A8:
		case ObjectId.ENEMY_GENERATOR_S3A8_BOSS:
			CAnimSet.CData anim_data	= m_AnimSet.m_Data[0];

			anim_data.m_AnimId[0]		= AnimDataId.ENEMY_GENERATOR_01_D_WAIT;
			anim_data.m_AnimId[2]		= AnimDataId.ENEMY_GENERATOR_01_D_WAIT;
			anim_data.m_AnimId[1]		= AnimDataId.ENEMY_GENERATOR_01_D_WAIT;
			anim_data.m_AnimId[3]		= AnimDataId.ENEMY_GENERATOR_01_D_WAIT;
			break;
		}
	}

	// 攻撃の当たり判定が有効かどうか取得.
	public override bool IsValidColision_Attack() {
		// Attack and damage collision are both active only while the generator is alive and in
		// Idle. A dying generator therefore neither hurts the player nor takes further hits.
		return base.IsValidColision_Attack()
			&& IsReceiveDamage();
	}

	// ダメージの当たり判定が有効かどうか取得.
	public override bool IsValidColision_Damage() {
		return base.IsValidColision_Damage()
			&& IsReceiveDamage();
	}

	// ジェネレートIDを加える.
	public void AddGenerateObjectId( ObjectId obj_id, int rnd_val ) {
		// There is no bound check here: the call writes slot m_GenObjDataNum directly. Callers
		// must keep the total number of entries at or below GEN_OBJ_LIST_NUM between calls to
		// OnInit.
		m_GenObjData[m_GenObjDataNum].m_ObjectId		= obj_id;
		m_GenObjData[m_GenObjDataNum].m_RandomValue		= rnd_val;
		m_GenObjDataNum++;

		// m_TotalRandomValue is reset in OnInit together with the entries.
		m_TotalRandomValue	+= rnd_val;
	}

	// ダメージが受けられる状態か.
	protected override bool IsReceiveDamage() {
		if ( IsEnd() ) {
			return false;
		}
		if ( m_State != State.Idle ) {
			return false;
		}

		return true;
	}

	// 状態アイドル時更新.
	private void UpdateState_Idle() {
		CPlayData play_data			= CPlayData.GetInstance();
		// While the game is paused the timer is not decremented, so spawning freezes rather than
		// catching up later.
		if ( play_data.IsGamePause() ) {
			return;
		}

		// A count of zero or below disables spawning entirely, even though the effect and
		// collision updates still run.
		if ( m_GenerateNum <= 0 ) {
			return;
		}

		float dt					= CSystem.GetInstance().GetFrameTime();
		CObjectMan obj_man			= CObjectMan.GetInstance();

		// The timer is always re-armed with a positive value after it fires, so this check only
		// fails when the count guard above has already returned.
		if ( m_GenerateTimer > 0.0f ) {
			m_GenerateTimer			-= dt;
			if ( m_GenerateTimer <= 0.0f ) {
				// Counts live enemies whose sub ID equals this generator's serial number. These
				// are exactly the ones tagged by SetSubID below, so other spawners' enemies do not
				// count toward m_GenerateNum.
				int g_num			= obj_man.GetObjectNumFromObjectSubID
												( ObjectType.Enemy,
												  GetSerialNo() );

				// In the waiting mode the generator only polls every ENEMY_GENERATE_WAIT_TIME (1
				// s). Once a slot frees up, it re-arms with a full delay instead of spawning at
				// once.
				if ( m_bGenerateWait ) {
					if ( g_num < m_GenerateNum ) {
						// GetGenerateTimeRandom is called while m_bGenerateWait is still true, so
						// it uses the 3 s WAIT base. Clearing the flag first would switch it to
						// the longer difficulty interval.
						m_GenerateTimer		= GetGenerateTimeRandom( false );
						m_bGenerateWait		= false;
					} else {
						m_GenerateTimer		= ENEMY_GENERATE_WAIT_TIME;
					}
				} else if ( g_num < m_GenerateNum ) {

					// ジェネレートID決める.
					int rnd				= Utility.RAND_BS( 0, m_TotalRandomValue );
					ObjectId obj_id		= ObjectId.Invalid;

					// Walks the weights, subtracting each one until the remainder fits. Example:
					// weights 30 and 70 with rnd 45 gives 45 > 30, so rnd becomes 15; 15 <= 70, so
					// the second ID is picked.
					for ( int i = 0; i < m_GenObjDataNum; i++ ) {
						if ( rnd > m_GenObjData[i].m_RandomValue ) {
							rnd			-= m_GenObjData[i].m_RandomValue;
						} else {
							obj_id			= m_GenObjData[i].m_ObjectId;
							break;
						}
					}

					// If rnd exceeds every weight, or the table is empty, no enemy is made, but
					// the timer is still re-armed below.
					if ( obj_id != ObjectId.Invalid ) {

						// 出現演出用オブジェクトを出す場合はここで作る.
						float gen_deg			= (float)Utility.RAND_BS( 0, 360 );
						float distance			= Utility.RAND_F_MM( 16.0f, 32.0f );

						Vector2 gen_pos			= Telvefen.Lib.Work.Vector2.work1;
						gen_pos.x				= 0.0f;
						// The offset starts as a vector straight along Y, 16 to 32 units long and
						// scaled by the generator's base scale. It is then rotated by a random
						// whole-degree angle, so enemies land on a ring around the spawner.
						gen_pos.y				= distance * m_ObjData.m_BaseScale;

						Telvefen.Lib.Math.Vector2.Rotate( ref gen_pos, gen_deg );

						gen_pos.x				+= m_Pos.x;
						gen_pos.y				+= m_Pos.y;

						CObject obj				= obj_man.AddObject( ObjectType.Enemy, obj_id,
																		1000, 0.0f );
						if ( obj != null ) {
							obj.SetPos( gen_pos.x, gen_pos.y );
							// Tagging the enemy with this serial number is what lets
							// GetObjectNumFromObjectSubID count it toward this generator's limit.
							obj.SetSubID( GetSerialNo() );
						}
					}
					
					m_GenerateTimer			= GetGenerateTimeRandom( false );

				} else {
					// 満杯.
					m_GenerateTimer			= ENEMY_GENERATE_WAIT_TIME;
					// At the limit, the generator enters the waiting mode and checks again in 1 s.
					m_bGenerateWait			= true;
				}
			}
		}
	}

	// 状態死亡時更新.
	void UpdateState_Die() {
		float dt					= CSystem.GetInstance().GetFrameTime();

		switch ( m_StatePhase ) {
		// Runs once: drops items, bumps the destroy counter and attaches the disappear effect.
		// Phase 1 then runs for ENEMY_GENERATE_INTERVAL_TIME_RND_RATE, which is 0.25 s.
		case 0:
			// アイテムドロップ.
			DropItemAll();

			CPlayData.GetInstance().IncEnemyDestroyCount();

			// 消滅演出オブジェクト.
			CObject_Effect obj		= CObjectMan.GetInstance().AddEffect( EffectId.EnemyDisappear,
														1000, 0.0f );
			if ( obj != null ) {
				obj.SetScale( m_ObjData.m_BaseScale );
				obj.SetRideObject( this );
				SetReferenceObject( RefObjId.Effect_Disappear, obj );
			}

			// 復帰判定.
			m_StateTimer	= ENEMY_GENERATE_INTERVAL_TIME_RND_RATE;

			// 次のフェーズへ.
			m_StatePhase++;
			break;

		case 1:
			// 消滅演出面倒なのでタイマーだけで更新.
			m_StateTimer	-= dt;
			if ( m_StateTimer > 0.0f ) {

				// The rate rises from 0 to 1 as the timer runs out. Example: with 0.125 s left,
				// the rate is 0.5, giving scale (0.5, 1.5) and alpha 0.5, so the object thins
				// horizontally, stretches vertically and fades.
				float rate		= 1.0f - m_StateTimer / ENEMY_GENERATE_INTERVAL_TIME_RND_RATE;
				float scale_x	= 1.0f + -1.0f * rate;
				float scale_y	= 1.0f + 1.0f * rate;
				float alpha		= 1.0f - rate;

				SetScale( scale_x, scale_y );
				SetAlpha( alpha );

			} else {
				// Pins the final look exactly, because the last frame's timer may overshoot below
				// zero.
				SetScale( 0.0f, 2.0f );
				SetAlpha( 0.0f );

				// 復帰待機.
				m_StateTimer		= ENEMY_GENERATE_INTERVAL_TIME_RND_RATE;

				// 次のフェーズへ.
				m_StatePhase++;
			}
			break;

		case 2:
			// After a further 0.25 s the disappear effect reference is cleared and the object ends
			// with Defeat.
			m_StateTimer	-= dt;
			if ( m_StateTimer <= 0.0f ) {

				// 消滅.
				SetReferenceObject( RefObjId.Effect_Disappear, null );
				End( EndType.Defeat );
			}
			break;
		}
	}

	// 生成間隔時間からランダム値を算出する.
	private float GetGenerateTimeRandom( bool bFirst ) {

		// The factor spans 0.75 to 1.0 for rates of 0 to 1. Example: a rate of 0.4 gives 0.85, so
		// a 10 s interval becomes 8.5 s.
		float rnd			= 1.0f - ENEMY_GENERATE_INTERVAL_TIME_RND_RATE;
		rnd					+= ENEMY_GENERATE_INTERVAL_TIME_RND_RATE * Utility.GetRandRate();

		// The first-spawn case takes priority over the waiting mode, which takes priority over the
		// difficulty interval.
		if ( bFirst ) {
			return ( ENEMY_GENERATE_INTERVAL_TIME_FIRST * rnd );
		} else if ( m_bGenerateWait ) {
			return ( ENEMY_GENERATE_INTERVAL_TIME_WAIT * rnd );
		}

		return ( m_GenerateInterval * rnd );
	}

	// 参考オブジェクトの解放処理.
	protected override void ProcReleaseReferenceObject( RefObjId ro_id ) {
		switch ( ro_id ) {
		case RefObjId.Effect_EnemyCommon:
			CObject obj		= GetReferenceObject( ro_id );

			// Ends the attached light effect when its reference is released. Every other reference
			// is left to the base class.
			obj.End( EndType.None );
			break;
		
		default:
			base.ProcReleaseReferenceObject( ro_id );
			break;
		}
	}
}
}
