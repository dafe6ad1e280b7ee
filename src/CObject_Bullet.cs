/*
 * Runs every projectile and area attack as one object class, with behaviour chosen by m_ObjectId
 * in large switches. OnInit resets the fields, calls base.OnInit and then SetupParam, which sets
 * movement, homing, trail sprites, status ailments and blow values per id; OnStart then spawns the
 * opening effects and sounds. Each update, OnUpdatePre ramps speed, steers, moves and feeds trails
 * and repeating effects and sounds, then runs id-specific timed phases. OnUpdatePost counts the
 * lifetime and ages the already-hit list that OnGivenDamage fills. End spawns the follow-up
 * bullets or enemies and the closing effect.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen {
	/// <summary>
	/// 弾オブジェクト
	/// </summary>
	public class CObject_Bullet : CObject {
		/** 最大数：攻撃した敵リスト */
		public const int ATTACKED_OBJECT_LIST_NUM = 32;
		/** フェードにかかる秒数 */
		public const float SPR_PLY_FADE_TIME = 0.05f;

		/** 移動タイプ */
		private enum MoveType : int {
			/// <summary>
			/// Invalid only until SetupParam runs. SetupParam sets Normal, and switches the arcing
			/// kinds to Parabola alongside their StartBound call.
			/// </summary>
			Invalid = -1,
			/** 等速直線 */
			Normal = 0,
			/** 放物線 */
			Parabola,
			/** 終わり */
			Num
		}

		/// <summary>
		/// One slot of the already-hit list. A null m_Obj marks the slot free, and m_Timer counts
		/// down in UdpateAttackedObjectList until the slot is cleared.
		/// </summary>
		private class CAttackedObjectData {
			/** 攻撃した敵 */
			public CObject m_Obj;
			/** 残り時間 */
			public float m_Timer;

			public CAttackedObjectData() {}
		}


		/** 移動タイプ */
		private MoveType m_MoveType = MoveType.Invalid;

		/** ライフタイマー */
		private float m_LifeTimer;

		/** 移動速度 */
		private float m_MoveSpeed;

		/** エフェクトオブジェクト */
		private CObject_Effect m_Effect;

		/** エフェクトの拡大率 */
		private float m_EffectScale;
		/** エフェクトを出す間隔タイマー */
		private float m_EffectTimer;
		/** エフェクトを出す間隔 */
		private float m_EffectInterval;
		/** エフェクトを出す座標分散X */
		private float m_EffectRangeX;
		/** エフェクトを出す座標分散Y */
		private float m_EffectRangeY;

		/** SE */
		private float m_SeVolume;
		/** SE間隔タイマー */
		private float m_SeTimer;
		/** SE間隔 */
		private float m_SeInterval;
		/** SEの残り鳴らす回数 */
		private int m_SeNum;

		/** 移動速度の変化率の変化開始遅延カウンタ */
		private float m_MoveSpeedRateAddDelay;
		/** 移動速度の変化率の増加量 */
		private float m_MoveSpeedRateAdd;

		/** 親の攻撃力 */
		private float m_ParentAttack;
		/** 親の攻撃力の級数に対する攻撃力レート */
		private float m_ParentAttackRate = 1.0f;
		/** 親の最終ダメージに対するランダムで与えるレート */
		private float m_ParentRandomRate = 1.0f;

		/** 行動タイマー */
		private float m_ActionTimer;
		/** 行動フェーズ */
		private int m_ActionPhase;

		/** エフェクトId */
		private EffectId m_EffectId = EffectId.Invalid;
		/** SEId */
		private SeId m_SeId = SeId.Invalid;

		/** ターゲット位置 */
		private Vector3 m_TargetPos = new Vector3();
		/** ターゲット位置のセットフラグ */
		private bool m_bSetTargetPos;

		/** 単体スプライト */
		private CSpriteSimple m_SprSmp;
		/** 残像スプライト */
		private CSpriteTrail m_SprTrl;

		/** フェード */
		private CFade m_Fade = new CFade();
		/** 消去リクエストフラグ */
		private bool m_bEndRequest;

		/** 攻撃を与えた敵リスト */
		private CAttackedObjectData[] m_AttackedObjectData;


		/**
		 * コンストラクタ
		 */
		public CObject_Bullet()
				: base(ObjectType.Bullet) {
			// All 32 slots are allocated once here and only cleared afterwards, so the list
			// methods can index any slot without checking the slot itself for null.
			m_AttackedObjectData = new CAttackedObjectData[ATTACKED_OBJECT_LIST_NUM];
			for (int i = 0; i < m_AttackedObjectData.Length; i++) {
				m_AttackedObjectData[i] = new CAttackedObjectData();
			}
		}


		/// <summary>
		/// Angle history in degrees for the thunder blade segments, written by SetupParam and
		/// OnUpdatePre and read by UpdateCollision_Chara. It is static, so every thunder blade
		/// instance reads and writes the same 16 entries. The shift loop writes index lineNum,
		/// which keeps lineNum at 15 or less.
		/// </summary>
		private static float[] s_FloatArray = new float[16];


		/**
		 * ゲーム初期化
		 */
		public override void OnInit() {
			// Clears every per-use field first, so that SetupParam, called last, starts from known
			// values and only has to set what differs per id.
			m_LifeTimer = 0.0f;

			m_MoveType = MoveType.Invalid;
			m_MoveSpeed = 0.0f;

			m_Effect = null;
			m_EffectId = EffectId.Invalid;
			m_EffectScale = 0.0f;
			m_EffectTimer = 0.0f;
			m_EffectInterval = 0.0f;
			m_EffectRangeX = 0.0f;
			m_EffectRangeY = 0.0f;
			m_SeId = SeId.Invalid;
			m_SeVolume = 0.0f;
			m_SeTimer = 0.0f;
			m_SeInterval = 0.0f;
			m_SeNum = 0;

			m_MoveSpeedRateAddDelay = 0.0f;
			m_MoveSpeedRateAdd = 0.0f;

			// Neutral defaults. SetupParam overwrites all three through SetAttackValue(0, 1, 0.1),
			// so after OnInit m_ParentAttack equals the data's m_Attack_Main.
			m_ParentAttack = 1.0f;
			m_ParentAttackRate = 1.0f;
			m_ParentRandomRate = 0.1f;

			m_ActionTimer = 0.0f;
			m_ActionPhase = 0;

			// Attack collision starts enabled. SetupParam turns it off for delayed kinds such as
			// earth walls, icicles, the big rocks and the fire wall, and their phase code in
			// OnUpdatePre turns it back on at the moment of impact.
			m_bValidCollision_Attack = true;

			// Ends any running fade and clears the end request, so the next update takes the
			// normal path rather than the fade-out branch.
			m_Fade.End();
			m_bEndRequest = false;

			// Forgets every object hit earlier, so the bullet can hit anything again.
			ClearAttackedObjectList();

			// base.OnInit comes before SetupParam, so it cannot overwrite the per-id values that
			// SetupParam writes into inherited fields such as m_MoveDir and
			// m_MoveSpeedRate_Action.
			base.OnInit();

			SetupParam();
		}

		/**
		 * ゲーム終了
		 */
		public override void OnExit() {
			// Releases what this bullet holds. The sprites are destroyed and the referenced effect
			// is ended and unreferenced; each is then set to null, so a second call does nothing.
			base.OnExit();

			if (m_SprSmp != null) {
				m_SprSmp.OnDestroy();
				m_SprSmp = null;
			}
			
			if (m_SprTrl != null) {
				m_SprTrl.OnDestroy();
				m_SprTrl = null;
			}

			if (m_Effect != null) {
				m_Effect.End(EndType.Timeout);
				m_Effect.Unreference(this);
				m_Effect = null;
			}

		}

		/**
		 * ゲーム開始
		 */
		public override void OnStart() {
			// Effects stored in m_Effect are referenced by this bullet and moved with it in
			// OnUpdatePost until End, ReleaseReference or OnExit drops them. Effects held only in
			// a local variable are created at the spawn point and left to themselves.
			base.OnStart();

			CSoundMan sm = CSoundMan.GetInstance();

			// SE再生
			switch(m_ObjectId) {
			case ObjectId.BULLET_MAGIC_RAY_1:
			case ObjectId.BULLET_MAGIC_RAY_2:
			case ObjectId.BULLET_MAGIC_RAY_3:
			case ObjectId.BULLET_DEMON_ARC_MAGIC_RAY:
				sm.PlaySe(SeId.ShotMagicBullet, m_Pos, 0.8f);
				break;
			case ObjectId.BULLET_SATELLITE_1:
			case ObjectId.BULLET_SATELLITE_2:
			case ObjectId.BULLET_SATELLITE_3:
				sm.PlaySe(SeId.ShotMagicBullet, m_Pos, 1.0f);
				break;

			case ObjectId.BULLET_MAGIC_SPRITE_1:
			case ObjectId.BULLET_MAGIC_SPRITE_2:
			case ObjectId.BULLET_MAGIC_SPRITE_3:
				sm.PlaySe(SeId.ShotMagicBullet, m_Pos, 1.0f);
				break;

			case ObjectId.BULLET_GRAVITY_FIELD_1:
			case ObjectId.BULLET_GRAVITY_FIELD_2:
			case ObjectId.BULLET_GRAVITY_FIELD_3:
			case ObjectId.BULLET_DEMON_GRAVITY_FIELD:
				// Held in m_Effect. End ends it itself only when the field ends for a reason that
				// spawns no child.
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.GravityBall, 1000, 0.0f);
				if(m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale,m_ObjData.m_BaseScale);
					m_Effect.Reference(this);
				}
				break;

			case ObjectId.BULLET_BURST_BOMB_1:
			case ObjectId.BULLET_BURST_BOMB_2:
			case ObjectId.BULLET_BURST_BOMB_3:
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.BurstBombBall, 1000, 0.0f);
				if(m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale);
					m_Effect.Reference(this);
				}
				break;


			case ObjectId.BULLET_DIAMOND_DUST_1_CN:
			case ObjectId.BULLET_DIAMOND_DUST_1_C1:
			case ObjectId.BULLET_DIAMOND_DUST_1_C2:
			case ObjectId.BULLET_DIAMOND_DUST_1_C3:
			case ObjectId.BULLET_DIAMOND_DUST_2_CN:
			case ObjectId.BULLET_DIAMOND_DUST_2_C1:
			case ObjectId.BULLET_DIAMOND_DUST_2_C2:
			case ObjectId.BULLET_DIAMOND_DUST_2_C3:
			case ObjectId.BULLET_DIAMOND_DUST_3_CN:
			case ObjectId.BULLET_DIAMOND_DUST_3_C1:
			case ObjectId.BULLET_DIAMOND_DUST_3_C2:
			case ObjectId.BULLET_DIAMOND_DUST_3_C3:
				{
					// Assumes the twelve ids run in groups of four in CN, C1, C2, C3 order. For
					// DIAMOND_DUST_2_C2 the offset is 6, so groupNo is 1, shiftNo is 2 and eneNum
					// is 4 effects.
					int groupNo = ((int)m_ObjectId - (int)ObjectId.BULLET_DIAMOND_DUST_1_CN) / 4;
					int shiftNo = ((int)m_ObjectId - ((int)ObjectId.BULLET_DIAMOND_DUST_1_CN + (groupNo * 4)));
					int eneNum=2+shiftNo;

					CObject_Effect eff;
					for(int i=0; i<eneNum; i++) {
						// Crystal effect IDs are reached by adding to DiamondDust_Dust_1, so
						// those effect IDs must also be consecutive. Up to 5 are used, for C3.
						eff = CObjectMan.GetInstance().AddEffect(EffectId.DiamondDust_Dust_1 + i, 1000, 0.0f);
						if(eff != null) {
							eff.SetPos(m_Pos);
							eff.SetScale(m_ObjData.m_BaseScale, m_ObjData.m_BaseScale);
						}
					}
				}

				sm.PlaySe(SeId.DiamondDust, m_Pos, 1.0f);
				break;

			case ObjectId.BULLET_FREEZE_MIST_1:
			case ObjectId.BULLET_FREEZE_MIST_2:
			case ObjectId.BULLET_FREEZE_MIST_3:
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.FreezeMist, 1000, 0.0f);
				if(m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale);
					m_Effect.Reference(this);
				}
				sm.PlaySe(SeId.DiamondDust, m_Pos, 1.0f);
				break;

			case ObjectId.BULLET_THUNDER_SHOCK_1:
			case ObjectId.BULLET_THUNDER_SHOCK_2:
			case ObjectId.BULLET_THUNDER_SHOCK_3:
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.ThunderBall, 1000, 0.0f);
				// The effect is used only when one was created.
				if(m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetPosOffset(m_PosOffset.x, m_PosOffset.y, m_PosOffset.z);
					m_Effect.SetScale(m_ObjData.m_BaseScale * 1.25f);
					m_Effect.Reference(this);
				}
				// Starts a repeating spark sound at volume 0.4, every 0.4 seconds, with a count of
				// -1, which OnUpdatePre treats as no limit, so it sounds until the bullet ends.
				// The timer starts at 0, so the first one plays on the next update.
				SetSeParam(SeId.Spark, 0.4f, 0.4f, -1);
				break;

			case ObjectId.BULLET_THUNDER_BLADE_1_CN:
			case ObjectId.BULLET_THUNDER_BLADE_1_C1:
			case ObjectId.BULLET_THUNDER_BLADE_1_C2:
			case ObjectId.BULLET_THUNDER_BLADE_1_C3:
			case ObjectId.BULLET_THUNDER_BLADE_2_CN:
			case ObjectId.BULLET_THUNDER_BLADE_2_C1:
			case ObjectId.BULLET_THUNDER_BLADE_2_C2:
			case ObjectId.BULLET_THUNDER_BLADE_2_C3:
			case ObjectId.BULLET_THUNDER_BLADE_3_CN:
			case ObjectId.BULLET_THUNDER_BLADE_3_C1:
			case ObjectId.BULLET_THUNDER_BLADE_3_C2:
			case ObjectId.BULLET_THUNDER_BLADE_3_C3:
				// The blade takes its base direction from the object it rides, so m_ObjRide must
				// be set before OnStart. OnUpdatePre sweeps the segments around this direction.
				m_DirVec = m_ObjRide.GetDirVector();
				CSoundMan.GetInstance().PlaySe(SeId.ThunderBlade, m_Pos, 0.75f);
				break;
			case ObjectId.BULLET_LIGHTNING_1_CN:
			case ObjectId.BULLET_LIGHTNING_1_C1:
			case ObjectId.BULLET_LIGHTNING_1_C2:
			case ObjectId.BULLET_LIGHTNING_1_C3:
			case ObjectId.BULLET_LIGHTNING_2_CN:
			case ObjectId.BULLET_LIGHTNING_2_C1:
			case ObjectId.BULLET_LIGHTNING_2_C2:
			case ObjectId.BULLET_LIGHTNING_2_C3:
			case ObjectId.BULLET_LIGHTNING_3_CN:
			case ObjectId.BULLET_LIGHTNING_3_C1:
			case ObjectId.BULLET_LIGHTNING_3_C2:
			case ObjectId.BULLET_LIGHTNING_3_C3:
				{
					CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.Lightning, 1000, 0.0f);
					if(eff != null) {
						eff.SetPos(m_Pos);
						eff.SetScale(m_ObjData.m_BaseScale);
					}

					// SE再生
					CSoundMan.GetInstance().PlaySe(SeId.Lightning, m_Pos, 1.0f);
				}
				break;

			case ObjectId.BULLET_GRAVITY_FIELD_CHILD_1:
			case ObjectId.BULLET_GRAVITY_FIELD_CHILD_2:
			case ObjectId.BULLET_GRAVITY_FIELD_CHILD_3:
			case ObjectId.BULLET_DEMON_GRAVITY_FIELD_CHILD:
				// The field child's effect is drawn at 70% of the base scale, and End ends it when
				// the child ends.
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.GravityFiled, 1000, 0.0f);
				if(m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale * 0.70f);
					m_Effect.Reference(this);
				}

				sm.PlaySe(SeId.Gravity, m_Pos, 1.0f);
				break;

			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_CN:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C1:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C2:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C3:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_CN:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C1:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C2:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C3:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_CN:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C1:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C2:
			case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C3:
			case ObjectId.BULLET_EXPLODE_CHILD_1:
			case ObjectId.BULLET_EXPLODE_CHILD_2:
			case ObjectId.BULLET_EXPLODE_CHILD_3:
			case ObjectId.BULLET_BURST_BOMB_CHILD_1:
			case ObjectId.BULLET_BURST_BOMB_CHILD_2:
			case ObjectId.BULLET_BURST_BOMB_CHILD_3:
				{
					CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.DamageFire_Explode, 1000, 0.0f);
					if(eff != null) {
						eff.SetPos(m_Pos);
						eff.SetScale(m_ObjData.m_BaseScale);
					}

					// SE再生
					float volRate = 1.0f;
					// Picks the volume by the id range the bullet falls in, which relies on each
					// family's ids being consecutive: flame lance explosions 0.5, explode children
					// 0.8, burst bomb children 1.0.
					if( (int)m_ObjectId >= (int)ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_CN &&
						(int)m_ObjectId <= (int)ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C3) {
						volRate = 0.50f;
					}else if( (int)m_ObjectId >= (int)ObjectId.BULLET_EXPLODE_CHILD_1 &&
							  (int)m_ObjectId <= (int)ObjectId.BULLET_EXPLODE_CHILD_3) {
						volRate = 0.80f;
					}else if( (int)m_ObjectId >= (int)ObjectId.BULLET_BURST_BOMB_CHILD_1 &&
							  (int)m_ObjectId <= (int)ObjectId.BULLET_BURST_BOMB_CHILD_3) {
						volRate = 1.0f;
					}

					CSoundMan.GetInstance().PlaySe(SeId.Explode_L, m_Pos, volRate);
				}
				break;
			case ObjectId.BULLET_ICICLE_1:
			case ObjectId.BULLET_ICICLE_2:
			case ObjectId.BULLET_ICICLE_3:
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.Icicle, 1000, 0.0f);
				if(m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale);
					m_Effect.Reference(this);
				}
				break;

			case ObjectId.BULLET_SLIME_GAS_POISON:
				{
					// j starts at -1 and advances only when an effect was created, so the two layers
					// stack at y-1 and y with no gaps, even if one fails.
					int j = -1;
					CObject_Effect t;
					for (int i = (int)EffectId.GasPoison_Lite_U; i <= (int)EffectId.GasPoison_Lite_D; i++) {
						t = CObjectMan.GetInstance().AddEffect((EffectId)i, 1000, 0.0f);
						if (t != null) {
							t.SetPos(m_Pos.x, m_Pos.y + j, m_Pos.z);
							t.SetScale(m_ObjData.m_BaseScale, m_ObjData.m_BaseScale);
							j++;
						}
					}
				}
				break;
			case ObjectId.BULLET_SLIME_STAGNENT_A:
			case ObjectId.BULLET_SLIME_STAGNENT_B:
			case ObjectId.BULLET_SLIME_STAGNENT_C:
			case ObjectId.BULLET_SLIME_STAGNENT_D:
			case ObjectId.BULLET_SLIME_STAGNENT_BOSS:
			case ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP:
			case ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP_CHILD:
				// Puddles keep their animation paused until OnFallGround unpauses it when they
				// land.
				m_Anim.SetPauseFlag(true);
				break;

			case ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_A:
			case ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_B:
			case ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_C:
			case ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_D:
				{
					// Normal kobold strikes show the impact at half the base scale; critical ones
					// use 0.8.
					CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.ImpactL, 1000, 0.0f);

					if (eff != null) {
						eff.SetPos(m_Pos);
						eff.SetScale(0.5f * m_ObjData.m_BaseScale);
					}
				}
				break;

			case ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_A:
			case ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_B:
			case ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_C:
			case ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_D:
				{
					CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.ImpactL, 1000, 0.0f);

					if (eff != null) {
						eff.SetPos(m_Pos);
						eff.SetScale(0.8f * m_ObjData.m_BaseScale);
					}
				}				
				break;

			case ObjectId.BULLET_GOLEM_EARTH_SHAKE_A:
			case ObjectId.BULLET_GOLEM_EARTH_SHAKE_B:
			case ObjectId.BULLET_GOLEM_EARTH_SHAKE_C:
			case ObjectId.BULLET_GOLEM_EARTH_SHAKE_D:
			case ObjectId.BULLET_GOLEM_EARTH_SHAKE_SP:
			case ObjectId.BULLET_GOLEM_EARTH_SHAKE_BOSS:
				{
					CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.ImpactL, 1000, 0.0f);

					if (eff != null) {
						eff.SetPos(m_Pos);
						eff.SetScale(m_ObjData.m_BaseScale);
					}

					sm.PlaySe(SeId.EarthStrike, m_Pos, 1.0f);
				}
				break;

			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_A:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_B:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_C:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_D:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_SP:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_ROCK:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_FIRE:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_POISON:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_FIRE:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_POISON:
				sm.PlaySe(SeId.EarthStrike, m_Pos, 1.0f);
				break;

			case ObjectId.BULLET_GOLEM_EARTH_WALL_A:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_B:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_C:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_D:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_SP:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_ROCK:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON:
				sm.PlaySe(SeId.EarthWall, m_Pos, 1.0f);
				break;

			case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE_GAS:
				{
					// Same stacking as the slime gas above, with the hell fire smoke layers.
					int j = -1;
					CObject_Effect t;
					for (int i = (int)EffectId.HellFireWallSmoke_U; i <= (int)EffectId.HellFireWallSmoke_D; i++) {
						t = CObjectMan.GetInstance().AddEffect((EffectId)i, 1000, 0.0f);
						if (t != null) {
							t.SetPos(m_Pos.x, m_Pos.y + j, m_Pos.z);
							t.SetScale(m_ObjData.m_BaseScale, m_ObjData.m_BaseScale);
							j++;
						}
					}
				}
				break;
			case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON_GAS:
				{
					int j = -1;
					CObject_Effect t;
					for (int i = (int)EffectId.GasPoison_Lite_U; i <= (int)EffectId.GasPoison_Lite_D; i++) {
						t = CObjectMan.GetInstance().AddEffect((EffectId)i, 1000, 0.0f);
						if (t != null) {
							t.SetPos(m_Pos.x, m_Pos.y + j, m_Pos.z);
							t.SetScale(m_ObjData.m_BaseScale, m_ObjData.m_BaseScale);
							j++;
						}
					}
				}
				break;

			case ObjectId.BULLET_GOLEM_ROCK_SP_A_L:
			case ObjectId.BULLET_GOLEM_ROCK_SP_B_L:
				if (m_Target != null) {
					Vector3 pos = m_Target.GetPos();
					SetPosDiff(pos.x, pos.y);
				}
				break;
			case ObjectId.BULLET_GOLEM_ROCK_FIRE_GROUND_SP_A:
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.HellFireGround, 1000, 0.0f);
				if (m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale);
					m_Effect.Reference(this);
				}
				break;

			case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_1ST:
			case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_2ND:
			case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_SP_1ST:
			case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_SP_2ND:
				{
					CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.DamageFire_Explode, 1000, 0.0f);
					if(eff != null) {
						eff.SetPos(m_Pos);
						eff.SetScale(m_ObjData.m_BaseScale);
					}

					// SE再生
					sm.PlaySe(SeId.Explode_L, m_Pos, 1.0f);
				}
				break;

			case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_1ST:
			case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_2ND:
			case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_SP_1ST:
			case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_SP_2ND:
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.HellFireGround, 1000, 0.0f);
				if(m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale);
					m_Effect.Reference(this);
				}
				break;

			case ObjectId.BULLET_DEMON_HELL_FIRE_WALL:
				if (m_Target != null) {
					Vector3 pos = m_Target.GetPos();
					SetPosDiff(pos.x, pos.y);
				}

				{
					// A warning marker at 2.5 times the base scale. The wall itself appears at 1.5
					// s in OnUpdatePre, and attack collision stays off until then.
					CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.FirePillarNotice, 1000, 0.0f);
					if (eff != null) {
						eff.SetPos(m_Pos);
						eff.SetScale(m_ObjData.m_BaseScale * 2.5f);
					}
				}
				break;

			case ObjectId.BULLET_DEMON_HELL_BOMB:
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.HellBombBall, 1000, 0.0f);
				if(m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale);
					m_Effect.Reference(this);
				}
				break;

			case ObjectId.BULLET_DEMON_HELL_BOMB_EXPLODE:
				{
					CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.DamageFire_Explode, 1000, 0.0f);
					if(eff != null) {
						eff.SetPos(m_Pos);
						eff.SetScale(m_ObjData.m_BaseScale);
					}

					// SE再生
					sm.PlaySe(SeId.Explode_L, m_Pos, 1.0f);
				}
				break;

			case ObjectId.BULLET_DEMON_ICE_LANCE:
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.IceBall, 1000, 0.0f);
				if (m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale);
					m_Effect.Reference(this);
				}
				break;

			case ObjectId.BULLET_DEMON_ICE_LANCE_ICICLE:
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.Icicle, 1000, 0.0f);
				if (m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale);
					m_Effect.Reference(this);
				}
				break;

			case ObjectId.BULLET_DEMON_ELECTRIC_RAY_BALL:
				m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.ThunderBall, 1000, 0.0f);
				// Like the thunder shock ball, the effect is used only when one was created.
				if(m_Effect != null) {
					m_Effect.SetPos(m_Pos);
					m_Effect.SetScale(m_ObjData.m_BaseScale, m_ObjData.m_BaseScale);
					m_Effect.Reference(this);
				}
				break;

			case ObjectId.BULLET_DEMON_THUNDER_STORM_LIGHTNING:
				if (m_Target != null) {
					Vector3 pos = m_Target.GetPos();
					SetPosDiff(pos.x, pos.y);
				}

				{
					// Warning marker. The strike effect follows at 1.2 s and attack collision at
					// 1.4 s in OnUpdatePre.
					CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.LightningNotice, 1000, 0.0f);
					if (eff != null) {
						eff.SetPos(m_Pos);
						eff.SetScale(m_ObjData.m_BaseScale);
					}
				}
				break;
			}
		}

		/**
		 * ゲーム更新前処理
		 */
		public override void OnUpdatePre() {
			// Nothing runs once the bullet has ended.
			if(IsEnd() == true) {
				return;
			}

			// The action time from before this update, kept so the hell fire wall can tell when
			// the timer crosses a whole-second boundary.
			float tmActionPre = m_ActionTimer;
			float tmFrame = CSystem.GetInstance().GetFrameTime();
			CPlayData pd = CPlayData.GetInstance();
            CSoundMan sm = CSoundMan.GetInstance();
			CObjectMan om = CObjectMan.GetInstance();

			// Fade-out path. m_bEndRequest is only set in OnGivenDamage when m_SprTrl exists, so
			// m_SprTrl is non-null here. The trail keeps shifting while its alpha follows the
			// fade, and End is called once the fade finishes. The id switch below still runs on
			// this path.
			if(m_bEndRequest == true) {
				m_Fade.OnUpdate();
				m_SprTrl.ShiftPos4();
				m_SprTrl.SetBaseAlpha(m_Fade.GetValue(0));
				if(m_Fade.IsEnd() == true) {
					End(EndType.None);
				}
			}else {
				// ゲームポーズ中
				if(pd.IsGamePause() == true) {
					End(EndType.None);
					return;
				}

				base.OnUpdatePre();

				float rate = CSystem.GetInstance().GetFrameTimeRate();

				// Advances only on the normal path, so the action timer stands still during the
				// fade-out.
				m_ActionTimer += tmFrame;

				// 移動速度の変化
				if (m_MoveSpeedRateAdd != 0.0f) {
					if (m_MoveSpeedRateAddDelay > 0.0f) {
						m_MoveSpeedRateAddDelay -= tmFrame;
						if (m_MoveSpeedRateAddDelay <= 0.0f) {
							// Clamped to zero; the first step is applied on the following update.
							m_MoveSpeedRateAddDelay = 0.0f;
						}
					}else {
						// Rising ramps stop at 1.0 and clear the step, so it is not applied again.
						if (m_MoveSpeedRateAdd > 0.0f) {
							m_MoveSpeedRate_Action += m_MoveSpeedRateAdd;
							if (m_MoveSpeedRate_Action >= 1.0f) {
								m_MoveSpeedRate_Action = 1.0f;
								m_MoveSpeedRateAdd = 0.0f;
							}
						}else if (m_MoveSpeedRateAdd < 0.0f) {
							m_MoveSpeedRate_Action += m_MoveSpeedRateAdd;
							if (m_MoveSpeedRate_Action <= 0.0f) {
								m_MoveSpeedRate_Action = 0.0f;
								m_MoveSpeedRateAdd = 0.0f;
								OnMoveEnd(); // 停止
							}
						}
					}
				}


				// 自動誘導の探索開始
				if(m_bHoming == true) {
					if(m_Target == null) {
						CObject srchObj = om.GetNearObject(ObjectType.Enemy, ObjectType.Generator, this, m_SearchAngle, m_SearchDistance, 2);
						if(srchObj != null) {
							SetTarget(srchObj);
						}
					}

					if(m_Target != null) {
						SetTargetPos(m_Target.GetPos());
					}

					if(m_bSetTargetPos == true) {
						// The turn limit m_AdjustAngleMax shrinks by m_AdjustAngleMaxAttenuation
						// each update down to m_AdjustAngleMaxMin, while m_AdjustAngle grows by
						// m_AdjustAngleInterval up to the limit. For the magic ray the limit goes
						// 30, 27, 24 and settles at 10 after seven updates, while the angle rises
						// by 0.25 per update from 3.
						if (m_AdjustAngleMax > m_AdjustAngleMaxMin) {
							m_AdjustAngleMax -= m_AdjustAngleMaxAttenuation;
							if (m_AdjustAngleMax < m_AdjustAngleMaxMin) {
								m_AdjustAngleMax = m_AdjustAngleMaxMin;
							}
						}

						// When m_AdjustAngle already exceeds the limit, it is left as it is. This
						// is the case for the thunder bolt kinds, set to 2.7 or 3.0 against a
						// limit of 0.4.
						if(m_AdjustAngle < m_AdjustAngleMax) {
							m_AdjustAngle += m_AdjustAngleInterval;
							if(m_AdjustAngle > m_AdjustAngleMax) {
								m_AdjustAngle = m_AdjustAngleMax;
							}
						}

						// Steering happens only once every m_AdjustAngleTimeInterval seconds, for
						// example every 0.02 s for the magic ray. When SetMoveVectorFromPos
						// reports the point reached, the target is dropped and homing stops for
						// good.
						m_AdjustAngleTimer -= tmFrame;
						if(m_AdjustAngleTimer <= 0.0f) {
							bool bReached = SetMoveVectorFromPos(Utility.DegToRad(m_SearchAngle), Utility.DegToRad(m_AdjustAngle), m_TargetPos);
							if (bReached == true) {
								SetTarget(null);
								m_bHoming = false;
							}

							m_AdjustAngleTimer = m_AdjustAngleTimeInterval;
						}
					}
				}

				// 速度の更新
				float moveSpeed = GetMoveSpeed();
				m_Move.x = m_MoveDir.x * moveSpeed;
				m_Move.y = m_MoveDir.y * moveSpeed;

				UpdateMove();


				// 残像に座標をセット
				if (m_SprTrl != null) {
					// マジック砲レーザー・サテライト
					if( m_ObjectId == ObjectId.BULLET_MAGIC_RAY_1 ||
						m_ObjectId == ObjectId.BULLET_MAGIC_RAY_2 ||
						m_ObjectId == ObjectId.BULLET_MAGIC_RAY_3 ||
						m_ObjectId == ObjectId.BULLET_SATELLITE_1 ||
						m_ObjectId == ObjectId.BULLET_SATELLITE_2 ||
						m_ObjectId == ObjectId.BULLET_SATELLITE_3 ||
						m_ObjectId == ObjectId.BULLET_DEMON_ARC_MAGIC_RAY) {

						// Adds one cross-section to the ray trail per update. The direction is
						// turned 90 degrees and scaled to a half-width of 8 times the base scale,
						// and the newest pair of points is set on either side of the centre after
						// ShiftPos4 moves the older ones back. With base scale 1 the band is 16
						// units wide.
						float w = 8.0f;
						Vector2 vecW = Telvefen.Lib.Work.Vector2.work1;
						vecW.x = m_MoveDir.x;
						vecW.y = m_MoveDir.y;
						Telvefen.Lib.Math.Vector2.Rotate(ref vecW, Utility.DegToRad(90.0f));
						vecW.x *= (w * m_ObjData.m_BaseScale);
						vecW.y *= (w * m_ObjData.m_BaseScale);

						m_SprTrl.ShiftPos4();
						m_SprTrl.SetPos2(0, m_Pos.x - vecW.x, m_Pos.y - vecW.y, m_Pos.z, 
										 	m_Pos.x + vecW.x, m_Pos.y + vecW.y, m_Pos.z);
					}
				}


				// Generic repeating effect. Thunder blades set m_EffectId to Invalid, so they skip
				// this block and use their own spawner in the id switch below.
				if(m_EffectId != EffectId.Invalid) {
					m_EffectTimer -= tmFrame;
					if(m_EffectTimer <= 0.0f) {
						CObject_Effect eff = om.AddEffect(m_EffectId, 1000, 0.0f);
						if(eff != null) {
							// Position jitter is ±m_EffectRangeX and ±m_EffectRangeY, and only
							// when those are above zero.
							float rx = (m_EffectRangeX <= 0.0f) ? 0.0f : Utility.RAND_F_MM(-m_EffectRangeX, m_EffectRangeX);
							float ry = (m_EffectRangeY <= 0.0f) ? 0.0f : Utility.RAND_F_MM(-m_EffectRangeY, m_EffectRangeY);

							eff.SetPos(m_Pos.x + m_PosOffset.x + rx, m_Pos.y + m_PosOffset.y + ry, m_Pos.z + m_PosOffset.z);
							eff.SetScale(m_EffectScale);
						}
						// The next wait is m_EffectInterval times (0.5 + half of GetRandRate()).
						// For the fireball's 0.15 s interval and a GetRandRate of 0.5, the next
						// spawn comes after 0.1125 s.
						m_EffectTimer = m_EffectInterval * ( 0.5f + (Utility.GetRandRate() * 0.5f));
					}
				}

				// Repeating sound. An m_SeNum of -1 repeats until the bullet ends, a positive
				// count plays that many times, and 0 stops. With a count of 3 and an interval of
				// 0.4, it plays on the first update and again 0.4 s and 0.8 s later; then m_SeId
				// is reset, so the block is skipped from then on.
				if(m_SeId != SeId.Invalid) {
					if(m_SeNum > 0 || m_SeNum == -1) {
						m_SeTimer -= tmFrame;
						if(m_SeTimer <= 0.0f) {
							sm.PlaySe(m_SeId, m_Pos, m_SeVolume);
							if(m_SeNum > 0) {
								m_SeNum--;
							}

							if(m_SeNum > 0 || m_SeNum == -1) {
								m_SeTimer = m_SeInterval;
							}else {
								m_SeId = SeId.Invalid;
								m_SeTimer = 0.0f;
								m_SeNum = 0;
							}
						}
					}
				}
			}

			// Id-specific behaviour. This switch sits outside the fade branch, so it also runs
			// during an end-request fade-out, but not after End or during a pause.
			switch(m_ObjectId) {
			case ObjectId.BULLET_GRAVITY_FIELD_CHILD_1:
			case ObjectId.BULLET_GRAVITY_FIELD_CHILD_2:
			case ObjectId.BULLET_GRAVITY_FIELD_CHILD_3:
				{
					// lv is 0, 1 or 2 by consecutive ids. That gives pull strengths of 1, 1.5 and
					// 2 per update, within a radius of the collision height times the base scale.
					int lv = (int)m_ObjectId - (int)ObjectId.BULLET_GRAVITY_FIELD_CHILD_1;
					float size = m_ObjData.m_ColCharaH * m_ObjData.m_BaseScale;
					float power = 1.0f + (0.5f * lv);
					Vector2 vec = Telvefen.Lib.Work.Vector2.work1;
					Vector3 posOther = Telvefen.Lib.Work.Vector3.work1;
					float len;

					// Each nearby enemy moves toward the field centre by the shorter of the pull
					// strength and its distance, scaled by its weight rate, so with a weight rate
					// of 1 it never passes the centre. At lv 2, an enemy 1.2 units away with rate
					// 1 moves 1.2 and lands on the centre; one 5 units away moves 2.
					CObjectArray objArry = CObjectMan.GetInstance().GetNearObjectsAllay(ObjectType.Enemy, this, size, 3);

					for(int i=0; i<objArry.GetNum(); i++) {
						CObject obj = objArry.GetObject(i);
						posOther = obj.GetPos();

						vec.x = m_Pos.x - posOther.x;
						vec.y = m_Pos.y - posOther.y;
						len = vec.magnitude;

						// A zero or NaN distance has no direction to normalise, so that object is
						// left where it is.
						if(float.IsNaN(len) || len == 0.0f) {
							continue;
						}

						float rate =obj.GetWeightRate();
						float mvLen = Mathf.Min(power, len);
						Telvefen.Lib.Math.Vector2.Normalize(ref vec);
						vec.x *= (mvLen * rate);
						vec.y *= (mvLen * rate);
						obj.SetPosDiff(vec);
					}
				}
				break;

			case ObjectId.BULLET_THUNDER_BLADE_1_CN:
			case ObjectId.BULLET_THUNDER_BLADE_1_C1:
			case ObjectId.BULLET_THUNDER_BLADE_1_C2:
			case ObjectId.BULLET_THUNDER_BLADE_1_C3:
			case ObjectId.BULLET_THUNDER_BLADE_2_CN:
			case ObjectId.BULLET_THUNDER_BLADE_2_C1:
			case ObjectId.BULLET_THUNDER_BLADE_2_C2:
			case ObjectId.BULLET_THUNDER_BLADE_2_C3:
			case ObjectId.BULLET_THUNDER_BLADE_3_CN:
			case ObjectId.BULLET_THUNDER_BLADE_3_C1:
			case ObjectId.BULLET_THUNDER_BLADE_3_C2:
			case ObjectId.BULLET_THUNDER_BLADE_3_C3:
				{
					// lineNum is the trail's segment count, set to 4 by SetupParam. The sweep
					// angle goes from -180 to 180 degrees over the lifetime; at half the lifetime,
					// end is 0.
					int lineNum = m_SprTrl.GetUseSpriteNum();
					float rate = m_ActionTimer / m_ObjData.m_LifeTime;
					float end = -180.0f + 360.0f * rate;
					float len = GetLength();
					float sizeW;
					// One blade sprite is picked at random each update by offsetting
					// EFFECT_THUNDER_BLADE_01, which relies on those sprite ids being consecutive.
					int randNo = Telvefen.Lib.Utility.RAND_BS(0, 3);
					SpriteDataId sprId = (SpriteDataId)((int)SpriteDataId.EFFECT_THUNDER_BLADE_01 + randNo);
					CDBSpriteData sprData = CDBParam.GetSpriteData(sprId);

					// Shifts the angle history up one slot from the top down: with 4 segments,
					// index 4 takes 3, 3 takes 2, and so on, and slot 0 gets this update's angle.
					// Points farther from the centre use older angles, so the blade bends behind
					// its sweep.
					for(int i=0; i<lineNum; i++) {
						int lineNo = lineNum - i - 1;
						s_FloatArray[lineNo + 1] = s_FloatArray[lineNo];
					}
					s_FloatArray[0] = end;

					Vector2 vec = Telvefen.Lib.Work.Vector2.work1;

					sizeW = sprData.m_DispW * 1.0f * m_ObjData.m_BaseScale;
					// Cuts the sprite's texture into lineNum strips along V, one per segment. With
					// 4 segments each strip is a quarter of m_TexH high, and segment 2 starts
					// half-way down.
					for (int i = 0; i < lineNum; i++) {
						float rateV1 = (1.0f / lineNum);
						float rateOfsV = (float)i / (float)lineNum;
						m_SprTrl.SetTexCoordUVWH(i, sprData.m_TexU, sprData.m_TexV + (sprData.m_TexH * rateOfsV), sprData.m_TexW, sprData.m_TexH * rateV1);
					}

					// Each segment is a quad. Its start sits m_Shift + len·i/n out along angle
					// slot i, its end sits m_Shift + len·(i+1)/n out along slot i+1, and both ends
					// are widened by sizeW to each side along the perpendicular. len comes from
					// GetLength, so the blade grows and shrinks over its lifetime.
					for (int i = 0; i < lineNum; i++) {
						float rateStart = (float)(i + 0) / (float)lineNum;
						float rateEnd = (float)(i + 1) / (float)lineNum;

						float sz = 0.0f;
						vec.x = m_DirVec.x;
						vec.y = m_DirVec.y;
						Telvefen.Lib.Math.Vector2.Rotate(ref vec, Utility.DegToRad(s_FloatArray[i + 0]));
						sz = m_ObjData.m_Shift + len * rateStart;
						float ofsXS = vec.x * sz; // 始点
						float ofsYS = vec.y * sz;
						Telvefen.Lib.Math.Vector2.Rotate(ref vec, Utility.DegToRad(90.0f));
						float ofsXW1 = vec.x * sizeW;
						float ofsYW1 = vec.y * sizeW;

						vec.x = m_DirVec.x;
						vec.y = m_DirVec.y;
						Telvefen.Lib.Math.Vector2.Rotate(ref vec, Utility.DegToRad(s_FloatArray[i + 1]));

						sz = m_ObjData.m_Shift + len * rateEnd;

						float ofsXE = vec.x * sz; // 終点
						float ofsYE = vec.y * sz;
						Telvefen.Lib.Math.Vector2.Rotate(ref vec, Utility.DegToRad(90.0f));
						float ofsXW2 = vec.x * sizeW;
						float ofsYW2 = vec.y * sizeW;

						m_SprTrl.SetPos4(i,
										m_Pos.x + ofsXS - ofsXW1,
										m_Pos.y + ofsYS - ofsYW1,
										m_Pos.z,
										m_Pos.x + ofsXS + ofsXW1,
										m_Pos.y + ofsYS + ofsYW1,
										m_Pos.z,
										m_Pos.x + ofsXE - ofsXW2,
										m_Pos.y + ofsYE - ofsYW2,
										m_Pos.z,
										m_Pos.x + ofsXE + ofsXW2,
										m_Pos.y + ofsYE + ofsYW2,
										m_Pos.z);
					}

					// Spark spawner for the blade, driven by the same timer and interval fields as
					// the generic one. Each spark appears along angle slot 1, the sweep angle of
					// the previous update, between 30% and 100% of the length past m_Shift.
					m_EffectTimer -= tmFrame;
					if(m_EffectTimer <= 0.0f) {
						CObject_Effect eff = om.AddEffect(EffectId.ThunderShock, 1000, 0.0f);
						if(eff != null) {

							float rangeLen = Utility.RAND_F_MM(0.3f, 1.0f);
							vec.x = m_DirVec.x;
							vec.y = m_DirVec.y;
							Telvefen.Lib.Math.Vector2.Rotate(ref vec, Utility.DegToRad(s_FloatArray[1]));
							float adjLen = m_ObjData.m_Shift + len * rangeLen;

							float rx = vec.x * adjLen;
							float ry = vec.y * adjLen;

							eff.SetPos(m_Pos.x + m_PosOffset.x + rx, m_Pos.y + m_PosOffset.y + ry, m_Pos.z + m_PosOffset.z);
							eff.SetScale(m_EffectScale);
						}
						m_EffectTimer = m_EffectInterval * ( 0.5f + (Utility.GetRandRate() * 0.5f));
					}
				}
				break;

			// デーモンの重力発生装置
			case ObjectId.BULLET_DEMON_GRAVITY_FIELD:
				{
					// The demon field lasts 1.5 s on DifficultyType.Normal and 0.8 s otherwise.
					// Ending with Timeout makes End spawn its child.
					float limitTm = 1.5f;
					if (pd.GetDifficultyType() != DifficultyType.Normal) {
						limitTm = 0.8f;
					}

					if(m_ActionTimer >= limitTm) {
						End(CObject.EndType.Timeout);
					}
				}
				break;
			case ObjectId.BULLET_DEMON_GRAVITY_FIELD_CHILD:
				{
					// Pulls players instead of enemies, and scales with the player's maximum move
					// speed rate. The radius is 1.5 × collision height × base scale × that rate,
					// and the strength is 2 + (rate − 1) × 0.5, so a rate of 1.4 gives 2.2 per
					// update. Each object moves by the same rule as in the player's gravity field.
					CPlayerStatusData plyStsData = CPlayData.GetInstance().GetPlayerStatusData();
					float size = (float)(m_ObjData.m_ColCharaH * m_ObjData.m_BaseScale * 1.5f) * plyStsData.GetMaxMoveSpeedRate();
					float power = 2.0f + ((plyStsData.GetMaxMoveSpeedRate() - 1.0f) * 0.5f);
					Vector2 vec = Telvefen.Lib.Work.Vector2.work1;
					Vector3 posOther = Telvefen.Lib.Work.Vector3.work1;
					float len;

					CObjectArray objArry = CObjectMan.GetInstance().GetNearObjectsAllay(ObjectType.Player, this, size, 3);

					for(int i=0; i<objArry.GetNum(); i++) {
						CObject obj = objArry.GetObject(i);
						posOther = obj.GetPos();

						vec.x = m_Pos.x - posOther.x;
						vec.y = m_Pos.y - posOther.y;
						len = vec.magnitude;

						if(float.IsNaN(len) || len == 0.0f) {
							continue;
						}

						float rate =obj.GetWeightRate();
						float mvLen = Mathf.Min(power, len);
						Telvefen.Lib.Math.Vector2.Normalize(ref vec);
						vec.x *= (mvLen * rate);
						vec.y *= (mvLen * rate);
						obj.SetPosDiff(vec);
					}
				}
				break;
				
				
				// ゴーレム
			case ObjectId.BULLET_GOLEM_EARTH_WALL_A:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_B:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_C:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_D:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_SP:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_ROCK:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON:
				// Earth walls run three phases on m_ActionTimer: wait, rise, then stop pushing.
				// Attack collision is off from SetupParam until phase 0 completes.
				switch (m_ActionPhase) {
				case 0:
					{
						float timeLimit;

						// Boss fire and poison walls rise after 0.30 s, the others after 0.25 s.
						// On rising, the wall's effect is chosen by variant, the fire and poison
						// bosses spawn a matching gas bullet with the same force, and attack
						// collision turns on.
						if (m_ObjectId == ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE ||
							m_ObjectId == ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON) {
							timeLimit = 0.30f;
						}else {
							timeLimit = 0.25f;
						}

						if (m_ActionTimer >= timeLimit) {
							EffectId effectId = EffectId.Invalid;

							switch(m_ObjectId) {
							case ObjectId.BULLET_GOLEM_EARTH_WALL_A:
							case ObjectId.BULLET_GOLEM_EARTH_WALL_B:
							case ObjectId.BULLET_GOLEM_EARTH_WALL_SP:
							case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_ROCK:
								effectId = EffectId.EarthWall_Rock;
								break;
							case ObjectId.BULLET_GOLEM_EARTH_WALL_C:
							case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE:
								effectId = EffectId.EarthWall_Fire;
								break;
							case ObjectId.BULLET_GOLEM_EARTH_WALL_D:
							case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON:
								effectId = EffectId.EarthWall_Poison;
								break;
							}

							m_Effect = CObjectMan.GetInstance().AddEffect(effectId, 1000, 0.0f);
							if (m_Effect != null) {
								m_Effect.SetPos(m_Pos);
								m_Effect.SetScale(m_ObjData.m_BaseScale);
								m_Effect.Reference(this);
							}

							// 土壁ボス（炎）
							if (m_ObjectId == ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE) {
								// The gas bullet is set up only when it was created.
								CObject_Bullet bullet = CreateBullet_Simple(ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE_GAS, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
								if (bullet != null) {
									bullet.SetObjectForce(GetObjectForce());
								}
							}

							// 土壁ボス（毒）
							if (m_ObjectId == ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON) {
								CObject_Bullet bullet = CreateBullet_Simple(ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON_GAS, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
								if (bullet != null) {
									bullet.SetObjectForce(GetObjectForce());
								}
							}


							m_bValidCollision_Attack = true;
							m_ActionPhase++;
						}
					}
					break;

				case 1:
					// From 0.80 s the wall keeps its hit but its blow parameters are cleared.
					// Phase 2 does nothing.
					if (m_ActionTimer >= 0.80f) {
						m_ObjAtkData.ClearBlowParam();
						m_ActionPhase++;
					}
					break;

				case 2:
					break;
				}
				break;

			case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_FIRE:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_POISON: 
				// Every 0.5 s this wave drops a boss wall at its current position and restarts its
				// action timer, so it leaves a line of walls along its homing path.
				if (m_ActionTimer >= (0.50f)) {
					ObjectId objNo;

					switch(m_ObjectId) {
					case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_FIRE:		objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE;		break;
					case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_POISON:	objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON;	break;
					default:													objNo = ObjectId.Invalid;								break;
					}

					if (objNo != ObjectId.Invalid) {
						CObject_Bullet bullet = CreateBullet_Simple(objNo, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if (bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
						}
					}

					m_ActionTimer = 0.0f;
				}
				break;

			case ObjectId.BULLET_GOLEM_ROCK_L:
			case ObjectId.BULLET_GOLEM_ROCK_SP_A_L:
			case ObjectId.BULLET_GOLEM_ROCK_SP_B_L:
				switch (m_ActionPhase) {
				case 0:
					{
						// Attack collision stays off until the falling rock drops to 24 × base
						// scale on z. Phase 1 then does nothing.
						float z_limit = 24.0f * m_ObjData.m_BaseScale;//仮：バウンド終了のｚ座標のy軸座標

						if (m_Pos.z <= z_limit) {
							m_bValidCollision_Attack = true;
							m_ActionPhase++;
						}
					}
					break;

				case 1:
					break;
				}
				break;

			case ObjectId.BULLET_DEMON_ICICLE_1ST:
			case ObjectId.BULLET_DEMON_ICICLE_2ND:
			case ObjectId.BULLET_DEMON_ICICLE_SP_1ST:
			case ObjectId.BULLET_DEMON_ICICLE_SP_2ND:
			case ObjectId.BULLET_DEMON_ICICLE_WAVE:
				switch (m_ActionPhase) {
				// Phase 0 runs on the first update and shows the chill warning. Phase 1 waits 0.5
				// s, or 0.3 s for the wave kind, then shows the icicle and turns on attack
				// collision.
				case 0:
					{
						CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.IcicleChill, 1000, 0.0f);

						if (eff != null) {
							eff.SetPos(m_Pos);
							eff.SetScale(m_ObjData.m_BaseScale);
						}

						m_ActionPhase++;
					}
					break;

				case 1:
					{
						float ratio = 0.0f;
						
						switch (m_ObjectId) {
							case ObjectId.BULLET_DEMON_ICICLE_1ST:
							case ObjectId.BULLET_DEMON_ICICLE_2ND:
							case ObjectId.BULLET_DEMON_ICICLE_SP_1ST:
							case ObjectId.BULLET_DEMON_ICICLE_SP_2ND:
								ratio = 0.5f;
								break;
							case ObjectId.BULLET_DEMON_ICICLE_WAVE:
								ratio = 0.3f;
								break;
						}

						if (m_ActionTimer >= ratio) {
							m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.Icicle, 1000, 0.0f);
							if (m_Effect != null) {
								m_Effect.SetPos(m_Pos);
								m_Effect.SetScale(m_ObjData.m_BaseScale);
								m_Effect.Reference(this);
							}

							m_bValidCollision_Attack = true;
							m_ActionPhase++;
						}
					}					
					break;

				case 2:
					break;
				}
				break;

			case ObjectId.BULLET_DEMON_ARC_MAGIC_RAY:
				switch (m_ActionPhase) {
				case 0:
				case 1:
				case 2:
					{
						// The arc ray repeats a stop, aim and fire cycle three times.
						// m_ActionPhase holds step × 100 + cycle, and cycle k stops at 0.25 +
						// 1.25k s, aims at 0.75 + 1.25k s and fires at 1.25 + 1.25k s; for cycle 1
						// that is 1.5, 2.0 and 2.5 s. After the third shot the phase becomes 300
						// and nothing more happens.
						float end = 0.25f + (m_ActionPhase * 1.25f);
						if (m_ActionTimer >= end) {
							// The stop is done through the action speed rate. The joint effect
							// stays on the bullet until firing ends it.
							m_MoveSpeedRate_Action = 0.0f;

							m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.ArcMagicRayJoint, 1000, 0.0f);
							if(m_Effect != null) {
								m_Effect.SetPos(m_Pos);
								m_Effect.SetScale(m_ObjData.m_BaseScale);
								m_Effect.Reference(this);
							}

							m_ActionPhase += 100;
						}
					}					
					break;

				case 100:
				case 101:
				case 102:
					{
						float end = 0.75f + (((m_ActionPhase - 100) * 1.25f));
						if (m_ActionTimer >= end) {
							// Aims at the player with up to 5 degrees of random error.
							// SetMoveDirection also rotates the sprite when the data allows it.
							// Without a player, the old direction is kept.
							CObject cObj = CObjectMan.GetInstance().GetPlayer();
							if (cObj != null) {
								float degree = 0.0f;
								Vector2 vec = CObject.s_WorkVec;
								vec.x = cObj.GetPos().x - m_Pos.x;
								vec.y = cObj.GetPos().y - m_Pos.y;
								degree = Telvefen.Lib.Math.Vector2.GetRadianDeg(vec) + Utility.RAND_F_MM(-5.0f, 5.0f);

								SetMoveDirection(degree, true);
							}

							m_ActionPhase += 100;
						}
					}					
					break;

				case 200:
				case 201:
				case 202:
					{
						float end = 1.25f + (((m_ActionPhase - 200) * 1.25f));
						if (m_ActionTimer >= end) {
							m_MoveSpeedRate_Action = 1.0f;

							CSoundMan.GetInstance().PlaySe(SeId.ShotMagicBullet, m_Pos, 0.8f);

							if (m_Effect != null) {
								m_Effect.End(CObject.EndType.None);
								m_Effect.Unreference(this);
								m_Effect = null;
							}

							// Strips the step back to the cycle number. Cycles 0 and 1 go on to
							// phases 1 and 2, and cycle 2 ends in phase 300.
							m_ActionPhase -= 200;
							if (m_ActionPhase >= 2) {
								m_ActionPhase = 300;
							} else {
								m_ActionPhase++;
							}
						}
					}					
					break;

				case 300:
					break;
				}
				break;

			case ObjectId.BULLET_DEMON_HELL_FIRE_WALL:
				// From 1.2 s, a smoke puff spawns each time (action time − 0.22) passes a whole
				// number, that is at 1.22 s, 2.22 s, 3.22 s and so on. The check compares against
				// the time from before this update, kept in tmActionPre.
				if (m_ActionTimer >= 1.2f) {
					float tmActionPre2 = tmActionPre - 1.20f + 0.98f;
					float tmAction2 = m_ActionTimer - 1.20f + 0.98f;

					int tmActionPreInt = (int)tmActionPre2;
					int tmActionInt = (int)tmAction2;
					if (tmActionPreInt != tmActionInt) {
						int j = -1;
						CObject_Effect t;
						for (int i = (int)EffectId.HellFireWallSmoke_U; i <= (int)EffectId.HellFireWallSmoke_D; i++) {
							t = CObjectMan.GetInstance().AddEffect((EffectId)i, 1000, 0.0f);
							if (t != null) {
								t.SetPos(m_Pos.x, m_Pos.y + j, m_Pos.z);
								t.SetScale(m_ObjData.m_BaseScale, m_ObjData.m_BaseScale);
								j++;
							}
						}
					}
				}

				// The wall itself rises at 1.5 s with its effect, sound and attack collision, and
				// its blow parameters are cleared from 1.8 s.
				switch (m_ActionPhase) {
				case 0:
					if (m_ActionTimer >= 1.50f) {
						m_Effect = CObjectMan.GetInstance().AddEffect(EffectId.HellFireWall, 1000, 0.0f);
						if (m_Effect != null) {
							m_Effect.SetPos(m_Pos);
							m_Effect.SetPosOffset(0.0f, 1.0f, 0.0f);
							m_Effect.SetScale(m_ObjData.m_BaseScale);
							m_Effect.Reference(this);
						}

						CSoundMan.GetInstance().PlaySe(SeId.EarthWall, m_Pos, 1.0f);

						m_bValidCollision_Attack = true;
						m_ActionPhase++;
					}
					break;

				case 1:
					if (m_ActionTimer >= 1.20f + 0.60f) {
						m_ObjAtkData.ClearBlowParam();
						m_ActionPhase++;
					}
					break;

				case 2:
					break;
				}
				break;

			case ObjectId.BULLET_DEMON_HELL_BOMB:
				// The hell bomb sits still with attack off for its first second. Then its action
				// speed rate becomes 1, so it starts moving and can hit. The generic homing above
				// steers it throughout.
				switch (m_ActionPhase) {
				case 0:
					if (m_ActionTimer >= 1.0f) {
						m_MoveSpeedRate_Action = 1.0f;
						m_bValidCollision_Attack = true;
						m_ActionPhase++;
					}
					break;

				case 1:
					break;
				}
				break;

			// 近くの敵へ移動
			case ObjectId.BULLET_BURST_BOMB_1:
			case ObjectId.BULLET_BURST_BOMB_2:
			case ObjectId.BULLET_BURST_BOMB_3:
				{
					// Burst bombs creep by their own step toward the nearest enemy or generator
					// within 250 units in any direction. The speed rises by 0.080000006 × frame
					// time rate per update while one is found, falls by the same amount when none
					// is, and is clamped to 0..0.8. From rest with a frame time rate of 1, the cap
					// is reached after 10 updates.
					CObject nearObj = CObjectMan.GetInstance().GetNearObject(ObjectType.Enemy, ObjectType.Generator, this, 360.0f, 250.0f, 3);
					if (nearObj != null) {
						Vector2 vec = Telvefen.Lib.Work.Vector2.work1;
						Vector3 posOther = Telvefen.Lib.Work.Vector3.work1;
						posOther = nearObj.GetPos();
						// vec points from the enemy to the bomb, so m_MoveDir is stored pointing
						// away and the step below is applied negated.
						vec.x = m_Pos.x - posOther.x;
						vec.y = m_Pos.y - posOther.y;
						float len = vec.magnitude;

						if (!float.IsNaN(len) && len != 0.0f) {
							Telvefen.Lib.Math.Vector2.Normalize(ref vec);
							m_MoveDir.x = vec.x;
							m_MoveDir.y = vec.y;
							m_MoveDir.z = 0.0f;
							m_MoveSpeed += 0.080000006f * CSystem.GetInstance().GetFrameTimeRate();
						}
					}else {
						m_MoveSpeed -= 0.080000006f * CSystem.GetInstance().GetFrameTimeRate();
					}

					m_MoveSpeed = Mathf.Clamp(m_MoveSpeed, 0.0f, 0.8f);
					if (m_MoveSpeed > 0.0f) {
						Vector2 vecMove = Telvefen.Lib.Work.Vector2.work1;
						vecMove.x = m_MoveDir.x * m_MoveSpeed;
						vecMove.y = m_MoveDir.y * m_MoveSpeed;
						SetPosDiff(-vecMove);
					}
				}
				break;

					case ObjectId.BULLET_DEMON_THUNDER_STORM_LIGHTNING:
						switch (m_ActionPhase) {
						case 0:
							// The strike effect shows at 1.2 s. At 1.4 s attack collision turns
							// on, and the thunder sound plays only for a strike without a target.
							if (m_ActionTimer >= 1.20f) {
								{
									CObject_Effect eff = CObjectMan.GetInstance().AddEffect(EffectId.LightningLite, 1000, 0.0f);
									if (eff != null) {
										eff.SetPos(m_Pos);
										eff.SetScale(m_ObjData.m_BaseScale);
									}								
								}
								m_ActionPhase++;
							}
							break;

						case 1:
							if (m_ActionTimer >= 1.40f) {
								if(m_Target == null) {
									// SE再生
									CSoundMan.GetInstance().PlaySe(SeId.Lightning, m_Pos, 1.0f);
								}

								m_bValidCollision_Attack = true;
								m_ActionPhase++;
							}
							break;

						case 2:
							break;
						}
						break;
			}
		}

		/**
		 * ゲーム更新後処理
		 */
		public override void OnUpdatePost() {
			// Nothing runs after End, and nothing runs while the end-request fade is busy, so the
			// lifetime stops counting during the fade.
			if(IsEnd() == true) {
				return;
			}

			if(m_Fade.IsBusy() == true) {
				return;
			}

			base.OnUpdatePost();

			float tmFrame = CSystem.GetInstance().GetFrameTime();


			// 有効時間の処理
			if(m_ObjData.m_LifeTime > 0.0f) {
				if(m_LifeTimer < m_ObjData.m_LifeTime) {
					m_LifeTimer += tmFrame;
				}else {
					End(EndType.Timeout);
				}
			}

			// 攻撃を与えてからの時間の処理
			if(m_ObjData.m_AttackInterval > 0.0f) {
				UdpateAttackedObjectList();
			}

			// Keeps the referenced effect on the bullet's position.
			if(m_Effect != null) {
				m_Effect.SetPos(m_Pos);
			}
		}

		/**
		 * 描画
		 */
		public override void OnRender() {
			// Each sprite gets the current camera shift as its offset just before it draws.
			base.OnRender();

			if(m_SprSmp != null) {
				Vector3 posShift = CGameCamera.GetPosShift();
				m_SprSmp.SetPosOffset(posShift);
				m_SprSmp.OnRender();
			}

			if(m_SprTrl != null) {
				Vector3 posShift = CGameCamera.GetPosShift();
				m_SprTrl.SetPosOffset(posShift);
				m_SprTrl.OnRender();
			}
		}

		/**
		 * 対象にダメージを与えた
		 */
		public override void OnGivenDamage(Vector3 col_pos, CObject obj, CAttackData atk_data, CDamageData dmg_data) {
			CPlayData pd = CPlayData.GetInstance();
			CBaseStatusData sd = GetBaseStatusData();

			// ダメージ吸収
			if(GetObjectForce() == ObjectForce.Player) {
				CPlayerStatusData plyStsData = pd.GetPlayerStatusData();
				if(plyStsData.m_HpRecoveryFromDamageRate > 0.0f) {
					int val1 = (int)(dmg_data.m_Damage * plyStsData.m_HpRecoveryFromDamageRate);

					if(val1 > 0) {
						// 回復成功
						if(plyStsData.RecoveryHp(val1) == true) {
							CNumberObjectMan numMan = CNumberObjectMan.GetInstance();
							CObject_Player ply = CObjectMan.GetInstance().GetPlayer();

							if (numMan != null && ply !=null) {
								Vector3 pos = ply.GetPos();
								numMan.AddNumber(pos.x, pos.y, pos.z, CNumberObject.Type.Recovery_Green, val1 , 0.0f, true);
							}
						}
					}
				}
			}

			// The target goes on the already-hit list before the Hp check, so IsAttackableObject
			// reports it as hit even for bullets with Hp -1.
			AddAttackedObject(obj);

			// An Hp of -1 means hits never use the bullet up. It also returns before the
			// end-on-hit check below.
			if(sd.m_Hp == -1.0f) {
				return;
			}

			// Each hit takes the bullet's own status attack, truncated to int, from its Hp; with
			// Hp 3 and attack 1, the bullet ends on its third hit. Trail bullets fade out over
			// SPR_PLY_FADE_TIME before ending, while others end at once.
			sd.m_Hp -= (int)(sd.GetAttack());
			if(sd.m_Hp <= 0.0f) {
				if (m_SprTrl != null) {
					m_Fade.SetValue1(1.0f);
					m_Fade.StartFade_Time1(SPR_PLY_FADE_TIME, 0.0f);
					m_bEndRequest = true;
				}else {
					End(EndType.GiveDamage, obj);
				}
			}

			// 当たったら消えるタイプ
			if(m_ObjectId == ObjectId.BULLET_DEMON_HELL_BOMB ||
				m_ObjectId == ObjectId.BULLET_DEMON_ICE_LANCE_ICICLE) {
				End(EndType.CollideObject, obj);
			}
		}

		/**
		 * 対象からダメージを受けた
		 */
		public override void OnReceivedDamage(Vector3 col_pos, CObject obj, CAttackData atk_data) {
			CBaseStatusData sd = GetBaseStatusData();

			// Bullets with no Hp left, including the -1 unlimited value, ignore incoming hits.
			// Otherwise each hit removes exactly 1 Hp, and at zero the bullet ends with
			// ReceiveDamage.
			if(sd.m_Hp <= 0.0f) {
				return;
			}

			sd.m_Hp -= 1.0f;
			if(sd.m_Hp <= 0.0f) {
				sd.m_Hp = 0.0f;
				End(EndType.ReceiveDamage, obj);
				return;
			}
		}

		/**
		 * マップに衝突した
		 * @param col_vec 衝突したマップの衝突ベクトル
		 */
		public override void OnCollideMap(Vector3 col_vec) {
			// 当たり判定終了
			if(IsEnd() == true) {
				return;
			}

			// Any map contact ends the bullet, and End then picks the map-collision effect and
			// sound.
			End(EndType.CollideMap);
		}

		/**
		 * 地に落ちた
		 */
		public override void OnFallGround() {
			// Puddles land and resume their paused animation instead of ending. Every other bullet
			// ends with FallGround when it reaches the ground.
			switch (m_ObjectId) {
			case ObjectId.BULLET_SLIME_STAGNENT_A:
			case ObjectId.BULLET_SLIME_STAGNENT_B:
			case ObjectId.BULLET_SLIME_STAGNENT_C:
			case ObjectId.BULLET_SLIME_STAGNENT_D:
			case ObjectId.BULLET_SLIME_STAGNENT_BOSS:
			case ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP:
			case ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP_CHILD:
				m_Anim.SetPauseFlag(false);
				break;

			default:
				End(EndType.FallGround);
				break;
			}
		}

		/**
		 * 移動終了した
		 */
		public override void OnMoveEnd() {
			// Only the gravity fields, explode bullets, hell fire explosions and the demon ice
			// lance end when movement stops. For the fields this is reached from the speed ramp in
			// OnUpdatePre, and End then spawns the follow-up for those that have one.
			switch(m_ObjectId) {
			case ObjectId.BULLET_GRAVITY_FIELD_1:
			case ObjectId.BULLET_GRAVITY_FIELD_2:
			case ObjectId.BULLET_GRAVITY_FIELD_3:
				End(EndType.MoveEnd);
				break;
            case ObjectId.BULLET_EXPLODE_1:
            case ObjectId.BULLET_EXPLODE_2:
            case ObjectId.BULLET_EXPLODE_3:
            case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_1ST:
            case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_2ND:
            case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_SP_1ST:
            case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_SP_2ND:
            case ObjectId.BULLET_DEMON_ICE_LANCE:
                End(EndType.MoveEnd);
                break;
			}
		}

		/**
		 * 終了した
		 * @param type 終了理由の種類
		 * @param obj 対象のオブジェクト、ダメージを与えた／ダメージを受けた時存在
		 */
		public override void End(EndType type, CObject obj) {
			// Guards against a second end, which would spawn the follow-ups twice.
			if(IsEnd() == true) {
				return;
			}

			base.End(type, obj);

			// Aborting drops the referenced effect at once. Other end types leave it to the per-id
			// code below, to ReleaseReference or to OnExit.
			if(type == EndType.Abort && m_Effect != null) {
				m_Effect.End(EndType.Abort);
				m_Effect.Unreference(this);
				m_Effect = null;
			}

			CPlayData pd = CPlayData.GetInstance();
			// bEasy is true for DifficultyType.Normal, and it turns off or softens several of the
			// hazards below.
			bool bEasy = pd.GetDifficultyType() == DifficultyType.Normal;

			// ****************************************************************
			// オブジェクト消滅時の特殊処理
			// ****************************************************************
			CObject_Bullet bullet = null;
			// Follow-ups are spawned where the bullet ended, with the same subtype and, in most
			// cases, the same force.
			switch(m_ObjectId) {
			case ObjectId.BULLET_SLIME_SHOT_A:
			case ObjectId.BULLET_SLIME_SHOT_B:
			case ObjectId.BULLET_SLIME_SHOT_C:
			case ObjectId.BULLET_SLIME_SHOT_D:
			case ObjectId.BULLET_SLIME_SHOT_BOSS:
			case ObjectId.BULLET_SLIME_SHOT_BOSS_SP:
			case ObjectId.BULLET_SLIME_SHOT_BOSS_SP_CHILD:
			case ObjectId.BULLET_SLIME_STRONG_SHOT_A:
			case ObjectId.BULLET_SLIME_STRONG_SHOT_B:
			case ObjectId.BULLET_SLIME_STRONG_SHOT_C:
			case ObjectId.BULLET_SLIME_STRONG_SHOT_D:
			case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS:
			case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP:
			case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP_CHILD:
				{
					ObjectId objNo;
					switch(m_ObjectId) {
						case ObjectId.BULLET_SLIME_SHOT_A:					objNo = ObjectId.BULLET_SLIME_STAGNENT_A;					break;
						case ObjectId.BULLET_SLIME_SHOT_B:					objNo = ObjectId.BULLET_SLIME_STAGNENT_B;					break;
						case ObjectId.BULLET_SLIME_SHOT_C:					objNo = ObjectId.BULLET_SLIME_STAGNENT_C;					break;
						case ObjectId.BULLET_SLIME_SHOT_D:					objNo = ObjectId.BULLET_SLIME_STAGNENT_D;					break;
						case ObjectId.BULLET_SLIME_SHOT_BOSS:				objNo = ObjectId.BULLET_SLIME_STAGNENT_BOSS;				break;
						case ObjectId.BULLET_SLIME_SHOT_BOSS_SP:			objNo = ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP;				break;
						case ObjectId.BULLET_SLIME_SHOT_BOSS_SP_CHILD:		objNo = ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP_CHILD;		break;
						case ObjectId.BULLET_SLIME_STRONG_SHOT_A:			objNo = ObjectId.BULLET_SLIME_STAGNENT_A;					break;
						case ObjectId.BULLET_SLIME_STRONG_SHOT_B:			objNo = ObjectId.BULLET_SLIME_STAGNENT_B;					break;
						case ObjectId.BULLET_SLIME_STRONG_SHOT_C:			objNo = ObjectId.BULLET_SLIME_STAGNENT_C;					break;
						case ObjectId.BULLET_SLIME_STRONG_SHOT_D:			objNo = ObjectId.BULLET_SLIME_STAGNENT_D;					break;
						case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS:		objNo = ObjectId.BULLET_SLIME_STAGNENT_BOSS;				break;
						case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP:		objNo = ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP;				break;
						case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP_CHILD:objNo = ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP_CHILD;		break;
						default:											objNo = ObjectId.Invalid;									break;
					}

					if(objNo != ObjectId.Invalid) {
						bullet = CreateBullet_Simple(objNo, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if(bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
						}
					}
				}
				break;

			case ObjectId.BULLET_SLIME_CHILD_SHOT:
			case ObjectId.BULLET_SLIME_CHILD_SHOT_SP:
				{
					ObjectId objNo;
					switch(m_ObjectId) {
					case ObjectId.BULLET_SLIME_CHILD_SHOT:			objNo = ObjectId.BULLET_SLIME_CHILD_SHOT_FALL;			break;
					case ObjectId.BULLET_SLIME_CHILD_SHOT_SP:		objNo = ObjectId.BULLET_SLIME_CHILD_SHOT_FALL_SP;		break;
					default:										objNo = ObjectId.Invalid;								break;
					}

					if(objNo != ObjectId.Invalid) {
						bullet = CreateBullet_Simple(objNo, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if(bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
							bullet.SetSubID(GetSubID());
						}
					}
				}
				break;

			case ObjectId.BULLET_SLIME_CHILD_SHOT_FALL:
			case ObjectId.BULLET_SLIME_CHILD_SHOT_FALL_SP:
				{
					ObjectId objNo;
					switch(m_ObjectId) {
					case ObjectId.BULLET_SLIME_CHILD_SHOT_FALL:			objNo = ObjectId.ENEMY_SLIME_BOSS_CHILD;		break;
					case ObjectId.BULLET_SLIME_CHILD_SHOT_FALL_SP:		objNo = ObjectId.ENEMY_SLIME_BOSS_SP_CHILD;		break;
					default:											objNo = ObjectId.Invalid;						break;
					}

					if(objNo != ObjectId.Invalid) {
						// Enemies are created through AddObject rather than CreateBullet_Simple,
						// then placed, given the SubID and the player as target, and sent the
						// appear event.
						CObjectMan om = CObjectMan.GetInstance();

						CObject childObj = om.AddObject(ObjectType.Enemy, objNo, 1000, 0.0f);
						if(childObj != null) {
							childObj.SetPos(m_Pos.x, m_Pos.y);
							childObj.SetSubID(GetSubID());
							childObj.SetTarget(om.GetPlayer());
							childObj.ProcEvent(ObjectEventId.AppearSlimeChild);
						}
					}
				}
				break;

			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_A:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_B:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_C:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_D:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_SP:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_ROCK:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_FIRE:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_POISON:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_FIRE:
			case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_POISON:
				{
					ObjectId objNo;
					switch(m_ObjectId) {
						case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_A:				objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_A;						break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_B:				objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_B;						break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_C:				objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_C;						break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_D:				objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_D;						break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_SP:				objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_SP;					break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_ROCK:		objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_ROCK;				break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_FIRE:		objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE;				break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_POISON:		objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON;			break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_FIRE:		objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE;				break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_POISON:	objNo = ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON;			break;
						default:													objNo = ObjectId.Invalid;										break;
					}

					if(objNo != ObjectId.Invalid) {
						bullet = CreateBullet_Simple(objNo, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if(bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
						}
					}
				}
				break;

			case ObjectId.BULLET_GOLEM_ROCK_L:
			case ObjectId.BULLET_GOLEM_ROCK_SP_A_L:
			case ObjectId.BULLET_GOLEM_ROCK_SP_B_L:
				{
					ObjectId objNo = ObjectId.Invalid;
					// Four small rocks fly out from a random start angle, each step adding a
					// random RAND_BS(210, 20) turn. The fire variant also leaves a burning ground
					// patch.
					float baseAngle = Utility.RAND_BS(0, 360);

					switch (m_ObjectId) {
					case ObjectId.BULLET_GOLEM_ROCK_L:			objNo = ObjectId.BULLET_GOLEM_ROCK_S;			break;
					case ObjectId.BULLET_GOLEM_ROCK_SP_A_L:		objNo = ObjectId.BULLET_GOLEM_ROCK_SP_A_S;		break;
					case ObjectId.BULLET_GOLEM_ROCK_SP_B_L:		objNo = ObjectId.BULLET_GOLEM_ROCK_SP_B_S;		break;
					}
					for (int i = 0; i < 4; i++) {
						bullet = CreateBullet_Simple(objNo, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType(), baseAngle);
						if (bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
						}

						baseAngle += Utility.RAND_BS(210, 20);
					}

					if (m_ObjectId == ObjectId.BULLET_GOLEM_ROCK_SP_A_L) {
						bullet = CreateBullet_Simple(ObjectId.BULLET_GOLEM_ROCK_FIRE_GROUND_SP_A, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if (bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
						}
					}
				}
				break;

				// 重力発生装置：魔力剣士
			case ObjectId.BULLET_GRAVITY_FIELD_1:
			case ObjectId.BULLET_GRAVITY_FIELD_2:
			case ObjectId.BULLET_GRAVITY_FIELD_3:
			case ObjectId.BULLET_DEMON_GRAVITY_FIELD:
				// The field child spawns only for these four end types, and player-side children
				// inherit the parent's attack plus m_Attack_Sub. Any other end type, such as the
				// pause end, only ends the ball effect.
				switch(type) {
				case EndType.CollideMap:
				case EndType.MoveEnd:
				case EndType.GiveDamage:
				case EndType.Timeout:
					{
						ObjectId objNo;
						switch(m_ObjectId) {
						case ObjectId.BULLET_GRAVITY_FIELD_1:		objNo = ObjectId.BULLET_GRAVITY_FIELD_CHILD_1;			break;
						case ObjectId.BULLET_GRAVITY_FIELD_2:		objNo = ObjectId.BULLET_GRAVITY_FIELD_CHILD_2;			break;
						case ObjectId.BULLET_GRAVITY_FIELD_3:		objNo = ObjectId.BULLET_GRAVITY_FIELD_CHILD_3;			break;
						case ObjectId.BULLET_DEMON_GRAVITY_FIELD:	objNo = ObjectId.BULLET_DEMON_GRAVITY_FIELD_CHILD;		break;
						default:									objNo = ObjectId.Invalid;								break;
						}
						
						if(objNo != ObjectId.Invalid) {
							bullet = CreateBullet_Simple(objNo, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
							if(bullet != null) {
								bullet.SetObjectForce(GetObjectForce());
								if(GetObjectForce() == ObjectForce.Player) {
									bullet.SetAttackValue(m_ParentAttack + m_ObjData.m_Attack_Sub, m_ParentAttackRate, m_ParentRandomRate, false);
								}
							}
						}
					}
					break;

				default:
					if(m_Effect != null) {
						m_Effect.End(CObject.EndType.None);
						m_Effect.Unreference(this);
						m_Effect = null;
					}
					break;
				}
				break;

			case ObjectId.BULLET_FLAME_LANCE_1_CN:
			case ObjectId.BULLET_FLAME_LANCE_1_C1:
			case ObjectId.BULLET_FLAME_LANCE_1_C2:
			case ObjectId.BULLET_FLAME_LANCE_1_C3:
			case ObjectId.BULLET_FLAME_LANCE_2_CN:
			case ObjectId.BULLET_FLAME_LANCE_2_C1:
			case ObjectId.BULLET_FLAME_LANCE_2_C2:
			case ObjectId.BULLET_FLAME_LANCE_2_C3:
			case ObjectId.BULLET_FLAME_LANCE_3_CN:
			case ObjectId.BULLET_FLAME_LANCE_3_C1:
			case ObjectId.BULLET_FLAME_LANCE_3_C2:
			case ObjectId.BULLET_FLAME_LANCE_3_C3:
				{
					ObjectId objNo;

					switch(m_ObjectId) {
						case ObjectId.BULLET_FLAME_LANCE_1_CN:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_CN;	break;
						case ObjectId.BULLET_FLAME_LANCE_1_C1:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C1;	break;
						case ObjectId.BULLET_FLAME_LANCE_1_C2:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C2;	break;
						case ObjectId.BULLET_FLAME_LANCE_1_C3:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C3;	break;
						case ObjectId.BULLET_FLAME_LANCE_2_CN:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_CN;	break;
						case ObjectId.BULLET_FLAME_LANCE_2_C1:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C1;	break;
						case ObjectId.BULLET_FLAME_LANCE_2_C2:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C2;	break;
						case ObjectId.BULLET_FLAME_LANCE_2_C3:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C3;	break;
						case ObjectId.BULLET_FLAME_LANCE_3_CN:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_CN;	break;
						case ObjectId.BULLET_FLAME_LANCE_3_C1:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C1;	break;
						case ObjectId.BULLET_FLAME_LANCE_3_C2:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C2;	break;
						case ObjectId.BULLET_FLAME_LANCE_3_C3:	objNo = ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C3;	break;
						default:								objNo = ObjectId.Invalid;							break;
					}

					// The explosion inherits the lance's move direction and attack.
					if(objNo != ObjectId.Invalid) {
						bullet = CreateBullet_Simple(objNo, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if(bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
							bullet.SetMoveDirection(m_MoveDir);
							bullet.SetAttackValue(m_ParentAttack + m_ObjData.m_Attack_Sub, m_ParentAttackRate, m_ParentRandomRate, false);
						}
					}
				}
				break;

			case ObjectId.BULLET_EXPLODE_1:
			case ObjectId.BULLET_EXPLODE_2:
			case ObjectId.BULLET_EXPLODE_3:
				{
					ObjectId objNo;
					
					switch(m_ObjectId) {
						case ObjectId.BULLET_EXPLODE_1:		objNo = ObjectId.BULLET_EXPLODE_CHILD_1;		break;
						case ObjectId.BULLET_EXPLODE_2:		objNo = ObjectId.BULLET_EXPLODE_CHILD_2;		break;
						case ObjectId.BULLET_EXPLODE_3:		objNo = ObjectId.BULLET_EXPLODE_CHILD_3;		break;
						default:							objNo = ObjectId.Invalid;						break;
					}

					if(objNo != ObjectId.Invalid) {
						// Three children spread around the centre, one per 120-degree sector
						// (RAND_BS(120·i, 60)), at a random radius, with y squeezed to 0.8 for a
						// flatter ring. Their delays are 0, 0.3 and 0.6 s, so they go off one
						// after another.
						int childNum = 3;
						float dly = 0.0f;
						float adly = 0.3f;
						for(int i=0; i<childNum; i++) {
							float r = Utility.RAND_BS(5, 30);
							float deg = Utility.RAND_BS((360 / childNum) * i, (360 / childNum) / 2);
							float new_x = m_Pos.x + Mathf.Cos(Utility.DegToRad(deg)) * r;
							float new_y = m_Pos.y + Mathf.Sin(Utility.DegToRad(deg)) * r * 0.8f;
							float new_z = m_Pos.z;

							bullet = CreateBullet_Simple(objNo, new_x, new_y, new_z, GetObjectSubType(), 0.0f, dly);
							if(bullet != null) {
								bullet.SetObjectForce(GetObjectForce());
								bullet.SetAttackValue(m_ParentAttack + m_ObjData.m_Attack_Sub, m_ParentAttackRate, m_ParentRandomRate, false);
							}

							dly += adly;
						}
					}
				}
				break;
			case ObjectId.BULLET_BURST_BOMB_1:
			case ObjectId.BULLET_BURST_BOMB_2:
			case ObjectId.BULLET_BURST_BOMB_3:
				{
					ObjectId objNo;
					
					switch(m_ObjectId) {
						case ObjectId.BULLET_BURST_BOMB_1:		objNo = ObjectId.BULLET_BURST_BOMB_CHILD_1;		break;
						case ObjectId.BULLET_BURST_BOMB_2:		objNo = ObjectId.BULLET_BURST_BOMB_CHILD_2;		break;
						case ObjectId.BULLET_BURST_BOMB_3:		objNo = ObjectId.BULLET_BURST_BOMB_CHILD_3;		break;
						default:								objNo = ObjectId.Invalid;						break;
					}

					if(objNo != ObjectId.Invalid) {
						bullet = CreateBullet_Simple(objNo, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if(bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
							bullet.SetAttackValue(m_ParentAttack + m_ObjData.m_Attack_Sub, m_ParentAttackRate, m_ParentRandomRate, false);
						}
					}
				}
				break;

			case ObjectId.BULLET_DEMON_HELL_BOMB:
				{
					ObjectId objExp = ObjectId.BULLET_DEMON_HELL_BOMB_EXPLODE;
					// The explosion always spawns; the burning ground spawns only when the
					// difficulty is not Normal. Both start from zero added attack and take only
					// the parent's attack rate.
					ObjectId objGround = bEasy ? ObjectId.Invalid : ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_SP_1ST;

					if (objExp != ObjectId.Invalid) {
						bullet = CreateBullet_Simple(objExp, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if (bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
							bullet.SetAttackValue(0.0f, m_ParentAttackRate, 0.1f, false);
						}
					}

					if (objGround != ObjectId.Invalid) {
						bullet = CreateBullet_Simple(objGround, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if (bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
							bullet.SetAttackValue(0.0f, m_ParentAttackRate, 0.1f, false);
						}
					}
				}
				break;

			case ObjectId.BULLET_DEMON_ICE_LANCE:
				{
					// Icicles go out in four directions 90 degrees apart from a random start, one
					// per direction on Normal difficulty and two otherwise. The j-th icicle sits
					// 64·(j+1) units out in x and 52·(j+1) units out in y along the direction, and
					// appears 0.3·j s later.
					int num = bEasy ? 1 : 2;
					float degree = Utility.RAND_F_BS(0.0f, 360.0f);
					float shiftDegree = 90.0f;
					float dly = 0.30f;

					Vector2 vec = Telvefen.Lib.Work.Vector2.work1;
					for (int i = 0; i < 4; i++) {
						vec.x = 0.0f;
						vec.y = -1.0f;
						Telvefen.Lib.Math.Vector2.Rotate(ref vec, Utility.DegToRad(degree));

						for (int j = 0; j < num; j++) {
							int level = j + 1;
							bullet = CreateBullet_Simple(ObjectId.BULLET_DEMON_ICE_LANCE_ICICLE,
															m_Pos.x + (vec.x * (64 * level)), m_Pos.y + (vec.y * (52 * level)), 0.0f,
															ObjectSubType.Invalid, 0.0f, dly * j);
							if(bullet != null) {
								bullet.SetAttackValue(0.0f, m_ParentAttackRate, 0.1f, false);						
							}
						}

						degree += shiftDegree;
					}

					CSoundMan.GetInstance().PlaySe(SeId.IceWall, m_Pos, 1.0f);
				}
				break;

			case ObjectId.BULLET_DEMON_ELECTRIC_RAY_BALL:
				// Only a timed-out ball fires its ray. The ray is aimed at the player with up to 5
				// degrees of error, or along 0 degrees when there is no player.
				if(type == EndType.Timeout) {
					float degree = 0.0f;
					CObject plyObj = CObjectMan.GetInstance().GetPlayer();
					if (plyObj != null) {
						Vector2 vec = CObject.s_WorkVec;
						vec.x = plyObj.GetPos().x - m_Pos.x;
						vec.y = plyObj.GetPos().y - m_Pos.y;
						degree = Telvefen.Lib.Math.Vector2.GetRadianDeg(vec) + Utility.RAND_F_MM(-5.0f, 5.0f);
					}

					bullet = CreateBullet_Simple(ObjectId.BULLET_DEMON_ELECTRIC_RAY,
													m_Pos.x, m_Pos.y, 0.0f,
													ObjectSubType.Invalid, degree);
					if (bullet != null) {
						bullet.SetAttackValue(0.0f, m_ParentAttackRate, 0.1f, false);
					}
				}
				break;

			case ObjectId.BULLET_DEMON_HELL_FIRE_1ST:
			case ObjectId.BULLET_DEMON_HELL_FIRE_2ND:
			case ObjectId.BULLET_DEMON_HELL_FIRE_SP_1ST:
			case ObjectId.BULLET_DEMON_HELL_FIRE_SP_2ND:
				{
					ObjectId objExp = ObjectId.Invalid;
					ObjectId objGround = ObjectId.Invalid;

					// Each hell fire stage maps to its own explosion and burning ground. The
					// explosion inherits the parent's attack plus m_Attack_Sub, while the ground
					// adds none.
					switch (m_ObjectId) {
						case ObjectId.BULLET_DEMON_HELL_FIRE_1ST: 
							objExp = ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_1ST;
							objGround = ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_1ST;
							break;
						case ObjectId.BULLET_DEMON_HELL_FIRE_2ND: 
							objExp = ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_2ND;
							objGround = ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_2ND;
							break;
						case ObjectId.BULLET_DEMON_HELL_FIRE_SP_1ST: 
							objExp = ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_SP_1ST;
							objGround = ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_SP_1ST;
							break;
						case ObjectId.BULLET_DEMON_HELL_FIRE_SP_2ND: 
							objExp = ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_SP_2ND;
							objGround = ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_SP_2ND;
							break;
					}

					if(objExp != ObjectId.Invalid) {
						bullet = CreateBullet_Simple(objExp, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if(bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
							bullet.SetAttackValue(m_ParentAttack + m_ObjData.m_Attack_Sub, m_ParentAttackRate, 0.1f, false);
						}
					}

					if(objGround != ObjectId.Invalid) {
						bullet = CreateBullet_Simple(objGround, m_Pos.x, m_Pos.y, m_Pos.z, GetObjectSubType());
						if(bullet != null) {
							bullet.SetObjectForce(GetObjectForce());
							bullet.SetAttackValue(0.0f, m_ParentAttackRate, 0.1f, false);
						}
					}
				}
				break;

			case ObjectId.BULLET_GRAVITY_FIELD_CHILD_1:
			case ObjectId.BULLET_GRAVITY_FIELD_CHILD_2:
			case ObjectId.BULLET_GRAVITY_FIELD_CHILD_3:
			case ObjectId.BULLET_DEMON_GRAVITY_FIELD_CHILD:
				// Field children end their field effect themselves.
				if(m_Effect != null) {
					m_Effect.End(CObject.EndType.None);
					m_Effect.Unreference(this);
					m_Effect = null;
				}
				break;
			}

			// ****************************************************************
			// エフェクトとSE
			// ****************************************************************
			bool bEffect = false;
			bool bSe = false;

			// Map hits get both an effect and a sound, except for ice walls and slime gas.
			// Timeouts give the listed rays and bolts a damage effect with no sound, and every
			// other end type gets neither.
			switch(GetEndType()) {
			// マップに当たった時
			case CObject.EndType.CollideMap:
				switch(m_ObjectId) {
				case ObjectId.BULLET_ICE_WALL_1:
				case ObjectId.BULLET_ICE_WALL_2:
				case ObjectId.BULLET_ICE_WALL_3:
                case ObjectId.BULLET_SLIME_GAS_POISON:
					bEffect = false;
					bSe = false;
					break;
				default:
					bEffect = true;
					bSe = true;
					break;
				}
				break;

			// 有効時間が切れた時
			case CObject.EndType.Timeout:
				switch(m_ObjectId) {
					case ObjectId.BULLET_FIRE_BALL_1:
					case ObjectId.BULLET_FIRE_BALL_2:
					case ObjectId.BULLET_FIRE_BALL_3:
					case ObjectId.BULLET_FLAME_LANCE_1_CN:
					case ObjectId.BULLET_FLAME_LANCE_1_C1:
					case ObjectId.BULLET_FLAME_LANCE_1_C2:
					case ObjectId.BULLET_FLAME_LANCE_1_C3:
					case ObjectId.BULLET_FLAME_LANCE_2_CN:
					case ObjectId.BULLET_FLAME_LANCE_2_C1:
					case ObjectId.BULLET_FLAME_LANCE_2_C2:
					case ObjectId.BULLET_FLAME_LANCE_2_C3:
					case ObjectId.BULLET_FLAME_LANCE_3_CN:
					case ObjectId.BULLET_FLAME_LANCE_3_C1:
					case ObjectId.BULLET_FLAME_LANCE_3_C2:
					case ObjectId.BULLET_FLAME_LANCE_3_C3:
					case ObjectId.BULLET_DEMON_FIRE_BALL_1ST:
					case ObjectId.BULLET_DEMON_FIRE_BALL_2ND:
					case ObjectId.BULLET_DEMON_FIRE_BALL_SP_1ST:
					case ObjectId.BULLET_DEMON_FIRE_BALL_SP_2ND:
						// Fire kinds that time out leave one smoke puff; the loop runs once. The
						// puff is spawned directly, so the suppression below does not stop it.
						for(int i=0; i<1; i++) {
							CObject_Effect effAir = CObjectMan.GetInstance().AddEffect(EffectId.Smoke_01, 1000, 0.0f);
							if(effAir != null) {
								effAir.SetPos(m_Pos);
									effAir.SetScale(1.5f);
							}
						}
						break;

					case ObjectId.BULLET_MAGIC_RAY_1:
					case ObjectId.BULLET_MAGIC_RAY_2:
					case ObjectId.BULLET_MAGIC_RAY_3:
					case ObjectId.BULLET_ICE_NEEDLE_1:
					case ObjectId.BULLET_ICE_NEEDLE_2:
					case ObjectId.BULLET_ICE_NEEDLE_3:
					case ObjectId.BULLET_DEMON_THUNDER_BOLT_1ST:
					case ObjectId.BULLET_DEMON_THUNDER_BOLT_2ND:
					case ObjectId.BULLET_DEMON_THUNDER_BOLT_SP_1ST:
					case ObjectId.BULLET_DEMON_THUNDER_BOLT_SP_2ND:
					case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_1ST:
					case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_2ND:
					case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_SP_1ST:
					case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_SP_2ND:
					case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_1ST:
					case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_2ND:
					case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_SP_1ST:
					case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_SP_2ND:
					case ObjectId.BULLET_DEMON_ARC_MAGIC_RAY:
					case ObjectId.BULLET_THUNDER_BOLT_1:
					case ObjectId.BULLET_THUNDER_BOLT_2:
					case ObjectId.BULLET_THUNDER_BOLT_3:
						bEffect = true;
						break;
				}
				break;
			}

			// 特別扱い
			if ((int)m_ObjectId >= (int)ObjectId.BULLET_FLAME_LANCE_1_CN && (int)m_ObjectId <= (int)ObjectId.BULLET_FLAME_LANCE_3_C3 ||
				(int)m_ObjectId >= (int)ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_CN && (int)m_ObjectId <= (int)ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C3 ||
				(int)m_ObjectId >= (int)ObjectId.BULLET_EXPLODE_1 && (int)m_ObjectId <= (int)ObjectId.BULLET_EXPLODE_3 ||
				(int)m_ObjectId >= (int)ObjectId.BULLET_EXPLODE_CHILD_1 && (int)m_ObjectId <= (int)ObjectId.BULLET_EXPLODE_CHILD_3 ||
				(int)m_ObjectId >= (int)ObjectId.BULLET_BURST_BOMB_1 && (int)m_ObjectId <= (int)ObjectId.BULLET_BURST_BOMB_3 ||
				(int)m_ObjectId >= (int)ObjectId.BULLET_BURST_BOMB_CHILD_1 && (int)m_ObjectId <= (int)ObjectId.BULLET_BURST_BOMB_CHILD_3
			) {
				bEffect = false;
				bSe = false;
			}

			if(bEffect == true) {
				PlayDamageEffect(m_ObjAtkData.m_ElementType, m_Pos.x, m_Pos.y, m_Pos.z);
			}

			if(bSe == true) {
				PlayDamageSe(m_ObjAtkData.m_ElementType);
			}
		}

		/**
		 * ターゲットを設定
		 * @param obj 設定するオブジェクト
		 */
		public override void SetTarget(CObject obj) {
			base.SetTarget(obj);
		}

		/**
		 * 攻撃判定が発生しているとき
		 * @return true：攻撃判定が発生している、false：攻撃判定が発生していない
		 */
		public override bool IsValidColision_Attack() {
			// Attack collision needs both the base checks and this bullet's own flag, which the
			// timed phases use to hold a hit back.
			return base.IsValidColision_Attack() && m_bValidCollision_Attack;
		}

		/**
		 * ダメージ判定が発生しているとき
		 * @return true：ダメージ判定が発生している、false：ダメージ判定が発生していない
		 */
		public override bool IsValidColision_Damage() {
			return base.IsValidColision_Damage();
		}

		/**
		 * 攻撃対象オブジェクトかどうか
		 * @param obj 調べるオブジェクト
		 * @return true：攻撃対象オブジェクト、false：攻撃対象ではないオブジェクト
		 */
		public override bool IsAttackableObject(CObject obj) {
			// An object in the already-hit list cannot be hit again until its slot expires. A null
			// argument matches a free slot, so it returns false while any slot is free.
			for(int i = 0; i < m_AttackedObjectData.Length; i++) {
				if(obj == m_AttackedObjectData[i].m_Obj) {
					return false;
				}
			}

			return true;
		}

		/**
		 * 座標を設定
		 * @param x 座標X
		 * @param y 座標Y
		 * @param z 座標Z
		 */
		public override void SetPos(float x, float y, float z) {
			// Keeps the sprites with the object: the simple sprite moves, and every trail point is
			// set to the new position at once.
			base.SetPos(x, y, z);

			// スプライトの座標を更新
			if(m_SprSmp != null) {
				m_SprSmp.SetPos(x, y, z);
			}
			
			if(m_SprTrl != null) {
				m_SprTrl.SetPosAll(x, y, z);
			}
		}

		/**
		 * 移動方向を設定
		 * @param vec 移動方向
		 */
		public void SetMoveDirection(Vector3 vec) {
			// z is dropped before normalising, so only x and y count. Blowing bullets push targets
			// along the new direction.
			m_MoveDir.x = vec.x;
			m_MoveDir.y = vec.y;
			m_MoveDir.z = 0.0f;

			Telvefen.Lib.Math.Vector3.Normalize(ref m_MoveDir);

			// 吹き飛ばし属性付きなら変更
			if(m_ObjAtkData.IsEnableBlow() == true) {
				m_ObjAtkData.SetBlowDirection(m_MoveDir);
			}
		}

		/**
		 * 移動方向を設定
		 * @param angle 移動方向（度数法）
		 * @param reflectSprite 向きによってスプライトを反転させるか
		 */
		public void SetMoveDirection(float angle, bool bReflectSprite) {
			// ベクトルを求める
			float rad = Utility.DegToRad(angle);
			// Angle 0 gives (1, 0). The vector is rotated by the angle in radians and stored as
			// the move direction.
			Vector2 vec = Telvefen.Lib.Work.Vector2.work1;
			vec.x = 1.0f;
			vec.y = 0.0f;
			Telvefen.Lib.Math.Vector2.Rotate(ref vec, rad);

			m_MoveDir.x = vec.x;
			m_MoveDir.y = vec.y;
			m_MoveDir.z = 0.0f;

			Telvefen.Lib.Math.Vector3.Normalize(ref m_MoveDir);

			// 吹き飛ばし属性付きなら変更
			if(m_ObjAtkData.IsEnableBlow() == true) {
				m_ObjAtkData.SetBlowDirection(m_MoveDir);
			}

			// スプライト反転
			if (bReflectSprite == true && m_ObjData.m_bEnableRotate == true ) {
				m_Anim.SetRotate(angle);
			}
		}


		/**
		 * 移動速度を設定
		 * @param speed 移動速度
		 */
		public void SetMoveSpeed(float speed) {
			m_MoveSpeed = speed;
		}

		/**
		 * 攻撃力を設定
		 * @param atk 攻撃力
		 * @param atk_rate 攻撃力の級数に対する攻撃力レート
		 * @param rnd_rate 最終ダメージに対するランダムで与えるレート
		 * @param bConv 数値換算するか
		 */
		public void SetAttackValue(float atk, float atk_rate, float rnd_rate, bool bConv = false) {
			// ステータス上乗せ
			if(bConv == true) {
				// With bConv, the attack is (atk·rate + main·rate)/2, raised by main/50 of itself:
				// main 50, atk 10 and rate 1 give 5 + 25 = 30, plus 30, so 60. Without bConv the
				// attack is (main + atk)·rate, so main 20, atk 10 and rate 1.5 give 45.
				float rate = m_ObjData.m_Attack_Main / 50.0f;
				float n1 = (atk * atk_rate) * 0.5f;
				float n2 = (m_ObjData.m_Attack_Main * atk_rate) * 0.5f;
				float add = (n1 + n2) * rate;
				atk = n1 + n2 + add;
			}else {
				atk = (m_ObjData.m_Attack_Main + atk) * atk_rate;
			}

			// Kept so End can pass them to follow-up bullets. Children call this with
			// m_ParentAttack + m_Attack_Sub and the same rate, so the rate is applied once in the
			// parent and again in the child: a parent at 45 with rate 1.5, sub 5 and child main 10
			// gives (10 + 45 + 5)·1.5 = 90.
			m_ParentAttack = atk;
			m_ParentAttackRate = atk_rate;
			m_ParentRandomRate = rnd_rate;

			// 数値設定
			m_ObjAtkData.m_Attack = atk;
			m_ObjAtkData.SetDamageRandomRate(rnd_rate);
			// Bullets whose data disables attack still carry the value, but are marked to deal no
			// damage.
			m_ObjAtkData.m_bNoDamage = !m_ObjData.m_bAttackEnable;
		}
		
		/**
		 * オブジェクトを参照解除
		 * @param obj 参照解除するオブジェクト
		 */
		public override void ReleaseReference(CObject obj) {
			// When the object being released is this bullet's effect, it is ended and unreferenced
			// here, before the base class clears its own references.
			if(obj == m_Effect) {
				m_Effect.End(CObject.EndType.None);
				m_Effect.Unreference(this);
				m_Effect = null;
			}

			base.ReleaseReference(obj);
		}

		/**
		 * アニメーションセットの設定
		 */
		protected override void SetAnimSet() {
			// ベースのアニメーションID
			AnimDataId baseId = AnimDataId.Invalid;

			// Maps each id to one base animation. Ids not listed leave the animation set
			// untouched.
			switch(m_ObjectId) {
				// 魔法剣士
				case ObjectId.BULLET_MAGIC_SPRITE_1:		// 妖精１
				case ObjectId.BULLET_MAGIC_SPRITE_2:		// 妖精２
				case ObjectId.BULLET_MAGIC_SPRITE_3:		// 妖精３
					baseId = AnimDataId.BULLET_MAGIC_SPRITE_1;
					break;
					
				case ObjectId.BULLET_FIRE_BALL_1:			// 火球１
				case ObjectId.BULLET_FIRE_BALL_2:			// 火球２
				case ObjectId.BULLET_FIRE_BALL_3:			// 火球３
				case ObjectId.BULLET_DEMON_FIRE_BALL_1ST:	// 火球（１・２段階目）
				case ObjectId.BULLET_DEMON_FIRE_BALL_2ND:	// 火球（１・２段階目）
				case ObjectId.BULLET_DEMON_FIRE_BALL_SP_1ST:// 火球（１・２段階目）
				case ObjectId.BULLET_DEMON_FIRE_BALL_SP_2ND:// 火球（１・２段階目）
					baseId = AnimDataId.BULLET_FIRE_BALL_1;
					break;

				case ObjectId.BULLET_FLAME_LANCE_1_CN:		// 炎の槍１
				case ObjectId.BULLET_FLAME_LANCE_1_C1:		// 炎の槍１
				case ObjectId.BULLET_FLAME_LANCE_1_C2:		// 炎の槍１
				case ObjectId.BULLET_FLAME_LANCE_1_C3:		// 炎の槍１
				case ObjectId.BULLET_FLAME_LANCE_2_CN:		// 炎の槍２
				case ObjectId.BULLET_FLAME_LANCE_2_C1:		// 炎の槍２
				case ObjectId.BULLET_FLAME_LANCE_2_C2:		// 炎の槍２
				case ObjectId.BULLET_FLAME_LANCE_2_C3:		// 炎の槍２
				case ObjectId.BULLET_FLAME_LANCE_3_CN:		// 炎の槍３
				case ObjectId.BULLET_FLAME_LANCE_3_C1:		// 炎の槍３
				case ObjectId.BULLET_FLAME_LANCE_3_C2:		// 炎の槍３
				case ObjectId.BULLET_FLAME_LANCE_3_C3:		// 炎の槍３
					baseId = AnimDataId.BULLET_FLAME_LANCE_1;
					break;

				// 弾
				case ObjectId.BULLET_EXPLODE_1:
				case ObjectId.BULLET_EXPLODE_2:
				case ObjectId.BULLET_EXPLODE_3:
				case ObjectId.BULLET_DEMON_HELL_FIRE_1ST:	// 業火of付与(１段階目)
				case ObjectId.BULLET_DEMON_HELL_FIRE_2ND:	// 業火of付与(２段階目)
				case ObjectId.BULLET_DEMON_HELL_FIRE_SP_1ST:// 業火of付与(強化種１段階目)
				case ObjectId.BULLET_DEMON_HELL_FIRE_SP_2ND:// 業火of付与(強化種２段階目)
					baseId = AnimDataId.BULLET_EXPLODE_1;
					break;

				// 氷の姫
				case ObjectId.BULLET_ICE_NEEDLE_1:		// 小さい氷針
				case ObjectId.BULLET_ICE_NEEDLE_2:		// 中くらいの氷針
				case ObjectId.BULLET_ICE_NEEDLE_3:		// 大きい氷針
					baseId = AnimDataId.BULLET_ICE_NEEDLE_1;
					break;

				// 魔狼
				case ObjectId.BULLET_THUNDER_BOLT_1:		// 雷弾(小)
				case ObjectId.BULLET_THUNDER_BOLT_2:		// 雷弾(中)
				case ObjectId.BULLET_THUNDER_BOLT_3:		// 雷弾(大)
				case ObjectId.BULLET_DEMON_ELECTRIC_RAY:	// エレキラス（２段階目）
					baseId = AnimDataId.BULLET_THUNDER_BOLT_1;
					break;

				// ゴーレム
				case ObjectId.BULLET_GOLEM_ROCK_L:
				case ObjectId.BULLET_GOLEM_ROCK_SP_B_L:
					baseId = AnimDataId.BULLET_GOLEM_ROCK_L;
					break;
				case ObjectId.BULLET_GOLEM_ROCK_S:
					// Small rocks pick one of the variants between S_A and S_D, which relies on
					// those ids being consecutive.
					baseId = (AnimDataId)Utility.RAND_MM((int)AnimDataId.BULLET_GOLEM_ROCK_S_A, (int)AnimDataId.BULLET_GOLEM_ROCK_S_D);
					break;
				case ObjectId.BULLET_GOLEM_ROCK_SP_A_L:
					baseId = AnimDataId.BULLET_GOLEM_ROCK_FIRE_L;
					break;
				case ObjectId.BULLET_GOLEM_ROCK_SP_A_S:
					baseId = (AnimDataId)Utility.RAND_MM((int)AnimDataId.BULLET_GOLEM_ROCK_FIRE_S_A, (int)AnimDataId.BULLET_GOLEM_ROCK_FIRE_S_D);
					break;
				case ObjectId.BULLET_GOLEM_ROCK_SP_B_S:
					baseId = (AnimDataId)Utility.RAND_MM((int)AnimDataId.BULLET_GOLEM_ROCK_S_A, (int)AnimDataId.BULLET_GOLEM_ROCK_S_D);
					break;
				
				// デーモン
				case ObjectId.BULLET_DEMON_THUNDER_BOLT_1ST:
				case ObjectId.BULLET_DEMON_THUNDER_BOLT_2ND:
				case ObjectId.BULLET_DEMON_THUNDER_BOLT_SP_1ST:
				case ObjectId.BULLET_DEMON_THUNDER_BOLT_SP_2ND:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_1ST:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_2ND:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_SP_1ST:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_SP_2ND:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_1ST:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_2ND:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_SP_1ST:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_SP_2ND:
					baseId = AnimDataId.BULLET_ARC_THUNDER_BOLT;
					break;

				// スライムメーター
				case ObjectId.BULLET_SLIME_SHOT_A:
				case ObjectId.BULLET_SLIME_SHOT_BOSS:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_A:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS:
				case ObjectId.BULLET_SLIME_CHILD_SHOT:
				case ObjectId.BULLET_SLIME_CHILD_SHOT_FALL:
					baseId = AnimDataId.BULLET_SLIME_SHOT_A;
					break;
					
				case ObjectId.BULLET_SLIME_SHOT_B:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_B:
					baseId = AnimDataId.BULLET_SLIME_SHOT_B;
					break;

				case ObjectId.BULLET_SLIME_SHOT_C:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_C:
					baseId = AnimDataId.BULLET_SLIME_SHOT_C;
					break;

				case ObjectId.BULLET_SLIME_SHOT_D:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_D:
					baseId = AnimDataId.BULLET_SLIME_SHOT_D;
					break;

				case ObjectId.BULLET_SLIME_SHOT_BOSS_SP:
				case ObjectId.BULLET_SLIME_SHOT_BOSS_SP_CHILD:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP_CHILD:
				case ObjectId.BULLET_SLIME_CHILD_SHOT_SP:
				case ObjectId.BULLET_SLIME_CHILD_SHOT_FALL_SP:
					baseId = AnimDataId.BULLET_SLIME_SHOT_BOSS_SP;
					break;

				case ObjectId.BULLET_SLIME_STAGNENT_A:
				case ObjectId.BULLET_SLIME_STAGNENT_BOSS:
					baseId = AnimDataId.BULLET_SLIME_STAGNENT_A;
					break;

				case ObjectId.BULLET_SLIME_STAGNENT_B:
					baseId = AnimDataId.BULLET_SLIME_STAGNENT_B;
					break;

				case ObjectId.BULLET_SLIME_STAGNENT_C:
					baseId = AnimDataId.BULLET_SLIME_STAGNENT_C;
					break;

				case ObjectId.BULLET_SLIME_STAGNENT_D:
					baseId = AnimDataId.BULLET_SLIME_STAGNENT_D;
					break;

				case ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP:
				case ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP_CHILD:
					baseId = AnimDataId.BULLET_SLIME_STAGNENT_BOSS_SP;
					break;
			}


			// All four slots of set 0 get the same animation.
			if(baseId != AnimDataId.Invalid) {
				m_bUseAnim = true;

				for(int i=0; i<4; i++) {
					m_AnimSet.m_Data[0].m_AnimId[i] = baseId;
				}
			}
		}

		/**
		 * 移動速度を取得
		 * @return 移動速度
		 */
		public override float GetMoveSpeed() {
			// Base speed times the action rate, which the ramps and phases change, times the
			// status rate, which SetupParam sets for some kinds: 2.0 × 0.5 × 1.4 = 1.4.
			return ((m_MoveSpeed * m_MoveSpeedRate_Action) * m_MoveSpeedRate_Status);
		}

		/**
		 * ターゲットするポジションをセット
		 */
		public void SetTargetPos(Vector3 pos) {
			// Stores the point that homing steers to. The flag lets homing keep steering after the
			// target itself is gone.
			m_TargetPos.x = pos.x;
			m_TargetPos.y = pos.y;
			m_TargetPos.z = pos.z;
			m_bSetTargetPos = true;
		}

		// *********************************************************************
		// 内部処理
		// *********************************************************************


		/**
		 * パラメータのセットアップ
		 */
		private void SetupParam() {
			int i;
			// bEasy is true for DifficultyType.Normal.
			bool bEasy = CPlayData.GetInstance().GetDifficultyType() == DifficultyType.Normal;
			CPlayData pd = CPlayData.GetInstance();

			// Defaults for every id are straight movement along (0, 1) at the data speed, the
			// element from the data, and an attack equal to m_Attack_Main with a random rate of
			// 0.1. The switch then adds what each kind needs.
			m_MoveType = MoveType.Normal;

			m_MoveSpeed = m_ObjData.m_MoveSpeed;
			m_MoveDir.x = 0.0f;
			m_MoveDir.y = 1.0f;

			m_LifeTimer = 0.0f;

			m_ActionTimer = 0.0f;

			m_ObjAtkData.m_ElementType = m_ObjData.m_ElementType;

			SetAttackValue(0.0f, 1.0f, 0.1f, false);

			// 対象ID
			switch(m_ObjectId) {
				case ObjectId.BULLET_MAGIC_RAY_1:
				case ObjectId.BULLET_MAGIC_RAY_2:
				case ObjectId.BULLET_MAGIC_RAY_3:
					{
						// Ray levels 1 to 3 get 8, 10 and 12 trail segments, relying on
						// consecutive ids. Texture coordinates are in units of 8, and segment 0
						// uses a different texture row from the rest.
						int num = 8 + ((m_ObjectId - ObjectId.BULLET_MAGIC_RAY_1) * 2);

						m_SprTrl = CSpriteMan.GetInstance().GetUsableTrailFromSpriteListId(SpriteListId.Main_Object);
						m_SprTrl.SetUseSpriteNum(num);
						m_SprTrl.SetPosAll(m_Pos);
						m_SprTrl.SetTexCoordAllUVWH(8 * 12, 8 * 66, 8 * 2, 8 * 2);
						m_SprTrl.SetTexCoordUVWH(0, 8 * 12, 8 * 64, 8 * 2, 8 * 2);
						m_SprTrl.SetBaseAlpha(1.0f);

						// Each segment fades from the previous segment's end alpha to min(1, (1 −
						// i/num)·1.25). With 8 segments, segment 2 ends at 0.9375 and segment 7 at
						// about 0.156.
						float alpha1 = 1.0f;
						float alpha2 = 1.0f;
						for(i=0; i<num; i++) {
							alpha1 = alpha2;
							alpha2 = Mathf.Min(1.0f, (1.0f - ((float)i / (float)num)) * 1.25f);
							m_SprTrl.SetAlpha(i, alpha1, alpha2);
						}

						// Ray homing searches 60 degrees within 300 units and steers every 0.02 s.
						// The turn limit shrinks from 30 to 10 while the turn angle grows from 3
						// by 0.25 per update.
						m_AdjustAngle = 3.0f;
						m_AdjustAngleMax = 30.0f;
						m_AdjustAngleMaxMin = 10.0f;
						m_AdjustAngleMaxAttenuation = 3f;
						m_AdjustAngleInterval = 0.25f;
						m_AdjustAngleTimeInterval = 0.020f;
						m_SearchAngle = 60.0f;
						m_SearchDistance = 300.0f;
						m_bHoming = true;
					}
					break;

				// 魔導衛星(レーザー)
				case ObjectId.BULLET_SATELLITE_1:
				case ObjectId.BULLET_SATELLITE_2:
				case ObjectId.BULLET_SATELLITE_3:
					{
						int num = 12;

						m_SprTrl = CSpriteMan.GetInstance().GetUsableTrailFromSpriteListId(SpriteListId.Main_Object);
						m_SprTrl.SetUseSpriteNum(num);
						m_SprTrl.SetPosAll(m_Pos);
						m_SprTrl.SetTexCoordAllUVWH(8 * 12, 8 * 66, 8 * 2, 8 * 2);
						m_SprTrl.SetTexCoordUVWH(0, 8 * 12, 8 * 64, 8 * 2, 8 * 2);
						m_SprTrl.SetBaseAlpha(1.0f);

						// Satellite segments fade linearly: segment i has alpha 1 − i/12.
						for (i = 0; i < num; i++) {
							m_SprTrl.SetAlpha(i, (1.0f - ((float)i / (float)num)));
						}
					}
					break;


				// ファイアボール（デーモン）
				case ObjectId.BULLET_DEMON_FIRE_BALL_1ST:
				case ObjectId.BULLET_DEMON_FIRE_BALL_2ND:
				case ObjectId.BULLET_DEMON_FIRE_BALL_SP_1ST:
				case ObjectId.BULLET_DEMON_FIRE_BALL_SP_2ND:
					{
						// id_sub 0 to 3, from consecutive ids, raises the burn's fourth argument
						// (3 + 2·id_sub) and the first blow argument (12 + 4·id_sub); for SP_2ND
						// these are 9 and 24.
						int id_sub = (int)m_ObjectId - (int)ObjectId.BULLET_DEMON_FIRE_BALL_1ST;

						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.2f, 10.0f, 3 + (2 * id_sub));
						m_ObjAtkData.SetBlowParam(12.0f + (4.0f * id_sub), 0.0f, 360.0f);
						SetEffectParam(EffectId.FireSparks, 1.0f, 0.15f);
					}
					break;

				// 業火of付与
				case ObjectId.BULLET_DEMON_HELL_FIRE_1ST:
				case ObjectId.BULLET_DEMON_HELL_FIRE_2ND:
				case ObjectId.BULLET_DEMON_HELL_FIRE_SP_1ST:
				case ObjectId.BULLET_DEMON_HELL_FIRE_SP_2ND:
					m_MoveType = MoveType.Parabola;

					{
						float h = Utility.RAND_F_MM(2.0f, 4.0f);	// 頂点の高さ
						float p = 0.4f;
						StartBound(h, p, 0);
					}
					SetEffectParam(EffectId.FireSparks, 1.0f, 0.15f);
					break;

				case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_1ST:
				case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_2ND:
				case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_SP_1ST:
				case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_SP_2ND:
					{
						// Burn and blow values per hell fire stage. Every listed id replaces the 5
						// and 8 defaults.
						float dmgTm = 5.0f;
						float dmgSz = 8.0f;

						switch(m_ObjectId) {
							case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_1ST: dmgTm = 10.0f; dmgSz = 8.0f; break;
							case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_2ND: dmgTm = 15.0f; dmgSz = 10.0f; break;
							case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_SP_1ST: dmgTm = 15.0f; dmgSz = 9.0f; break;
							case ObjectId.BULLET_DEMON_HELL_FIRE_EXPLODE_SP_2ND: dmgTm = 20.0f; dmgSz = 11.0f; break;
						}
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.50f, 10.0f, dmgTm);
						m_ObjAtkData.SetBlowParam(0.0f, dmgSz, 360.0f);
					}
					break;

				case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_1ST:
				case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_2ND:
				case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_SP_1ST:
				case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_SP_2ND:
					{
						float dmgTm = 5.0f;

						switch(m_ObjectId) {
							case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_1ST: dmgTm = 10.0f; break;
							case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_2ND: dmgTm = 15.0f; break;
							case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_SP_1ST: dmgTm = 15.0f; break;
							case ObjectId.BULLET_DEMON_HELL_FIRE_GROUND_SP_2ND: dmgTm = 20.0f; break;
						}
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.50f, 10.0f, dmgTm);
					}
					break;

				case ObjectId.BULLET_DEMON_ICICLE_1ST:
				case ObjectId.BULLET_DEMON_ICICLE_2ND:
				case ObjectId.BULLET_DEMON_ICICLE_SP_1ST:
				case ObjectId.BULLET_DEMON_ICICLE_SP_2ND:
				case ObjectId.BULLET_DEMON_ICICLE_WAVE:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Freeze, 0.5f, 5.0f, -1.0f);
					// Attack collision stays off until the icicle appears in OnUpdatePre.
					m_bValidCollision_Attack = false;
					break;

				// 雷弾（デーモン）
				case ObjectId.BULLET_DEMON_THUNDER_BOLT_1ST:
				case ObjectId.BULLET_DEMON_THUNDER_BOLT_2ND:
				case ObjectId.BULLET_DEMON_THUNDER_BOLT_SP_1ST:
				case ObjectId.BULLET_DEMON_THUNDER_BOLT_SP_2ND:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Shock, 0.25f, 2.0f, -1.0f);
					SetEffectParam(EffectId.DamageThunder_Shock, 1.0f, 0.30f);
					break;

				// アークフラッシャー(１段階目)
				case ObjectId.BULLET_DEMON_ARC_MAGIC_RAY:
					{
						// The arc ray draws 16 segments whose alpha rises from 0.5 toward 1 along
						// the trail. Its status speed rate is twice the player's maximum move
						// speed rate. Each hit also carries an MP attack of 5% of the player's
						// maximum MP on Normal difficulty and 8% otherwise.
						int num = 16;
						m_SprTrl = CSpriteMan.GetInstance().GetUsableTrailFromSpriteListId(SpriteListId.Main_Object);
						m_SprTrl.SetUseSpriteNum(num);
						m_SprTrl.SetPosAll(m_Pos);
						m_SprTrl.SetTexCoordAllUVWH(8 * 10, 8 * 66, 8 * 2, 8 * 2);
						m_SprTrl.SetTexCoordUVWH(0, 8 * 10, 8 * 64, 8 * 2, 8 * 2);
						m_SprTrl.SetBaseAlpha(1.0f);

						for (i = 0; i < num; i++) {
							m_SprTrl.SetAlpha(i, (0.5f + (0.5f * ((float)i / (float)num))));
						}

						m_MoveSpeedRate_Status = pd.GetPlayerStatusData().GetMaxMoveSpeedRate() * 2.0f;

						m_ObjAtkData.m_AttackMp = pd.GetPlayerStatusData().m_MpMax * (bEasy ? 0.05f : 0.08f);
					}
					break;

				// エレキラス(１段階目)
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_1ST:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_2ND:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_SP_1ST:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_SP_2ND:
					// Homing for both thunder bolt kinds searches 75 degrees with a 9999 range.
					// The turn angle starts above the 0.4 limit, so OnUpdatePre never raises it.
					m_AdjustAngle = 2.70f;
					m_AdjustAngleMax = 0.40f;
					m_AdjustAngleMaxMin = 0.10f;
					m_AdjustAngleMaxAttenuation = 0.05f;
					m_AdjustAngleInterval = 0.25f;
					m_AdjustAngleTimeInterval = 0.020f;
					m_SearchAngle = 75.0f;
					m_SearchDistance = 9999.0f;
					m_bHoming = true;

					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Shock, 0.70f, 2.0f, -1f);
					SetEffectParam(EffectId.DamageThunder_Shock, 1.0f, 0.30f);
					break;

				// エレキラス(２段階目)
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_1ST:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_2ND:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_SP_1ST:
				case ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_SP_2ND:
					m_AdjustAngle = 3.00f;
					m_AdjustAngleMax = 0.40f;
					m_AdjustAngleMaxMin = 0.10f;
					m_AdjustAngleMaxAttenuation = 0.05f;
					m_AdjustAngleInterval = 0.25f;
					m_AdjustAngleTimeInterval = 0.020f;
					m_SearchAngle = 75.0f;
					m_SearchDistance = 9999.0f;
					m_bHoming = true;

					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Shock, 0.50f, 2.0f, -1f);
					SetEffectParam(EffectId.DamageThunder_Shock, 1.0f, 0.30f);
					break;

				// 火柱（デーモン）
				case ObjectId.BULLET_DEMON_HELL_FIRE_WALL:
					// Burn values are stronger when the difficulty is not Normal. Attack collision
					// waits for the wall to rise at 1.5 s.
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, bEasy ? 0.30f : 0.60f, bEasy ? 10.0f : 15.0f, bEasy ? 10.0f : 15.0f);
					m_ObjAtkData.SetBlowParam(0.0f, 8.0f, 0.0f);
					m_bValidCollision_Attack = false;
					break;

				// 追尾爆弾（デーモン）
				case ObjectId.BULLET_DEMON_HELL_BOMB:
					// All turn values are 360, so each steer, every 0.1 s, can point the bomb
					// straight at its target. An action speed rate of 0 holds it still until the
					// 1-second phase in OnUpdatePre, and its status speed follows the player's
					// maximum move speed rate.
					m_AdjustAngle = 360.0f;
					m_AdjustAngleMax = 360.0f;
					m_AdjustAngleMaxMin = 360.0f;
					m_AdjustAngleMaxAttenuation = 360.0f;
					m_AdjustAngleInterval = 360.0f;
					m_AdjustAngleTimeInterval = 0.10f;
					m_SearchAngle = 360.0f;
					m_SearchDistance = 9999.0f;
					m_bHoming = true;

					m_MoveSpeedRate_Action = 0.0f;
					m_MoveSpeedRate_Status = pd.GetPlayerStatusData().GetMaxMoveSpeedRate();
					m_bValidCollision_Attack = false;
					break;

				case ObjectId.BULLET_DEMON_HELL_BOMB_EXPLODE:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, bEasy ? 0.30f : 0.60f, 1.0f, bEasy ? 10.0f : 15.0f);
					m_ObjAtkData.SetBlowParam(0.0f, 7.0f, 360.0f);
					break;

				// 氷の槍（デーモン）
				case ObjectId.BULLET_DEMON_ICE_LANCE:
					m_MoveType = MoveType.Parabola;

					{
						float h = Utility.RAND_F_MM(2.0f, 4.0f);	// 頂点の高さ
						float p = Utility.RAND_F_MM(0.35f, 0.5f);
						StartBound(h, p, 0);
					}
					break;

				case ObjectId.BULLET_DEMON_ICE_LANCE_ICICLE:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Freeze, bEasy ? 0.75f : 0.90f, bEasy ? 4.0f : 6.0f, -1.0f);
					break;

				case ObjectId.BULLET_DEMON_ELECTRIC_RAY_BALL:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Shock, bEasy ? 0.80f : 1.0f, bEasy ? 3.0f : 4.0f, -1.0f);
					break;

				// エレキラス（２段階目）
				case ObjectId.BULLET_DEMON_ELECTRIC_RAY:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Shock, bEasy ? 0.10f : 0.20f, bEasy ? 1.0f : 2.0f, -1.0f);
					m_MoveSpeedRate_Status = pd.GetPlayerStatusData().GetMaxMoveSpeedRate();
					break;

				case ObjectId.BULLET_DEMON_THUNDER_STORM_LIGHTNING:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Shock, bEasy ? 0.70f : 0.90f, bEasy ? 2.0f : 3.0f, -1.0f);
					m_bValidCollision_Attack = false;
					break;

				// 重力発生装置
				case ObjectId.BULLET_GRAVITY_FIELD_1:
				case ObjectId.BULLET_GRAVITY_FIELD_2:
				case ObjectId.BULLET_GRAVITY_FIELD_3:
					// Slows to a stop: after 0.3 s the action rate falls by 0.02 per update from
					// 1, and reaching 0 calls OnMoveEnd, which ends the field.
					m_MoveSpeedRateAdd = -0.02f;
					m_MoveSpeedRateAddDelay = 0.3f;
					m_MoveSpeedRate_Action = 1.0f;
					break;

				// ファイアボール
				case ObjectId.BULLET_FIRE_BALL_1:
				case ObjectId.BULLET_FIRE_BALL_2:
				case ObjectId.BULLET_FIRE_BALL_3:
					{
						// id_sub 0 to 2 gives the burn's fourth argument as 4, 8 or 12 and the
						// blow strength as 3, 6 or 9.
						int id_sub = (int)m_ObjectId - (int)ObjectId.BULLET_FIRE_BALL_1;

						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.2f, 10.0f, 4 * (id_sub + 1));
						m_ObjAtkData.SetBlowParam(3.0f + (3.0f * id_sub), 0.0f, 60.0f);
						SetEffectParam(EffectId.FireSparks, 1.0f, 0.15f);
					}
					break;

				// フレアランス
				case ObjectId.BULLET_FLAME_LANCE_1_CN:
				case ObjectId.BULLET_FLAME_LANCE_1_C1:
				case ObjectId.BULLET_FLAME_LANCE_1_C2:
				case ObjectId.BULLET_FLAME_LANCE_1_C3:
				case ObjectId.BULLET_FLAME_LANCE_2_CN:
				case ObjectId.BULLET_FLAME_LANCE_2_C1:
				case ObjectId.BULLET_FLAME_LANCE_2_C2:
				case ObjectId.BULLET_FLAME_LANCE_2_C3:
				case ObjectId.BULLET_FLAME_LANCE_3_CN:
				case ObjectId.BULLET_FLAME_LANCE_3_C1:
				case ObjectId.BULLET_FLAME_LANCE_3_C2:
				case ObjectId.BULLET_FLAME_LANCE_3_C3:
					// Lances spawn sparks with a 0.025 s base interval, much shorter than the
					// fireball's 0.15.
					SetEffectParam(EffectId.FireSparks, 1.0f, 0.025f);
					break;

				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_CN:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C1:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C2:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C3:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_CN:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C1:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C2:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C3:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_CN:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C1:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C2:
				case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C3:
					{
						// Each explosion level adds to a base of 0.6 and 10, and the level 1 CN
						// entry keeps the base. For EXPLODE_2_C1 the burn gets 0.75 with a fourth
						// argument of 10, and the blow strength is 22.
						float dmgTm = 0.6f;
						float dmgSz = 10.0f;
						float dmgTmRem = 0.0f;

						switch(m_ObjectId) {
						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_CN: dmgTm = 0.6f; dmgSz = 10.0f; dmgTmRem = 6.0f; break;
						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C1: dmgTm += 0.05f; dmgSz += 8.0f; dmgTmRem = 7.0f; break;
						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C2: dmgTm += 0.05f; dmgSz += 16.0f; dmgTmRem = 7.0f; break;
						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_1_C3: dmgTm += 0.10f; dmgSz += 24.0f; dmgTmRem = 8.0f; break;

						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_CN: dmgTm += 0.05f; dmgSz += 4.0f; dmgTmRem = 8.0f; break;
						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C1: dmgTm += 0.15f; dmgSz += 12.0f; dmgTmRem = 10.0f; break;
						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C2: dmgTm += 0.15f; dmgSz += 20.0f; dmgTmRem = 10.0f; break;
						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_2_C3: dmgTm += 0.20f; dmgSz += 28.0f; dmgTmRem = 12.0f; break;

						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_CN: dmgTm += 0.10f; dmgSz += 8.0f; dmgTmRem = 10.0f; break;
						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C1: dmgTm += 0.20f; dmgSz += 16.0f; dmgTmRem = 13.0f; break;
						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C2: dmgTm += 0.20f; dmgSz += 24.0f; dmgTmRem = 13.0f; break;
						case ObjectId.BULLET_FLAME_LANCE_EXPLODE_3_C3: dmgTm += 0.30f; dmgSz += 32.0f; dmgTmRem = 16.0f; break;
						}
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, dmgTm, 10.0f, dmgTmRem);
						m_ObjAtkData.SetBlowParam(dmgSz, 0.0f, 20.0f);

						// The explosion turns off the per-hit damage effect and sound; OnStart
						// plays its own explosion.
						m_ObjAtkData.m_bNoDamageEffect = true;
						m_ObjAtkData.m_bNoDamageSe = true;
					}
					break;

				// バースト・ボム
				case ObjectId.BULLET_EXPLODE_1:
				case ObjectId.BULLET_EXPLODE_2:
				case ObjectId.BULLET_EXPLODE_3:
					m_MoveType = MoveType.Parabola;
					// Explode bullets arc with a fixed bound and leave sparks every 0.04 s before
					// randomising.
					StartBound(3.0f, 0.4f, 0);
					SetEffectParam(EffectId.FireSparks, 1.0f, 0.04f);
					break;

				case ObjectId.BULLET_EXPLODE_CHILD_1:
				case ObjectId.BULLET_EXPLODE_CHILD_2:
				case ObjectId.BULLET_EXPLODE_CHILD_3:
					{
						// Children 1 to 3 (idSub 0 to 2) get a burn fourth argument of 5, 10 or 15
						// and a second blow argument of 4, 4.5 or 5.
						int idSub = ((int)m_ObjectId - (int)ObjectId.BULLET_EXPLODE_CHILD_1);

						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.3f, 10.0f, 5 * (idSub + 1));
						m_ObjAtkData.SetBlowParam(2.0f, 4.0f + (0.5f * idSub), 360.0f);
					}
					break;

				case ObjectId.BULLET_BURST_BOMB_CHILD_1:
				case ObjectId.BULLET_BURST_BOMB_CHILD_2:
				case ObjectId.BULLET_BURST_BOMB_CHILD_3:
					{
						int idSub = ((int)m_ObjectId - (int)ObjectId.BULLET_BURST_BOMB_CHILD_1);

						// Burst bomb children blow far harder: the first blow argument is 20, 30
						// or 40 and the second is 5, 5.75 or 6.5.
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.3f, 10.0f, 5 * (idSub + 1));
						m_ObjAtkData.SetBlowParam(20.0f + (10.0f * idSub), 5.0f + (0.75f * idSub), 360.0f);
					}
					break;

				case ObjectId.BULLET_ICE_NEEDLE_1:
				case ObjectId.BULLET_ICE_NEEDLE_2:
				case ObjectId.BULLET_ICE_NEEDLE_3:
					{
						int idSub = (int)m_ObjectId - (int)ObjectId.BULLET_ICE_NEEDLE_1;

						// The freeze uses SPR_PLY_FADE_TIME (0.05) as its first value, the same
						// for all three sizes.
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Freeze, SPR_PLY_FADE_TIME, 1.5f, -1.0f);
					}
					break;


				// ダイヤモンドダスト
				case ObjectId.BULLET_DIAMOND_DUST_1_CN:
				case ObjectId.BULLET_DIAMOND_DUST_1_C1:
				case ObjectId.BULLET_DIAMOND_DUST_1_C2:
				case ObjectId.BULLET_DIAMOND_DUST_1_C3:
				case ObjectId.BULLET_DIAMOND_DUST_2_CN:
				case ObjectId.BULLET_DIAMOND_DUST_2_C1:
				case ObjectId.BULLET_DIAMOND_DUST_2_C2:
				case ObjectId.BULLET_DIAMOND_DUST_2_C3:
				case ObjectId.BULLET_DIAMOND_DUST_3_CN:
				case ObjectId.BULLET_DIAMOND_DUST_3_C1:
				case ObjectId.BULLET_DIAMOND_DUST_3_C2:
				case ObjectId.BULLET_DIAMOND_DUST_3_C3:
					{
						float freezeMinTm = 0.30f;
						float freezeMaxTm = 3.0f;

						// Each level adds to a base of 0.30 and 3.0, so DIAMOND_DUST_2_C3 freezes
						// with 0.7 and 8.0.
						switch(m_ObjectId) {
						case ObjectId.BULLET_DIAMOND_DUST_1_CN: freezeMinTm += 0.0f; freezeMaxTm += 1.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_1_C1: freezeMinTm += 0.1f; freezeMaxTm += 3.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_1_C2: freezeMinTm += 0.2f; freezeMaxTm += 4.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_1_C3: freezeMinTm += 0.3f; freezeMaxTm += 5.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_2_CN: freezeMinTm += 0.0f; freezeMaxTm += 1.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_2_C1: freezeMinTm += 0.2f; freezeMaxTm += 3.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_2_C2: freezeMinTm += 0.3f; freezeMaxTm += 4.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_2_C3: freezeMinTm += 0.4f; freezeMaxTm += 5.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_3_CN: freezeMinTm += 0.0f; freezeMaxTm += 1.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_3_C1: freezeMinTm += 0.3f; freezeMaxTm += 3.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_3_C2: freezeMinTm += 0.4f; freezeMaxTm += 4.0f; break;
						case ObjectId.BULLET_DIAMOND_DUST_3_C3: freezeMinTm += 0.5f; freezeMaxTm += 5.0f; break;
						}

						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Freeze, freezeMinTm, freezeMaxTm, -1.0f);
					}
					break;

				case ObjectId.BULLET_FREEZE_MIST_1:
				case ObjectId.BULLET_FREEZE_MIST_2:
				case ObjectId.BULLET_FREEZE_MIST_3:
					{
						int idSub = (int)m_ObjectId - (int)ObjectId.BULLET_FREEZE_MIST_1;

						float freezeMinTm = 0.7f;
						float freezeMaxTm = 2.0f;

						// The freeze's first value is 0.7, 0.8 or 0.9 by level; the second is
						// fixed at 2.0.
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Freeze, freezeMinTm + (idSub * 0.10f), freezeMaxTm, -1.0f);
					}
					break;

				case ObjectId.BULLET_ICICLE_1:
				case ObjectId.BULLET_ICICLE_2:
				case ObjectId.BULLET_ICICLE_3:
					{
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Freeze, 0.02f, 1.5f, -1.0f);
					}
					break;

				case ObjectId.BULLET_THUNDER_BOLT_1:
				case ObjectId.BULLET_THUNDER_BOLT_2:
				case ObjectId.BULLET_THUNDER_BOLT_3:
					{
						int id_sub = (int)m_ObjectId - (int)ObjectId.BULLET_THUNDER_BOLT_1;

						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Shock, SPR_PLY_FADE_TIME + (SPR_PLY_FADE_TIME * id_sub), 2.0f + (0.5f * id_sub), -1f);
					}
					break;

					// ライトニングスパークス
				case ObjectId.BULLET_THUNDER_SHOCK_1:
				case ObjectId.BULLET_THUNDER_SHOCK_2:
				case ObjectId.BULLET_THUNDER_SHOCK_3:
					{
						int id_sub = (int)m_ObjectId - (int)ObjectId.BULLET_THUNDER_SHOCK_1;

						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Shock, 0.10f + (SPR_PLY_FADE_TIME * id_sub), 2.0f + (0.5f * id_sub), -1.0f);


						{
							// Shock sparks spread over 40% of the collision box around the bullet,
							// scaled by the base scale.
							float sizeW = (m_ObjData.m_ColCharaW * 0.4f) * m_ObjData.m_BaseScale;
							float sizeH = (m_ObjData.m_ColCharaH * 0.4f) * m_ObjData.m_BaseScale;
							SetEffectParam(EffectId.DamageThunder_Shock, 1.0f, 0.40f, sizeW, sizeH);
						}
					}
					break;

				case ObjectId.BULLET_LIGHTNING_1_CN:
				case ObjectId.BULLET_LIGHTNING_1_C1:
				case ObjectId.BULLET_LIGHTNING_1_C2:
				case ObjectId.BULLET_LIGHTNING_1_C3:
				case ObjectId.BULLET_LIGHTNING_2_CN:
				case ObjectId.BULLET_LIGHTNING_2_C1:
				case ObjectId.BULLET_LIGHTNING_2_C2:
				case ObjectId.BULLET_LIGHTNING_2_C3:
				case ObjectId.BULLET_LIGHTNING_3_CN:
				case ObjectId.BULLET_LIGHTNING_3_C1:
				case ObjectId.BULLET_LIGHTNING_3_C2:
				case ObjectId.BULLET_LIGHTNING_3_C3:
					{
						// Each charge step adds to a base of 0.2 and 2.0, the same for all three
						// levels; the CN lines keep the base.
						float ft = 0.2f;
						float ft_sec = 2.0f;

						switch(m_ObjectId) {
						case ObjectId.BULLET_LIGHTNING_1_CN: ft = ft;		ft_sec = ft_sec;		break;
						case ObjectId.BULLET_LIGHTNING_1_C1: ft += 0.1f;	ft_sec += 1.0f;			break;
						case ObjectId.BULLET_LIGHTNING_1_C2: ft += 0.2f;	ft_sec += 1.5f;			break;
						case ObjectId.BULLET_LIGHTNING_1_C3: ft += 0.3f;	ft_sec += 2.0f;			break;
						case ObjectId.BULLET_LIGHTNING_2_CN: ft = ft;		ft_sec = ft_sec;		break;
						case ObjectId.BULLET_LIGHTNING_2_C1: ft += 0.1f;	ft_sec += 1.0f;			break;
						case ObjectId.BULLET_LIGHTNING_2_C2: ft += 0.2f;	ft_sec += 1.5f;			break;
						case ObjectId.BULLET_LIGHTNING_2_C3: ft += 0.3f;	ft_sec += 2.0f;			break;
						case ObjectId.BULLET_LIGHTNING_3_CN: ft = ft;		ft_sec = ft_sec;		break;
						case ObjectId.BULLET_LIGHTNING_3_C1: ft += 0.1f;	ft_sec += 1.0f;			break;
						case ObjectId.BULLET_LIGHTNING_3_C2: ft += 0.2f;	ft_sec += 1.5f;			break;
						case ObjectId.BULLET_LIGHTNING_3_C3: ft += 0.3f;	ft_sec += 2.0f;			break;
						}
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Shock, ft, ft_sec, -1.0f);
					}
					break;

				case ObjectId.BULLET_THUNDER_BLADE_1_CN:
				case ObjectId.BULLET_THUNDER_BLADE_1_C1:
				case ObjectId.BULLET_THUNDER_BLADE_1_C2:
				case ObjectId.BULLET_THUNDER_BLADE_1_C3:
				case ObjectId.BULLET_THUNDER_BLADE_2_CN:
				case ObjectId.BULLET_THUNDER_BLADE_2_C1:
				case ObjectId.BULLET_THUNDER_BLADE_2_C2:
				case ObjectId.BULLET_THUNDER_BLADE_2_C3:
				case ObjectId.BULLET_THUNDER_BLADE_3_CN:
				case ObjectId.BULLET_THUNDER_BLADE_3_C1:
				case ObjectId.BULLET_THUNDER_BLADE_3_C2:
				case ObjectId.BULLET_THUNDER_BLADE_3_C3:
					{
						// Thunder blades draw 4 segments. The shared angle history starts all at
						// -180, so every segment begins at the sweep's start angle.
						int num = 4;
						m_SprTrl = CSpriteMan.GetInstance().GetUsableTrailFromSpriteListId(SpriteListId.Main_Object);
						m_SprTrl.SetUseSpriteNum(num);
						m_SprTrl.SetPosAll(m_Pos);
						m_SprTrl.SetBaseAlpha(1.0f);
						m_SprTrl.SetAlphaAll(1.0f);

						for (i = 0; i < num; i++) {
							s_FloatArray[i] = -180.0f;
						}

						// Passing Invalid turns off the generic spawner but sets the 0.05 s
						// interval that the blade's own spark spawner uses.
						SetEffectParam(EffectId.Invalid, 1.0f, SPR_PLY_FADE_TIME);

						float ft = 0.40f;
						float ft_sec = 1.0f;
						float dmg = 12.0f;
						// By level and charge, the shock's first value is 0.40 plus up to 0.25,
						// its second is 1.0 plus up to 1.5, and the blow strength is 12 plus up to
						// 23.
						switch(m_ObjectId) {
						case ObjectId.BULLET_THUNDER_BLADE_1_CN: ft = ft;			ft_sec = ft_sec;		dmg = dmg;			break;
						case ObjectId.BULLET_THUNDER_BLADE_1_C1: ft += SPR_PLY_FADE_TIME;		ft_sec += 0.5f;			dmg += 5.0f;		break;
						case ObjectId.BULLET_THUNDER_BLADE_1_C2: ft += 0.10f;		ft_sec += 1.0f;			dmg += 10.0f;		break;
						case ObjectId.BULLET_THUNDER_BLADE_1_C3: ft += 0.15f;		ft_sec += 1.5f;			dmg += 15.0f;		break;
						case ObjectId.BULLET_THUNDER_BLADE_2_CN: ft += SPR_PLY_FADE_TIME;		ft_sec = ft_sec;		dmg += 4.0f;		break;
						case ObjectId.BULLET_THUNDER_BLADE_2_C1: ft += 0.10f;		ft_sec += 0.5f;			dmg += 9.0f;		break;
						case ObjectId.BULLET_THUNDER_BLADE_2_C2: ft += 0.15f;		ft_sec += 1.0f;			dmg += 14.0f;		break;
						case ObjectId.BULLET_THUNDER_BLADE_2_C3: ft += 0.20f;		ft_sec += 1.5f;			dmg += 19.0f;		break;
						case ObjectId.BULLET_THUNDER_BLADE_3_CN: ft += 0.10f;		ft_sec = ft_sec;		dmg += 8.0f;		break;
						case ObjectId.BULLET_THUNDER_BLADE_3_C1: ft += 0.15f;		ft_sec += 0.5f;			dmg += 13.0f;		break;
						case ObjectId.BULLET_THUNDER_BLADE_3_C2: ft += 0.20f;		ft_sec += 1.0f;			dmg += 18.0f;		break;
						case ObjectId.BULLET_THUNDER_BLADE_3_C3: ft += 0.25f;		ft_sec += 1.5f;			dmg += 23.0f;		break;
						}
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Shock, ft, ft_sec, -1.0f);
						m_ObjAtkData.SetBlowParam(dmg, 0.0f, 360.0f);
					}
					break;

				// SLIME METER 休眠
				case ObjectId.BULLET_SLIME_STAGNENT_A:
				case ObjectId.BULLET_SLIME_STAGNENT_B:
				case ObjectId.BULLET_SLIME_STAGNENT_C:
				case ObjectId.BULLET_SLIME_STAGNENT_D:
				case ObjectId.BULLET_SLIME_STAGNENT_BOSS:
				case ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP:
				case ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP_CHILD:
					// Puddles start the bound at zero height. They slow targets with a slow_sec of
					// 2, or 3 for the boss puddles; variant C adds poison, D adds paralysis, and
					// the boss SP puddles add burning, each stronger off Normal difficulty.
					m_MoveType = MoveType.Parabola;
					StartBound(0.0f, 1.0f, 0);
					{
						float slow_sec = 0.0f;

						switch (m_ObjectId) {
						case ObjectId.BULLET_SLIME_STAGNENT_A:
						case ObjectId.BULLET_SLIME_STAGNENT_B:
						case ObjectId.BULLET_SLIME_STAGNENT_C:
						case ObjectId.BULLET_SLIME_STAGNENT_D:
						case ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP_CHILD:
							slow_sec = 2.0f;
							break;

						case ObjectId.BULLET_SLIME_STAGNENT_BOSS:
						case ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP:
							slow_sec = 3.0f;
							break;
						}

						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Slow, 1.0f, slow_sec, -1.0f);

						if (m_ObjectId == ObjectId.BULLET_SLIME_STAGNENT_C) {
							m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Poison, 0.50f, 5.0f, bEasy ? 5.0f : 8.0f);
						}

						if (m_ObjectId == ObjectId.BULLET_SLIME_STAGNENT_D) {
							m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Paralysis, 0.50f, bEasy ? 2.0f : 3.0f, -1.0f);
						}

						if (m_ObjectId == ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP ||
							m_ObjectId == ObjectId.BULLET_SLIME_STAGNENT_BOSS_SP_CHILD) {
							float b_sec = bEasy ? 0.50f : 0.70f;
							float b_dmg_sec = 10.0f;
							float b_dmg_tm = bEasy ? 8.0f : 10.0f;

							m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, b_sec, b_dmg_sec, b_dmg_tm);
						}
					}
					break;

				// メタルメーター
				case ObjectId.BULLET_SLIME_STRONG_SHOT_A:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_B:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_C:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_D:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP:
				case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP_CHILD:
					m_MoveType = MoveType.Parabola;
					{
						float blowSz = 0.0f;

						switch (m_ObjectId) {
						case ObjectId.BULLET_SLIME_STRONG_SHOT_A:
						case ObjectId.BULLET_SLIME_STRONG_SHOT_B:
						case ObjectId.BULLET_SLIME_STRONG_SHOT_C:
						case ObjectId.BULLET_SLIME_STRONG_SHOT_D:
							// Strong shots A to D blow with 10, 12, 14 and 16; boss shots blow
							// with 16 on Normal difficulty and 18 otherwise.
							blowSz = 10.0f + (2.0f * (m_ObjectId - ObjectId.BULLET_SLIME_STRONG_SHOT_A));
							break;

						case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS:
						case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP:
						case ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP_CHILD:
							blowSz = bEasy ? 16.0f : 18.0f;
							break;
						}

						StartBound(5.0f, 0.75f, 0);
						m_ObjAtkData.SetBlowParam(blowSz, 0.0f, 360.0f);
					}
					break;

				// うごめくエキス
				case ObjectId.BULLET_SLIME_SHOT_A:
				case ObjectId.BULLET_SLIME_SHOT_B:
				case ObjectId.BULLET_SLIME_SHOT_C:
				case ObjectId.BULLET_SLIME_SHOT_D:
				case ObjectId.BULLET_SLIME_SHOT_BOSS:
				case ObjectId.BULLET_SLIME_SHOT_BOSS_SP:
				case ObjectId.BULLET_SLIME_SHOT_BOSS_SP_CHILD:
				case ObjectId.BULLET_SLIME_CHILD_SHOT:
				case ObjectId.BULLET_SLIME_CHILD_SHOT_SP:
					m_MoveType = MoveType.Parabola;
					// Each slime shot gets its own status speed rate from RAND_F_BS(1.0, 0.2).
					m_MoveSpeedRate_Status = Utility.RAND_F_BS(1.0f, 0.2f);
					StartBound(5.0f, 0.80f, 0);
					break;

				// うごめくエキス（落下後）
				case ObjectId.BULLET_SLIME_CHILD_SHOT_FALL:
				case ObjectId.BULLET_SLIME_CHILD_SHOT_FALL_SP:
					m_MoveType = MoveType.Parabola;
					StartBound(0.0f, 1.0f, 0);
					break;

				// 敵放つガス
				case ObjectId.BULLET_SLIME_GAS_POISON:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Poison, 1.00f, 10.0f, 5.0f);
					break;
				case ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_A:
				case ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_B:
				case ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_C:
				case ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_D:
					// Variant A only blows; B adds freeze, C adds paralysis and D adds burning.
					if (m_ObjectId == ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_B) {
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Freeze, 0.10f, bEasy ? 2.0f : 4.0f, 0.0f);
					}
					if (m_ObjectId == ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_C) {
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Paralysis, 0.10f, bEasy ? 2.0f : 3.0f, 0.0f);
					}
					if (m_ObjectId == ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_D) {
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.10f, 8.0f, bEasy ? 4.0f : 8.0f);
					}
					// Every normal strike variant blows with 10 and 4; critical strikes below use
					// 15 and 5.
					m_ObjAtkData.SetBlowParam(10.0f, 4.0f, 0.0f);
					break;

				case ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_A:
				case ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_B:
				case ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_C:
				case ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_D:
					if (m_ObjectId == ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_B) {
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Freeze, 0.30f, bEasy ? 2.0f : 4.0f, 0.0f);
					}
					if (m_ObjectId == ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_C) {
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Paralysis, 0.30f, bEasy ? 2.0f : 3.0f, 0.0f);
					}
					if (m_ObjectId == ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_D) {
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.30f, 10.0f, bEasy ? 3.0f : 6.0f);
					}
					m_ObjAtkData.SetBlowParam(15.0f, 5.0f, 0.0f);
					break;
					

				// 地揺らし、
				case ObjectId.BULLET_GOLEM_EARTH_SHAKE_A:
				case ObjectId.BULLET_GOLEM_EARTH_SHAKE_B:
				case ObjectId.BULLET_GOLEM_EARTH_SHAKE_C:
				case ObjectId.BULLET_GOLEM_EARTH_SHAKE_D:
				case ObjectId.BULLET_GOLEM_EARTH_SHAKE_SP:
				case ObjectId.BULLET_GOLEM_EARTH_SHAKE_BOSS:
					m_ObjAtkData.SetBlowParam(10.0f, 7.0f, 0.0f);
					break;

				// 地面波
				case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_A:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_B:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_C:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_D:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_SP:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_ROCK:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_FIRE:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_POISON:
					// Waves leave earth wall wave effects at the base scale every 0.10 s before
					// randomising while they travel. End turns each wave into a wall.
					SetEffectParam(EffectId.EarthWallWave, m_ObjData.m_BaseScale, 0.10f);
					break;

				case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_FIRE:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_POISON:
					// Boss 2-waves home in slowly on a 120-degree search. Their status speed is
					// 0.7 of the player's maximum move speed rate, but never below 1.
					m_AdjustAngle = 1.0f;
					m_AdjustAngleMax = 5.0f;
					m_AdjustAngleMaxMin = 1.0f;
					m_AdjustAngleMaxAttenuation = 0.05f;
					m_AdjustAngleInterval = 0.25f;
					m_AdjustAngleTimeInterval = 0.10f;
					m_SearchAngle = 120.0f;
					m_SearchDistance = 9999.0f;
					m_bHoming = true;

					m_MoveSpeedRate_Status = Mathf.Max(1.0f, (CPlayData.GetInstance().GetPlayerStatusData().GetMaxMoveSpeedRate() * 0.70f) );
					SetEffectParam(EffectId.EarthWallWave, m_ObjData.m_BaseScale, 0.20f);
					break;

				// 地面壁、ロック
				case ObjectId.BULLET_GOLEM_EARTH_WALL_A:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_B:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_C:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_D:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_SP:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_ROCK:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE:
				case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON:
					{
						// Blow strength goes by wall variant, from 6 for A up to 8 for the bosses.
						// C and the fire boss add burning, and D and the poison boss add poison.
						float size = 5.0f;

						switch (m_ObjectId) {
						case ObjectId.BULLET_GOLEM_EARTH_WALL_A:			size = 6.0f;	break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_B:			size = 6.5f;	break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_C:			size = 7.0f;	break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_D:			size = 7.5f;	break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_SP:			size = 7.5f;	break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_ROCK:	size = 8.0f;	break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE:	size = 8.0f;	break;
						case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON:	size = 8.0f;	break;
						}
						m_ObjAtkData.SetBlowParam(0.0f, size, 0.0f);

						if (m_ObjectId == ObjectId.BULLET_GOLEM_EARTH_WALL_C) {
							m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.30f, 10.0f, bEasy ? 4.0f : 8.0f);
						}
						if (m_ObjectId == ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE) {
							m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.50f, 10.0f, bEasy ? 8.0f : 12.0f);
						}
						if (m_ObjectId == ObjectId.BULLET_GOLEM_EARTH_WALL_D) {
							m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Poison, 0.30f, 10.0f, bEasy ? 4.0f : 8.0f);
						}
						if (m_ObjectId == ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON) {
							m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Poison, 0.50f, 10.0f, bEasy ? 8.0f : 12.0f);
						}

						// Walls cannot hit until they rise in OnUpdatePre.
						m_bValidCollision_Attack = false;
					}
					break;

				case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_FIRE_GAS:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 1.0f, 10.0f, bEasy ? 8.0f : 12.0f);
					break;

				case ObjectId.BULLET_GOLEM_EARTH_WALL_BOSS_POISON_GAS:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Poison, 1.0f, 10.0f, bEasy ? 8.0f : 12.0f);
					break;

					// ゴーレム（でかい岩）
				case ObjectId.BULLET_GOLEM_ROCK_L:
				case ObjectId.BULLET_GOLEM_ROCK_SP_A_L:
				case ObjectId.BULLET_GOLEM_ROCK_SP_B_L:
					m_MoveType = MoveType.Parabola;
					// Big rocks start their bound at zero height with a bound speed of 10, and
					// each gets a random sprite rotation. Attack collision waits until they drop
					// to the z limit in OnUpdatePre.
					StartBound(0.0f, 1.50f, 0);
					SetBoundSpeed(10.0f);
					if (m_ObjectId == ObjectId.BULLET_GOLEM_ROCK_SP_A_L) {
						m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.8f, 10.0f, bEasy ? 8.0f : 12.0f);
					}
					m_Anim.SetRotate(Utility.RAND_BS(0, 360));
					m_bValidCollision_Attack = false;
					break;

				// ゴーレム（小さい岩）
				case ObjectId.BULLET_GOLEM_ROCK_S:
				case ObjectId.BULLET_GOLEM_ROCK_SP_A_S:
				case ObjectId.BULLET_GOLEM_ROCK_SP_B_S:
					m_MoveType = MoveType.Parabola;
					// Small rocks ramp their action speed rate up by 0.05 per update and arc with
					// a random first bound value of 8 to 10. They blow with 5 and 7, both scaled
					// by 1 + 0.25 × GetRandRate().
					m_MoveSpeedRateAdd = 0.05f;
					{
						float range = Utility.RAND_F_MM(8.0f, 10.0f);
						StartBound(range, 1.50f, 0);

						float rand = 1.0f + (Utility.GetRandRate() * 0.25f);
						m_ObjAtkData.SetBlowParam(5.0f * rand, 7.0f * rand, 0.0f);
						if (m_ObjectId == ObjectId.BULLET_GOLEM_ROCK_SP_A_S) {
							m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.30f, 10.0f, bEasy ? 8.0f : 12.0f);
						}
						m_Anim.SetRotate(Utility.RAND_BS(0, 360));
					}
					break;

				case ObjectId.BULLET_GOLEM_ROCK_FIRE_GROUND_SP_A:
					m_ObjAtkData.SetAbnormalStatusData(AbnormalStatusType.Burn, 0.50f, 10.0f, bEasy ? 6.0f : 12.0f);
					break;
			}
		}

		/**
		 * パラメータのアップデート：攻撃判定の時間制のものを更新
		 */
		private void UdpateAttackedObjectList() {
			// Every slot ages by the frame time, free ones included, and a slot at or below zero
			// is freed. With an interval of 0.5 s and frames of 1/60 s, an object can be hit again
			// after 30 updates.
			float tmFrame = CSystem.GetInstance().GetFrameTime();

			for(int i=0; i<m_AttackedObjectData.Length; i++) {
				m_AttackedObjectData[i].m_Timer -= tmFrame;

				if(m_AttackedObjectData[i].m_Timer <= 0.0f) {
					m_AttackedObjectData[i].m_Obj = null;
					m_AttackedObjectData[i].m_Timer = 0.0f;
				}
			}
		}

		/**
		 * リストのクリア
		 */
		private void ClearAttackedObjectList() {
			// Frees every slot.
			for(int i=0; i<m_AttackedObjectData.Length; i++) {
				m_AttackedObjectData[i].m_Obj = null;
				m_AttackedObjectData[i].m_Timer = 0.0f;
			}

		}

		/**
		 * リストに追加
		 */
		private void AddAttackedObject(CObject obj) {
			// Uses the first free slot and sets its timer to the data's attack interval.
			// Duplicates are not checked, and when every slot is taken the object is not recorded.
			for(int i=0; i<m_AttackedObjectData.Length; i++) {
				if(m_AttackedObjectData[i].m_Obj == null) {
					m_AttackedObjectData[i].m_Obj = obj;
					m_AttackedObjectData[i].m_Timer = m_ObjData.m_AttackInterval;
					break;
				}
			}
		}

		/**
		 * エフェクトのパラメータ設定
		 * @param eff_id エフェクトId
		 * @param scale 拡大率
		 * @param interval 出す間隔
		 */
		private void SetEffectParam(EffectId eff_id, float scale, float interval) {
			// The timer starts at 0, so the first effect appears on the next update. This overload
			// clears the position jitter.
			m_EffectId = eff_id;
			m_EffectScale = scale;
			m_EffectTimer = 0.0f;
			m_EffectInterval = interval;
			m_EffectRangeX = 0.0f;
			m_EffectRangeY = 0.0f;
		}

		/**
		 * エフェクトのパラメータ設定
		 * @param eff_id エフェクトId
		 * @param scale 拡大率
		 * @param interval 出す間隔
		 * @param rangeX 出す座標の横分散値
		 * @param rangeY 出す座標の縦分散値
		 */
		private void SetEffectParam(EffectId eff_id, float scale, float interval, float rangeX, float rangeY) {
			// Same as above, but with ±rangeX and ±rangeY position jitter.
			m_EffectId = eff_id;
			m_EffectScale = scale;
			m_EffectTimer = 0.0f;
			m_EffectInterval = interval;
			m_EffectRangeX = rangeX;
			m_EffectRangeY = rangeY;
		}

		/**
		 * SEのパラメータ設定
		 * @param se_id SEId
		 * @param volume 音量
		 * @param interval SEを出す間隔
		 * @param num SEを鳴らす回数
		 */
		private void SetSeParam(SeId se_id, float volume, float interval, int num) {
			// num is the play count, with -1 for no limit. The timer starts at 0, so the first
			// play is on the next update.
			m_SeId = se_id;
			m_SeVolume = volume;
			m_SeTimer = 0.0f;
			m_SeInterval = interval;
			m_SeNum = num;
		}

		
		/**
		 * 長さを取得
		 * @return 長さ
		 */
		private float GetLength() {
			// Only thunder blades have a length; every other id gets 0.
			float range = 0.0f;

			switch(m_ObjectId) {
				case ObjectId.BULLET_THUNDER_BLADE_1_CN:
				case ObjectId.BULLET_THUNDER_BLADE_1_C1:
				case ObjectId.BULLET_THUNDER_BLADE_1_C2:
				case ObjectId.BULLET_THUNDER_BLADE_1_C3:
				case ObjectId.BULLET_THUNDER_BLADE_2_CN:
				case ObjectId.BULLET_THUNDER_BLADE_2_C1:
				case ObjectId.BULLET_THUNDER_BLADE_2_C2:
				case ObjectId.BULLET_THUNDER_BLADE_2_C3:
				case ObjectId.BULLET_THUNDER_BLADE_3_CN:
				case ObjectId.BULLET_THUNDER_BLADE_3_C1:
				case ObjectId.BULLET_THUNDER_BLADE_3_C2:
				case ObjectId.BULLET_THUNDER_BLADE_3_C3:
					{
						// The blade grows over the first 40% of its life, holds full length until
						// 80%, then shrinks to zero. With a 1 s lifetime, both 0.2 s and 0.9 s
						// give half length. Full length is the height of the first blade sprite
						// times the base scale, whichever sprite is drawn.
						float rate = m_ActionTimer / m_ObjData.m_LifeTime;
						float rate2;

						SpriteDataId sprData_id = SpriteDataId.EFFECT_THUNDER_BLADE_01;
						CDBSpriteData sprData = CDBParam.GetSpriteData((SpriteDataId)sprData_id);

						// 出現中
						if (rate < 0.4f) {
							rate2 = rate / 0.4f;

							// 通常
						}else if(rate >= 0.4f && rate <= 0.8f) {
							rate2 = 1.0f;

							// 消える
						}else {
							rate2 = 1.0f - ((rate - 0.8f) / (1.0f - 0.8f));
						}

						range = sprData.m_DispH * m_ObjData.m_BaseScale * Mathf.Clamp(rate2, 0.0f, 1.0f);
					}
					break;
			}

			return range;
		}

		/**
		 * 当たり判定の初期化
		 */
		protected override void InitCollision() {
			switch (m_ObjectId) {
			case ObjectId.BULLET_THUNDER_BOLT_1:
			case ObjectId.BULLET_THUNDER_BOLT_2:
			case ObjectId.BULLET_THUNDER_BOLT_3:
				{
					// Thunder bolts are covered by W/H square boxes of side min(W, H), using
					// integer division, so W 48 and H 16 give three boxes of 16. When W is less
					// than H the count is 0 and no box is made.
					int size_rate = m_ObjData.m_ColCharaW / m_ObjData.m_ColCharaH;
					int size = (m_ObjData.m_ColCharaW <= m_ObjData.m_ColCharaH) ? m_ObjData.m_ColCharaW : m_ObjData.m_ColCharaH;

					m_ColChara.m_Type = CCollisionData.Type.Box;
					m_ColChara.m_Num = size_rate;
					for (int i = 0; i < size_rate; i++) {
						m_ColChara.m_Box[i].w = size;
						m_ColChara.m_Box[i].h = size;
						m_ColChara.m_Box[i].Calc();
					}
				}
				break;

			case ObjectId.BULLET_THUNDER_BLADE_1_CN:
			case ObjectId.BULLET_THUNDER_BLADE_1_C1:
			case ObjectId.BULLET_THUNDER_BLADE_1_C2:
			case ObjectId.BULLET_THUNDER_BLADE_1_C3:
			case ObjectId.BULLET_THUNDER_BLADE_2_CN:
			case ObjectId.BULLET_THUNDER_BLADE_2_C1:
			case ObjectId.BULLET_THUNDER_BLADE_2_C2:
			case ObjectId.BULLET_THUNDER_BLADE_2_C3:
			case ObjectId.BULLET_THUNDER_BLADE_3_CN:
			case ObjectId.BULLET_THUNDER_BLADE_3_C1:
			case ObjectId.BULLET_THUNDER_BLADE_3_C2:
			case ObjectId.BULLET_THUNDER_BLADE_3_C3:
				// Blade boxes, one per trail segment, are placed at the centre here and moved
				// along the blade by UpdateCollision_Chara. Without the trail nothing is set, and
				// UpdateCollision_Chara calls this again while m_Num is 1 or less.
				if (m_SprTrl != null) {
					float colW = (float)(m_ObjData.m_ColCharaW * m_ObjData.m_BaseScale) * m_Scale.x;
					float colH = (float)(m_ObjData.m_ColCharaH * m_ObjData.m_BaseScale) * m_Scale.y;

					m_ColChara.m_Type = CCollisionData.Type.Box;
					m_ColChara.m_Num = m_SprTrl.GetUseSpriteNum();
					for (int i = 0; i < m_ColChara.m_Num; i++) {
						m_ColChara.m_Box[i].w = colW;
						m_ColChara.m_Box[i].h = colH;
						m_ColChara.m_Box[i].Calc();
						m_ColChara.m_Box[i].x = m_Pos.x + m_PosOffset.x - m_ColChara.m_Box[i].w_half;
						m_ColChara.m_Box[i].y = m_Pos.y + m_PosOffset.y - m_ColChara.m_Box[i].h_half;
					}
					m_ColChara.m_Object = this;
					m_ColChara.CreateBoundingBox();
				}
				break;

			// Same square-box chain as the thunder bolts.
			case ObjectId.BULLET_DEMON_ELECTRIC_RAY:
				{
					int size_rate = m_ObjData.m_ColCharaW / m_ObjData.m_ColCharaH;
					int size = (m_ObjData.m_ColCharaW <= m_ObjData.m_ColCharaH) ? m_ObjData.m_ColCharaW : m_ObjData.m_ColCharaH;

					m_ColChara.m_Type = CCollisionData.Type.Box;
					m_ColChara.m_Num = size_rate;
					for (int i = 0; i < size_rate; i++) {
						m_ColChara.m_Box[i].w = size;
						m_ColChara.m_Box[i].h = size;
						m_ColChara.m_Box[i].Calc();
					}
				}
				break;
			default:
				base.InitCollision();
				break;
			}
		}

		/**
		 * キャラクタの当たり判定の更新
		 */
		protected override void UpdateCollision_Chara() {
			switch (m_ObjectId) {
			case ObjectId.BULLET_DIAMOND_DUST_1_CN:
			case ObjectId.BULLET_DIAMOND_DUST_1_C1:
			case ObjectId.BULLET_DIAMOND_DUST_1_C2:
			case ObjectId.BULLET_DIAMOND_DUST_1_C3:
			case ObjectId.BULLET_DIAMOND_DUST_2_CN:
			case ObjectId.BULLET_DIAMOND_DUST_2_C1:
			case ObjectId.BULLET_DIAMOND_DUST_2_C2:
			case ObjectId.BULLET_DIAMOND_DUST_2_C3:
			case ObjectId.BULLET_DIAMOND_DUST_3_CN:
			case ObjectId.BULLET_DIAMOND_DUST_3_C1:
			case ObjectId.BULLET_DIAMOND_DUST_3_C2:
			case ObjectId.BULLET_DIAMOND_DUST_3_C3:
				{
					// Diamond dust's single box grows from half size at spawn to full size at the
					// end of its life; half-way through it is at 75%.
					float rate = 0.5f + (0.5f * (m_LifeTimer / m_ObjData.m_LifeTime));

					m_ColChara.m_Type = CCollisionData.Type.Box;
					m_ColChara.m_Num = 1;
					m_ColChara.m_Box[0].w = (float)m_ObjData.m_ColCharaW * m_Scale.x * rate;
					m_ColChara.m_Box[0].h = (float)m_ObjData.m_ColCharaH * m_Scale.y * rate;
					m_ColChara.m_Box[0].Calc();
					m_ColChara.m_Box[0].x = m_Pos.x + m_PosOffset.x - m_ColChara.m_Box[0].w_half;
					m_ColChara.m_Box[0].y = m_Pos.y + m_PosOffset.y - m_ColChara.m_Box[0].h_half;
					m_ColChara.m_Object = this;
					m_ColChara.CreateBoundingBox();
				}
				break;

			case ObjectId.BULLET_THUNDER_BOLT_1:
			case ObjectId.BULLET_THUNDER_BOLT_2:
			case ObjectId.BULLET_THUNDER_BOLT_3:
				{
					// Boxes are chained backwards along the move direction, starting one box ahead
					// of the centre. With three 16-unit boxes moving in +x, their centres sit at
					// +16, 0 and -16.
					float sizeW = m_ColChara.m_Box[0].w;
					float ofsX = m_MoveDir.x * sizeW;
					float ofsY = m_MoveDir.y * sizeW;

					for(int i=0; i<m_ColChara.m_Num; i++) {
						m_ColChara.m_Box[i].x = m_Pos.x + ofsX - (m_ColChara.m_Box[0].w_half);
						m_ColChara.m_Box[i].y = m_Pos.y + ofsY - (m_ColChara.m_Box[0].h_half);
						ofsX -= m_MoveDir.x * m_ColChara.m_Box[0].w;
						ofsY -= m_MoveDir.y * m_ColChara.m_Box[0].h;
					}
				}
				break;

			case ObjectId.BULLET_THUNDER_BLADE_1_CN:
			case ObjectId.BULLET_THUNDER_BLADE_1_C1:
			case ObjectId.BULLET_THUNDER_BLADE_1_C2:
			case ObjectId.BULLET_THUNDER_BLADE_1_C3:
			case ObjectId.BULLET_THUNDER_BLADE_2_CN:
			case ObjectId.BULLET_THUNDER_BLADE_2_C1:
			case ObjectId.BULLET_THUNDER_BLADE_2_C2:
			case ObjectId.BULLET_THUNDER_BLADE_2_C3:
			case ObjectId.BULLET_THUNDER_BLADE_3_CN:
			case ObjectId.BULLET_THUNDER_BLADE_3_C1:
			case ObjectId.BULLET_THUNDER_BLADE_3_C2:
			case ObjectId.BULLET_THUNDER_BLADE_3_C3:
				// Rebuilds the boxes while there is 1 or fewer, which covers a bullet whose trail
				// was not ready at the first InitCollision.
				if (m_ColChara.m_Num <= 1) {
					InitCollision();
				}

				if (m_ColChara.m_Num > 0) {
					int lineNum = m_ColChara.m_Num;
					float b = m_ColChara.m_Box[0].w;
					float ofsX = m_MoveDir.x * b;

					float rate = m_ActionTimer / m_ObjData.m_LifeTime;
					float sizeLen = GetLength();
					float szW = (m_ObjData.m_ColCharaW * m_ObjData.m_BaseScale) * m_Scale.x;
					float szH = (m_ObjData.m_ColCharaH * m_ObjData.m_BaseScale) * m_Scale.y;

					// Box i sits m_Shift + length·i/n out along angle slot i, the start of segment
					// i, so the hit boxes follow the drawn blade's bend.
					for (int i = 0; i < m_ColChara.m_Num; i++) {
						float rateOfs = (float)i / (float)lineNum;
						float setSz = 0.0f;
						Vector2 vec = Telvefen.Lib.Work.Vector2.work1;
						vec.x = m_DirVec.x;
						vec.y = m_DirVec.y;
						Telvefen.Lib.Math.Vector2.Rotate(ref vec, Utility.DegToRad(s_FloatArray[i]));

						setSz = m_ObjData.m_Shift + (sizeLen * rateOfs);

						m_ColChara.m_Box[i].w = szW;
						m_ColChara.m_Box[i].h = szH;
						m_ColChara.m_Box[i].Calc();
						m_ColChara.m_Box[i].x = m_Pos.x + vec.x * setSz - m_ColChara.m_Box[0].w_half;
						m_ColChara.m_Box[i].y = m_Pos.y + vec.y * setSz - m_ColChara.m_Box[0].h_half;
					}
				}
				break;

			case ObjectId.BULLET_DEMON_ELECTRIC_RAY:
				{
					// Recomputed every update with the same chain as the thunder bolts. The count
					// comes from the data rather than from m_Num.
					int size_rate = m_ObjData.m_ColCharaW / m_ObjData.m_ColCharaH;
					int size = (m_ObjData.m_ColCharaW <= m_ObjData.m_ColCharaH) ? m_ObjData.m_ColCharaW : m_ObjData.m_ColCharaH;

					float sizeW = size;
					float ofsX = m_MoveDir.x * sizeW;
					float ofsY = m_MoveDir.y * sizeW;

					for (int i = 0; i < size_rate; i++) {
						m_ColChara.m_Box[i].w = size;
						m_ColChara.m_Box[i].h = size;
						m_ColChara.m_Box[i].Calc();
						m_ColChara.m_Box[i].x = m_Pos.x + ofsX - (m_ColChara.m_Box[0].w_half);
						m_ColChara.m_Box[i].y = m_Pos.y + ofsY - (m_ColChara.m_Box[0].h_half);
						ofsX -= m_MoveDir.x * m_ColChara.m_Box[0].w;
						ofsY -= m_MoveDir.y * m_ColChara.m_Box[0].h;
					} 
				}
				break;

			default:
				// Other ids keep the base class's collision update.
				base.UpdateCollision_Chara();
				break;
			}
		}
	}
}
