/*
 * Runs every enemy character in the game. OnInit sets each object id's category, attack table, hit
 * points and search range, then starts the Appear state. OnUpdatePre runs the current presentation
 * or event state each frame; in State.Idle it calls UpdateLogic. UpdateLogic counts down the
 * cooldowns, refreshes the target-distance flags, runs the category routine and then the movement
 * substate. Slimes, kobolds and golems chase and attack through a weighted table, while the demon
 * forms run numbered phase scripts that call CreateBullet directly. The third demon form also
 * keeps static crystal slots, spell cooldowns and orbiting power-ball effects, which every
 * instance shares and which End, ReleaseReference and OnExit take apart.
 */
using System;
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
	/// <summary>
	/// An enemy is driven by two layers. LogicType (or, for demons, m_LogicTypePhase) decides what
	/// to do, and LogicState carries it out as idling, chasing, walking to a point or attacking.
	/// Both layers advance only while the outer character State is Idle.
	/// </summary>
	public class CObject_Enemy : CObject_Character
	{
		private const int ACTION_DATA_NUM = 64;

		/// <summary>
		/// Starting value of m_LogicSearchTimer after OnInit and after a ForceLink event.
		/// SearchTarget does nothing until this runs down to zero, so a fresh enemy cannot notice
		/// the player during its first 2 of frame time.
		/// </summary>
		private const	float	DEFAULT_Search_TIME				= 2f;
		/// <summary>
		/// Cooldown loaded at spawn, so a newly created enemy waits 3 before its first attack state
		/// can run.
		/// </summary>
		private const	float	DEFAULT_ATTACK_INTERVAL_TIME_FIRST		= 3f;
		/// <summary>
		/// Cooldown set by SetTarget(obj, bool) when a target is found, which gives the player a
		/// short delay between being spotted and the first attack.
		/// </summary>
		private const	float	DEFAULT_ATTACK_INTERVAL_TIME		= 1f;

		/// <summary>
		/// Used in three places: as the least time a MovePos walk must last before a wall hit can
		/// cancel it, as the pause after the appear and golem-fall animations, and as the base of
		/// the chase give-up threshold.
		/// </summary>
		private const	float	LOGIC_STATE_Update_TIME_MIN		= 1f;

		/// <summary>
		/// SearchTarget resets m_LogicSearchTimer to this after each scan, so the costly
		/// GetNearObject query runs at most once per interval.
		/// </summary>
		private const	float	LOGIC_Search_INTERVAL_TIME			= 1f;

		/// <summary>
		/// Give-up threshold factor. The limit is GetMoveSpeed() * 1 * 5. With a speed of 4 the
		/// limit is 20, so a finished chase whose squared per-frame steps add up to less than 20
		/// makes the routine drop the target.
		/// </summary>
		private const	float	LOGIC_GIVE_UP_MOVE_RATE			= 5f;

		/// <summary>
		/// Written to a crystal slot's reuse timer when its crystal is released. AddCrystal skips
		/// the slot until the timer counts back to zero.
		/// </summary>
		private const	float	CRYSTAL_REUSE_WAIT_TIME			= 60f;

		private const float POWER_BALL_MOVE_TIME = 0.5f;
		/// <summary>
		/// Orbit speed in degrees per unit of frame time, added to m_PowerBallRotate in
		/// UpdateCrystal. IcicleWave also uses the same value as how far ahead of the caster its
		/// ray starts.
		/// </summary>
		private const float POWER_BALL_Rotate_SPEED = 50f;

		/// <summary>
		/// Top-level goal for the table-driven enemies. Their routines move Idle -&gt; MoveNear
		/// -&gt; Attack and back. The demon routines ignore the value and step m_LogicTypePhase
		/// instead. Dead has only empty handlers.
		/// </summary>
		public enum LogicType
		{
			Invalid	= -1,
			Idle		= 0,
			MoveNear,
			Attack,
			Dead,
			End,

			Num
		}
		protected	LogicType						m_LogicType			= LogicType.Idle;
		/// <summary>
		/// Step number for the demon scripts. They use hundreds for an action (200 picks an action,
		/// 300 fires fireballs and so on) and +1 for its sub-steps. ChangeLogicType sets it back to
		/// 0, which restarts a demon script from its setup step.
		/// </summary>
		protected	int							m_LogicTypePhase		= 0;
		/// <summary>
		/// Grows by frame time every UpdateLogic. ChangeLogicType and many script steps reset it,
		/// and the scripts compare it with fixed delays or with m_LogicTypeTime.
		/// </summary>
		protected	float							m_LogicTypeTimer		= 0f;
		/// <summary>
		/// Target length of the current wait. Attack steps set it before jumping to a rest phase,
		/// and the rest phase ends once m_LogicTypeTimer passes it. SlimeBossChild uses it as the
		/// length of its post-shot freeze.
		/// </summary>
		protected	float							m_LogicTypeTime		= 0f;
		/// <summary>
		/// Repeat counters for multi-shot steps, for example how many fireballs have been fired so
		/// far. They are short because the values stay small.
		/// </summary>
		protected	short							m_LogicTypeCount1		= 0;
		protected	short							m_LogicTypeCount2		= 0;

		/// <summary>
		/// Substate that carries out the current goal and is run after the category routine each
		/// frame. None runs nothing, which the demon scripts use so that no movement logic competes
		/// with their own timing.
		/// </summary>
		public enum LogicState
		{
			Invalid	= -1,

			None		= 0,
			Idle,
			MoveTarget,
			MovePos,
			Attack,

			Num
		}
		protected	LogicState						m_LogicState			= LogicState.Idle;
		/// <summary>
		/// Set by ChangeLogicState to the state being left. The give-up checks read it to know
		/// whether the enemy has just finished a MoveTarget chase.
		/// </summary>
		protected	LogicState						m_LogicStatePrev		= LogicState.Idle;
		protected	int							m_LogicStatePhase		= 0;
		protected	float							m_LogicStateTimer		= 0f;
		/// <summary>
		/// Destination for MovePos. UpdateLogicState_Idle fills it with a point 80 units away in
		/// one of four directions.
		/// </summary>
		protected	Vector3						m_LogicStateTargetPos	= new Vector3();

		/// <summary>
		/// Second phase counter. UpdateDemonTeleport runs on it, so a demon script resets it to 0
		/// before each teleport.
		/// </summary>
		protected	int							m_ExtraPhase			= 0;
		/// <summary>
		/// Shared scratch timer. UpdateDemonTeleport uses it for its fades, UpdateLogic_GolemBoss
		/// as its force-link clock and UpdateLogic_Crystal as a countdown.
		/// </summary>
		protected	float							m_ExtraTimer			= 0f;

		/// <summary>
		/// Last known target position. SetTarget(null) copies the old target's position here before
		/// clearing it, so chasing and aiming can still head for where the target was while
		/// m_bValidTarget is true.
		/// </summary>
		protected	Vector3						m_TargetPos			= new Vector3();
		/// <summary>
		/// Squared 2D distance to m_TargetPos. It stays at float.MaxValue while there is no valid
		/// target, so both attack-range flags fail.
		/// </summary>
		protected	float							m_DistanceSqr			= float.MaxValue;
		/// <summary>
		/// True once any target has been set. SetTarget(null) does not clear it; only the
		/// lose-target path in UpdateLogic and OnInit do. It therefore means "m_TargetPos holds a
		/// usable position", not "m_Target is non-null".
		/// </summary>
		protected	bool							m_bValidTarget			= false;

		/// <summary>
		/// Counts down in UpdateLogic. SearchTarget scans only when it is at or below zero, and
		/// damage or RoarLink zero it to force an immediate scan.
		/// </summary>
		protected	float							m_LogicSearchTimer;
		/// <summary>
		/// Search reach in map units and view cone in degrees, both passed to GetNearObject.
		/// UpdateLogicParam sets them per category and widens them on caution or force link.
		/// </summary>
		protected	float							m_LogicSearchDistance	= 0f;
		protected	float							m_LogicSearchAngle		= 0f;

		/// <summary>
		/// Time left before the next attack. Counted down in UpdateLogic, checked at the top of
		/// UpdateLogicState_Attack and before the chase-time shots.
		/// </summary>
		protected	float							m_AttackIntervalTimer;
		/// <summary>
		/// Interval taken from the chosen table row when the Attack state starts. It is copied into
		/// m_AttackIntervalTimer when the attack finishes.
		/// </summary>
		protected	float							m_AttackInterval		= 0f;

		/// <summary>
		/// Keys both the rows of m_AtkTable and the cases of CreateBullet. Types that CreateBullet
		/// does not handle for a given object id produce no bullet.
		/// </summary>
		public enum AttackType
		{
			Invalid					= -1,
			Tackle					= 0,
			SlimeShot, StrongShot, PoisonGas,
			ChildShot, ChildShotDouble,
			StrikeNormal, StrikeCritical,
			RoarLink, RoarPowerUp,
			EarthShake, EarthWave, EarthWave2, Rock,
			ForceLink,
			FireBall, HellFire,
			Icicle, IcicleStorm,
			ThunderBolt, ArcThunderBoltSlow, ArcThunderBoltFast,
			SummonCrystal, ArcMagicRay, GravityField, FireWall, HellBomb,
			IceLance, IcicleWave,
			ElectricRay, ThunderStorm,

			Num
		};
		/// <summary>
		/// If set before ChangeLogicState(Attack), that attack is used; Invalid means a weighted
		/// random row is drawn instead. Leaving the Attack state sets it back to Invalid.
		/// </summary>
		protected	AttackType					m_AttackType			= AttackType.Invalid;
		/// <summary>
		/// Unit direction frozen at the start of a tackle or golem attack, so a target that moves
		/// afterwards does not bend the attack.
		/// </summary>
		protected	Vector2						m_AttackDir			= new Vector2();
		protected	int							m_AttackPhase			= 0;
		/// <summary>
		/// Counts down in UpdateLogicState_Attack. The tackle uses it as its run length and golem
		/// attacks as their recovery time.
		/// </summary>
		protected	float							m_AttackTimer			= 0f;
		/// <summary>
		/// Set by UpdateTargetInfo: Min means the target is inside 2.5 collision widths, which is
		/// close enough to switch to the Attack goal. Max means it is inside 3.5 widths, close
		/// enough to start or keep the Attack state.
		/// </summary>
		protected	bool							m_bAttackDistanceMinSqr	= false;
		protected	bool							m_bAttackDistanceMaxSqr	= false;

		/// <summary>
		/// One attack option: its type, the cooldown applied after it ends, and its weight in the
		/// random pick.
		/// </summary>
		public class CAttackTableData
		{
			public	AttackType					m_AttackType;
			public	float							m_Interval;
			public	int							m_RandomValue;
		}
		/// <summary>
		/// Eight rows are allocated in the constructor. OnInit adds at most six for any one object
		/// id. Rows past m_AtkTableNum keep type Invalid and weight 0.
		/// </summary>
		protected	CAttackTableData[]				m_AtkTable;
		protected	int							m_AtkTableNum			= 0;
		/// <summary>
		/// Sum of all weights. GetAttackTableRandom draws a number below it and walks the rows to
		/// find the one it falls in.
		/// </summary>
		protected	int							m_AtkTableRndValueTotal	= 0;

		protected	float							m_MoveDistanceSqr		= 0f;

		/// <summary>
		/// Time until the next dash-smoke puff while a dashing enemy chases.
		/// </summary>
		protected	float							m_DashEffectTimer		= 0;

		/// <summary>
		/// Static, so shared by every enemy. Time left before the third demon form may summon
		/// crystals again; while it is at zero, the action pick chooses a summon first.
		/// </summary>
		private	static float m_SummonTimer = 0f;
		/// <summary>
		/// Static, one cooldown per crystal spell, at index (int)element * 2 + variant, where
		/// variant 0 or 1 picks between the element's two spells.
		/// </summary>
		private static float[]				m_CrystalMagicTimer	= null;
		/// <summary>
		/// Static cooldown shared by all crystal spells. No crystal spell can be chosen while it is
		/// above zero, whatever the per-spell timers say.
		/// </summary>
		private static float				m_CrystalMagicTimerAll = 0f;
		/// <summary>
		/// One summoned-crystal slot. m_Timer is a 2-unit arming delay: GetCrystalNum ignores the
		/// crystal until it reaches 0. m_ReuSetimer keeps an emptied slot from being refilled at
		/// once.
		/// </summary>
		public class CCrystalData
		{
			public CObject_Enemy			m_Obj;
			public float					m_Timer;
			public float					m_ReuSetimer;
		}
		/// <summary>
		/// Sixteen slots numbered across the map's event-point routes in order. AddCrystal turns a
		/// slot index back into a route and point.
		/// </summary>
		private static CCrystalData[]		m_CrystalDataList	= null;
		/// <summary>
		/// One orbiting ball per element. m_Itpl supplies a 0-to-1 factor on the orbit radius,
		/// m_Rotate is the ball's fixed angle offset, and m_bUse marks that AddPowerBall gave it an
		/// effect.
		/// </summary>
		public class CPowerBallData
		{
			public CObject_Effect			m_Effect;
			public Vector3				m_PosOffset = new Vector3();
			public float					m_Scale = 1f;
			public Vector2				m_Distance = new Vector2();
			public float					m_Rotate;
			public CInterpolate				m_Itpl = new CInterpolate();
			public bool					m_bUse;
		}
		/// <summary>
		/// Static, indexed by (int)element for the four elements set up in OnInit.
		/// </summary>
		private static CPowerBallData[] m_PowerBallDataList = null;
		/// <summary>
		/// Static orbit angle shared by all balls, in degrees, kept within [0, 360) in
		/// UpdateCrystal.
		/// </summary>
		private static float m_PowerBallRotate = 0f;
		private	static ElementType[]			m_WorkElementList	= null;
		/// <summary>
		/// Static one-shot teleport destination. UpdateDemonTeleport uses it in place of a random
		/// point when the flag is set and the caller is the third demon form, then clears the flag.
		/// </summary>
		private static Vector2				m_TeleportPos = new Vector2();
		private static bool					m_bSetTeleportPos = false;
		/// <summary>
		/// Static damage total for the third demon form, summed in OnReceivedDamage. Phase 1901
		/// compares it with a limit and sets it back to zero when it cuts a rest short.
		/// </summary>
		private	static float					m_ReceiveDamage		= 0f;
		/// <summary>
		/// Static offset added to the fixed arena coordinates used for teleports and area spells.
		/// Only map S3A8P5 sets it, moving everything 256 down in y.
		/// </summary>
		private static Vector2				m_MapPosOffset = new Vector2();

		/// <summary>
		/// A passive enemy (false) does not search in its Idle goal until m_bCaution is set by
		/// damage, a RoarLink or a found target.
		/// </summary>
		protected	bool							m_bActive				= false;
		/// <summary>
		/// Set when hit, roared at or after finding a target. It makes UpdateLogicParam widen the
		/// search cone and reach by 1.5, and losing the target clears it.
		/// </summary>
		protected	bool							m_bCaution				= false;
		/// <summary>
		/// Set by the ForceLink event. UpdateLogicParam then applies a 360-degree, 9999-unit search
		/// that overrides the caution widening.
		/// </summary>
		protected	bool							m_bForceLink			= false;
		/// <summary>
		/// Kobold sprint flag, set after 2 of MoveNear time. It gives 1.5 times speed in
		/// GetMoveSpeed, and ChangeLogicType clears it.
		/// </summary>
		protected	bool							m_bDash				= false;
		/// <summary>
		/// True only while a tackle is running, giving 2 times speed. With a dash as well the
		/// multipliers combine to 3 times.
		/// </summary>
		protected	bool							m_bTackle				= false;

		/// <summary>
		/// Set in OnInit for the listed boss ids. It turns off stage HP scaling and the item drop
		/// exemption does not apply. It also makes OnRender fade the aura effect and gives the
		/// death sequence a shake and longer timings.
		/// </summary>
		protected bool m_bBoss = false;

		/// <summary>
		/// Selects the per-category logic routine in UpdateLogic and the search ranges in
		/// UpdateLogicParam. Invalid, left for ids OnInit does not list, runs no routine.
		/// </summary>
		protected	EnemyCategory					m_EnemyCategory		= EnemyCategory.Invalid;

		/// <summary>
		/// The eight table rows are created once here. OnInit only resets their fields, so a reused
		/// instance keeps the same row objects.
		/// </summary>
		public CObject_Enemy() : base( ObjectType.Enemy )
		{
			m_AtkTable	= new CAttackTableData[8];
			for( int i = 0; i < m_AtkTable.Length; i++ )
			{
				m_AtkTable[i] = new CAttackTableData();
			}
		}

		/// <summary>
		/// Setup order matters. Fields are reset first, then the boss flag is set, which the HP
		/// scaling reads. The per-id table and category come next, then UpdateLogicParam, which
		/// needs the category, then the third demon form's static storage, and finally the Appear
		/// state.
		/// </summary>
		public override void OnInit()
		{
			base.OnInit();

			//パラメータ初期化
			m_State				= CObject_Character.State.Invalid;

			m_EnemyCategory		= EnemyCategory.Invalid;

			m_LogicType			= LogicType.Idle;
			m_LogicTypePhase	= 0;
			m_LogicTypeTimer	= 0f;
			m_LogicTypeCount1		= 0;
			m_LogicTypeCount2		= 0;
			
			m_LogicState		= LogicState.Idle;
			m_LogicStatePhase	= 0;
			m_LogicStateTimer	= 0f;
			m_LogicStateTargetPos.x = 0f;
			m_LogicStateTargetPos.y = 0f;

			m_ExtraPhase		= 0;
			m_ExtraTimer		= 0f;

			m_DistanceSqr		= float.MaxValue;
			m_LogicSearchTimer	= DEFAULT_Search_TIME;
			m_LogicSearchDistance	= 0f;
			m_LogicSearchAngle	= 0f;

			m_AttackType		= AttackType.Invalid;
			m_AttackIntervalTimer	= DEFAULT_ATTACK_INTERVAL_TIME_FIRST;
			m_AttackInterval	= 0f;
			m_AttackDir.x		= 0f;
			m_AttackDir.y		= 0f;
			m_AttackPhase		= 0;
			m_AttackTimer		= 0f;
			m_bAttackDistanceMinSqr		= false;
			m_bAttackDistanceMaxSqr		= false;
			// Only type and weight are cleared. Every new row gets its interval from
			// AddAttackTable, and m_AtkTableNum restarts at 0 so rows are overwritten from the
			// top.
			for( int i = 0; i < m_AtkTable.Length; i++ )
			{
				m_AtkTable[i].m_AttackType	= AttackType.Invalid;
				m_AtkTable[i].m_RandomValue	= 0;
			}
			m_AtkTableNum		= 0;
			m_AtkTableRndValueTotal	= 0;

			m_TargetPos.x		= 0f;
			m_TargetPos.y		= 0f;
			m_TargetPos.z		= 0f;
			m_bValidTarget		= false;

			m_DashEffectTimer	= 0;

			m_bActive			= false;
			m_bCaution			= false;
			m_bForceLink		= false;
			m_bDash				= false;
			m_bTackle				= false;
			m_bBoss				= false;

			//細部設定
			SetObjectForce( ObjectForce.Enemy );

			// Base attack data for contact hits, built from the object's main attack and element.
			m_ObjAtkData.m_Attack		= m_ObjData.m_Attack_Main;
			m_ObjAtkData.m_ElementType	= m_ObjData.m_ElementType;
			m_ObjAtkData.SetBlowParam( 10f, 4f, 0f );

			// Boss list. Membership skips stage HP scaling, adds the aura alpha sync in OnRender
			// and lengthens the death sequence.
			if(	m_ObjectId == ObjectId.ENEMY_SLIME_BOSS ||
				m_ObjectId == ObjectId.ENEMY_SLIME_BOSS_SP ||
				m_ObjectId == ObjectId.ENEMY_GOLEM_BOSS ||
				m_ObjectId == ObjectId.ENEMY_GOLEM_BOSS_SP_A ||
				m_ObjectId == ObjectId.ENEMY_GOLEM_BOSS_SP_B ||
				m_ObjectId == ObjectId.ENEMY_DEMON_1ST ||
				m_ObjectId == ObjectId.ENEMY_DEMON_2ND ||
				m_ObjectId == ObjectId.ENEMY_DEMON_SP_1ST ||
				m_ObjectId == ObjectId.ENEMY_DEMON_SP_2ND )
			{
				m_bBoss = true;
			}

			//敵ごとの設定
			if( m_bBoss == false &&
				m_ObjectId != ObjectId.ENEMY_SLIME_BOSS_SP_CHILD &&
				m_ObjectId != ObjectId.ENEMY_CRYSTAL_ELEMENT_NONE &&
				m_ObjectId != ObjectId.ENEMY_CRYSTAL_ELEMENT_FIRE &&
				m_ObjectId != ObjectId.ENEMY_CRYSTAL_ELEMENT_ICE &&
				m_ObjectId != ObjectId.ENEMY_CRYSTAL_ELEMENT_THUNDER )
			{
				float par_hp = 0f;
				StageId stage_id = CPlayData.GetInstance().GetStageId();

				switch( stage_id )
				{
				case StageId.S3A5:
					par_hp = 0.05f;
					break;
				case StageId.S3A6:
					par_hp = 0.1f;
					break;
				case StageId.S3A7:
					par_hp = 0.15f;
					break;
				}

				if( CPlayData.GetInstance().GetDifficultyType() == DifficultyType.Hard )
				{
					par_hp = par_hp * 1.5f;
				}

				m_BaseStatusData.m_HpMax = (int) ( m_ObjData.m_Hp * ( 1 + par_hp ) );
				// Current HP is set to the new maximum so the enemy starts at full health.
				m_BaseStatusData.m_Hp = m_BaseStatusData.m_HpMax;
			}

			// True only for DifficultyType.Normal; every other difficulty takes the second value
			// of each choice below.
			bool bEasyOrNormal = ( CPlayData.GetInstance().GetDifficultyType() == DifficultyType.Normal );

			// Per-id setup. Each AddAttackTable row is (type, cooldown, weight). For a normal
			// slime the weights 80, 50, 50 and 20 add up to 200, so a random pick chooses Tackle
			// 40% of the time, each shot 25% and PoisonGas 10%.
			switch( m_ObjectId )
			{
			case ObjectId.ENEMY_SLIME_A:
			case ObjectId.ENEMY_SLIME_B:
			case ObjectId.ENEMY_SLIME_C:
			case ObjectId.ENEMY_SLIME_D:
				{
					m_EnemyCategory = EnemyCategory.Slime;
					// Only the first slime type starts passive and waits to be provoked; the other
					// colours search on their own.
					m_bActive = ( m_ObjectId == ObjectId.ENEMY_SLIME_A )? false: true;

					AddAttackTable( AttackType.Tackle, 3f, 80 );
					AddAttackTable( AttackType.SlimeShot, 3f, 50 );
					AddAttackTable( AttackType.StrongShot, 3f, 50 );
					AddAttackTable( AttackType.PoisonGas, 3f, 20 );
				}
				break;
			case ObjectId.ENEMY_SLIME_BOSS:
				{
					m_EnemyCategory = EnemyCategory.SlimeBoss;
					m_bActive = true;

					// Shared shot cooldown: 3 on Normal, 2.5 otherwise.
					float itvl = bEasyOrNormal? 3f: 2.5f;

					AddAttackTable( AttackType.Tackle, bEasyOrNormal? 3f: 2f, 30 );
					AddAttackTable( AttackType.SlimeShot, itvl, 30 );
					AddAttackTable( AttackType.StrongShot, itvl, 40 );
					AddAttackTable( AttackType.ChildShot, bEasyOrNormal? 3f: 2f, 50 );
				}
				break;
			case ObjectId.ENEMY_SLIME_BOSS_CHILD:
				{
					m_EnemyCategory = EnemyCategory.SlimeBossChild;
					m_bActive = true;

					AddAttackTable( AttackType.Tackle, 3f, 80 );
				}
				break;
			case ObjectId.ENEMY_SLIME_BOSS_SP:
				{
					m_EnemyCategory = EnemyCategory.SlimeBoss;
					m_bActive = true;

					float itvl = bEasyOrNormal? 3f: 2.5f;

					AddAttackTable( AttackType.Tackle, bEasyOrNormal? 3f: 2f, 30 );
					AddAttackTable( AttackType.SlimeShot, itvl, 30 );
					AddAttackTable( AttackType.StrongShot, itvl, 40 );
					AddAttackTable( AttackType.ChildShot, bEasyOrNormal? 5f: 3f, 50 );
					AddAttackTable( AttackType.ChildShotDouble, bEasyOrNormal? 5f: 5f, 30 );

					// Gives this boss's attack data a Burn status setting whose values depend on
					// difficulty.
					m_ObjAtkData.SetAbnormalStatusData( AbnormalStatusType.Burn, bEasyOrNormal? 0.5f: 0.75f, 10f, bEasyOrNormal? 8f: 10f );
				}
				break;
			case ObjectId.ENEMY_SLIME_BOSS_SP_CHILD:
				{
					m_EnemyCategory = EnemyCategory.SlimeBossChild;
					m_bActive = true;

					float itvl = bEasyOrNormal? 4f: 2f;

					AddAttackTable( AttackType.Tackle, bEasyOrNormal? 3f: 2f, 30 );
					AddAttackTable( AttackType.SlimeShot, itvl, 50 );
					AddAttackTable( AttackType.StrongShot, bEasyOrNormal? 5f: 2f, 30 );

					m_ObjAtkData.SetAbnormalStatusData( AbnormalStatusType.Burn, bEasyOrNormal? 0.5f: 0.75f, 10f, bEasyOrNormal? 0.6f: 8f );
				}
				break;
			case ObjectId.ENEMY_KOBOLD_A:
			case ObjectId.ENEMY_KOBOLD_B:
			case ObjectId.ENEMY_KOBOLD_C:
			case ObjectId.ENEMY_KOBOLD_D:
				{
					m_EnemyCategory = EnemyCategory.Kobold;
					m_bActive = true;

					AddAttackTable( AttackType.Tackle, 2f, 40 );
					AddAttackTable( AttackType.StrikeNormal, 2f, 50 );
					AddAttackTable( AttackType.StrikeCritical, 2f, 10 );
					AddAttackTable( AttackType.RoarLink, 1f, 10 );
				}
				break;
			case ObjectId.ENEMY_GOLEM_A:
			case ObjectId.ENEMY_GOLEM_B:
			case ObjectId.ENEMY_GOLEM_C:
			case ObjectId.ENEMY_GOLEM_D:
			case ObjectId.ENEMY_GOLEM_SP:
				{
					m_EnemyCategory = EnemyCategory.Golem;
					m_bActive = true;

					AddAttackTable( AttackType.Tackle, 3f, 40 );
					AddAttackTable( AttackType.EarthShake, 5f, 40 );
					AddAttackTable( AttackType.EarthWave, 5f, 20 );
				}
				break;
			case ObjectId.ENEMY_GOLEM_BOSS:
				{
					m_EnemyCategory = EnemyCategory.GolemBoss;
					m_bActive = true;

					AddAttackTable( AttackType.Tackle, 3f, 20 );
					AddAttackTable( AttackType.EarthShake, 3f, 10 );
					AddAttackTable( AttackType.EarthWave, 3f, 40 );
					AddAttackTable( AttackType.Rock, 4f, 30 );
				}
				break;
			case ObjectId.ENEMY_GOLEM_BOSS_SP_A:
			case ObjectId.ENEMY_GOLEM_BOSS_SP_B:
				{
					m_EnemyCategory = EnemyCategory.GolemBoss;
					m_bActive = true;

					AddAttackTable( AttackType.Tackle, 3f, 20 );
					AddAttackTable( AttackType.EarthShake, 3f, 10 );
					AddAttackTable( AttackType.EarthWave, 3f, 40 );
					AddAttackTable( AttackType.EarthWave2, 3f, 30 );
					AddAttackTable( AttackType.Rock, 6f, 10 );
				}
				break;
			case ObjectId.ENEMY_DEMON_1ST:
				{
					m_EnemyCategory = EnemyCategory.Demon1st;
					m_bActive = true;

					// The demon forms choose and fire attacks in their phase scripts through
					// CreateBullet, so their scripts do not read these rows.
					AddAttackTable( AttackType.FireBall, 0.01f, 50 );
					AddAttackTable( AttackType.Icicle, 0.5f, 50 );
					AddAttackTable( AttackType.ThunderBolt, 0.5f, 40 );
				}
				break;
			case ObjectId.ENEMY_DEMON_2ND:
			case ObjectId.ENEMY_DEMON_SP_1ST:
				{
					m_EnemyCategory = EnemyCategory.Demon2nd;
					m_bActive = true;

					AddAttackTable( AttackType.HellFire, 0.5f, 50 );
					AddAttackTable( AttackType.Icicle, 0.5f, 50 );
					AddAttackTable( AttackType.IcicleStorm, 0.5f, 20 );
					AddAttackTable( AttackType.ThunderBolt, 0.5f, 40 );
					AddAttackTable( AttackType.ArcThunderBoltSlow, 0.5f, 40 );
					AddAttackTable( AttackType.ArcThunderBoltFast, 0.5f, 40 );
				}
				break;
			case ObjectId.ENEMY_DEMON_SP_2ND:
				{
					// No table rows are added for this form; UpdateLogic_Demon3rd fires its spells
					// directly.
					m_EnemyCategory = EnemyCategory.Demon3rd;
					m_bActive = true;
				}
				break;
			case ObjectId.ENEMY_CRYSTAL_ELEMENT_NONE:
			case ObjectId.ENEMY_CRYSTAL_ELEMENT_FIRE:
			case ObjectId.ENEMY_CRYSTAL_ELEMENT_ICE:
			case ObjectId.ENEMY_CRYSTAL_ELEMENT_THUNDER:
				{
					m_EnemyCategory = EnemyCategory.Crystal;
					m_bActive = true;
				}
				break;
			case ObjectId.ENEMY_TEST_A:
			case ObjectId.ENEMY_TEST_B:
			case ObjectId.ENEMY_TEST_C:
				{
					m_EnemyCategory = EnemyCategory.Kobold;
					m_bActive = false;

					AddAttackTable( AttackType.Tackle, 3f, 80 );
				}
				break;
			}

			// Must run after the category is set above, since the search cone and reach are chosen
			// by category.
			UpdateLogicParam();

			//デーモン3が使うデータの初期化
			if( m_EnemyCategory == EnemyCategory.Demon3rd )
			{
				m_CrystalMagicTimer = new float[8];
				for( int i = 0; i < m_CrystalMagicTimer.Length; i++ )
				{
					m_CrystalMagicTimer[i] = 0f;
				}
				m_CrystalMagicTimerAll = 0f;

				m_CrystalDataList = new CCrystalData[16];
				for( int i = 0; i < m_CrystalDataList.Length; i++ )
				{
					CCrystalData cd = new CCrystalData();
					cd.m_Obj = null;
					cd.m_Timer = 0f;
					cd.m_ReuSetimer = 0f;
					m_CrystalDataList[i] = cd;
				}

				m_PowerBallDataList = new CPowerBallData[4];
				for( int i = 0; i < m_PowerBallDataList.Length; i++ )
				{
					CPowerBallData pbd = new CPowerBallData();
					pbd.m_Effect = null;
					pbd.m_PosOffset.x = 0f;
					pbd.m_PosOffset.y = 0f;
					pbd.m_PosOffset.z = 0f;
					pbd.m_Rotate = 0f;
					pbd.m_Scale = 1f;
					pbd.m_Distance.x = 0f;
					pbd.m_Distance.y = 0f;
					pbd.m_bUse = false;
					// The slot is stored before AddPowerBall runs because AddPowerBall looks the
					// slot up in m_PowerBallDataList by element.
					m_PowerBallDataList[i] = pbd;

					// Each ball starts hidden. UpdateCrystal shows it only while at least one
					// armed crystal of that element exists.
					AddPowerBall( (ElementType)i );
					if( pbd.m_Effect != null )
					{
						pbd.m_Effect.SetVisible( false );
					}
				}
				m_PowerBallRotate = 0f;

				m_WorkElementList = new ElementType[4];
				for( int i = 0; i < m_WorkElementList.Length; i++ )
				{
					m_WorkElementList[i] = ElementType.Invalid;
				}

				m_TeleportPos.x = 0f;
				m_TeleportPos.y = 0f;
				m_MapPosOffset.x = 0f;
				m_MapPosOffset.y = 0f;
				m_bSetTeleportPos = false;
			}

			// Moves the fixed arena coordinates down on this map; see m_MapPosOffset.
			if( CPlayData.GetInstance().GetMapId() == MapId.S3A8P5 )
			{
				m_MapPosOffset.y = 256f;
			}

			// Every enemy starts in Appear, which blocks movement and damage (both require
			// State.Idle) until the fade-in ends.
			ChangeState( State.Appear );
		}

		/// <summary>
		/// Does nothing if OnInit never ran. For the third demon form it drops the static crystal,
		/// power-ball and element lists; End is where the crystals and ball effects themselves are
		/// ended.
		/// </summary>
		public override void OnExit()
		{
			if( m_bInit == false )
			{
				return;
			}

			if( m_EnemyCategory == EnemyCategory.Demon3rd )
			{
				//m_CrystalDataList
				if( m_CrystalDataList != null )
				{
					for( int i = 0; i < m_CrystalDataList.Length; i++ )
					{
						m_CrystalDataList[i].m_Obj = null;
						m_CrystalDataList[i] = null;
					}
					m_CrystalDataList = null;
				}

				//m_PowerBallDataList
				if( m_PowerBallDataList != null )
				{
					for( int i = 0; i < m_PowerBallDataList.Length; i++ )
					{
						m_PowerBallDataList[i].m_Effect = null;
						m_PowerBallDataList[i] = null;
					}
					m_PowerBallDataList = null;
				}

				//m_WorkElementList
				m_WorkElementList = null;
			}

			base.OnExit();
		}

		public override void OnStart()
		{
			base.OnStart();

		}

		/// <summary>
		/// Runs the current state, then turns m_MoveDir into m_Move and moves. Speed comes from
		/// GetMoveSpeed, which is 0 outside State.Idle, so event and appear states never walk even
		/// if a direction is left over.
		/// </summary>
		public override void OnUpdatePre()
		{
			if( IsEnd() == true )
			{
				return;
			}

			base.OnUpdatePre();

			switch( m_State )
			{
			case State.Appear:
				UpdateState_Appear();
				break;
			case State.Idle:
				UpdateState_Idle();
				break;
			case State.Die:
				UpdateState_Die();
				break;
			case State.EventMove:
				UpdateState_EventMove();
				break;
			case State.AppearSlimeChild:
				UpdateState_AppearSlimeChild();
				break;
			case State.EventGolemFall:
				UpdateState_EventGolemFall();
				break;
			case State.EventDemonDisappear1:
				UpdateState_EventDemonDisappear1();
				break;
			case State.EventDemonDisappear2:
				UpdateState_EventDemonDisappear2();
				break;
			case State.EventDemonAppearTeleport:
				UpdateState_EventDemonAppearTeleport();
				break;
			case State.EventCrystalAppear:
				UpdateState_EventCrystalAppear();
				break;
			case State.EventCrystalDisappear:
				UpdateState_EventCrystalDisappear();
				break;
			}

			// While bound, m_Move is left as the base class set it rather than rebuilt from the
			// logic direction.
			if( m_bBound == false )
			{
				float move_speed = GetMoveSpeed();
				m_Move.x = m_MoveDir.x * move_speed;
				m_Move.y = m_MoveDir.y * move_speed;
			}

			UpdateMove();
		}

		public override void OnUpdatePost()
		{
			if( IsEnd() == true )
			{
				return;
			}

			base.OnUpdatePost();
		}

		public override void OnRender()
		{
			if( m_bVisible == false )
			{
				return;
			}

			// Keeps a boss's aura effect at the same alpha as the boss, so the aura fades with it
			// during appear, teleport and death.
			if( m_bBoss == true )
			{
				CObject_Effect obj = (CObject_Effect)GetReferenceObject( RefObjId.Effect_EnemyCommon );
				if( obj != null )
				{
					obj.SetAlpha( GetAlpha() );
				}
			}

			base.OnRender();
		}


		/// <summary>
		/// Ignores hits on a dead enemy. Reads the shared s_DamageData right after
		/// base.OnReceivedDamage to learn whether this hit was fatal and how much it did.
		/// </summary>
		public override void OnReceivedDamage( Vector3 col_pos, CObject obj, CAttackData atk_data )
		{
			if( IsDead() == true )
			{
				return;
			}

			base.OnReceivedDamage( col_pos, obj, atk_data );

			CDamageData dmg_data = s_DamageData;
			if( dmg_data.m_bDead == true )
			{
				//イベント用チェック
				State st = EventBootCheck.CheckBoot_DefeatEnemy( m_ObjectId );
				if( st != State.Invalid )
				{
					ChangeState( st );
				}
			}
			else
			{
				//さわったよ
				m_bCaution = true;
				if( obj != null )
				{
					//反撃中したとは行わない
					if( m_Target == null )
					{
						SetMoveVectorFromPos( Utility.DegToRad( 360f ), Utility.DegToRad( 360f ), obj.GetPos() );
						ChangeLogicType( LogicType.Idle );
						ChangeLogicState( LogicState.Idle );
						m_LogicSearchTimer = 0f;
					}
				}

				// Only the third demon form adds up damage, used by its rest phase 1901 to cut the
				// pause short.
				if( m_EnemyCategory == EnemyCategory.Demon3rd )
				{
					m_ReceiveDamage += dmg_data.m_Damage;
				}
			}
		}

		/// <summary>
		/// For the third demon form, every live crystal is unreferenced, ended with Defeat and
		/// dropped from its slot, and every ball effect is unreferenced and ended. This happens
		/// before base.End runs for the demon itself.
		/// </summary>
		public override void End( CObject.EndType type, CObject obj = null )
		{
			if( m_EnemyCategory == EnemyCategory.Demon3rd )
			{
				if( m_CrystalDataList != null )
				{
					for( int i = 0; i < m_CrystalDataList.Length; i++ )
					{
						if( m_CrystalDataList[i].m_Obj != null )
						{
							m_CrystalDataList[i].m_Obj.Unreference( this );

							m_CrystalDataList[i].m_Obj.End( EndType.Defeat );
							m_CrystalDataList[i].m_Obj = null;
						}
					}
				}

				if( m_PowerBallDataList != null )
				{
					for( int i = 0; i < m_PowerBallDataList.Length; i++ )
					{
						if( m_PowerBallDataList[i].m_Effect != null )
						{
							m_PowerBallDataList[i].m_Effect.Unreference( this );

							m_PowerBallDataList[i].m_Effect.End( CObject.EndType.None );
							m_PowerBallDataList[i].m_Effect = null;
						}
					}
				}
			}

			base.End( type, obj );
		}

		public override void OnCollideMap( Vector3 col_vec )
		{
			if( IsEnd() == true )
			{
				return;
			}

			//壁に当たるのを回避するなら、壁に当たるやいなや別の移動処理を行う
			switch( m_LogicType )
			{
			case LogicType.Idle:
				if( m_LogicState == LogicState.MovePos && m_LogicStateTimer >= LOGIC_STATE_Update_TIME_MIN )
				{
					ChangeLogicState( LogicState.Idle );
				}
				break;
			case LogicType.Attack:
				if( m_LogicState == LogicState.Attack && m_AttackType == AttackType.Tackle )
				{
				}
				break;
			}
		}

		//アニメーションセット
		protected override void SetAnimSet()
		{
			CAnimSet.CData animSetData_Wait		= m_AnimSet.m_Data[0];
			CAnimSet.CData animSetData_Walk		= m_AnimSet.m_Data[1];
			CAnimSet.CData animSetData_Attack	= m_AnimSet.m_Data[2];

			switch( m_ObjectId )
			{
			case ObjectId.ENEMY_SLIME_A:
			case ObjectId.ENEMY_SLIME_BOSS:
			case ObjectId.ENEMY_SLIME_BOSS_CHILD:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_SLIME_01_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_SLIME_01_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_SLIME_01_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_SLIME_01_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_SLIME_01_D_WAIT;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_SLIME_01_R_WAIT;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_SLIME_01_L_WAIT;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_SLIME_01_U_WAIT;
				}
				break;
			case ObjectId.ENEMY_SLIME_B:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_SLIME_02_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_SLIME_02_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_SLIME_02_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_SLIME_02_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_SLIME_02_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_SLIME_02_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_SLIME_02_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_SLIME_02_U_WALK;
				}
				break;
			case ObjectId.ENEMY_SLIME_C:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_SLIME_03_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_SLIME_03_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_SLIME_03_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_SLIME_03_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_SLIME_03_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_SLIME_03_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_SLIME_03_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_SLIME_03_U_WALK;
				}
				break;
			case ObjectId.ENEMY_SLIME_D:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_SLIME_04_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_SLIME_04_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_SLIME_04_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_SLIME_04_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_SLIME_04_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_SLIME_04_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_SLIME_04_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_SLIME_04_U_WALK;
				}
				break;
			case ObjectId.ENEMY_SLIME_BOSS_SP:
			case ObjectId.ENEMY_SLIME_BOSS_SP_CHILD:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_SLIME_BOSS_SP_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_SLIME_BOSS_SP_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_SLIME_BOSS_SP_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_SLIME_BOSS_SP_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_SLIME_BOSS_SP_D_WAIT;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_SLIME_BOSS_SP_R_WAIT;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_SLIME_BOSS_SP_L_WAIT;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_SLIME_BOSS_SP_U_WAIT;
				}
				break;
			case ObjectId.ENEMY_KOBOLD_A:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_KOBOLD_01_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_KOBOLD_01_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_KOBOLD_01_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_KOBOLD_01_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_KOBOLD_01_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_KOBOLD_01_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_KOBOLD_01_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_KOBOLD_01_U_WALK;
				}
				break;
			case ObjectId.ENEMY_KOBOLD_B:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_KOBOLD_02_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_KOBOLD_02_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_KOBOLD_02_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_KOBOLD_02_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_KOBOLD_02_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_KOBOLD_02_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_KOBOLD_02_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_KOBOLD_02_U_WALK;
				}
				break;
			case ObjectId.ENEMY_KOBOLD_C:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_KOBOLD_03_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_KOBOLD_03_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_KOBOLD_03_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_KOBOLD_03_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_KOBOLD_03_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_KOBOLD_03_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_KOBOLD_03_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_KOBOLD_03_U_WALK;
				}
				break;
			case ObjectId.ENEMY_KOBOLD_D:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_KOBOLD_04_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_KOBOLD_04_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_KOBOLD_04_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_KOBOLD_04_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_KOBOLD_04_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_KOBOLD_04_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_KOBOLD_04_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_KOBOLD_04_U_WALK;
				}
				break;
			case ObjectId.ENEMY_GOLEM_A:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_01_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_01_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_01_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_01_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_01_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_01_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_01_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_01_U_WALK;

					animSetData_Attack.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_01_D_ATTACK;
					animSetData_Attack.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_01_R_ATTACK;
					animSetData_Attack.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_01_L_ATTACK;
					animSetData_Attack.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_01_U_ATTACK;
				}
				break;
			case ObjectId.ENEMY_GOLEM_B:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_02_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_02_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_02_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_02_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_02_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_02_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_02_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_02_U_WALK;

					animSetData_Attack.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_02_D_ATTACK;
					animSetData_Attack.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_02_R_ATTACK;
					animSetData_Attack.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_02_L_ATTACK;
					animSetData_Attack.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_02_U_ATTACK;
				}
				break;
			case ObjectId.ENEMY_GOLEM_C:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_03_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_03_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_03_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_03_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_03_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_03_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_03_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_03_U_WALK;

					animSetData_Attack.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_03_D_ATTACK;
					animSetData_Attack.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_03_R_ATTACK;
					animSetData_Attack.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_03_L_ATTACK;
					animSetData_Attack.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_03_U_ATTACK;
				}
				break;
			case ObjectId.ENEMY_GOLEM_D:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_04_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_04_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_04_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_04_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_04_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_04_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_04_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_04_U_WALK;

					animSetData_Attack.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_04_D_ATTACK;
					animSetData_Attack.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_04_R_ATTACK;
					animSetData_Attack.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_04_L_ATTACK;
					animSetData_Attack.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_04_U_ATTACK;
				}
				break;
			case ObjectId.ENEMY_GOLEM_SP:
			case ObjectId.ENEMY_GOLEM_BOSS:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_05_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_05_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_05_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_05_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_05_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_05_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_05_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_05_U_WALK;

					animSetData_Attack.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_05_D_ATTACK;
					animSetData_Attack.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_05_R_ATTACK;
					animSetData_Attack.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_05_L_ATTACK;
					animSetData_Attack.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_05_U_ATTACK;
				}
				break;
			case ObjectId.ENEMY_GOLEM_BOSS_SP_A:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_03_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_03_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_03_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_03_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_03_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_03_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_03_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_03_U_WALK;

					animSetData_Attack.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_03_D_ATTACK;
					animSetData_Attack.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_03_R_ATTACK;
					animSetData_Attack.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_03_L_ATTACK;
					animSetData_Attack.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_03_U_ATTACK;
				}
				break;
			case ObjectId.ENEMY_GOLEM_BOSS_SP_B:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_04_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_04_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_04_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_04_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_04_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_04_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_04_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_04_U_WALK;

					animSetData_Attack.m_AnimId[0] = AnimDataId.ENEMY_GOLEM_04_D_ATTACK;
					animSetData_Attack.m_AnimId[2] = AnimDataId.ENEMY_GOLEM_04_R_ATTACK;
					animSetData_Attack.m_AnimId[1] = AnimDataId.ENEMY_GOLEM_04_L_ATTACK;
					animSetData_Attack.m_AnimId[3] = AnimDataId.ENEMY_GOLEM_04_U_ATTACK;
				}
				break;
			case ObjectId.ENEMY_DEMON_1ST:
			case ObjectId.ENEMY_DEMON_2ND:
			case ObjectId.ENEMY_DEMON_SP_1ST:
			case ObjectId.ENEMY_DEMON_SP_2ND:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_DEMON_01_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_DEMON_01_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_DEMON_01_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_DEMON_01_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_DEMON_01_D_WALK;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_DEMON_01_R_WALK;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_DEMON_01_L_WALK;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_DEMON_01_U_WALK;
				}
				break;
			case ObjectId.ENEMY_CRYSTAL_ELEMENT_NONE:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_NONE;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_NONE;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_NONE;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_NONE;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_NONE;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_NONE;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_NONE;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_NONE;
				}
				break;
			case ObjectId.ENEMY_CRYSTAL_ELEMENT_FIRE:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
				}
				break;
			case ObjectId.ENEMY_CRYSTAL_ELEMENT_ICE:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_ICE;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_ICE;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_ICE;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_ICE;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_FIRE;
				}
				break;
			case ObjectId.ENEMY_CRYSTAL_ELEMENT_THUNDER:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_THUNDER;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_THUNDER;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_THUNDER;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_THUNDER;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_THUNDER;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_THUNDER;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_THUNDER;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_CRYSTAL_ELEMENT_THUNDER;
				}
				break;
			case ObjectId.ENEMY_TEST_A:
			case ObjectId.ENEMY_TEST_B:
			case ObjectId.ENEMY_TEST_C:
				{
					animSetData_Wait.m_AnimId[0] = AnimDataId.ENEMY_SLIME_01_D_WAIT;
					animSetData_Wait.m_AnimId[2] = AnimDataId.ENEMY_SLIME_01_R_WAIT;
					animSetData_Wait.m_AnimId[1] = AnimDataId.ENEMY_SLIME_01_L_WAIT;
					animSetData_Wait.m_AnimId[3] = AnimDataId.ENEMY_SLIME_01_U_WAIT;

					animSetData_Walk.m_AnimId[0] = AnimDataId.ENEMY_SLIME_01_D_WAIT;
					animSetData_Walk.m_AnimId[2] = AnimDataId.ENEMY_SLIME_01_R_WAIT;
					animSetData_Walk.m_AnimId[1] = AnimDataId.ENEMY_SLIME_01_L_WAIT;
					animSetData_Walk.m_AnimId[3] = AnimDataId.ENEMY_SLIME_01_U_WAIT;
				}
				break;
			}
		}

		//演出：オブジェクトイベント
		public override void ProcEvent( ObjectEventId ev, CObject obj = null, int param = 0 )
		{
			switch( ev )
			{
			case ObjectEventId.ShowAppear:
				SetVisible( true );
				ChangeState( State.Idle );
				break;
			case ObjectEventId.HideAppear:
				SetVisible( false );
				ChangeState( State.Idle );
				break;
			// Sent by a roaring kobold, which passes itself as obj, so obj must not be null here.
			// The hearer turns to the roarer, widens its search through caution and scans on the
			// next search.
			case ObjectEventId.RoarLink:
				if( m_Target == null )
				{
					//さわったよ
					m_bCaution = true;
					UpdateLogicParam();
					SetMoveVectorFromPos( Utility.DegToRad( 360f ), Utility.DegToRad( 360f ), obj.GetPos() );
					ChangeLogicType( LogicType.Idle );
					ChangeLogicState( LogicState.Idle );
					m_LogicSearchTimer = 0f;
				}
				break;
			// Sent by ProcForceLink. The receiver gets a full-map search, turns toward the player
			// and waits the default search time before scanning, unlike RoarLink, which scans at
			// once.
			case ObjectEventId.ForceLink:
				if( m_Target == null )
				{
					m_bForceLink = true;
					UpdateLogicParam();
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					SetMoveVectorFromPos( Utility.DegToRad( 360f ), Utility.DegToRad( 360f ), player.GetPos() );
					ChangeLogicType( LogicType.Idle );
					ChangeLogicState( LogicState.Idle );
					m_LogicSearchTimer = DEFAULT_Search_TIME;
				}
				break;
			case ObjectEventId.AppearSlimeChild:
				ChangeState( CObject_Character.State.AppearSlimeChild );
				break;
			case ObjectEventId.FallGolem:
				{
					ChangeMode( Mode.Event );
					ChangeState( State.EventGolemFall );
				}
				break;
			case ObjectEventId.AppearDemon:
				{
					SetVisible( true );

					SetPosOffset( 0f, 0f, 0f );
					SetScale( 1f, 1f );
					SetAlpha( 1f );
					ChangeState( State.Idle );
				}
				break;
			case ObjectEventId.DisappearDemon:
				{
					ChangeState( State.EventDemonDisappear2 );
				}
				break;
			case ObjectEventId.StartDemonAura:
				{
					// The aura is stored as Effect_EnemyCommon, which OnRender fades with the boss
					// and ProcReleaseReferenceObject ends when released.
					CObject_Effect ef = CObjectMan.GetInstance().AddEffect( EffectId.DemonAura, 1000 );
					if( ef != null )
					{
						ef.SetPosOffset( 0, -1, 0 );
						ef.SetScale( m_ObjData.m_BaseScale );
						ef.SetRideObject( this );
						SetReferenceObject( RefObjId.Effect_EnemyCommon, ef );
					}
				}
				break;
			case ObjectEventId.AppearDemonTeleport:
				{
					ChangeState( State.EventDemonAppearTeleport );
				}
				break;
			case ObjectEventId.CrystalAppear:
				{
					ChangeState( State.EventCrystalAppear );
				}
				break;
			case ObjectEventId.CrystalDisappear:
				{
					ChangeState( State.EventCrystalDisappear );
				}
				break;
			default:
				base.ProcEvent( ev, obj, param );
				break;
			}
		}

		//参照解放
		public override void ReleaseReference( CObject obj )
		{
			if( obj == null )
			{
				return;
			}

			if( m_EnemyCategory == EnemyCategory.Demon3rd )
			{
				if( m_CrystalDataList != null )
				{
					for( int i = 0; i < m_CrystalDataList.Length; i++ )
					{
						if( obj == m_CrystalDataList[i].m_Obj )
						{
							m_CrystalDataList[i].m_Obj.Unreference( this );

							m_CrystalDataList[i].m_Obj = null;
							m_CrystalDataList[i].m_ReuSetimer = CRYSTAL_REUSE_WAIT_TIME;
						}
					}
				}

				if( m_PowerBallDataList != null )
				{
					for( int i = 0; i < m_PowerBallDataList.Length; i++ )
					{
						if( obj == m_PowerBallDataList[i].m_Effect )
						{
							m_PowerBallDataList[i].m_Effect.Unreference( this );

							m_PowerBallDataList[i].m_Effect = null;
						}
					}
				}
			}

			base.ReleaseReference( obj );
		}

		/// <summary>
		/// Speed multipliers stack. A base of 4 becomes 6 when dashing, 8 when tackling and 12 with
		/// both. The result is 0 whenever IsEnableMove fails, which includes every State other than
		/// Idle.
		/// </summary>
		public override float GetMoveSpeed()
		{
			if( IsEnableMove() == false )
			{
				return 0f;
			}

			float speed = base.GetMoveSpeed();
			if( m_bDash == true )
			{
				speed = speed * 1.5f;
			}
			if( m_bTackle == true )
			{
				speed = speed * 2f;
			}
			return speed;
		}

		/// <summary>
		/// Attack and damage collision both require IsReceiveDamage, so an enemy that is appearing,
		/// dying or in an event state neither hits nor can be hit.
		/// </summary>
		public override bool IsValidColision_Attack()
		{
			return ( base.IsValidColision_Attack() && IsReceiveDamage() );
		}
		public override bool IsValidColision_Damage()
		{
			return ( base.IsValidColision_Damage() && IsReceiveDamage() );
		}

		public override bool IsEnableMove()
		{
			if( IsEnd() == true )
			{
				return false;
			}

			if( m_State != CObject_Character.State.Idle )
			{
				return false;
			}
			return base.IsEnableMove();
		}

		/// <summary>
		/// Keeps m_TargetPos current. A non-null target also marks it valid. Clearing the target
		/// copies the old target's position first and leaves m_bValidTarget true, so the last
		/// position can still be chased.
		/// </summary>
		public override void SetTarget( CObject obj )
		{
			if( obj != null )
			{
				Vector3 pos = obj.GetPos();
				m_TargetPos.x = pos.x;
				m_TargetPos.y = pos.y;
				m_TargetPos.z = pos.z;
				m_bValidTarget = true;
			}
			else if( m_Target != null )//前のとき取得
			{
				Vector3 pos = m_Target.GetPos();
				m_TargetPos.x = pos.x;
				m_TargetPos.y = pos.y;
				m_TargetPos.z = pos.z;
			}

			base.SetTarget( obj );
		}

		//ダメージを受けられるか
		protected override bool IsReceiveDamage()
		{
			if( IsEnd() == true )
			{
				return false;
			}

			if( m_State != CObject_Character.State.Idle )
			{
				return false;
			}

			return true;
		}


		//状態更新：出現
		private void UpdateState_Appear()
		{
			float sys_frame = CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase )
			{
			case 0:
				{
					SetVisible( true );

					SetPosOffset( 0f, -10f * m_ObjData.m_BaseScale, 0f );
					SetScale( 0f, 2f );
					SetAlpha( 0f );

					EffectId efId = EffectId.Invalid;
					switch( m_EnemyCategory )
					{
					case EnemyCategory.Slime:
						efId = EffectId.EnemyLight_Slime;
						break;
					case EnemyCategory.SlimeBoss:
						efId = EffectId.EnemyLight_Slime;
						break;
					case EnemyCategory.SlimeBossChild:
						efId = EffectId.EnemyLight_Slime;
						break;
					case EnemyCategory.Kobold:
						efId = EffectId.EnemyLight_Kobold;
						break;
					case EnemyCategory.Golem:
						efId = EffectId.EnemyLight_Golem;
						break;
					case EnemyCategory.GolemBoss:
						efId = EffectId.EnemyLight_Golem;
						break;
					}
					CObject_Effect ef = CObjectMan.GetInstance().AddEffect( efId, 1000 );
					if( ef != null )
					{
						ef.SetScale( m_ObjData.m_BaseScale );
						ef.SetRideObject( this );
						SetReferenceObject( RefObjId.Effect_Appear, ef );
					}
					m_StateTimer = 0.4f;
					m_StatePhase++;
				}
				break;
			case 1:
				m_StateTimer -= sys_frame;
				if( m_StateTimer > 0f )
				{
					float rate = 1f - m_StateTimer / 0.4f;

					float offset_y	= ( -10f * m_ObjData.m_BaseScale ) * ( 1f - rate );
					float scale_x	= 0f + 1f * rate;
					float scale_y	= 2f + -1f * rate;
					float alpha		= 0f + 1f * rate;

					SetPosOffset( 0f, offset_y, 0f );
					SetScale( scale_x, scale_y );
					SetAlpha( alpha );
				}
				else
				{
					SetPosOffset( 0f, 0f, 0f );
					SetScale( 1f, 1f );
					SetAlpha( 1f );

					m_StateTimer = LOGIC_STATE_Update_TIME_MIN;
					m_StatePhase++;
				}
				break;
			case 2:
				m_StateTimer -= sys_frame;
				if( m_StateTimer <= 0f )
				{
					SetReferenceObject( RefObjId.Effect_Appear, null );
					ChangeState( State.Idle );
					//ロジック立ち上がり待つ必要なし
				}
				break;
			}
		}

		//状態更新：待機
		private void UpdateState_Idle()
		{
			// All AI runs only in this state; every other state is presentation or event motion.
			UpdateLogic();
		}

		//状態更新：死亡
		private void UpdateState_Die()
		{
			float sys_frame = CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase )
			{
			case 0:
				{
					CObject_Effect ef = CObjectMan.GetInstance().AddEffect( EffectId.EnemyDisappear, 1000 );
					if( ef != null )
					{
						ef.SetScale( m_ObjData.m_BaseScale );
						ef.SetRideObject( this );
						SetReferenceObject( RefObjId.Effect_Disappear, ef );
					}

					if( m_bBoss == true )
					{
						float start_rate = 0f * m_ObjData.m_BaseScale;
						float end_rate = 5f * m_ObjData.m_BaseScale;
						StartShake( 0f, start_rate, end_rate );
					}
					m_StateTimer = ( m_bBoss == false )? 0f: 0.5f;
					m_StatePhase++;
				}
				break;
			case 1:
				m_StateTimer -= sys_frame;
				if( m_StateTimer <= 0f )
				{
					m_StateTimer = ( m_bBoss == false )? 0.25f: 2f;
					m_StatePhase++;
				}
				break;
			case 2:
				m_StateTimer -= sys_frame;
				if( m_StateTimer > 0f )
				{
					float tmr = ( m_bBoss == false )? 0.25f: 2f;
					float rate = 1f - m_StateTimer / tmr;

					{
						float scale_x = 1f + -1f * rate;
						float scale_y = 1f + 1f * rate;
						float alpha = 1f - rate;

						SetScale( scale_x, scale_y );
						SetAlpha( alpha );
					}
				}
				else
				{
					SetScale( 0f, 2f );
					SetAlpha( 0f );

					// Boss children and crystals end without dropping items.
					if(	m_ObjectId != ObjectId.ENEMY_SLIME_BOSS_CHILD &&
						m_ObjectId != ObjectId.ENEMY_SLIME_BOSS_SP_CHILD &&
						m_ObjectId != ObjectId.ENEMY_CRYSTAL_ELEMENT_NONE &&
						m_ObjectId != ObjectId.ENEMY_CRYSTAL_ELEMENT_FIRE &&
						m_ObjectId != ObjectId.ENEMY_CRYSTAL_ELEMENT_ICE &&
						m_ObjectId != ObjectId.ENEMY_CRYSTAL_ELEMENT_THUNDER )
					{
						DropItemAll();
					}

					if( m_bBoss == true )
					{
						EndShake();
					}

					m_StateTimer = ( m_bBoss == false )? 0.25f: 0.5f;
					m_StatePhase++;
				}
				break;
			case 3:
				m_StateTimer -= sys_frame;
				if( m_StateTimer <= 0f )
				{
					SetReferenceObject( RefObjId.Effect_Disappear, null );
					CPlayData.GetInstance().IncEnemyDestroyCount();
					End( EndType.Defeat );
				}
				break;
			}
		}

		//状態更新：敵を増加するイベント時の、出現
		private void UpdateState_AppearSlimeChild()
		{
			float sys_frame = CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase )
			{
			case 0:
				{
					SetVisible( true );
					SetScale( 0.5f, 0.5f );
					SetAlpha( 0.5f );

					m_StateTimer = 0.25f;
					m_StatePhase++;
				}
				break;
			case 1:
				m_StateTimer -= sys_frame;
				if( m_StateTimer > 0f )
				{
					float rate = 1f - m_StateTimer / 0.25f;

					float scale_x	= 0.5f + 0.5f * rate;
					float scale_y	= 0.5f + 0.5f * rate;
					float alpha		= 0.5f + 0.5f * rate;

					SetScale( scale_x, scale_y );
					SetAlpha( alpha );
				}
				else
				{
					SetScale( 1f, 1f );
					SetAlpha( 1f );

					ChangeState( State.Idle );
					//ロジック立ち上がり待つ必要なし
				}
				break;
			}
		}

		/// <summary>
		/// The golem starts at height 540 and falls in a straight line over 0.4; at 0.2 left it is
		/// at 540 * 0.5 = 270. On landing the camera shakes unless the script is being skipped, and
		/// the landing sound always plays.
		/// </summary>
		private void UpdateState_EventGolemFall()
		{
			float sys_frame = CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase )
			{
			case 0:
				{
					SetVisible( true );
					SetPosZ( 540f );
					SetScale( 1f, 1f );
					SetAlpha( 1f );

					CObject_Effect ef = CObjectMan.GetInstance().AddEffect( EffectId.EnemyLight_Golem, 1000 );
					if( ef != null )
					{
						ef.SetScale( m_ObjData.m_BaseScale );
						ef.SetRideObject( this );
						SetReferenceObject( RefObjId.Effect_Appear, ef );
					}
					
					m_StateTimer = 0.4f;
					m_StatePhase++;
				}
				break;
			case 1:
				m_StateTimer -= sys_frame;
				if( m_StateTimer > 0f )
				{
					float rate = m_StateTimer / 0.4f;
					float posZ	= 540f * rate;
					SetPosZ( posZ );
				}
				else
				{
					SetPosZ( 0f );
					if( CScriptEngine.GetInstance().IsSkip() == false )
					{
						CGameCamera.GetInstance().StartShake( 0.8f, 15, 15 );
					}
					CSoundMan.GetInstance().PlaySe( SeId.EarthStrike, 1f );

					m_StateTimer = LOGIC_STATE_Update_TIME_MIN;
					m_StatePhase++;
				}
				break;
			case 2:
				m_StateTimer -= sys_frame;
				if( m_StateTimer <= 0f )
				{
					SetReferenceObject( RefObjId.Effect_Appear, null );
					ChangeState( State.Idle );
					//ロジック立ち上がり待つ必要なし
				}
				break;
			}
		}

		/// <summary>
		/// Sets full size, attaches the vanish effect and starts a shake from 0 to 5 times the base
		/// scale, then waits in phase 1.
		/// </summary>
		private void UpdateState_EventDemonDisappear1()
		{
			switch( m_StatePhase )
			{
			case 0:
				{
					SetScale( 1f, 1f );
					SetAlpha( 1f );

					CObject_Effect ef = CObjectMan.GetInstance().AddEffect( EffectId.EnemyDisappear, 1000 );
					if( ef != null )
					{
						ef.SetScale( m_ObjData.m_BaseScale );
						ef.SetRideObject( this );
						SetReferenceObject( RefObjId.Effect_Disappear, ef );
					}

					float start_rate = 0f * m_ObjData.m_BaseScale;
					float end_rate = 5f * m_ObjData.m_BaseScale;
					StartShake( 0f, start_rate, end_rate );

					m_StatePhase++;
				}
				break;
			case 1:
				//あとは自動でStateを変える
				break;
			}
		}

		/// <summary>
		/// The same stretch-and-fade as a boss death over 2, after which items always drop and the
		/// shake ends. Phase 2 adds to the kill count and ends the object.
		/// </summary>
		private void UpdateState_EventDemonDisappear2()
		{
			float sys_frame = CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase )
			{
			case 0:
				{
					m_StateTimer = 2f;
					m_StatePhase++;
				}
				break;
			case 1:
				m_StateTimer -= sys_frame;
				if( m_StateTimer > 0f )
				{
					float tmr = 2f;
					float rate = 1f - m_StateTimer / tmr;

					float scale_x = 1f + -1f * rate;
					float scale_y = 1f + 1f * rate;
					float alpha = 1f - rate;

					SetScale( scale_x, scale_y );
					SetAlpha( alpha );
				}
				else
				{
					SetScale( 0f, 2f );
					SetAlpha( 0f );

					DropItemAll();
					EndShake();

					m_StateTimer = 0.5f;
					m_StatePhase++;
				}
				break;
			case 2:
				m_StateTimer -= sys_frame;
				if( m_StateTimer <= 0f )
				{
					SetReferenceObject( RefObjId.Effect_Disappear, null );
					CPlayData.GetInstance().IncEnemyDestroyCount();
					End( EndType.Defeat );
				}
				break;
			}
		}

		/// <summary>
		/// A demon spawned by teleport plays the warp sound and unsquashes from (0, 2) to full
		/// scale over 0.2, then enters Idle.
		/// </summary>
		private void UpdateState_EventDemonAppearTeleport()
		{
			float sys_frame = CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase )
			{
			case 0:
				{
					SetScale( 0f, 2f );
					SetAlpha( 0f );
					SetVisible( true );

					CSoundMan.GetInstance().PlaySe( SeId.Warp_2, m_Pos, 1f );

					m_StateTimer = 0.2f;
					m_StatePhase++;
				}
				break;
			case 1:
				m_StateTimer -= sys_frame;
				if( m_StateTimer > 0f )
				{
					float rate = 1f - m_StateTimer / 0.2f;
					float scale_x = 0f + 1f * rate;
					float scale_y = 2f + -1f * rate;
					float alpha = rate;

					SetScale( scale_x, scale_y );
					SetAlpha( alpha );
				}
				else
				{
					SetScale( 1f, 1f );
					SetAlpha( 1f );

					m_StatePhase++;
				}
				break;
			case 2:
				ChangeState( State.Idle );
				break;
			}
		}
		/// <summary>
		/// Started by the CrystalAppear event that AddCrystal sends. The crystal unsquashes over
		/// 0.2 like a teleport arrival, but with no sound.
		/// </summary>
		private void UpdateState_EventCrystalAppear()
		{
			float sys_frame = CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase )
			{
			case 0:
				{
					SetScale( 0f, 2f );
					SetAlpha( 0f );
					SetVisible( true );

					m_StateTimer = 0.2f;
					m_StatePhase++;
				}
				break;
			case 1:
				m_StateTimer -= sys_frame;
				if( m_StateTimer > 0f )
				{
					float rate = 1f - m_StateTimer / 0.2f;
					float scale_x = 0f + 1f * rate;
					float scale_y = 2f + -1f * rate;
					float alpha = rate;

					SetScale( scale_x, scale_y );
					SetAlpha( alpha );
				}
				else
				{
					SetScale( 1f, 1f );
					SetAlpha( 1f );

					m_StatePhase++;
				}
				break;
			case 2:
				ChangeState( State.Idle );
				break;
			}
		}
		/// <summary>
		/// Squashes the crystal from full scale to (0, 2) over 0.2 while alpha rises from 0 to 1,
		/// then ends it with Defeat. No kill is counted and no items drop.
		/// </summary>
		private void UpdateState_EventCrystalDisappear()
		{
			float sys_frame = CSystem.GetInstance().GetFrameTime();

			switch( m_StatePhase )
			{
			case 0:
				{
					SetScale( 1f, 1f );
					SetAlpha( 0f );
					SetVisible( true );

					m_StateTimer = 0.2f;
					m_StatePhase++;
				}
				break;
			case 1:
				m_StateTimer -= sys_frame;
				if( m_StateTimer > 0f )
				{
					float rate = 1f - m_StateTimer / 0.2f;
					float scale_x = 1f + -1f * rate;
					float scale_y = 1f + 1f * rate;
					float alpha = rate;

					SetScale( scale_x, scale_y );
					SetAlpha( alpha );
				}
				else
				{
					SetScale( 0f, 2f );
					SetAlpha( 1f );

					m_StatePhase++;
				}
				break;
			case 2:
				End( EndType.Defeat );
				break;
			}
		}

		/// <summary>
		/// Called only from the Idle state. During a game pause it returns before any timer moves,
		/// so cooldowns freeze too.
		/// </summary>
		private void UpdateLogic()
		{
			//ゲーム進行状態によって動作しないなら戻る
			if( CPlayData.GetInstance().IsGamePause() == true )
			{
				return;
			}

			//センサーはいつでも更新
			float sys_frame = CSystem.GetInstance().GetFrameTime();

			if( m_LogicSearchTimer > 0f )
			{
				m_LogicSearchTimer -= sys_frame;
				if( m_LogicSearchTimer <= 0f )
				{
					m_LogicSearchTimer = 0f;
				}
			}

			if( m_AttackIntervalTimer > 0f )
			{
				m_AttackIntervalTimer -= sys_frame;
				if( m_AttackIntervalTimer <= 0f )
				{
					m_AttackIntervalTimer = 0f;
				}
			}

			//ターゲットの死亡チェック
			if( m_Target != null )
			{
				// CheckThroughCollision fills end_pos through out; the shared Work scratch vector
				// is used only as a starting value.
				Vector3 end_pos = Work.Vector3.work1;
				// If the map blocks the straight line to the target, the target object is dropped.
				// m_bValidTarget stays true, so the enemy keeps heading for the last seen
				// position.
				if( CMap.GetInstance().CheckThroughCollision( out end_pos, m_Pos, m_Target.GetPos(), 1f, 3u ) == true )
				{
					SetTarget( null );
				}
			}

			// Must come before the category routine, which reads the range flags and distance
			// refreshed here.
			UpdateTargetInfo();

			//ロジックタイプごと更新処理を分けたかったけど、
			//敵ごとにロジックタイプが異なると結局意味なし
			bool bLoseTarget = false;
			switch( m_EnemyCategory )
			{
			case EnemyCategory.Slime:
				bLoseTarget = UpdateLogic_Slime();
				break;
			case EnemyCategory.SlimeBoss:
				bLoseTarget = UpdateLogic_SlimeBoss();
				break;
			case EnemyCategory.SlimeBossChild:
				bLoseTarget = UpdateLogic_SlimeBossChild();
				break;
			case EnemyCategory.Kobold:
				bLoseTarget = UpdateLogic_Kobold();
				break;
			case EnemyCategory.Golem:
				bLoseTarget = UpdateLogic_Golem();
				break;
			case EnemyCategory.GolemBoss:
				bLoseTarget = UpdateLogic_GolemBoss();
				break;
			case EnemyCategory.Demon1st:
				bLoseTarget = UpdateLogic_Demon1st();
				break;
			case EnemyCategory.Demon2nd:
				bLoseTarget = UpdateLogic_Demon2nd();
				break;
			case EnemyCategory.Demon3rd:
				bLoseTarget = UpdateLogic_Demon3rd();
				break;
			case EnemyCategory.Crystal:
				bLoseTarget = UpdateLogic_Crystal();
				break;
			}

			// Any routine may ask to lose the target. The enemy then clears it fully, shows the
			// lost marker above its head, calms down (shrinking the search back to the category
			// default) and restarts the Idle goal.
			if( bLoseTarget == true )
			{
				SetTarget( null );
				m_bValidTarget = false;

				//気付いた終了？！
				CObject_Effect ef = CObjectMan.GetInstance().AddEffect( EffectId.PlayerLost, 1000 );
				if( ef != null )
				{
					ef.SetPosOffset( 0f, 0f, m_ObjData.m_BaseHeight * 3 );
					ef.SetRideObject( this );
				}

				m_bCaution = false;
				UpdateLogicParam();
				ChangeLogicType( LogicType.Idle );
			}

			//各ロジック更新
			m_LogicTypeTimer += sys_frame;
			m_LogicStateTimer += sys_frame;

			switch( m_LogicState )
			{
			case LogicState.None:
				break;
			case LogicState.Idle:
				UpdateLogicState_Idle();
				break;
			case LogicState.MoveTarget:
				UpdateLogicState_MoveTarget();
				break;
			case LogicState.MovePos:
				UpdateLogicState_MovePos();
				break;
			case LogicState.Attack:
				UpdateLogicState_Attack();
				break;
			}
		}

		//敵ごとロジック：スライム
		private bool UpdateLogic_Slime()
		{
			bool bLoseTarget = false;

			switch( m_LogicType )
			{
			case LogicType.Idle:
				{
					if( m_bActive == true || m_bCaution == true )
					{
						SearchTarget( true );
						if( m_Target != null )
						{
							ChangeLogicType( LogicType.MoveNear );
						}
					}
				}
				break;
			case LogicType.MoveNear:
				{
					if( m_bValidTarget == true )
					{
						if( m_bAttackDistanceMinSqr == true )
						{
							if( m_Target != null )
							{
								ChangeLogicType( LogicType.Attack );
							}
							else
							{
								bLoseTarget = true;
							}
						}
						else if( m_LogicState != LogicState.MoveTarget )
						{
							//指定秒数以上近づかない場合は追跡を諦める
							const	float	LOGIC_STATE_Update_TIME_FCL	= LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE;
							// Checked only after a chase has ended (the state is no longer
							// MoveTarget and the previous one was). Too little movement in that
							// chase, for example under 20 squared units at speed 4, means the
							// enemy is stuck and gives up.
							if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_FCL )
							{
								bLoseTarget = true;
							}
							else
							{
								ChangeLogicState( LogicState.MoveTarget );

								if( m_AttackIntervalTimer <= 0f )
								{
									CreateBullet( AttackType.SlimeShot );

									CAttackTableData atk_table = GetAttackTable( AttackType.SlimeShot );
									// The cooldown is the row interval times 0.7 + 0.3 *
									// GetRandRate(). With an interval of 3 and a rate of 0.5 it is
									// 3 * 0.85 = 2.55.
									m_AttackIntervalTimer = ( atk_table.m_Interval ) * ( 0.7f + 0.3f * Utility.GetRandRate() );
								}
							}
						}
					}
					else
					{
						bLoseTarget = true;
					}
				}
				break;
			case LogicType.Attack:
				{
					// Nothing is decided while an attack is running; UpdateLogicState_Attack
					// returns to Idle when the attack ends, and the choice is made then.
					if( m_LogicState != LogicState.Attack )
					{
						if( m_bValidTarget == true )
						{
							if( m_bAttackDistanceMaxSqr == true )
							{
								if( m_Target != null )
								{
									ChangeLogicState( LogicState.Attack );
								}
								else
								{
									bLoseTarget = true;
								}
							}
							else if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE )
							{
								bLoseTarget = true;
							}
							else
							{
								ChangeLogicType( LogicType.MoveNear );
							}
						}
						else
						{
							bLoseTarget = true;
							if( m_LogicState != LogicState.Idle )
							{
								ChangeLogicState( LogicState.Idle );
							}
						}
					}
				}
				break;
			case LogicType.Dead:
				{

				}
				break;
			}

			return bLoseTarget;
		}

		//敵ごとロジック：さくだんスライム
		private bool UpdateLogic_SlimeBoss()
		{
			bool bLoseTarget = false;

			if( m_Target == null )
			{
				SetTarget( CObjectMan.GetInstance().GetPlayer() );
				UpdateTargetInfo();
			}

			switch( m_LogicType )
			{
			case LogicType.Idle:
				{
					ChangeLogicType( LogicType.MoveNear );						
				}
				break;
			case LogicType.MoveNear:
				{
					if( m_bValidTarget == true )
					{
						if( m_bAttackDistanceMinSqr == true )
						{
							if( m_Target != null )
							{
								ChangeLogicType( LogicType.Attack );
							}
							else
							{
								bLoseTarget = true;
							}
						}
						else if( m_LogicState != LogicState.MoveTarget )
						{
							//指定秒数以上近づかない場合は追跡を諦める
							const	float	LOGIC_STATE_Update_TIME_FCL	= LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE;
							if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_FCL )
							{
								bLoseTarget = true;
							}
							else
							{
								ChangeLogicState( LogicState.MoveTarget );

								if( m_AttackIntervalTimer <= 0f )
								{
									// Draw 0-59 tries a child shot, 60-79 StrongShot and 80 and
									// above SlimeShot. A child shot needs fewer than 5 enemies (7
									// on Hard); otherwise that draw stays SlimeShot. The SP boss
									// splits child shots 70/30 between single and double. For
									// example, a draw of 45 with 6 enemies on Normal fires a
									// SlimeShot.
									int rnd = Utility.RAND_BS( 0, 100 );
									AttackType atk_type = AttackType.SlimeShot;
									if( rnd < 60 )
									{
										int num_max = ( CPlayData.GetInstance().GetDifficultyType() == DifficultyType.Hard )? 7: 5;
										if( CObjectMan.GetInstance().GetObjectNum( ObjectType.Enemy ) < num_max )
										{
											if( m_ObjectId != ObjectId.ENEMY_SLIME_BOSS_SP )
											{
												atk_type = AttackType.ChildShot;
											}
											else
											{
												int rnd2 = Utility.RAND_BS( 0, 100 );
												if( rnd2 < 70 )
												{
													atk_type = AttackType.ChildShot;
												}
												else
												{
													atk_type = AttackType.ChildShotDouble;
												}
											}
										}
									}
									else if( rnd < 80 )
									{
										atk_type = AttackType.StrongShot;
									}

									CreateBullet( atk_type );

									CAttackTableData atk_table = GetAttackTable( atk_type );
									m_AttackIntervalTimer = ( atk_table.m_Interval ) * ( 0.7f + 0.3f * Utility.GetRandRate() );
								}
							}
						}
					}
				}
				break;
			case LogicType.Attack:
				{
					if( m_bValidTarget == true )
					{
						// Calling ChangeLogicType(Attack) while the goal is already Attack resets
						// the goal's phase, timer, counters and dash flag each time the minimum
						// range holds.
						if( m_bAttackDistanceMinSqr == true )
						{
							ChangeLogicType( LogicType.Attack );
						}
						else if( m_LogicState != LogicState.MoveTarget )
						{
							ChangeLogicState( LogicState.MoveTarget );
						}
					}

					if( m_LogicState != LogicState.Attack )
					{
						if( m_bValidTarget == true )
						{
							if( m_bAttackDistanceMaxSqr == true )
							{
								if( m_Target != null )
								{
									ChangeLogicState( LogicState.Attack );
								}
								else
								{
									bLoseTarget = true;
								}
							}
							else if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE )
							{
								bLoseTarget = true;
							}
							else
							{
								ChangeLogicType( LogicType.MoveNear );
							}
						}
						else
						{
							bLoseTarget = true;
							if( m_LogicState != LogicState.Idle )
							{
								ChangeLogicState( LogicState.Idle );
							}
						}
					}
				}
				break;
			case LogicType.Dead:
				{

				}
				break;
			}

			return bLoseTarget;
		}

		//敵ごとロジック：さくだんスライムの子
		private bool UpdateLogic_SlimeBossChild()
		{
			bool bLoseTarget = false;

			//移動中は弱体
			if( m_LogicTypeTimer >= m_LogicTypeTime )
			{
				m_MoveSpeedRate_Status = 1f;
			}

			switch( m_LogicType )
			{
			case LogicType.Idle:
				{
					if( m_bActive == true || m_bCaution == true )
					{
						SearchTarget( true );
						if( m_Target != null )
						{
							ChangeLogicType( LogicType.MoveNear );
						}
					}
				}
				break;
			case LogicType.MoveNear:
				{
					// If the target was dropped by a blocked line or a pause, the child takes the
					// player again at once rather than searching.
					if( m_Target == null )
					{
						//保険(ポーズの影響を受けるので)
						SetTarget( CObjectMan.GetInstance().GetPlayer() );
						UpdateTargetInfo();
					}

					if( m_bValidTarget == true )
					{
						if( m_bAttackDistanceMinSqr == true )
						{
							ChangeLogicType( LogicType.Attack );
						}
						else if( m_LogicState != LogicState.MoveTarget )
						{
							ChangeLogicState( LogicState.MoveTarget );

							//ここで硬直を入れないといけないので、
							//補助ボスの攻撃は移動クラス判定部に記述する
							if( m_ObjectId == ObjectId.ENEMY_SLIME_BOSS_SP_CHILD )
							{
								if( m_AttackIntervalTimer <= 0f )
								{
									AttackType atk_type;
									if( Utility.RAND_BS( 0, 2 ) == 0 )
									{
										atk_type = AttackType.SlimeShot;
									}
									else
									{
										atk_type = AttackType.StrongShot;
									}
									
									CreateBullet( atk_type );

									CAttackTableData atk_table = GetAttackTable( atk_type );
									m_AttackIntervalTimer = ( atk_table.m_Interval ) * ( 0.7f + 0.3f * Utility.GetRandRate() );
									m_LogicTypeTime = Utility.RAND_F_BS( 0.5f, 0.1f );
									m_LogicTypeTimer = 0f;
									m_MoveSpeedRate_Status = 0f;
								}
							}
						}
					}
				}
				break;
			case LogicType.Attack:
				{
					if( m_LogicState != LogicState.Attack )
					{
						if( m_bValidTarget == true )
						{
							if( m_bAttackDistanceMaxSqr == true )
							{
								if( m_Target != null )
								{
									ChangeLogicState( LogicState.Attack );
								}
								else
								{
									bLoseTarget = true;
								}
							}
							else if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE )
							{
								bLoseTarget = true;
							}
							else
							{
								ChangeLogicType( LogicType.MoveNear );
							}
						}
						else
						{
							bLoseTarget = true;
							if( m_LogicState != LogicState.Idle )
							{
								ChangeLogicState( LogicState.Idle );
							}
						}
					}
				}
				break;
			case LogicType.Dead:
				{

				}
				break;
			}

			return bLoseTarget;
		}

		//敵ごとロジック：コボルト
		private bool UpdateLogic_Kobold()
		{
			bool bLoseTarget = false;

			switch( m_LogicType )
			{
			case LogicType.Idle:
				{
					if( m_bActive == true || m_bCaution == true )
					{
						SearchTarget( true );
						if( m_Target != null )
						{
							ChangeLogicType( LogicType.MoveNear );
						}
					}
				}
				break;
			case LogicType.MoveNear:
				{
					if( m_bValidTarget == true )
					{
						if( m_bAttackDistanceMinSqr == true )
						{
							if( m_Target != null )
							{
								ChangeLogicType( LogicType.Attack );
							}
							else
							{
								bLoseTarget = true;
							}
						}
						else
						{
							if( m_bDash == false && m_LogicTypeTimer > 2f )
							{
								m_bDash = true;
							}

							if( m_LogicState != LogicState.MoveTarget )
							{
								//指定秒数以上近づかない場合は追跡を諦める
								const	float	LOGIC_STATE_Update_TIME_FCL	= LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE;
								if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_FCL )
								{
									bLoseTarget = true;
								}
								else
								{
									ChangeLogicState( LogicState.MoveTarget );
								}
							}
						}
					}
					else
					{
						bLoseTarget = true;
					}
				}
				break;
			case LogicType.Attack:
				{
					// Unlike the slime, this goal re-checks range every frame, even during an
					// attack, but enters the Attack state only when it is not already in it.
					if( m_bValidTarget == true )
					{
						if( m_bAttackDistanceMaxSqr == true )
						{
							if( m_Target != null )
							{
								if( m_LogicState != LogicState.Attack )
								{
									ChangeLogicState( LogicState.Attack );
								}
							}
							else
							{
								bLoseTarget = true;
							}
						}
						else if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE )
						{
							bLoseTarget = true;
						}
						else
						{
							ChangeLogicType( LogicType.MoveNear );
						}
					}
					else
					{
						bLoseTarget = true;
						if( m_LogicState != LogicState.Idle )
						{
							ChangeLogicState( LogicState.Idle );
						}
					}
				}
				break;
			case LogicType.Dead:
				{

				}
				break;
			}

			return bLoseTarget;
		}

		//敵ごとロジック：ゴーレム
		private bool UpdateLogic_Golem()
		{
			bool bLoseTarget = false;

			switch( m_LogicType )
			{
			case LogicType.Idle:
				{
					if( m_bActive == true || m_bCaution == true )
					{
						SearchTarget( true );
						if( m_Target != null )
						{
							ChangeLogicType( LogicType.MoveNear );
						}
					}
				}
				break;
			case LogicType.MoveNear:
				{
					if( m_bValidTarget == true )
					{
						if( m_LogicState != LogicState.Attack )
						{
							if( m_bAttackDistanceMinSqr == true )
							{
								if( m_Target != null )
								{
									ChangeLogicType( LogicType.Attack );
								}
								else
								{
									bLoseTarget = true;
								}
							}
							else if( m_LogicState != LogicState.MoveTarget )
							{
								//指定秒数以上近づかない場合は追跡を諦める
								const	float	LOGIC_STATE_Update_TIME_FCL	= LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE;
								if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_FCL )
								{
									bLoseTarget = true;
								}
								else
								{
									ChangeLogicState( LogicState.MoveTarget );
								}
							}

							if( bLoseTarget == false && m_AttackIntervalTimer <= 0f )
							{
								m_AttackType = AttackType.EarthWave;
								ChangeLogicState( LogicState.Attack );
							}
						}
					}
					else
					{
						bLoseTarget = true;
					}
				}
				break;
			case LogicType.Attack:
				{
					if( m_bValidTarget == true )
					{
						if( m_bAttackDistanceMaxSqr == true )
						{
							if( m_Target != null )
							{
								if( m_LogicState != LogicState.Attack )
								{
									ChangeLogicState( LogicState.Attack );
								}
							}
							else
							{
								bLoseTarget = true;
							}
						}
						else if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE )
						{
							bLoseTarget = true;
						}
						else
						{
							ChangeLogicType( LogicType.MoveNear );
						}
					}
					else
					{
						bLoseTarget = true;
						if( m_LogicState != LogicState.Idle )
						{
							ChangeLogicState( LogicState.Idle );
						}
					}
				}
				break;
			case LogicType.Dead:
				{

				}
				break;
			}

			return bLoseTarget;
		}

		//敵ごとロジック：ゴーレムボス
		private bool UpdateLogic_GolemBoss()
		{
			bool bLoseTarget = false;

			m_ExtraTimer += CSystem.GetInstance().GetFrameTime();
			if( m_ExtraTimer > 5f )
			{
				ProcForceLink();
				m_ExtraTimer = 0f;
			}

			switch( m_LogicType )
			{
			case LogicType.Idle:
				{
					if( m_bActive == true || m_bCaution == true )
					{
						SearchTarget( true );
						if( m_Target != null )
						{
							ChangeLogicType( LogicType.MoveNear );
						}
					}
				}
				break;
			case LogicType.MoveNear:
				{
					if( m_bValidTarget == true )
					{
						if( m_LogicState != LogicState.Attack )
						{
							if( m_bAttackDistanceMinSqr == true )
							{
								if( m_Target != null )
								{
									ChangeLogicType( LogicType.Attack );
								}
								else
								{
									bLoseTarget = true;
								}
							}
							else if( m_LogicState != LogicState.MoveTarget )
							{
								//指定秒数以上近づかない場合は追跡を諦める
								const	float	LOGIC_STATE_Update_TIME_FCL	= LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE;
								if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_FCL )
								{
									bLoseTarget = true;
								}
								else
								{
									ChangeLogicState( LogicState.MoveTarget );
								}
							}

							if( bLoseTarget == false && m_AttackIntervalTimer <= 0f )
							{
								// The plain boss picks EarthWave on draws below 70 and Rock
								// otherwise. The SP bosses do the same on Normal and split
								// 30/40/30 between EarthWave, EarthWave2 and Rock on Hard. On any
								// other difficulty m_AttackType stays Invalid, so ChangeLogicState
								// draws a weighted row from the table.
								int rnd = Utility.RAND_BS( 0, 100 );
								switch( m_ObjectId )
								{
								case ObjectId.ENEMY_GOLEM_BOSS:
									{
										if( rnd < 70 )
										{
											m_AttackType = AttackType.EarthWave;
										}
										else
										{
											m_AttackType = AttackType.Rock;
										}
									}
									break;
								case ObjectId.ENEMY_GOLEM_BOSS_SP_A:
								case ObjectId.ENEMY_GOLEM_BOSS_SP_B:
									{
										switch( CPlayData.GetInstance().GetDifficultyType() )
										{
										case DifficultyType.Normal:
											{
												if( rnd < 70 )
												{
													m_AttackType = AttackType.EarthWave;
												}
												else
												{
													m_AttackType = AttackType.Rock;
												}
											}
											break;
										case DifficultyType.Hard:
											{
												if( rnd < 30 )
												{
													m_AttackType = AttackType.EarthWave;
												}
												else if( rnd < 70 )
												{
													m_AttackType = AttackType.EarthWave2;
												}
												else
												{
													m_AttackType = AttackType.Rock;
												}
											}
											break;
										}
									}
									break;
								}
									
								ChangeLogicState( LogicState.Attack );
							}
						}
					}
					else
					{
						bLoseTarget = true;
					}
				}
				break;
			case LogicType.Attack:
				{
					if( m_bValidTarget == true )
					{
						if( m_bAttackDistanceMaxSqr == true )
						{
							if( m_Target != null )
							{
								if( m_LogicState != LogicState.Attack )
								{
									ChangeLogicState( LogicState.Attack );
								}
							}
							else
							{
								bLoseTarget = true;
							}
						}
						else if( m_LogicStatePrev == LogicState.MoveTarget && m_MoveDistanceSqr < GetMoveSpeed() * LOGIC_STATE_Update_TIME_MIN * LOGIC_GIVE_UP_MOVE_RATE )
						{
							bLoseTarget = true;
						}
						else
						{
							ChangeLogicType( LogicType.MoveNear );
						}
					}
					else
					{
						bLoseTarget = true;
						if( m_LogicState != LogicState.Idle )
						{
							ChangeLogicState( LogicState.Idle );
						}
					}
				}
				break;
			case LogicType.Dead:
				{

				}
				break;
			}

			return bLoseTarget;
		}

		//敵ごとロジック：デーモン第一形体
		private bool UpdateLogic_Demon1st()
		{
			switch( m_LogicTypePhase )
			{
			case 0:
				{
					m_MoveSpeedRate_Action = 0.0f;

					ChangeLogicState( LogicState.None );

					m_LogicTypePhase = 100;
				}
				break;

			case 100:
				{
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 101:
				{
					if( m_LogicTypeTimer >= 1.5f )
					{
						m_LogicTypePhase = 200;
					}
				}
				break;

			case 200:
				{
					//ターゲット取得
					if( m_Target == null )
					{
						SetTarget( CObjectMan.GetInstance().GetPlayer() );
					}

					//距離計算
					CalcTargetDistance();

					int rnd = Utility.RAND_BS( 0, 100 );
					// Near band: 40% fireballs, 30% the thunder sequence and 30% icicles. Middle
					// band: 40% thunder and 60% icicles. Beyond the middle band no phase is set,
					// so 200 runs again and re-rolls next frame.
					if( m_DistanceSqr < 90000f )//300f(近)
					{
						if( rnd < 40 )
						{
							m_LogicTypePhase = 300;
						}
						else if( rnd < 70 )
						{
							m_LogicTypePhase = 500;
						}
						else
						{
							m_LogicTypePhase = 400;
						}
					}
					else if( m_DistanceSqr < 360000f )//600f(遠)
					{
						if( rnd < 40 )
						{
							m_LogicTypePhase = 500;
						}
						else
						{
							m_LogicTypePhase = 400;
						}
					}

					m_LogicTypeTimer = 0f;
					m_LogicTypeCount1 = 0;
					m_LogicTypeCount2 = 0;
				}
				break;

			//ファイアーボール
			case 300:
				{
					CreateBullet( AttackType.FireBall );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 301:
				{
					// Fires three fireballs 0.3 apart (count 1, 2, then 3 ends), then rests 1.5.
					if( m_LogicTypeTimer > 0.3f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 3 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeTime = 1.5f;
							m_LogicTypePhase = 600;
						}
					}
				}
				break;

			//ツララ
			case 400:
				{
					CreateBullet( AttackType.Icicle );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 401:
				{
					if( m_LogicTypeTimer > 0.8f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 3 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeTime = 1.5f;
							m_LogicTypePhase = 600;
						}
					}
				}
				break;

			//ラグナロク
			case 500:
				{
					m_LogicTypeCount1 = 0;
					m_LogicTypeCount2 = 0;
					m_LogicTypePhase++;
				}
				break;
			// A slow arc bolt, then after 0.5 a bolt, then after 1 the counters advance.
			// m_LogicTypeCount1 is not reset when the outer loop jumps back, so the order is arc,
			// bolt, bolt, arc, bolt, then a rest of 2.
			case 501:
				{
					CreateBullet( AttackType.ArcThunderBoltSlow );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 502:
				{
					if( m_LogicTypeTimer > 0.5f )
					{
						CreateBullet( AttackType.ThunderBolt );
						m_LogicTypeTimer = 0f;
						m_LogicTypePhase++;
					}
				}
				break;
			case 503:
				{
					if( m_LogicTypeTimer > 1f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 2 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeCount2++;
							if( m_LogicTypeCount2 < 2 )
							{
								m_LogicTypePhase -= 2;
							}
							else
							{
								m_LogicTypeTime = 2f;
								m_LogicTypePhase = 600;
							}
						}
					}
				}
				break;

			//待機
			case 600:
				{
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 601:
				{
					if( m_LogicTypeTimer > m_LogicTypeTime )
					{
						m_LogicTypePhase = 700;
					}
				}
				break;

			//テレポート
			case 700:
				{
					m_ExtraTimer = 0f;
					m_ExtraPhase = 0;
					m_LogicTypePhase++;
				}
				break;
			case 701:
				{
					if( UpdateDemonTeleport() == true )
					{
						m_LogicTypePhase = 200;
					}
				}
				break;
			}

			return false;
		}

		//敵ごとロジック：デーモン第二形体
		private bool UpdateLogic_Demon2nd()
		{
			switch( m_LogicTypePhase )
			{
			case 0:
				{
					m_MoveSpeedRate_Action = 0.0f;

					ChangeLogicState( LogicState.None );

					m_LogicTypePhase = 100;
				}
				break;

			case 100:
				{
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 101:
				{
					if( m_LogicTypeTimer >= 1f )
					{
						m_LogicTypePhase = 200;
					}
				}
				break;

			case 200:
				{
					//ターゲット取得
					if( m_Target == null )
					{
						SetTarget( CObjectMan.GetInstance().GetPlayer() );
					}

					//距離計算
					CalcTargetDistance();

					int rnd = Utility.RAND_BS( 0, 100 );
					// Near: 20% each for fireballs, hellfire, thunder, icicles and teleport-storm.
					// Far: 20% each for hellfire, thunder and icicles; the other 40% sets no
					// phase, so 200 re-rolls next frame.
					if( m_DistanceSqr < 90000f )//300f(近)
					{
						if( rnd < 20 )
						{
							m_LogicTypePhase = 300;
						}
						else if( rnd < 40 )
						{
							m_LogicTypePhase = 400;
						}
						else if( rnd < 60 )
						{
							m_LogicTypePhase = 700;
						}
						else if( rnd < 80 )
						{
							m_LogicTypePhase = 500;
						}
						else
						{
							m_LogicTypePhase = 600;
						}
					}
					else
					{
						if( rnd < 20 )
						{
							m_LogicTypePhase = 400;
						}
						else if( rnd < 40 )
						{
							m_LogicTypePhase = 700;
						}
						else if( rnd < 60 )
						{
							m_LogicTypePhase = 500;
						}
					}

					m_LogicTypeTimer = 0f;
					m_LogicTypeCount1 = 0;
					m_LogicTypeCount2 = 0;
				}
				break;

			//ファイアーボール
			case 300:
				{
					CreateBullet( AttackType.FireBall );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 301:
				{
					if( m_LogicTypeTimer > 0.2f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 5 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeTime = 1f;
							m_LogicTypePhase = 800;
						}
					}
				}
				break;

			//ヘルファイア
			case 400:
				{
					// Three shots fan out from the aim angle: count 0, 1 and 2 give -22.5, -7.5
					// and +7.5 degrees.
					float angle = -( 15f * 3 / 2 ) + 15f * m_LogicTypeCount1;
					CreateBullet( AttackType.HellFire, angle, 0f );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 401:
				{
					if( m_LogicTypeTimer > 0.35f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 3 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeTime = 1.5f;
							m_LogicTypePhase = 800;
						}
					}
				}
				break;

			//ツララ
			case 500:
				{
					CreateBullet( AttackType.Icicle );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 501:
				{
					if( m_LogicTypeTimer > 0.4f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 5 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeTime = 1f;
							m_LogicTypePhase = 800;
						}
					}
				}
				break;

			//テレポート後ツララストーム
			case 600:
				{
					m_ExtraTimer = 0f;
					m_ExtraPhase = 0;
					m_LogicTypePhase++;
				}
				break;
			case 601:
				{
					if( UpdateDemonTeleport() == true )
					{
						m_LogicTypePhase++;
					}
				}
				break;
			case 602:
				{
					CreateBullet( AttackType.IcicleStorm );
					m_LogicTypeTime = 5f;
					m_LogicTypePhase = 800;
				}
				break;

			//ラグナロク
			case 700:
				{
					m_LogicTypeCount1 = 0;
					m_LogicTypeCount2 = 0;
					m_LogicTypePhase++;
				}
				break;
			case 701:
				{
					CreateBullet( AttackType.ArcThunderBoltSlow );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 702:
				{
					// After the slow arc, each follow-up is a coin flip between a straight bolt
					// and a fast arc bolt. The counters replay as in the first form, arc, x, x,
					// arc, x, and the rest is 1.5.
					if( m_LogicTypeTimer > 0.5f )
					{
						if( Utility.RAND_BS( 0, 2 ) == 0 )
						{
							CreateBullet( AttackType.ThunderBolt );
						}
						else
						{
							CreateBullet( AttackType.ArcThunderBoltFast );
						}
						m_LogicTypeTimer = 0f;
						m_LogicTypePhase++;
					}
				}
				break;
			case 703:
				{
					if( m_LogicTypeTimer > 1f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 2 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeCount2++;
							if( m_LogicTypeCount2 < 2 )
							{
								m_LogicTypePhase -= 2;
							}
							else
							{
								m_LogicTypeTime = 1.5f;
								m_LogicTypePhase = 800;
							}
						}
					}
				}
				break;

			//待機
			case 800:
				{
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 801:
				{
					if( m_LogicTypeTimer > m_LogicTypeTime )
					{
						m_LogicTypePhase = 900;
					}
				}
				break;

			//テレポート
			case 900:
				{
					// Repeat count for the teleport loop below. Each pass goes back to 901, which
					// resets the teleport's own phase before running it again.
					m_LogicTypeCount1 = (short)Utility.RAND_MM( 1, 2 );
					m_LogicTypePhase++;
				}
				break;
			case 901:
				{
					m_ExtraTimer = 0f;
					m_ExtraPhase = 0;
					m_LogicTypePhase++;
				}
				break;
			case 902:
				{
					if( UpdateDemonTeleport() == true )
					{
						m_LogicTypeCount1--;
						if( m_LogicTypeCount1 > 0 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypePhase = 200;
						}
					}
				}
				break;
			}

			return false;
		}

		//敵ごとロジック：デーモン第三形体
		private bool UpdateLogic_Demon3rd()
		{
			//各タイマー更新
			float sys_frame = CSystem.GetInstance().GetFrameTime();

			if( m_SummonTimer > 0f )
			{
				m_SummonTimer -= sys_frame;
				if( m_SummonTimer <= 0f )
				{
					m_SummonTimer = 0f;
				}
			}

			for( int i = 0; i < m_CrystalMagicTimer.Length; i++ )
			{
				if( m_CrystalMagicTimer[i] > 0f )
				{
					m_CrystalMagicTimer[i] -= sys_frame;
					if( m_CrystalMagicTimer[i] <= 0f )
					{
						m_CrystalMagicTimer[i] = 0f;
					}
				}
			}
			if( m_CrystalMagicTimerAll > 0f )
			{
				m_CrystalMagicTimerAll -= sys_frame;
				if( m_CrystalMagicTimerAll <= 0f )
				{
					m_CrystalMagicTimerAll = 0f;
				}
			}

			UpdateCrystal();

			//ロジック更新
			switch( m_LogicTypePhase )
			{
			case 0:
				{
					m_MoveSpeedRate_Action = 0.0f;

					ChangeLogicState( LogicState.None );

					m_LogicTypePhase = 100;
				}
				break;

			case 100:
				{
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 101:
				{
					if( m_LogicTypeTimer >= 1f )
					{
						m_LogicTypePhase = 200;
					}
				}
				break;

			case 200:
				{
					//ターゲット取得
					if( m_Target == null )
					{
						SetTarget( CObjectMan.GetInstance().GetPlayer() );
					}

					//距離計算
					CalcTargetDistance();

					bool bDecide = false;
					bool bEasyOrNormal = ( CPlayData.GetInstance().GetDifficultyType() == DifficultyType.Normal );

					//クリスタル召喚
					if( m_SummonTimer <= 0f )
					{
						m_LogicTypePhase = 1000;
						bDecide = true;
					}

					//クリスタルの力を利用した撃つ
					if( bDecide == false && m_CrystalMagicTimerAll <= 0f )
					{
						const	float	DEFAULT_TIMER	= 15f;
						const	float	DEFAULT_TIMER_ALL	= 5f;

						// The element comes from a randomly chosen live crystal. Variant i (0 or
						// 1) is tried first and then the other one. A free variant sets its own
						// cooldown and the shared cooldown and jumps to that spell's phase.
						ElementType et = GetCrystalUseMagicElementType();
						if( et != ElementType.Invalid )
						{
 							// On Normal the per-spell cooldown is 15 * 1.6 = 24 and the shared one
 							// 5 * 2.4 = 12; on other difficulties they are 15 and 5.
 							float timer		= ( bEasyOrNormal == true )? DEFAULT_TIMER		* 1.6f: DEFAULT_TIMER;
							float timer_all	= ( bEasyOrNormal == true )? DEFAULT_TIMER_ALL		* 2.4f: DEFAULT_TIMER_ALL;

							int i = Utility.RAND_MM( 0, 1 );
							for( int j = 0; j < 2; j++ )
							{
								int lmtPhase = 0;
								int magicIdx = -1;

								if( i == 0 )
								{
									switch( et )
									{
									case ElementType.None:
										lmtPhase = 1100;
										// Each element has two cooldown slots next to each other;
										// variant 1 of element e uses slot e * 2 + 1.
										magicIdx = (int)ElementType.None * 2 + 0;
										break;
									case ElementType.Fire:
										lmtPhase = 1300;
										magicIdx = (int)ElementType.Fire * 2 + 0;
										break;
									case ElementType.Ice:
										lmtPhase = 1500;
										magicIdx = (int)ElementType.Ice * 2 + 0;
										break;
									case ElementType.Thunder:
										lmtPhase = 1700;
										magicIdx = (int)ElementType.Thunder * 2 + 0;
										break;
									}

									if( m_CrystalMagicTimer[magicIdx] <= 0f )
									{
										m_CrystalMagicTimer[magicIdx] = timer;
										m_CrystalMagicTimerAll = timer_all;
										m_LogicTypePhase = lmtPhase;
										bDecide = true;
										break;
									}
									else
									{
										i = 1;
									}
								}
								else
								{
									switch( et )
									{
									case ElementType.None:
										lmtPhase = 1200;
										magicIdx = (int)ElementType.None * 2 + 1;
										break;
									case ElementType.Fire:
										lmtPhase = 1400;
										magicIdx = (int)ElementType.Fire * 2 + 1;
										break;
									case ElementType.Ice:
										lmtPhase = 1600;
										magicIdx = (int)ElementType.Ice * 2 + 1;
										break;
									case ElementType.Thunder:
										lmtPhase = 1800;
										magicIdx = (int)ElementType.Thunder * 2 + 1;
										break;
									}

									if( m_CrystalMagicTimer[magicIdx] <= 0f )
									{
										m_CrystalMagicTimer[magicIdx] = timer;
										m_CrystalMagicTimerAll = timer_all;
										m_LogicTypePhase = lmtPhase;
										bDecide = true;
										break;
									}
									else
									{
										i = 0;
									}
								}
							}
						}
					}
						
					// When nothing else was chosen, the script falls back to the summon phase,
					// which restarts the summon cooldown.
					if( bDecide == false )
					{
						m_LogicTypePhase = 1000;
						bDecide = true;
					}

					//通常攻撃(フレアショット、ツララ、テレポート後隕石(グリード)、ラグナロック)
					if( bDecide == false )
					{
						int rnd = Utility.RAND_BS( 0, 100 );
						if( m_DistanceSqr < 90000f )//300f(近)
						{
							if( rnd < 20 )
							{
								m_LogicTypePhase = 300;
							}
							else if( rnd < 40 )
							{
								m_LogicTypePhase = 400;
							}
							else if( rnd < 60 )
							{
								m_LogicTypePhase = 700;
							}
							else if( rnd < 80 )
							{
								m_LogicTypePhase = 500;
							}
							else
							{
								m_LogicTypePhase = 600;
							}
						}
						else
						{
							if( rnd < 20 )
							{
								m_LogicTypePhase = 400;
							}
							else if( rnd < 60 )
							{
								m_LogicTypePhase = 700;
							}
							else
							{
								m_LogicTypePhase = 500;
							}
						}
					}

					m_LogicTypeTimer = 0f;
					m_LogicTypeCount1 = 0;
					m_LogicTypeCount2 = 0;
				}
				break;

			//召喚
			case 1000:
				{
					// The summon cooldown is 20 on Normal and 15 otherwise. One crystal is
					// summoned on Normal and two otherwise, the second 0.3 after the first, then
					// the demon rests 5.
					m_SummonTimer = ( CPlayData.GetInstance().GetDifficultyType() == DifficultyType.Normal )? 20f: 15f;
					int crystalNum = ( CPlayData.GetInstance().GetDifficultyType() == DifficultyType.Normal )? 1: 2;
					for( int i = 0; i < crystalNum; i++ )
					{
						AddCrystal( -1, 0.3f * i );
					}
					m_LogicTypeTime = 5f;
					m_LogicTypePhase = 1900;
				}
				break;

			//無属性魔法
			case 1100:
				{
					CreateBullet( AttackType.ArcMagicRay );//レーザー
					m_LogicTypeTime = 8f;
					m_LogicTypePhase = 1900;
				}
				break;
			case 1200:
				{
					CreateBullet( AttackType.GravityField );//グラビディー
					m_LogicTypeTime = 4f;
					m_LogicTypePhase = 1900;
				}
				break;

			//火属性魔法
			case 1300:
				{
					CreateBullet( AttackType.FireWall );//火の拡がる壁
					m_LogicTypeTime = 5f;
					m_LogicTypePhase = 1900;
				}
				break;
			case 1400:
				{
					CreateBullet( AttackType.HellBomb );//ヘルボム
					m_LogicTypeTime = 8f;
					m_LogicTypePhase = 1900;
				}
				break;

			//氷属性魔法
			case 1500:
				{
					m_ExtraTimer = 0f;
					m_ExtraPhase = 0;
					// The teleport target is read once by UpdateDemonTeleport, which adds the map
					// offset and clears the flag. The ice lance therefore fires from that fixed
					// point.
					m_TeleportPos.x = 736f;//暫定座標
					m_TeleportPos.y = 800f;//暫定座標
					m_bSetTeleportPos = true;
					m_LogicTypePhase++;
				}
				break;
			case 1501:
				{
					if( UpdateDemonTeleport() == true )
					{
						m_LogicTypePhase++;
					}
				}
				break;
			case 1502:
				{
					CreateBullet( AttackType.IceLance );//アイスランス
					m_LogicTypeTime = 4f;
					m_LogicTypePhase = 1900;
				}
				break;
			case 1600:
				{
					m_ExtraTimer = 0f;
					m_ExtraPhase = 0;
					m_TeleportPos.x = 736f;//暫定座標
					m_TeleportPos.y = 800f;//暫定座標
					m_bSetTeleportPos = true;
					m_LogicTypePhase++;
				}
				break;
			case 1601:
				{
					if( UpdateDemonTeleport() == true )
					{
						// One icicle wave on Normal and any difficulty other than Hard, two on
						// Hard, each 1.25 apart.
						m_LogicTypeCount1 = (short)( ( CPlayData.GetInstance().GetDifficultyType() != DifficultyType.Hard )? 1: 2 );
						m_LogicTypeCount2 = 0;
						m_LogicTypePhase++;
					}
				}
				break;
			case 1602:
				{
					float angle = 0f;
					// At most one wave per cast, with a 75% chance, aims straight at the target;
					// the others drift randomly within 10 degrees either way.
					if( m_LogicTypeCount2 == 0 && Utility.RAND_BS( 0, 100 ) < 75 )
					{
						angle = 0f;
						m_LogicTypeCount2++;
					}
					else
					{
						const	float	ADD_ANGLE	= 10f;
						angle = Utility.RAND_F_MM( -ADD_ANGLE, ADD_ANGLE );
					}
					CreateBullet( AttackType.IcicleWave, angle, 0f );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 1603:
				{
					const	float	WAIT_TIME	= 1.25f;
					if( m_LogicTypeTimer >= WAIT_TIME )
					{
						m_LogicTypeCount1--;
						if( m_LogicTypeCount1 > 0 )
						{
							m_LogicTypeTimer = 0f;
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeTime = 4f;
							m_LogicTypePhase = 1900;
						}
					}
				}
				break;

			//雷属性魔法
			case 1700:
				{
					CreateBullet( AttackType.ElectricRay );//エレクトリックレイ
					m_LogicTypeTime = 5f;
					m_LogicTypePhase = 1900;
				}
				break;
			case 1800:
				{
					CreateBullet( AttackType.ThunderStorm );//サンダーストーム
					m_LogicTypeTime = 8f;
					m_LogicTypePhase = 1900;
				}
				break;

			//待機
			case 1900:
				{
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 1901:
				{
					// While more than 1 of the rest remains, enough stored damage (100, or 80 on
					// Hard) resets the damage total and sets the timer so that exactly 1 remains.
					// For example, with a rest of 8 at timer 2 and 120 damage stored, the timer
					// becomes 7 and the demon acts 1 later.
					float time = m_LogicTypeTime - m_LogicTypeTimer;
					if( time > 1f )//攻撃後は必ず１秒以上の休み時間
					{
						float lmtDmg = ( CPlayData.GetInstance().GetDifficultyType() != DifficultyType.Hard )? 100f: 80f;
						if( m_ReceiveDamage >= lmtDmg )
						{
							m_ReceiveDamage = 0f;
							m_LogicTypeTimer = m_LogicTypeTime - 1f;
						}
					}
					if( m_LogicTypeTimer >= m_LogicTypeTime )
					{
						m_LogicTypePhase = 900;
					}
				}
				break;

			//テレポート
			case 900:
				{
					m_LogicTypeCount1 = (short)Utility.RAND_MM( 1, 2 );
					m_LogicTypePhase++;
				}
				break;
			case 901:
				{
					m_ExtraTimer = 0f;
					m_ExtraPhase = 0;
					m_LogicTypePhase++;
				}
				break;
			case 902:
				{
					if( UpdateDemonTeleport() == true )
					{
						m_LogicTypeCount1--;
						if( m_LogicTypeCount1 > 0 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypePhase = 200;
						}
					}
				}
				break;

			//ラグナロック
			case 700:
				{
					m_LogicTypeCount1 = 0;
					m_LogicTypeCount2 = 0;
					m_LogicTypePhase++;
				}
				break;
			case 701:
				{
					CreateBullet( AttackType.ArcThunderBoltSlow );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 702:
				{
					if( m_LogicTypeTimer > 0.5f )
					{
						if( Utility.RAND_BS( 0, 2 ) == 0 )
						{
							CreateBullet( AttackType.ThunderBolt );
						}
						else
						{
							CreateBullet( AttackType.ArcThunderBoltFast );
						}
						m_LogicTypeTimer = 0f;
						m_LogicTypePhase++;
					}
				}
				break;
			case 703:
				{
					if( m_LogicTypeTimer > 1f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 2 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeCount2++;
							if( m_LogicTypeCount2 < 2 )
							{
								m_LogicTypePhase -= 2;
							}
							else
							{
								m_LogicTypeTime = 1.5f;
								m_LogicTypePhase = 1900;
							}
						}
					}
				}
				break;

			//テレポート後ツララストーム
			case 600:
				{
					m_ExtraTimer = 0f;
					m_ExtraPhase = 0;
					m_LogicTypePhase++;
				}
				break;
			case 601:
				{
					if( UpdateDemonTeleport() == true )
					{
						m_LogicTypePhase++;
					}
				}
				break;
			case 602:
				{
					CreateBullet( AttackType.IcicleStorm );
					m_LogicTypeTime = 5f;
					m_LogicTypePhase = 1900;
				}
				break;

			//ツララ
			case 500:
				{
					CreateBullet( AttackType.Icicle );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 501:
				{
					if( m_LogicTypeTimer > 0.4f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 5 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeTime = 1f;
							m_LogicTypePhase = 1900;
						}
					}
				}
				break;

			//ファイアーボール
			case 300:
				{
					CreateBullet( AttackType.FireBall );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 301:
				{
					if( m_LogicTypeTimer > 0.2f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 5 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeTime = 1f;
							m_LogicTypePhase = 1900;
						}
					}
				}
				break;

			//ヘルファイア
			case 400:
				{
					float angle = -( 15f * 3 / 2 ) + 15f * m_LogicTypeCount1;
					CreateBullet( AttackType.HellFire, angle, 0f );
					m_LogicTypeTimer = 0f;
					m_LogicTypePhase++;
				}
				break;
			case 401:
				{
					if( m_LogicTypeTimer > 0.35f )
					{
						m_LogicTypeCount1++;
						if( m_LogicTypeCount1 < 3 )
						{
							m_LogicTypePhase--;
						}
						else
						{
							m_LogicTypeTime = 1.5f;
							m_LogicTypePhase = 1900;
						}
					}
				}
				break;
			}

			return false;
		}

		//敵ごとロジック：クリスタル
		private bool UpdateLogic_Crystal()
		{
			if( CPlayData.GetInstance().GetDifficultyType() == DifficultyType.Normal )
			{
				return false;
			}

			//ターゲット取得
			if( m_Target == null )
			{
				SetTarget( CObjectMan.GetInstance().GetPlayer() );
			}
			CalcTargetDistance();

			switch( m_LogicTypePhase )
			{
			case 0:
				{
					m_ExtraTimer = Utility.RAND_F_BS( 2f, 5f );
					m_LogicTypePhase = 100;
				}
				break;
			case 100:
				{
					if( m_DistanceSqr < m_LogicSearchDistance * m_LogicSearchDistance )
					{
						m_ExtraTimer -= CSystem.GetInstance().GetFrameTime();
						if( m_ExtraTimer <= 0f )
						{
							m_ExtraTimer = Utility.RAND_F_BS( 3f, 5f );
						}
					}
				}
				break;
			}

			return false;
		}

		/// <summary>
		/// A teleport in five phases: play the sound, squash out over 0.2, jump, unsquash over 0.2,
		/// hold 1, then report done. Callers must set m_ExtraPhase and m_ExtraTimer to 0 first. It
		/// keeps returning true while left in phase 4.
		/// </summary>
		private bool UpdateDemonTeleport()
		{
			bool bEnd = false;
			float deltaTime	= CSystem.GetInstance().GetFrameTime();

			switch( m_ExtraPhase )
			{
			case 0:
				{
					CSoundMan sound = CSoundMan.GetInstance();
					sound.PlaySe( SeId.Warp_2, m_Pos, 1f );

					m_ExtraTimer = 0.2f;
					m_ExtraPhase++;
				}
				break;
			case 1:
				m_ExtraTimer -= deltaTime;
				if( m_ExtraTimer > 0f )
				{
					float rate = 1f - m_ExtraTimer / 0.2f;
					float scale_x = 1f + -1f * rate;
					float scale_y = 1f + 1f * rate;
					float alpha = 1f - rate;
					SetScale( scale_x, scale_y );
					SetAlpha( alpha );
				}
				else
				{
					SetScale( 0f, 2f );
					SetAlpha( 0f );

					// Without a preset destination the demon lands at a random point with x from
					// 480 to 1120 and y from 416 to 928. The map offset is then added to either
					// point.
					float posx = 0f;
					float posy = 0f;
					if( m_bSetTeleportPos == true && m_EnemyCategory == EnemyCategory.Demon3rd )
					{
						posx = m_TeleportPos.x;
						posy = m_TeleportPos.y;
						m_bSetTeleportPos = false;
					}
					else
					{
						posx = Utility.RAND_F_MM( 480f,	1120f );
						posy = Utility.RAND_F_MM( 416f,	928f );
					}
					posx += m_MapPosOffset.x;
					posy += m_MapPosOffset.y;
					SetPos( posx, posy );

					m_ExtraTimer = 0.2f;
					m_ExtraPhase++;
				}
				break;
			case 2:
				m_ExtraTimer -= deltaTime;
				if( m_ExtraTimer > 0f )
				{
					float rate = 1f - m_ExtraTimer / 0.2f;
					float scale_x = 0f + 1f * rate;
					float scale_y = 2f + -1f * rate;
					float alpha = rate;
					SetScale( scale_x, scale_y );
					SetAlpha( alpha );
				}
				else
				{
					SetScale( 1f, 1f );
					SetAlpha( 1f );

					m_ExtraTimer = 1f;
					m_ExtraPhase++;
				}
				break;
			case 3:
				m_ExtraTimer -= deltaTime;
				if( m_ExtraTimer <= 0f )
				{
					m_ExtraPhase++;
				}
				break;
			case 4:
				bEnd = true;
				break;
			}
			
			return bEnd;
		}

		//ロジックの状態切り替え
		private void ChangeLogicType( LogicType type )
		{
			m_LogicType = type;
			m_LogicTypePhase = 0;
			m_LogicTypeTimer = 0f;
			m_LogicTypeCount1 = 0;
			m_LogicTypeCount2 = 0;
			m_bDash = false;
		}

		//ロジック関連パラメータ更新
		private void UpdateLogicParam()
		{
			switch( m_EnemyCategory )
			{
			case EnemyCategory.Slime:
				{
					m_LogicSearchAngle = 100f;
					m_LogicSearchDistance = 300f;
				}
				break;
			case EnemyCategory.Kobold:
				{
					m_LogicSearchAngle = 120f;
					m_LogicSearchDistance = 350f;
				}
				break;
			case EnemyCategory.Golem:
				{
					m_LogicSearchAngle = 90f;
					m_LogicSearchDistance = 300f;
				}
				break;
			case EnemyCategory.SlimeBoss:
			case EnemyCategory.SlimeBossChild:
			case EnemyCategory.GolemBoss:
			case EnemyCategory.Demon1st:
			case EnemyCategory.Demon2nd:
			case EnemyCategory.Demon3rd:
				{
					m_LogicSearchAngle = 360f;
					m_LogicSearchDistance = 9999f;
				}
				break;
			case EnemyCategory.Crystal:
				{
					m_LogicSearchAngle = 360f;
					m_LogicSearchDistance = 300f;
				}
				break;
			}

			if( m_bCaution == true )
			{
				float search_rate = 1.5f;
				m_LogicSearchAngle *= search_rate;
				m_LogicSearchDistance *= search_rate;
			}

			if( m_bForceLink == true )
			{
				m_LogicSearchAngle = 360f;
				m_LogicSearchDistance = 9999f;
			}
		}

		//攻撃状態切り替え
		private void ChangeLogicState( LogicState state )
		{
			if( state == m_LogicState )
			{
				return;
			}

			m_LogicStatePrev = m_LogicState;
			m_LogicState = state;
			m_LogicStatePhase = 0;
			m_LogicStateTimer = 0f;

			//変更前の終了処理
			switch( m_LogicStatePrev )
			{
			case LogicState.MovePos:
				{
					m_MoveSpeedRate_Action = 0f;
				}
				break;
			case LogicState.MoveTarget:
				{
					m_MoveSpeedRate_Action = 0f;
				}
				break;
			// Leaving an attack stops movement, clears the attack's type, interval, phase, timer
			// and tackle flag, and goes back to the wait animation. The next attack therefore
			// starts clean and draws a new type unless one is preset again.
			case LogicState.Attack:
				{
					m_MoveSpeedRate_Action = 0f;

					m_AttackType = AttackType.Invalid;
					m_AttackInterval = 0f;
					m_AttackPhase = 0;
					m_AttackTimer = 0f;
					m_bTackle = false;

					SetAnimState( AnimState.Wait, true );
				}
				break;
			}

			//変更後の開始処理
			switch( state )
			{
			case LogicState.MoveTarget:
				{
					m_MoveDistanceSqr = 0f;
				}
				break;
			case LogicState.Attack:
				{
					// A preset m_AttackType needs a matching row in this enemy's table, since the
					// cooldown is read from that row. Otherwise a weighted random row decides both
					// the type and the cooldown.
					CAttackTableData atk_table;
					if( m_AttackType != AttackType.Invalid )
					{
						atk_table = GetAttackTable( m_AttackType );
					}
					else
					{
						atk_table = GetAttackTableRandom();
					}

					m_AttackType = atk_table.m_AttackType;
					m_AttackInterval = atk_table.m_Interval;
					m_AttackPhase = 0;
					m_AttackTimer = 0f;
					m_bTackle = false;
				}
				break;
			}
		}

		//ロジック状態：待機
		private void UpdateLogicState_Idle()
		{
			//ターゲット方向に回転
			if( m_Target != null )
			{
				Vector3 pos = m_Target.GetPos();
				CharaDir char_dir = GetCharaDirFromVector( pos );
				if( char_dir == CharaDir.Invalid )
				{
					char_dir = m_CharaDir;
				}

				if( char_dir != m_CharaDir )
				{
					SetCharaDir( char_dir, true );
				}
			}

			switch( m_LogicStatePhase )
			{
			case 0:
				{
					m_MoveSpeedRate_Action = 0f;

					m_LogicStatePhase++;
				}
				break;
			case 1:
				{
					const float WAIT_TIME = 3f;
					if( m_LogicStateTimer >= WAIT_TIME )
					{
						//あちこち移動する
						CharaDir char_dir = (CharaDir)Utility.RAND_BS( 0, 4 );

						const float MOVE_RANGE = 80f;

						Vector2 move_vec = Work.Vector2.work1;
						switch( char_dir )
						{
						case CharaDir.Down:
							move_vec.x = 0f;
							move_vec.y = +1f;
							break;
						case CharaDir.Right:
							move_vec.x = +1f;
							move_vec.y = 0f;
							break;
						case CharaDir.Up:
							move_vec.x = 0f;
							move_vec.y = -1f;
							break;
						case CharaDir.Left:
							move_vec.x = -1f;
							move_vec.y = 0f;
							break;
						}

						m_LogicStateTargetPos.x = m_Pos.x + move_vec.x * MOVE_RANGE;
						m_LogicStateTargetPos.y = m_Pos.y + move_vec.y * MOVE_RANGE;
						ChangeLogicState( LogicState.MovePos );
					}
				}
				break;
			}
		}

		//ロジック状態：対象追跡
		private void UpdateLogicState_MoveTarget()
		{
			if( m_Target == null )
			{
				SearchTarget( false );
			}

			//移動距離計算
			Vector2 move_vec = Work.Vector2.work1;
			move_vec.x = m_PosPrev.x - m_Pos.x;
			move_vec.y = m_PosPrev.y - m_Pos.y;
			// Adds up the squared step of each frame while chasing. ChangeLogicState clears it
			// when MoveTarget starts, and the give-up tests in each UpdateLogic_* read it after
			// MoveTarget ends.
			m_MoveDistanceSqr += move_vec.sqrMagnitude;

			switch( m_LogicStatePhase )
			{
			case 0:
				{
					m_MoveSpeedRate_Action = 1f;

					m_LogicStatePhase++;
				}
				break;
			case 1:
				{
					bool bEnd = false;

					//１個動作タイムアウト
					const	float	AUTOMOVE_TIMEOUT	= 5f;
					if( m_LogicStateTimer >= AUTOMOVE_TIMEOUT )
					{
						bEnd = true;
					}
					//自動移動終了：ターゲット失敗
					else if( m_bValidTarget == false )
					{
						bEnd = true;
					}
					//自動移動終了
					else
					{
						float moveSpeed = GetMoveSpeed();
						Vector2 move_dir = Work.Vector2.work1;

						if( m_bDash == true )
						{
							// While dashing, a smoke puff appears near the enemy every 0.1 + 0.1 *
							// GetRandRate().
							m_DashEffectTimer -= CSystem.GetInstance().GetFrameTime();
							if( m_DashEffectTimer <= 0f )
							{
								CObjectMan object_man = CObjectMan.GetInstance();
								CObject_Effect obj = object_man.AddEffect( EffectId.DashSmoke_01, 1000 );
								if( obj != null )
								{
									obj.SetPos( m_Pos.x + Utility.RAND_MM( -5, 5 ), m_Pos.y + Utility.RAND_MM( -5, 5 ), m_Pos.z + Utility.RAND_MM( -5, 5 ) );
								}
								m_DashEffectTimer = 0.1f + 0.1f * Utility.GetRandRate();
							}
						}

						//ターゲット方向に移動
						move_dir.x = m_TargetPos.x - m_Pos.x;
						move_dir.y = m_TargetPos.y - m_Pos.y;
						if( move_dir.sqrMagnitude > moveSpeed * moveSpeed )
						{
							Telvefen.Lib.Math.Vector2.Normalize( ref move_dir );
							m_MoveDir.x = move_dir.x;
							m_MoveDir.y = move_dir.y;
						}
						else
						{
							bEnd = true;
						}
					}

					// Stopping puts the enemy back in the Idle state. On the next frame the
					// category routine sees that MoveTarget has ended and runs its give-up or
					// attack checks.
					if( bEnd == true )
					{
						m_MoveSpeedRate_Action = 0f;
						ChangeLogicState( LogicState.Idle );
					}
				}
				break;
			}
		}

		//ロジック状態：指定座標へ移動
		private void UpdateLogicState_MovePos()
		{
			switch( m_LogicStatePhase )
			{
			case 0:
				{
					m_MoveSpeedRate_Action = 1f;

					m_LogicStatePhase++;
				}
				break;
			case 1:
				{
					bool bEnd = false;

					//１個動作タイムアウト
					const	float	AUTOMOVE_TIMEOUT	= 5f;
					if( m_LogicStateTimer >= AUTOMOVE_TIMEOUT )
					{
						bEnd = true;
					}
					//自動移動終了
					else
					{
						float moveSpeed = GetMoveSpeed();
						Vector2 move_dir = Work.Vector2.work1;

						//ターゲット方向に移動
						move_dir.x = m_LogicStateTargetPos.x - m_Pos.x;
						move_dir.y = m_LogicStateTargetPos.y - m_Pos.y;
						if( move_dir.sqrMagnitude > moveSpeed * moveSpeed )
						{
							Telvefen.Lib.Math.Vector2.Normalize( ref move_dir );
							m_MoveDir.x = move_dir.x;
							m_MoveDir.y = move_dir.y;
						}
						else
						{
							bEnd = true;
						}
					}

					if( bEnd == true )
					{
						m_MoveSpeedRate_Action = 0f;
						ChangeLogicState( LogicState.Idle );
					}
				}
				break;
			}
		}

		//ロジック状態：攻撃
		private void UpdateLogicState_Attack()
		{
			//硬直
			if( m_AttackIntervalTimer > 0f )
			{
				return;
			}

			//処理開始

			bool bEnd = false;

			if( m_AttackTimer > 0f )
			{
				m_AttackTimer -= CSystem.GetInstance().GetFrameTime();
				if( m_AttackTimer < 0f )
				{
					m_AttackTimer = 0f;
				}
			}

			// Types not listed here never report done, so such an attack would stay in this state.
			switch( m_AttackType )
			{
			case AttackType.Tackle:
				{
					bEnd = UpdateAttack_Tackle();
				}
				break;
			case AttackType.ChildShot:
			case AttackType.ChildShotDouble:
				{
					CObject_Bullet bullet = CreateBullet( m_AttackType );
					if( bullet != null )
					{
						// Stamps each child bullet with this enemy's serial number as its sub id.
						bullet.SetSubID( GetSerialNo() );
					}
					bEnd = true;
				}
				break;
			// The roar range depends on the kobold type, from 300 up to 450. Every other enemy in
			// range that has no target receives RoarLink and turns toward the roarer.
			case AttackType.RoarLink:
				{
					float radius = 0f;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_KOBOLD_A:
						radius = 300f;
						break;
					case ObjectId.ENEMY_KOBOLD_B:
						radius = 350f;
						break;
					case ObjectId.ENEMY_KOBOLD_C:
						radius = 400f;
						break;
					case ObjectId.ENEMY_KOBOLD_D:
						radius = 450f;
						break;
					}

					if( radius > 0f )
					{
						CObject obj;
						CObjectArray obj_list = CObjectMan.GetInstance().GetNearObjectsAllay( ObjectType.Enemy, this, radius, 3u );
						for( int i = 0; i < obj_list.GetNum(); i++ )
						{
							obj = obj_list.GetObject( i );
							if( obj != this )
							{
								obj.ProcEvent( ObjectEventId.RoarLink, this, 0 );
							}
						}
					}

					bEnd = true;
				}
				break;
			case AttackType.EarthShake:
			case AttackType.EarthWave:
			case AttackType.EarthWave2:
			case AttackType.Rock:
				{
					bEnd = UpdateAttack_GolemAttack();
				}
				break;
			case AttackType.ForceLink:
				{
					ProcForceLink();
					bEnd = true;
				}
				break;
			case AttackType.SlimeShot:
			case AttackType.StrongShot:
			case AttackType.PoisonGas:
			case AttackType.StrikeNormal:
			case AttackType.StrikeCritical:
			case AttackType.FireBall:
			case AttackType.HellFire:
			case AttackType.Icicle:
			case AttackType.IcicleStorm:
			case AttackType.ThunderBolt:
			case AttackType.ArcThunderBoltSlow:
			case AttackType.ArcThunderBoltFast:
				{
					CreateBullet( m_AttackType );
					bEnd = true;
				}
				break;
			}

			//処理終了
			if( bEnd == true )
			{
				m_AttackIntervalTimer = m_AttackInterval;
				ChangeLogicState( LogicState.Idle );
			}
		}

		//テーブル設定
		private void AddAttackTable( AttackType atk_type, float interval, int rnd_val )
		{
			m_AtkTable[m_AtkTableNum].m_AttackType	= atk_type;
			m_AtkTable[m_AtkTableNum].m_Interval	= interval;
			m_AtkTable[m_AtkTableNum].m_RandomValue = rnd_val;
			m_AtkTableNum++;
			m_AtkTableRndValueTotal += rnd_val;
		}
		/// <summary>
		/// Scans all eight rows and returns null when no row has the requested type.
		/// </summary>
		private CAttackTableData GetAttackTable( AttackType atk_type )
		{
			CAttackTableData atk_table = null;
			for( int i = 0; i < m_AtkTable.Length; i++ )
			{
				if( atk_type == m_AtkTable[i].m_AttackType )
				{
					atk_table = m_AtkTable[i];
					break;
				}
			}
			return atk_table;
		}
		/// <summary>
		/// Weighted pick by subtracting weights. With kobold weights 40, 50, 10 and 10 (total 110),
		/// a draw of 95 passes Tackle (95 → 55) and StrikeNormal (55 → 5) and lands in
		/// StrikeCritical. Zero-weight unused rows can never be picked.
		/// </summary>
		private CAttackTableData GetAttackTableRandom()
		{
			int rnd = Utility.RAND_BS( 0, m_AtkTableRndValueTotal );
			CAttackTableData atk_table = null;
			for( int i = 0; i < m_AtkTable.Length; i++ )
			{
				if( rnd < m_AtkTable[i].m_RandomValue )
				{
					atk_table = m_AtkTable[i];
					break;
				}
				else
				{
					rnd -= m_AtkTable[i].m_RandomValue;
				}
			}
			return atk_table;
		}

		//攻撃：体当たり
		private bool UpdateAttack_Tackle()
		{
			bool bEnd = false;

			switch( m_AttackPhase )
			{
			case 0:
				{
					if( m_bValidTarget == true )
					{
						m_AttackDir.x = m_TargetPos.x - m_Pos.x;
						m_AttackDir.y = m_TargetPos.y - m_Pos.y;
						Telvefen.Lib.Math.Vector2.Normalize( ref m_AttackDir );
						m_AttackTimer = 0.5f;
						m_MoveSpeedRate_Action = 1f;
						m_AttackPhase++;
					}
					else
					{
						bEnd = true;
					}
				}
				break;
			case 1:
				{
					if( m_AttackTimer > 0f )
					{
						m_bTackle = true;
						m_MoveDir.x = m_AttackDir.x;
						m_MoveDir.y = m_AttackDir.y;
					}
					else
					{
						m_bTackle = false;
						m_MoveSpeedRate_Action = 0f;
						bEnd = true;
					}
				}
				break;
			}

			return bEnd;
		}

		//攻撃：ゴーレム攻撃
		private bool UpdateAttack_GolemAttack()
		{
			bool bEnd = false;

			switch( m_AttackPhase )
			{
			case 0:
				{
					if( m_bValidTarget == true )
					{
						m_AttackDir.x = m_TargetPos.x - m_Pos.x;
						m_AttackDir.y = m_TargetPos.y - m_Pos.y;
						Telvefen.Lib.Math.Vector2.Normalize( ref m_AttackDir );
						SetAnimState( AnimState.Attack, false );
						m_AttackPhase++;
					}
					else
					{
						bEnd = true;
					}
				}
				break;
			case 1:
				{
					if( m_Anim.GetFrame() >= 30 )//ここから攻撃
					{
						CreateBullet( m_AttackType );
						if( m_AttackType == AttackType.Rock )
						{
							CGameCamera.GetInstance().StartShake( 4f, 8f, 8f );
						}
						m_AttackPhase++;
					}
				}
				break;
			case 2:
				{
					//攻撃アニメ終了
					if( m_Anim.IsEndAnim() == true )
					{
						switch( m_AttackType )
						{
						case AttackType.EarthWave:
							m_AttackTimer = 0.5f;
							break;
						case AttackType.EarthWave2:
							m_AttackTimer = 1f;
							break;
						case AttackType.EarthShake:
							m_AttackTimer = 0.5f;
							break;
						case AttackType.Rock:
							m_AttackTimer = 2f;
							break;
						}

						m_AttackPhase++;
					}
				}
				break;
			case 3:
				{
					if( m_AttackTimer <= 0f )
					{
						SetAnimState( AnimState.Wait, true );
						bEnd = true;
					}
				}
				break;
			}

			return bEnd;
		}

		/// <summary>
		/// Chooses the bullet id from the attack type and this enemy's object id and spawns it. For
		/// patterns with many bullets only the last one spawned is returned, and the result is null
		/// if nothing was spawned. GetAttackAngle(n) aims at the target with up to n degrees of
		/// random spread, and angle and delay shift every bullet.
		/// </summary>
		private CObject_Bullet CreateBullet( AttackType atk_type )
		{
			return CreateBullet( atk_type, 0f, 0f );
		}
		private CObject_Bullet CreateBullet( AttackType atk_type, float angle, float delay )
		{
			bool bEasyOrNormal = ( CPlayData.GetInstance().GetDifficultyType() == DifficultyType.Normal );

			CObject_Bullet obj = null;
			CSoundMan sound = CSoundMan.GetInstance();
			switch( atk_type )
			{
			case AttackType.SlimeShot:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_SLIME_A:
						bullet_id = ObjectId.BULLET_SLIME_SHOT_A;
						break;
					case ObjectId.ENEMY_SLIME_B:
						bullet_id = ObjectId.BULLET_SLIME_SHOT_B;
						break;
					case ObjectId.ENEMY_SLIME_C:
						bullet_id = ObjectId.BULLET_SLIME_SHOT_C;
						break;
					case ObjectId.ENEMY_SLIME_D:
						bullet_id = ObjectId.BULLET_SLIME_SHOT_D;
						break;
					case ObjectId.ENEMY_SLIME_BOSS:
						bullet_id = ObjectId.BULLET_SLIME_SHOT_BOSS;
						break;
					case ObjectId.ENEMY_SLIME_BOSS_SP:
						bullet_id = ObjectId.BULLET_SLIME_SHOT_BOSS_SP;
						break;
					case ObjectId.ENEMY_SLIME_BOSS_SP_CHILD:
						bullet_id = ObjectId.BULLET_SLIME_SHOT_BOSS_SP_CHILD;
						break;
					}
					obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z, ObjectSubType.Invalid, GetAttackAngle( 5f ) + angle, delay );
				}
				break;

			case AttackType.PoisonGas:
				{
					// Poison gas is spawned on the enemy at body height with no aim.
					obj = CreateBullet_Simple( ObjectId.BULLET_SLIME_GAS_POISON, m_Pos.x, m_Pos.y, m_Pos.z + m_ObjData.m_BaseHeight, ObjectSubType.Invalid, 0f, delay );
				}
				break;

			case AttackType.StrongShot:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_SLIME_A:
						bullet_id = ObjectId.BULLET_SLIME_STRONG_SHOT_A;
						break;
					case ObjectId.ENEMY_SLIME_B:
						bullet_id = ObjectId.BULLET_SLIME_STRONG_SHOT_B;
						break;
					case ObjectId.ENEMY_SLIME_C:
						bullet_id = ObjectId.BULLET_SLIME_STRONG_SHOT_C;
						break;
					case ObjectId.ENEMY_SLIME_D:
						bullet_id = ObjectId.BULLET_SLIME_STRONG_SHOT_D;
						break;
					case ObjectId.ENEMY_SLIME_BOSS:
						bullet_id = ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS;
						break;
					case ObjectId.ENEMY_SLIME_BOSS_SP:
						bullet_id = ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP;
						break;
					case ObjectId.ENEMY_SLIME_BOSS_SP_CHILD:
						bullet_id = ObjectId.BULLET_SLIME_STRONG_SHOT_BOSS_SP_CHILD;
						break;
					}
					if( bullet_id != ObjectId.Invalid )
					{
						obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z + m_ObjData.m_BaseHeight, ObjectSubType.Invalid, GetAttackAngle( 1f ) + angle, delay );
					}
				}
				break;
			case AttackType.ChildShot:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_SLIME_BOSS:
						bullet_id = ObjectId.BULLET_SLIME_CHILD_SHOT;
						break;
					case ObjectId.ENEMY_SLIME_BOSS_SP:
						bullet_id = ObjectId.BULLET_SLIME_CHILD_SHOT_SP;
						break;
					}
					obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z + m_ObjData.m_BaseHeight, ObjectSubType.Invalid, GetAttackAngle( 30f ) + angle, delay );
				}
				break;
			case AttackType.ChildShotDouble:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_SLIME_BOSS_SP:
						bullet_id = ObjectId.BULLET_SLIME_CHILD_SHOT_SP;				
						break;
					}

					// Two child shots at -15 and +15 degrees around one aim that has up to 30
					// degrees of spread, the second one 0.1 later.
					float rate = 2f;

					const	float	ADD_ANGLE	= 30f;

					float bulletNum = rate;
					float setAngle = ADD_ANGLE;
					float addAngle = -( setAngle / bulletNum );
					float delayTotal = 0f;

					for( int i = 0; i < 2; i++ )
					{
						obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z + m_ObjData.m_BaseHeight, ObjectSubType.Invalid, GetAttackAngle( ADD_ANGLE ) + angle + addAngle, delay + delayTotal );
						addAngle += setAngle;

						delayTotal += 0.1f;
					}
				}
				break;

			case AttackType.StrikeNormal:
			case AttackType.StrikeCritical:
				{
					if( m_bValidTarget == true )
					{
						ObjectId bullet_id = ObjectId.Invalid;
						// Chooses normal or critical from m_AttackType, the running attack, rather
						// than from the atk_type argument.
						bool bNormalStrike = ( m_AttackType == AttackType.StrikeNormal );

						switch( m_ObjectId )
						{
						case ObjectId.ENEMY_KOBOLD_A:
							bullet_id = ( bNormalStrike )? ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_A: ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_A;
							break;
						case ObjectId.ENEMY_KOBOLD_B:
							bullet_id = ( bNormalStrike )? ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_B: ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_B;
							break;
						case ObjectId.ENEMY_KOBOLD_C:
							bullet_id = ( bNormalStrike )? ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_C: ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_C;
							break;
						case ObjectId.ENEMY_KOBOLD_D:
							bullet_id = ( bNormalStrike )? ObjectId.BULLET_KOBOLD_STRIKE_NORMAL_D: ObjectId.BULLET_KOBOLD_STRIKE_CRITICAL_D;
							break;
						}

						if( bullet_id != ObjectId.Invalid )
						{
							obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z + m_ObjData.m_BaseHeight, ObjectSubType.Invalid, GetAttackAngle( 0f ) + angle, delay );
						}
					}
				}
				break;

			case AttackType.EarthWave:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_GOLEM_A:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_A;
						break;
					case ObjectId.ENEMY_GOLEM_B:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_B;
						break;
					case ObjectId.ENEMY_GOLEM_C:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_C;
						break;
					case ObjectId.ENEMY_GOLEM_D:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_D;
						break;
					case ObjectId.ENEMY_GOLEM_SP:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_SP;
						break;
					case ObjectId.ENEMY_GOLEM_BOSS:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_ROCK;
						break;
					case ObjectId.ENEMY_GOLEM_BOSS_SP_A:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_FIRE;
						break;
					case ObjectId.ENEMY_GOLEM_BOSS_SP_B:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_WALL_WAVE_BOSS_POISON;
						break;
					}
					if( bullet_id != ObjectId.Invalid )
					{
						obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z, ObjectSubType.Invalid, GetAttackAngle( 0f ) + angle, delay );
					}
				}
				break;
			case AttackType.EarthWave2:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_GOLEM_BOSS_SP_A:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_FIRE;
						break;
					case ObjectId.ENEMY_GOLEM_BOSS_SP_B:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_WALL_2_WAVE_BOSS_POISON;
						break;
					}
					if( bullet_id != ObjectId.Invalid )
					{
						obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z, ObjectSubType.Invalid, GetAttackAngle( 0f ) + angle, delay );
						if( obj != null )
						{
							obj.SetTarget( GetTarget() );
						}
					}
				}
				break;

			case AttackType.EarthShake:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_GOLEM_A:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_SHAKE_A;
						break;
					case ObjectId.ENEMY_GOLEM_B:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_SHAKE_B;
						break;
					case ObjectId.ENEMY_GOLEM_C:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_SHAKE_C;
						break;
					case ObjectId.ENEMY_GOLEM_D:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_SHAKE_D;
						break;
					case ObjectId.ENEMY_GOLEM_SP:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_SHAKE_SP;
						break;
					case ObjectId.ENEMY_GOLEM_BOSS:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_SHAKE_BOSS;
						break;
					case ObjectId.ENEMY_GOLEM_BOSS_SP_A:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_SHAKE_BOSS;
						break;
					case ObjectId.ENEMY_GOLEM_BOSS_SP_B:
						bullet_id = ObjectId.BULLET_GOLEM_EARTH_SHAKE_BOSS;
						break;
					}
					if( bullet_id != ObjectId.Invalid )
					{
						obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z, ObjectSubType.Invalid, GetAttackAngle( 0f ) + angle, delay );
					}
				}
				break;
			case AttackType.Rock:
				{
					// Rocks land in two groups. The first group lands around the arena centre
					// (768, 512) plus the map offset, 4 rocks on Normal and 5 otherwise. The
					// second group lands around the player and is aimed at the player, 3 on Normal
					// and 4 otherwise. All fall from height 800.
					float rnd	= Utility.RAND_BS( 0, 360 );
					Vector2 vec = Work.Vector2.work1;

					ObjectId lRockId	= ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_GOLEM_BOSS:
						lRockId = ObjectId.BULLET_GOLEM_ROCK_L;
						break;
					case ObjectId.ENEMY_GOLEM_BOSS_SP_A:
						lRockId = ObjectId.BULLET_GOLEM_ROCK_SP_A_L;
						break;
					case ObjectId.ENEMY_GOLEM_BOSS_SP_B:
						lRockId = ObjectId.BULLET_GOLEM_ROCK_SP_B_L;
						break;
					}

					int big_rock_num = (bEasyOrNormal == true )? 4: 5;
					float big_rock_delay = 0f;

					float x = 768f;
					float y = 512f;

					x += m_MapPosOffset.x;
					y += m_MapPosOffset.y;

					for( int i = 0; i < big_rock_num; i++ )
					{
						vec.x = 0f;
						vec.y = -1f;
						Telvefen.Lib.Math.Vector2.Rotate( ref vec, Utility.DegToRad( rnd ) );
						obj = CreateBullet_Simple( lRockId, x + vec.x * Utility.RAND_F_BS( 64f,		320f ),
															y + vec.y * Utility.RAND_F_BS( 64f,	256f ), 800f,
													ObjectSubType.Invalid, 0f, delay + big_rock_delay );

						// Each rock lands 0.5 * (0.9 + 0.2 * GetRandRate()) after the previous
						// one; with a rate of 0.5 that is 0.5.
						big_rock_delay += 0.5f * ( 0.9f + 0.2f * Utility.GetRandRate() );
						// Steps 225 degrees, give or take 30, so rocks land scattered around the
						// circle; 300 + 225 = 525 wraps to 165.
						rnd += 225f + Utility.RAND_F_MM( -30f, 30f );
						if( rnd >= 360f )
						{
							rnd -= 360f;
						}
					}

					CObject_Player player = CObjectMan.GetInstance().GetPlayer();

					int fix_big_rock_num = (bEasyOrNormal == true )? 3: 4;
					Vector3 plyr_pos = player.GetPos();
					float plyr_pos_x = plyr_pos.x;
					float plyr_pos_y = player.GetPos().y;

					// The rocks aimed at the player start 0.25 after the cast and step the same
					// way.
					float plyr_big_rock_delay = 0.25f;

					for( int i = 0; i < fix_big_rock_num; i++ )
					{
						vec.x = 0f;
						vec.y = -1f;
						Telvefen.Lib.Math.Vector2.Rotate( ref vec, Utility.DegToRad( rnd ) );
						obj = CreateBullet_Simple( lRockId, plyr_pos_x + vec.x * Utility.RAND_F_BS( 0f,		160f ),
															plyr_pos_y + vec.y * Utility.RAND_F_BS( 0f,		128f ), 800f,
													ObjectSubType.Invalid, 0f, delay + plyr_big_rock_delay );
						if( obj != null )
						{
							obj.SetTarget( player );
						}
						plyr_big_rock_delay += 0.5f * ( 0.9f + 0.2f * Utility.GetRandRate() );
						rnd += 225f + Utility.RAND_F_MM( -30f, 30f );
						if( rnd >= 360f )
						{
							rnd -= 360f;
						}
					}

					sound.PlaySe( SeId.EarthStrike, m_Pos, 1f );
				}
				break;

			case AttackType.FireBall:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_DEMON_1ST:
						bullet_id = ObjectId.BULLET_DEMON_FIRE_BALL_1ST;
						break;
					case ObjectId.ENEMY_DEMON_2ND:
						bullet_id = ObjectId.BULLET_DEMON_FIRE_BALL_2ND;
						break;
					case ObjectId.ENEMY_DEMON_SP_1ST:
						bullet_id = ObjectId.BULLET_DEMON_FIRE_BALL_SP_1ST;
						break;
					case ObjectId.ENEMY_DEMON_SP_2ND:
						bullet_id = ObjectId.BULLET_DEMON_FIRE_BALL_SP_2ND;
						break;
					}

					if( bullet_id != ObjectId.Invalid )
					{
						obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z + m_ObjData.m_BaseHeight, ObjectSubType.Invalid, GetAttackAngle( 8 ) + angle, delay );
					}
				}
				break;
			case AttackType.HellFire:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_DEMON_1ST:
						bullet_id = ObjectId.BULLET_DEMON_HELL_FIRE_1ST;
						break;
					case ObjectId.ENEMY_DEMON_2ND:
						bullet_id = ObjectId.BULLET_DEMON_HELL_FIRE_2ND;
						break;
					case ObjectId.ENEMY_DEMON_SP_1ST:
						bullet_id = ObjectId.BULLET_DEMON_HELL_FIRE_SP_1ST;
						break;
					case ObjectId.ENEMY_DEMON_SP_2ND:
						bullet_id = ObjectId.BULLET_DEMON_HELL_FIRE_SP_2ND;
						break;
					}

					if( bullet_id != ObjectId.Invalid )
					{
						obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z + m_ObjData.m_BaseHeight, ObjectSubType.Invalid, GetAttackAngle( 5f ) + angle, delay );
						if( obj != null )
						{
							if( m_ObjectId == ObjectId.ENEMY_DEMON_SP_2ND )
							{
								// The third demon form scales hellfire's damage and size by how
								// many armed fire crystals exist.
								float atk_rate = GetAttackRateFromCrystalNum( ElementType.Fire );
								float scale = GetScaleFromCrystalNum( ElementType.Fire );
								obj.SetAttackValue( 0f, atk_rate, 0.1f );
								obj.SetScale( scale );
							}
						}
					}
				}
				break;
			case AttackType.Icicle:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_DEMON_1ST:
						bullet_id = ObjectId.BULLET_DEMON_ICICLE_1ST;
						break;
					case ObjectId.ENEMY_DEMON_2ND:
						bullet_id = ObjectId.BULLET_DEMON_ICICLE_2ND;
						break;
					case ObjectId.ENEMY_DEMON_SP_1ST:
						bullet_id = ObjectId.BULLET_DEMON_ICICLE_SP_1ST;
						break;
					case ObjectId.ENEMY_DEMON_SP_2ND:
						bullet_id = ObjectId.BULLET_DEMON_ICICLE_SP_2ND;
						break;
					}

					if( bullet_id != ObjectId.Invalid )
					{
						// Icicles drop at the player's ground position, or at the demon's own
						// position if there is no player.
						Vector3 vec;
						CObject_Player player = CObjectMan.GetInstance().GetPlayer();
						if( player != null )
						{
							vec = player.GetPos();
						}
						else
						{
							vec = m_Pos;
						}
						obj = CreateBullet_Simple( bullet_id, vec.x, vec.y, 0f, ObjectSubType.Invalid, 0f, delay );
						if( obj != null )
						{
							if( m_ObjectId == ObjectId.ENEMY_DEMON_SP_2ND )
							{
								float atk_rate = GetAttackRateFromCrystalNum( ElementType.Ice );
								float scale = GetScaleFromCrystalNum( ElementType.Ice );
								obj.SetAttackValue( 0f, atk_rate, 0.1f );
								obj.SetScale( scale );
							}
						}
					}
				}
				break;
			case AttackType.IcicleStorm:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_DEMON_1ST:
						bullet_id = ObjectId.BULLET_DEMON_ICICLE_1ST;
						break;
					case ObjectId.ENEMY_DEMON_2ND:
						bullet_id = ObjectId.BULLET_DEMON_ICICLE_2ND;
						break;
					case ObjectId.ENEMY_DEMON_SP_1ST:
						bullet_id = ObjectId.BULLET_DEMON_ICICLE_SP_1ST;
						break;
					case ObjectId.ENEMY_DEMON_SP_2ND:
						bullet_id = ObjectId.BULLET_DEMON_ICICLE_SP_2ND;
						break;
					}

					if( bullet_id != ObjectId.Invalid )
					{
						// Twenty icicles fall around the demon, 0.05 apart, so the last lands 0.95
						// after the first. Each lands 10 to 360 units out in x and 10 to 300 in y,
						// and the angle steps 225 degrees, give or take 30 (a tenth of setAngle).
						const	int		bulletNum	= 20;
						const	float	addAngle	= 225f;
						const	float	setAngle	= 300f;
						float angle2			= Utility.RAND_BS( 0, 360 );
						float delayTotal		= 0f;
						const	float	addDelay	= 0.05f;
						Vector2 vec = Work.Vector2.work1;
						for( int i = 0; i < bulletNum; i++ )
						{
							vec.x = 0f;
							vec.y = -1f;
							Telvefen.Lib.Math.Vector2.Rotate( ref vec, Utility.DegToRad( angle2 ) );
							obj = CreateBullet_Simple( bullet_id, m_Pos.x + vec.x * Utility.RAND_BS( 10, 360 ), m_Pos.y + vec.y * Utility.RAND_BS( 10, 300 ), 0f, ObjectSubType.Invalid, 0f, delay + delayTotal );
							if( obj != null )
							{
								if( m_ObjectId == ObjectId.ENEMY_DEMON_SP_2ND )
								{
									float atk_rate = GetAttackRateFromCrystalNum( ElementType.Ice );
									float scale = GetScaleFromCrystalNum( ElementType.Ice );
									obj.SetAttackValue( 0f, atk_rate, 0.1f );
									obj.SetScale( scale );
								}
							}
							delayTotal += addDelay;
							angle2 += addAngle + Utility.RAND_F_MM( -setAngle / 10, setAngle / 10 );
							if( angle2 >= 360f )
							{
								angle2 -= 360f;
							}
						}
					}
				}
				break;

			case AttackType.ThunderBolt:
			case AttackType.ArcThunderBoltSlow:
			case AttackType.ArcThunderBoltFast:
				{
					ObjectId bullet_id = ObjectId.Invalid;
					switch( atk_type )
					{
					case AttackType.ThunderBolt:
						switch( m_ObjectId )
						{
						case ObjectId.ENEMY_DEMON_1ST:
							bullet_id = ObjectId.BULLET_DEMON_THUNDER_BOLT_1ST;
							break;
						case ObjectId.ENEMY_DEMON_2ND:
							bullet_id = ObjectId.BULLET_DEMON_THUNDER_BOLT_2ND;
							break;
						case ObjectId.ENEMY_DEMON_SP_1ST:
							bullet_id = ObjectId.BULLET_DEMON_THUNDER_BOLT_SP_1ST;
							break;
						case ObjectId.ENEMY_DEMON_SP_2ND:
							bullet_id = ObjectId.BULLET_DEMON_THUNDER_BOLT_SP_2ND;
							break;
						}
						break;
					case AttackType.ArcThunderBoltSlow:
						switch( m_ObjectId )
						{
						case ObjectId.ENEMY_DEMON_1ST:
							bullet_id = ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_1ST;
							break;
						case ObjectId.ENEMY_DEMON_2ND:
							bullet_id = ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_2ND;
							break;
						case ObjectId.ENEMY_DEMON_SP_1ST:
							bullet_id = ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_SP_1ST;
							break;
						case ObjectId.ENEMY_DEMON_SP_2ND:
							bullet_id = ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_SLOW_SP_2ND;
							break;
						}
						break;
					case AttackType.ArcThunderBoltFast:
						switch( m_ObjectId )
						{
						case ObjectId.ENEMY_DEMON_1ST:
							bullet_id = ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_1ST;
							break;
						case ObjectId.ENEMY_DEMON_2ND:
							bullet_id = ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_2ND;
							break;
						case ObjectId.ENEMY_DEMON_SP_1ST:
							bullet_id = ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_SP_1ST;
							break;
						case ObjectId.ENEMY_DEMON_SP_2ND:
							bullet_id = ObjectId.BULLET_DEMON_ARC_THUNDER_BOLT_FAST_SP_2ND;
							break;
						}
						break;
					}

					if( bullet_id != ObjectId.Invalid )
					{
						obj = CreateBullet_Simple( bullet_id, m_Pos.x, m_Pos.y, m_Pos.z + m_ObjData.m_BaseHeight, ObjectSubType.Invalid, GetAttackAngle( 0f ) + angle, delay );
						if( obj != null )
						{
							CObject_Player player = CObjectMan.GetInstance().GetPlayer();
							if( player != null )
							{
								// Every thunder bolt variant is given the player as target when a
								// player exists.
								obj.SetTarget( player );
							}

							if( m_ObjectId == ObjectId.ENEMY_DEMON_SP_2ND )
							{
								float atk_rate = GetAttackRateFromCrystalNum( ElementType.Thunder );
								float scale = GetScaleFromCrystalNum( ElementType.Thunder );
								obj.SetAttackValue( 0f, atk_rate, 0.1f );
								obj.SetScale( scale );
							}
						}
					}
				}
				break;

			case AttackType.ArcMagicRay:
				{
					// Two rays on Normal and three otherwise, 0.8 apart. This pattern ignores the
					// angle and delay arguments.
					int maxNum = ( bEasyOrNormal == true )? 2: 3;
					float atk_rate = GetAttackRateFromCrystalNum( ElementType.None );
					float scale = GetScaleFromCrystalNum( ElementType.None );
					for( int i = 0; i < maxNum; i++ )
					{
						obj = CreateBullet_Simple( ObjectId.BULLET_DEMON_ARC_MAGIC_RAY, m_Pos.x, m_Pos.y, m_Pos.z + m_ObjData.m_BaseHeight, ObjectSubType.Invalid, GetAttackAngle( 30f ), 0.8f * i );
						if( obj != null )
						{
							obj.SetAttackValue( 0f, atk_rate, 0.1f );
							obj.SetScale( scale );
						}
					}
				}
				break;
			case AttackType.GravityField:
				{
					int maxNum = ( bEasyOrNormal == true )? 3: 4;
					float atk_rate = GetAttackRateFromCrystalNum( ElementType.None );
					float scale = GetScaleFromCrystalNum( ElementType.None );
					// Fields are spread evenly around the fixed point (736, 800) plus the map
					// offset. Four fields sit 90 degrees apart from a random start, each 160 to
					// 320 out and 0.5 after the previous one.
					float rnd = Utility.RAND_F_BS( 0f, 360f );
					const	float	DEFAULT_ANGLE	= 360f;
					float angle2 = DEFAULT_ANGLE / maxNum;
					float delayTotal = 0f;
					const	float	DEFAULT_DELAY_TIME	= 0.5f;
					float delay2 = DEFAULT_DELAY_TIME;
					float teleX = 736f + m_MapPosOffset.x;
					float teleY = 800f + m_MapPosOffset.y;
					Vector2 vec = Work.Vector2.work1;
					for( int i = 0; i < maxNum; i++ )
					{
						vec.x = 0f;
						vec.y = -1f;
						Telvefen.Lib.Math.Vector2.Rotate( ref vec, Utility.DegToRad( rnd ) );
						obj = CreateBullet_Simple( ObjectId.BULLET_DEMON_GRAVITY_FIELD, teleX + vec.x * Utility.RAND_F_BS( 160f,	320f ),
																						teleY + vec.y * Utility.RAND_F_BS( 160f,	320f ), m_ObjData.m_BaseHeight, ObjectSubType.Invalid, 0f, delay + delayTotal ); 
						if( obj != null )
						{
							obj.SetAttackValue( 0f, atk_rate, 0.1f );
							obj.SetScale( scale );
						}
						rnd		+= angle2;
						if( rnd >= 360f )
						{
							rnd -= 360f;
						}
						delayTotal += delay2;
					}
				}
				break;
			case AttackType.FireWall:
				{
					// Only the third demon form has a fire wall bullet; for other ids nothing
					// spawns.
					ObjectId bullet_id = ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_DEMON_SP_2ND:
						bullet_id = ObjectId.BULLET_DEMON_HELL_FIRE_WALL;
						break;
					}

					if( bullet_id != ObjectId.Invalid )
					{
						int maxNum = ( bEasyOrNormal == true )? 3: 4;
						float atk_rate = GetAttackRateFromCrystalNum( ElementType.Fire );
						float scale = GetScaleFromCrystalNum( ElementType.Fire );
						float rnd = Utility.RAND_F_BS( 0f, 360f );
						const	float	DEFAULT_ANGLE	= 360f;
						float angle2 = DEFAULT_ANGLE / maxNum;
						float delayTotal = 0f;
						const	float	DEFAULT_DELAY_TIME	= 0.5f;
						float delay2 = DEFAULT_DELAY_TIME;
						float teleX = 736f + m_MapPosOffset.x;
						float teleY = 800f + m_MapPosOffset.y;
						Vector2 vec = Work.Vector2.work1;
						for( int i = 0; i < maxNum; i++ )
						{
							vec.x = 0f;
							vec.y = -1f;
							Telvefen.Lib.Math.Vector2.Rotate( ref vec, Utility.DegToRad( rnd ) );
							obj = CreateBullet_Simple( bullet_id, teleX + vec.x * Utility.RAND_F_BS( 96f,	320f ),
																				teleY + vec.y * Utility.RAND_F_BS( 96f,	320f ), 0f, ObjectSubType.Invalid, 0f, delay + delayTotal );
							if( obj != null )
							{
								obj.SetAttackValue( 0f, atk_rate, 0.1f );
								obj.SetScale( scale );
							}
							rnd		+= angle2;
							if( rnd >= 360f )
							{
								rnd -= 360f;
							}
							delayTotal += delay2;
						}
					}
				}
				break;
			// Five bombs on Normal and six otherwise, evenly spread around the arena point, 0.25
			// apart, each aimed at the player.
			case AttackType.HellBomb:
				{
					const	ObjectId bullet_id	= ObjectId.BULLET_DEMON_HELL_BOMB;

					int maxNum = ( bEasyOrNormal == true )? 5: 6;
					float atk_rate = GetAttackRateFromCrystalNum( ElementType.Fire );
					float scale = GetScaleFromCrystalNum( ElementType.Fire );
					float rnd = Utility.RAND_F_BS( 0f, 360f );
					const	float	DEFAULT_ANGLE	= 360f;
					float angle2 = DEFAULT_ANGLE / maxNum;
					float delayTotal = 0f;
					const	float	DEFAULT_DELAY_TIME	= 0.25f;
					float delay2 = DEFAULT_DELAY_TIME;
					float teleX = 736f + m_MapPosOffset.x;
					float teleY = 800f + m_MapPosOffset.y;
					Vector2 vec = Work.Vector2.work1;
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();

					for( int i = 0; i < maxNum; i++ )
					{
						vec.x = 0f;
						vec.y = -1f;
						Telvefen.Lib.Math.Vector2.Rotate( ref vec, Utility.DegToRad( rnd ) );
						obj = CreateBullet_Simple( bullet_id, teleX + vec.x * Utility.RAND_F_BS( 64f,	416f ), 
															 teleY + vec.y * Utility.RAND_F_BS( 64f,	416f ), 0f, ObjectSubType.Invalid, 0f, delay + delayTotal );
						if( obj != null )
						{
							obj.SetTarget( player );
							obj.SetAttackValue( 0f, atk_rate, 0.1f );
							obj.SetScale( scale );
						}
						rnd		+= angle2;
						if( rnd >= 360f )
						{
							rnd -= 360f;
						}
						delayTotal += delay2;
					}
				}
				break;
			// Two lances on Normal and three otherwise, 1 apart, all aimed from the demon toward
			// the target.
			case AttackType.IceLance:
				{
					int maxNum = 0;
					float atk_rate = GetAttackRateFromCrystalNum( ElementType.Ice );
					float scale = GetScaleFromCrystalNum( ElementType.Ice );
					float delayTotal = 0f;
					float delay2 = 0.4f;
					if( bEasyOrNormal == true )
					{
						maxNum = 2;
						delay2 = 1f;
					}
					else
					{
						maxNum = 3;
						delay2 = 1f;
					}
					for( int i = 0; i < maxNum; i++ )
					{
						obj = CreateBullet_Simple( ObjectId.BULLET_DEMON_ICE_LANCE, m_Pos.x, m_Pos.y, m_Pos.z + m_ObjData.m_BaseHeight, ObjectSubType.Invalid, GetAttackAngle( 30 ), delay + delayTotal );
						if( obj != null )
						{
							obj.SetAttackValue( 0, atk_rate, 0.1f );
							obj.SetScale( scale );
						}
						delayTotal += delay2;
					}
				}
				break;
			// Casts a line of icicles. A ray of 1000 units starts ahead of the demon, aimed at the
			// target with up to 3 degrees of jitter plus angle, and stops at the first wall.
			// Icicles are placed every col_w, starting col_w from the demon, while more than half
			// a step remains, each shifted up to col_w/2 and 0.03 later than the last. With col_w
			// 20 and 100 units to the wall they appear at remaining distances 100, 80, 60, 40 and
			// 20, five in all.
			case AttackType.IcicleWave:
				{
					float col_w = m_ObjData.m_ColCharaW * m_ObjData.m_BaseScale * 0.7f;
					float add_pos_minus_x = col_w * 0.5f;
					float add_pos_plus_x = col_w * 0.5f;

					float wave_speed	= POWER_BALL_Rotate_SPEED;
					const	float			MAX_DISTANCE	= 1000f;

					Vector3 dst_pos = Work.Vector3.work1;
					Vector2 vec = Work.Vector2.work1;
					Vector3 hit_pos = Work.Vector3.work2;

					Vector3			start_pos	= Work.Vector3.work3;
					Vector3			end_pos		= Work.Vector3.work4;
					vec.x = 1f;
					vec.y = 0f;
					Telvefen.Lib.Math.Vector2.Rotate( ref vec, Telvefen.Lib.Utility.DegToRad( GetAttackAngle( 0f ) ) );
					start_pos.x = m_Pos.x + vec.x * wave_speed;
					start_pos.y = m_Pos.y + vec.y * wave_speed;
					start_pos.z = 0f;

					const float RAND_ANGLE = 3f;
					float dst_angle2 = 0f;
					if( m_bValidTarget == true )
					{
						Vector2 move_vec = CObject.s_WorkVec;
						move_vec.x = m_TargetPos.x - start_pos.x;
						move_vec.y = m_TargetPos.y - start_pos.y;
						dst_angle2 = Telvefen.Lib.Math.Vector2.GetRadianDeg( move_vec );
					}
					else
					{
						dst_angle2 = Telvefen.Lib.Math.Vector2.GetRadianDeg( m_DirVec );
					}
					dst_angle2 += Utility.RAND_F_MM( -RAND_ANGLE, RAND_ANGLE );

					vec.x = 1f;
					vec.y = 0f;
					Telvefen.Lib.Math.Vector2.Rotate( ref vec, Telvefen.Lib.Utility.DegToRad( angle + dst_angle2 ) );

					end_pos.x = m_Pos.x + vec.x * MAX_DISTANCE;
					end_pos.y = m_Pos.y + vec.y * MAX_DISTANCE;
					end_pos.z = 0f;

					if( CMap.GetInstance().CheckThroughCollision( out hit_pos, start_pos, end_pos, 1f, 3u ) == true )
					{
						dst_pos.x = hit_pos.x;
						dst_pos.y = hit_pos.y;
						dst_pos.z = 0f;
					}
					else
					{
						dst_pos.x = end_pos.x;
						dst_pos.y = end_pos.y;
						dst_pos.z = 0f;
					}

					float atk_rate = GetAttackRateFromCrystalNum( ElementType.Ice );
					float scale = GetScaleFromCrystalNum( ElementType.Ice );
					float addDelay = 0f;
					const	float	CHECK_DELAY	= 0.03f;
					Vector2 dir = Work.Vector2.work1;
					Vector2 dir2 = Work.Vector2.work2;
					Vector2 pos = Work.Vector2.work3;
					dir.x = dst_pos.x - m_Pos.x;
					dir.y = dst_pos.y - m_Pos.y;
					Telvefen.Lib.Math.Vector2.Normalize( ref dir );
					dir.x = dir.x * col_w;
					dir.y = dir.y * col_w;
					pos.x = m_Pos.x + dir.x;
					pos.y = m_Pos.y + dir.y;
					dir2.x = dst_pos.x - pos.x;
					dir2.y = dst_pos.y - pos.y;
					for( float distance = dir2.magnitude; distance >= col_w * 0.5f; distance -= col_w )
					{
						float rand_x = Utility.RAND_F_MM( -add_pos_minus_x, add_pos_plus_x );
						float rand_y = Utility.RAND_F_MM( -add_pos_minus_x, add_pos_plus_x );
						obj = CreateBullet_Simple( ObjectId.BULLET_DEMON_ICICLE_WAVE, pos.x + rand_x, pos.y + rand_y, 0f, ObjectSubType.Invalid, 0f, delay + addDelay );
						if( obj != null )
						{
							obj.SetAttackValue( 0, atk_rate, 0.1f );
							obj.SetScale( scale );
						}
						pos.x = pos.x + dir.x;
						pos.y = pos.y + dir.y;
						addDelay += CHECK_DELAY;
					}

					sound.PlaySe( SeId.IceWall, m_Pos, 1f );
				}
				break;

			case AttackType.ElectricRay:
				{
					// Balls start 16 units from the demon in a rotating pattern 225 degrees apart,
					// and the same angle is passed as each ball's direction. There are 3 on Normal
					// and 5 otherwise, 0.4 apart.
					ObjectId bullet_id	= ObjectId.BULLET_DEMON_ELECTRIC_RAY_BALL;

					int maxNum = ( bEasyOrNormal == true )? 3: 5;
					float atk_rate = GetAttackRateFromCrystalNum( ElementType.Thunder );
					float scale = GetScaleFromCrystalNum( ElementType.Thunder );
					float rnd = Utility.RAND_F_BS( 0f, 360f );
					const	float	DEFAULT_ANGLE	= 225f;
					float angle2 = DEFAULT_ANGLE;
					float delayTotal = 0f;
					const	float	DEFAULT_DELAY_TIME	= 0.4f;
					float delay2 = DEFAULT_DELAY_TIME;
					const	float	DEFAULT_RADIUS_MUL	= 16f;
					Vector2 vec = Work.Vector2.work1;
					for( int i = 0; i < maxNum; i ++ )
					{
						vec.x = 0f;
						vec.y = -1f;
						Telvefen.Lib.Math.Vector2.Rotate( ref vec, Utility.DegToRad( rnd ) );
						obj = CreateBullet_Simple( bullet_id, m_Pos.x + vec.x * DEFAULT_RADIUS_MUL, m_Pos.y + vec.y * DEFAULT_RADIUS_MUL, 0f, ObjectSubType.Invalid, rnd, delay + delayTotal );
						if( obj != null )
						{
							obj.SetAttackValue( 0f, atk_rate, 0.1f );
							obj.SetScale( scale );
						}
						rnd		+= angle2;
						if( rnd >= 360f )
						{
							rnd -= 360f;
						}
						delayTotal += delay2;
					}
				}
				break;
			case AttackType.ThunderStorm:
				{
					// Strikes land in rounds around the arena point: 3 rounds on Normal and 4
					// otherwise, two strikes per round, rounds about 0.5 apart. A second set of 3
					// or 4 strikes follows the player, starting 0.25 after the cast.
					float rnd = Utility.RAND_BS( 0, 360 );
					float atk_rate = GetAttackRateFromCrystalNum( ElementType.Thunder );
					float scale = GetScaleFromCrystalNum( ElementType.Thunder );
					Vector2 vec		= Work.Vector2.work1;

					ObjectId lInstantID	= ObjectId.Invalid;
					switch( m_ObjectId )
					{
					case ObjectId.ENEMY_DEMON_SP_2ND:
						lInstantID = ObjectId.BULLET_DEMON_THUNDER_STORM_LIGHTNING;
						break;
					}

					int big_instant_num = ( bEasyOrNormal == true )? 3: 4;
					int instant_num		= ( bEasyOrNormal == true )? 2: 2;

					float big_instant_delay = 0f;
					float teleX = 736f + m_MapPosOffset.x;
					float teleY = 800f + m_MapPosOffset.y;
					for( int i = 0; i < big_instant_num; i++ )
					{
						for( int j = 0; j < instant_num; j++ )
						{
							vec.x = 0f;
							vec.y = -1f;
							Telvefen.Lib.Math.Vector2.Rotate( ref vec, Utility.DegToRad( rnd ) );
							obj = CreateBullet_Simple( lInstantID, teleX + vec.x * Utility.RAND_F_BS( 64f,	384f ), 
																	teleY + vec.y * Utility.RAND_F_BS( 64f,	384f ), 0f, ObjectSubType.Invalid, 0f, delay + big_instant_delay );
							if( obj != null )
							{
								obj.SetAttackValue( 0f, atk_rate, 0.1f );
								obj.SetScale( scale );
							}
							rnd +=  225f + Utility.RAND_F_MM( -30f, 30f );
							if( rnd >= 360f )
							{
								rnd -= 360f;
							}
						}
						big_instant_delay += 0.5f * ( 0.9f + 0.2f * Utility.GetRandRate() );
					}

					CObject_Player player = CObjectMan.GetInstance().GetPlayer();

					int fix_big_instant_num = ( bEasyOrNormal == true )? 3: 4;
					float fix_big_instant_delay = 0.25f;
					// Offsets from the player: each strike adds its target's position when it starts.
					float posx = 0f;
					float posy = 0f;

					for( int i = 0; i < fix_big_instant_num; i++ )
					{
						vec.x = 0f;
						vec.y = -1f;
						Telvefen.Lib.Math.Vector2.Rotate( ref vec, Utility.DegToRad( rnd ) );
						obj = CreateBullet_Simple( lInstantID, posx + vec.x * Utility.RAND_F_BS( 0f,	96f ),
																posy + vec.y * Utility.RAND_F_BS( 0f,	64f ), 0f, ObjectSubType.Invalid, 0f, delay + fix_big_instant_delay );
						if( obj != null )
						{
							obj.SetTarget( player );
							obj.SetAttackValue( 0f, atk_rate, 0.1f );
							obj.SetScale( scale );
						}

						fix_big_instant_delay += 0.5f * ( 0.9f + 0.2f * Utility.GetRandRate() );
						rnd +=  225f + Utility.RAND_F_MM( -30f, 30f );
						if( rnd >= 360f )
						{
							rnd -= 360f;
						}
					}
				}
				break;
			}

			return obj;
		}

		//強制リンク
		private void ProcForceLink()
		{
			CObjectMan object_man = CObjectMan.GetInstance();
			object_man.SendEvent( ObjectType.Enemy, ObjectEventId.ForceLink, this );
		}


		/// <summary>
		/// Used when a search finds someone. Besides setting the target it can show the find
		/// marker, marks the enemy as provoked (widening its search) and delays the first attack by
		/// DEFAULT_ATTACK_INTERVAL_TIME.
		/// </summary>
		private void SetTarget( CObject obj, bool bPlayEffect )
		{
			SetTarget( obj );

			if( bPlayEffect == true )
			{
				CObjectMan object_man = CObjectMan.GetInstance();
				CObject_Effect ef = object_man.AddEffect( EffectId.PlayerFind, 1000 );
				if( ef != null )
				{
					ef.SetPosOffset( 0f, 0f, m_ObjData.m_BaseHeight * 3 );
					ef.SetRideObject( this );
				}
			}

			m_bCaution = true;
			UpdateLogicParam();
			m_AttackIntervalTimer = DEFAULT_ATTACK_INTERVAL_TIME;
		}

		//ターゲット検索
		private void SearchTarget( bool bPlayEffect )
		{
			if( m_LogicSearchTimer > 0f )
			{
				return;
			}
			m_LogicSearchTimer = LOGIC_Search_INTERVAL_TIME;

			CObjectMan object_man = CObjectMan.GetInstance();
			CObject obj = object_man.GetNearObject( ObjectType.Player, this, m_LogicSearchAngle, m_LogicSearchDistance, 3u );
			if( obj != null )
			{
				SetTarget( obj, bPlayEffect );
			}
		}

		//ターゲットの情報更新
		private void UpdateTargetInfo()
		{
			if( m_Target != null )
			{
				Vector3 pos = m_Target.GetPos();
				m_TargetPos.x = pos.x;
				m_TargetPos.y = pos.y;
				m_TargetPos.z = pos.z;
			}
			CalcTargetDistance();

			const	float	DISTANCE_ATTACK_MIN_BASE	= 2.5f;
			float colWidthMinSqr = m_ObjData.m_ColCharaW * DISTANCE_ATTACK_MIN_BASE;
			float addDistanceMinSqr = colWidthMinSqr * colWidthMinSqr;
			m_bAttackDistanceMinSqr = (  m_DistanceSqr < addDistanceMinSqr ) ? true : false;

			const	float	DISTANCE_ATTACK_MAX_BASE	= 3.5f;
			float colWidthMaxSqr = m_ObjData.m_ColCharaW * DISTANCE_ATTACK_MAX_BASE;
			float addDistanceMaxSqr = colWidthMaxSqr * colWidthMaxSqr;
			m_bAttackDistanceMaxSqr = (  m_DistanceSqr < addDistanceMaxSqr ) ? true : false;
		}

		/// <summary>
		/// Distance is measured in the ground plane only; height is ignored.
		/// </summary>
		private void CalcTargetDistance()
		{
			if( m_bValidTarget == true )
			{
				Vector3 targetPos = Work.Vector3.work1;
				targetPos.x = m_TargetPos.x - m_Pos.x;
				targetPos.y = m_TargetPos.y - m_Pos.y;
				m_DistanceSqr = targetPos.sqrMagnitude;
			}
			else
			{
				m_DistanceSqr = float.MaxValue;
			}
		}

		//攻撃角度計算
		private float GetAttackAngle( float rnd )
		{
			float angle = 0f;
			if( m_bValidTarget == true )
			{
				Vector2 move_vec = CObject.s_WorkVec;
				move_vec.x = m_TargetPos.x - m_Pos.x;
				move_vec.y = m_TargetPos.y - m_Pos.y;
				angle = Telvefen.Lib.Math.Vector2.GetRadianDeg( move_vec );
			}
			else
			{
				angle = Telvefen.Lib.Math.Vector2.GetRadianDeg( m_DirVec );
			}
			angle += Utility.RAND_F_MM( -rnd, rnd );
			return angle;
		}

		//参照オブジェクト解放フック
		protected override void ProcReleaseReferenceObject( RefObjId ro_id )
		{
			switch( ro_id )
			{
			case RefObjId.Effect_EnemyCommon:
				{
					CObject obj = GetReferenceObject( ro_id );
					obj.End( EndType.None );
				}
				break;
			default:
				base.ProcReleaseReferenceObject( ro_id );
				break;
			}
		}

		//デーモン３関連処理
		private void UpdateCrystal()
		{
			float deltaTime = CSystem.GetInstance().GetFrameTime();

			for( int i = 0; i < m_CrystalDataList.Length; i++ )
			{
				CCrystalData cd = m_CrystalDataList[i];
				if( cd.m_Obj != null && cd.m_Obj.m_ObjData != null && cd.m_Timer > 0f )
				{
					cd.m_Timer -= deltaTime;
					if( cd.m_Timer <= 0f )
					{
						cd.m_Timer = 0f;
					}
				}
				if( cd.m_ReuSetimer > 0f )
				{
					cd.m_ReuSetimer -= deltaTime;
					if( cd.m_ReuSetimer <= 0f )
					{
						cd.m_ReuSetimer = 0f;
					}
				}
			}

			m_PowerBallRotate += deltaTime * POWER_BALL_Rotate_SPEED;
			if( m_PowerBallRotate >= 360f )
			{
				m_PowerBallRotate -= 360f;
			}

			for( int i = 0; i < m_PowerBallDataList.Length; i++ )
			{
				CPowerBallData pbd = m_PowerBallDataList[i];

				//規定外は不要
				if( pbd.m_bUse == false )
				{
					continue;
				}

				if( pbd.m_Itpl.IsBusy() == true )
				{
					pbd.m_Itpl.OnUpdate();
				}

				float radAdjust		= Utility.DegToRad( pbd.m_Rotate + m_PowerBallRotate );

				float dstance = pbd.m_Itpl.GetValue();
				pbd.m_PosOffset.x = (float)System.Math.Cos( radAdjust ) * pbd.m_Distance.x * dstance;
				pbd.m_PosOffset.y = (float)System.Math.Sin( radAdjust ) * pbd.m_Distance.y * dstance;
				pbd.m_PosOffset.z = m_ObjData.m_BaseHeight + 80;
				// Balls grow three times faster than bullets per extra crystal: with three armed
				// crystals of an element the scale is 1 + 2 * 0.1 * 3 = 1.6.
				pbd.m_Scale = GetScaleFromCrystalNum( (ElementType)i, 3f );

				int num = GetCrystalNum( (ElementType)i );
				if( num > 0 )
				{
					//位置更新
					pbd.m_Effect.SetPos( m_Pos.x + pbd.m_PosOffset.x, m_Pos.y + pbd.m_PosOffset.y, m_Pos.z + pbd.m_PosOffset.z );
					pbd.m_Effect.SetScale( pbd.m_Scale );
					pbd.m_Effect.SetAlpha( m_Alpha );
					pbd.m_Effect.SetVisible( true );
				}
				else
				{
					pbd.m_Effect.SetVisible( false );//不要な場合は隠す
				}
			}
		}		

		/// <summary>
		/// With idx -1 a free slot is chosen: empty, with no reuse wait, tried route by route over
		/// the first 2 routes (3 on Hard), picking at random inside the first route that has one.
		/// Slot numbers run across routes, so with 3 points on route 0 and 4 on route 1, slot 4 is
		/// route 1, point 1. The crystal spawns at that event box's centre with a random element
		/// id. Returns false when no slot is free.
		/// </summary>
		private bool AddCrystal( int idx, float delay )
		{
			CMap map = CMap.GetInstance();

			if( idx == -1 )
			{
				int lrrNum = ( CPlayData.GetInstance().GetDifficultyType() != DifficultyType.Hard )? 2: 3;//暫定
				int idxBackup = 0;

				for( int i = 0; i < lrrNum; i++ )
				{
					if( idx != -1 )
					{
						break;
					}

					int validNum = 0;
					int validOn = 0;
					int mapCrystallNum = map.GetEventPointNum( i );

					for( int j = 0; j < mapCrystallNum; j++ )
					{
						int lrrCrystallNum = idxBackup + j;
						// Slot indexes are used directly from the route point counts, so the
						// points on the routes in use must add up to at most the 16 slots.
						if( m_CrystalDataList[lrrCrystallNum].m_Obj == null && m_CrystalDataList[lrrCrystallNum].m_ReuSetimer <= 0f )
						{
							validNum++;
						}
					}
					if( validNum > 0 )
					{
						int rrr = Utility.RAND_BS( 0, validNum );
						for( int j = 0; j < mapCrystallNum; j++ )
						{
							int lrrCrystallNum = idxBackup + j;
							if( m_CrystalDataList[lrrCrystallNum].m_Obj == null && m_CrystalDataList[lrrCrystallNum].m_ReuSetimer <= 0f )
							{
								if( validOn == rrr )
								{
									idx = lrrCrystallNum;
									break;
								}
								validOn++;
							}
						}
					}
					idxBackup += mapCrystallNum;
				}
			}

			if( idx != -1 )
			{
				int rootID	= -1;
				int pointID	= -1;
				int ll		= idx;
				int lrrNum	= ( CPlayData.GetInstance().GetDifficultyType() != DifficultyType.Hard )? 2: 3;//暫定

				for( int i = 0; i < lrrNum; i++ )
				{
					int mapRouteNum = map.GetEventPointNum( i );
					if( ll < mapRouteNum )
					{
						rootID = i;
						pointID = ll;
						break;
					}
					ll -= mapRouteNum;
				}

				ObjectId objID = (ObjectId)Utility.RAND_MM( (int)ObjectId.ENEMY_CRYSTAL_ELEMENT_NONE, (int)ObjectId.ENEMY_CRYSTAL_ELEMENT_THUNDER );
				Vector3 pos = Work.Vector3.work4;
				CMap.EventPointData routeData = map.GetEventPointData( rootID, pointID );
				pos.x = routeData.m_Box.x + routeData.m_Box.w_half;
				pos.y = routeData.m_Box.y + routeData.m_Box.h_half;
				pos.z = 0;


				CObject_Enemy crystal = (CObject_Enemy)CObjectMan.GetInstance().AddObject( ObjectType.Enemy, objID, 1000, delay );
				crystal.SetObjectForce( ObjectForce.Enemy );
				crystal.SetObjectSubType( ObjectSubType.Crystal );
				crystal.SetPos( pos );
				// The crystal references the demon, which is how ReleaseReference learns that the
				// crystal is gone and frees the slot.
				crystal.Reference( this );

				crystal.ProcEvent( ObjectEventId.CrystalAppear, null, 0 );

				CCrystalData cd = m_CrystalDataList[idx];
				cd.m_Obj = crystal;
				// The new crystal counts for spells and power balls only after this 2-unit arming
				// delay.
				cd.m_Timer = 2f;
				cd.m_ReuSetimer = 0f;

				CSoundMan.GetInstance().PlaySe( SeId.SummonCrystal, pos, 1f );
			}

			return ( idx == -1 )? false: true;
		}
		/// <summary>
		/// With ElementType.Invalid every armed crystal counts. A crystal is counted only if it
		/// exists, has object data and has finished its arming delay.
		/// </summary>
		private int GetCrystalNum()
		{
			return GetCrystalNum( ElementType.Invalid );
		}
		private int GetCrystalNum( ElementType elementType )
		{
			int num = 0;
			for( int i = 0; i < m_CrystalDataList.Length; i++ )
			{
				if( m_CrystalDataList[i].m_Obj != null && m_CrystalDataList[i].m_Obj.m_ObjData != null && m_CrystalDataList[i].m_Timer <= 0f )
				{
					if( elementType == ElementType.Invalid || elementType == (ElementType)m_CrystalDataList[i].m_Obj.m_ObjData.m_ElementType )
					{
						num++;
					}
				}
			}
			return num;
		}
		private ElementType GetCrystalElementType( CCrystalData cd )
		{
			ElementType eletype = ElementType.Invalid;
			if( cd.m_Obj != null && cd.m_Obj.m_ObjData != null && cd.m_Timer <= 0f )
			{
				eletype = (ElementType)cd.m_Obj.m_ObjData.m_ElementType;
			}
			return eletype;
		}
		/// <summary>
		/// Draws a random index below the armed-crystal count, then walks the slots, counting every
		/// slot that holds a crystal, and returns the element of the one reached. Returns Invalid
		/// when no armed crystal exists.
		/// </summary>
		private ElementType GetCrystalUseMagicElementType()
		{
			ElementType eletype = ElementType.Invalid;
			int num = GetCrystalNum();
			if( num > 0 )
			{
				int crystalCounter = 0;
				int rrr = Utility.RAND_BS( 0, num );
				for( int i = 0; i < m_CrystalDataList.Length; i++ )
				{
					if( m_CrystalDataList[i].m_Obj != null )
					{
						if( crystalCounter == rrr )
						{
							eletype = m_CrystalDataList[i].m_Obj.m_ObjData.m_ElementType;
							break;
						}
						crystalCounter++;
					}
				}
			}
			return eletype;
		}

		/// <summary>
		/// Each armed crystal of the element beyond the first adds 0.1 to the damage factor on
		/// Normal and other difficulties, and 0.15 on Hard. Three fire crystals give 1.2, or 1.3 on
		/// Hard.
		/// </summary>
		private float GetAttackRateFromCrystalNum( ElementType eleType )
		{
			float rate = 1f;
			int num = GetCrystalNum( eleType );
			if( num > 1 )
			{
				float rateWork = ( CPlayData.GetInstance().GetDifficultyType() != DifficultyType.Hard )? 0.1f: 0.15f;//暫定
				rate = 1f + ( num - 1 ) * rateWork;
			}
			return rate;
		}
		/// <summary>
		/// Each crystal beyond the first adds 0.1 * rate to the scale; bullets use rate 1, so three
		/// crystals give 1.2.
		/// </summary>
		private float GetScaleFromCrystalNum( ElementType eleType, float rate = 1f )
		{
			float scale = 1f;
			int num = GetCrystalNum( eleType );
			if( num > 1 )
			{
				scale = 1f + ( num - 1 ) * 0.1f * rate;//暫定
			}
			return scale;
		}

		/// <summary>
		/// Creates the element's orbiting effect, makes it reference the demon so its release
		/// reaches ReleaseReference, and sets its ellipse radii and angle offset. Integer
		/// arithmetic gives offsets of 0, 90, 180 and 270 degrees for elements 0 to 3. The growth
		/// factor is reset to 0 before its interpolation starts, and the slot is marked in use.
		/// </summary>
		private void AddPowerBall( ElementType element )
		{
			CObjectMan object_man = CObjectMan.GetInstance();
			CObject_Effect ef = null;

			CPowerBallData	pbd = m_PowerBallDataList[(int)element];

			EffectId efId = EffectId.Invalid;
			switch( element )
			{
			case ElementType.None:
				efId = EffectId.BallOfMagic;
				break;
			case ElementType.Fire:
				efId = EffectId.BallOfFire;
				break;
			case ElementType.Ice:
				efId = EffectId.BallOfIce;
				break;
			case ElementType.Thunder:
				efId = EffectId.BallOfThunder;
				break;
			}
			ef = object_man.AddEffect( efId, 1000 );
			// An empty effect pool leaves this ball unused.
			if( ef == null )
			{
				return;
			}

			ef.SetPos( m_Pos );

			ef.Reference( this );
			pbd.m_Effect = ef;
			pbd.m_Distance.x = 55;//回転したときの左右の（-で左側）
			pbd.m_Distance.y = pbd.m_Distance.x * 0.5f;//回転したときの上下の（-で下側）
			pbd.m_Rotate = ( 360 ) * (int)element / 4;

			pbd.m_Scale = 1f;

			//初期方向へ移動
			pbd.m_Itpl.End();
			pbd.m_Itpl.SetValue( 0f );
			pbd.m_Itpl.Start( CInterpolate.Type.Normal, 0f, 0.5f, 1f );

			pbd.m_bUse = true;
		}
	}
}
