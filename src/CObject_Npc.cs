/*
 * Runs a non-player character as a small state machine. OnInit puts it on the player's side and
 * enters Appear. Each pre-update runs the current state's handler and then UpdateMove. Appear
 * resets offset, scale and alpha and switches to Idle, where movement is zeroed. Attack and damage
 * collisions count only while the object is Idle and not ended. Phase and timer are plain values
 * that callers set and read.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
	public class CObject_Npc : CObject_Character
	{
		private int m_Phase;
		private float m_Timer;

		public CObject_Npc()
			: base( ObjectType.Npc )
		{
		}

		public override void	OnInit()
		{
			base.OnInit();
			
			m_State = State.Invalid;

			SetObjectForce( ObjectForce.Player );

			ChangeState( State.Appear );
		}

		public override void	OnExit()
		{
			// Returning early means base teardown runs only for an object that was initialized.
			if ( !m_bInit )
			{
				return;
			}

			base.OnExit();
		}

		public override void	OnStart()
		{
			base.OnStart();
		}

		public override void	OnUpdatePre()
		{
			if ( IsEnd() )
			{
				return;
			}

			base.OnUpdatePre();

			// Any other state, Invalid included, runs no handler, but UpdateMove below still runs
			// every frame.
			switch( m_State )
			{
				case State.Appear:		UpdateState_Appear();		break;
				case State.Idle:		UpdateState_Idle();			break;
				case State.EventMove:	UpdateState_EventMove();	break;
			}

			// 移動
			UpdateMove();
		}

		public override void	OnUpdatePost()
		{
			if ( IsEnd() )
			{
				return;
			}

			base.OnUpdatePost();
		}

		public override void	OnRender()
		{
			base.OnRender();
		}

		/// <summary>
		/// ダメージを受けた時のコールバック
		/// </summary>
		public override void OnReceivedDamage( Vector3 col_pos, CObject obj, CAttackData atk_data )
		{
		}

		/// <summary>
		/// マップとの当たり判定関数
		/// </summary>
		public override void OnCollideMap( Vector3 col_vec )
		{
		}

		/// <summary>
		/// 汎用的に使用する値を設定
		/// </summary>
		public void	SetPhase( int phase )
		{
			// Nothing in this class reads phase or timer; they are only stored for callers.
			m_Phase = phase;
		}

		/// <summary>
		/// 汎用的に使用する値を設定
		/// </summary>
		public void	SetTimer( float timer )
		{
			m_Timer = timer;
		}

		/// <summary>
		/// 汎用的に使用する値を取得
		/// </summary>
		public int	GetPhase()
		{
			return m_Phase;
		}

		/// <summary>
		/// 汎用的に使用する値を取得
		/// </summary>
		public float	GetTimer()
		{
			return m_Timer;
		}

		/// <summary>
		/// アニメーションセットを設定
		/// </summary>
		protected override void	SetAnimSet()
		{
			// Slot 0 holds the wait set and slot 1 the walk set; within each, index 0 is down, 1
			// left, 2 right and 3 up, as the assigned ids show.
			CAnimSet.CData	wait_data = m_AnimSet.m_Data[ 0 ];
			CAnimSet.CData	walk_data = m_AnimSet.m_Data[ 1 ];

			// Ids other than these two leave the animation data unchanged; NPC_EMIL reuses the
			// player's animation ids.
			switch( ( ObjectId )m_ObjectId )
			{
				case ObjectId.NPC_EMIL:
					wait_data.m_AnimId[ 0 ] = AnimDataId.PLAYER_EMIL_D_WAIT;
					wait_data.m_AnimId[ 2 ] = AnimDataId.PLAYER_EMIL_R_WAIT;
					wait_data.m_AnimId[ 1 ] = AnimDataId.PLAYER_EMIL_L_WAIT;
					wait_data.m_AnimId[ 3 ] = AnimDataId.PLAYER_EMIL_U_WAIT;
					walk_data.m_AnimId[ 0 ] = AnimDataId.PLAYER_EMIL_D_WALK;
					walk_data.m_AnimId[ 2 ] = AnimDataId.PLAYER_EMIL_R_WALK;
					walk_data.m_AnimId[ 1 ] = AnimDataId.PLAYER_EMIL_L_WALK;
					walk_data.m_AnimId[ 3 ] = AnimDataId.PLAYER_EMIL_U_WALK;
				break;

				case ObjectId.NPC_FIZZ:
					wait_data.m_AnimId[ 0 ] = AnimDataId.NPC_FIZZ_D_WAIT;
					wait_data.m_AnimId[ 2 ] = AnimDataId.NPC_FIZZ_R_WAIT;
					wait_data.m_AnimId[ 1 ] = AnimDataId.NPC_FIZZ_L_WAIT;
					wait_data.m_AnimId[ 3 ] = AnimDataId.NPC_FIZZ_U_WAIT;
					walk_data.m_AnimId[ 0 ] = AnimDataId.NPC_FIZZ_D_WALK;
					walk_data.m_AnimId[ 2 ] = AnimDataId.NPC_FIZZ_R_WALK;
					walk_data.m_AnimId[ 1 ] = AnimDataId.NPC_FIZZ_L_WALK;
					walk_data.m_AnimId[ 3 ] = AnimDataId.NPC_FIZZ_U_WALK;
				break;
			}
		}

		/// <summary>
		/// イベント処理
		/// </summary>
		public override void	ProcEvent( ObjectEventId ev, CObject obj = null, int param = 0 )
		{
		}

		public override void ReleaseReference( CObject obj )
		{
			// A null reference is ignored rather than passed to the base class.
			if ( obj == null )
			{
				return;
			}

			base.ReleaseReference( obj );
		}

		/// <summary>
		/// 攻撃当たり判定を受けるかどうか
		/// </summary>
		/// <returns><c>true</c>受け取る場合.</returns>
		public override bool	IsValidColision_Attack()
		{
			// Both the base rule and IsReceiveDamage must hold for the collision to count.
			return 	base.IsValidColision_Attack() &&
					IsReceiveDamage();
		}

		/// <summary>
		/// 攻撃当たり判定を受けるかどうか
		/// </summary>
		/// <returns><c>true</c>受け取る場合.</returns>
		public override bool	IsValidColision_Damage()
		{
			return 	base.IsValidColision_Damage() &&
					IsReceiveDamage();
		}

		/// <summary>
		/// ダメージを受けるかどうか
		/// </summary>
		/// <returns><c>true</c>受け取る場合.</returns>
		protected override bool	IsReceiveDamage()
		{
			if ( IsEnd() )
			{
				return false;
			}

			// Only Idle accepts damage, so Appear, EventMove and any other state reject hits.
			if ( m_State != State.Idle )
			{
				return false;
			}

			return true;
		}

		//! ステートの更新
		private void	UpdateState_Appear()
		{
			// Appear lasts a single update: it resets the look and switches to Idle at once.
			SetPosOffset( 0.0f, 0.0f, 0.0f );
			SetScale( 1.0f, 1.0f );
			SetAlpha( 1.0f );

			ChangeState( State.Idle );
		}

		//! ステートの更新
		private void	UpdateState_Idle()
		{
			// 移動しない
			m_Move.x = 0.0f;
			// Zeroed every Idle frame, so the UpdateMove call that follows moves nothing.
			m_Move.y = 0.0f;
			m_Move.z = 0.0f;
		}

		/********************************/
		//! プロセスの更新関数.
		/********************************/
		protected override void ProcReleaseReferenceObject( RefObjId ro_id )
		{
			base.ProcReleaseReferenceObject( ro_id );
		}
	}
}
