/*
 * Base type for game objects. It holds the shared state: type, force and group, raw and derived
 * position with offsets and an optional ride parent, facing, move and knockback vectors, bounce
 * physics, animation, shadow sprite, collision boxes and status. OnInit must follow SetObjectId
 * because it loads the object data from that id. After that, most other methods read the data
 * without a check. Each frame, OnUpdatePre clears m_Move and saves the previous position.
 * OperatePeripheral or subclass logic then fills m_Move, UpdateMove applies it and rebuilds the
 * boxes, and OnUpdatePost derives facing and animation from that move. Static counters and scratch
 * buffers are shared by every instance, and End and OnExit close an object's lifetime.
 */
using UnityEngine;
using System;

using Telvefen;
using Telvefen.Lib;

namespace Telvefen
{
public class 
CObject : CReferenceCounter
{
	/// <summary>
	/// Reason an object ended. End stores it and GetEndType returns it. It is Invalid from OnInit
	/// until End runs, and Num equals the count of entries from None through Abort.
	/// </summary>
	public enum
	EndType				: int
	{
		Invalid = -1,	//!< 無効値
		
		None = 0,		//!< なし
		Defeat,			//!< 倒されて
		GiveDamage,		//!< ダメージを与えて
		ReceiveDamage,	//!< ダメージを受けて
		CollideObject,	//!< オブジェクトと衝突して
		CollideMap,		//!< マップと衝突して
		Timeout,		//!< 寿命が来て
		OutOfScreen,	//!< 画面外に出て
		FallGround,		//!< 地面に落ちて
		MoveEnd,		//!< 移動終了で
		
		Abort,		//!< 強制終了

		Num
	};
	
	/// <summary>
	/// Scratch vector shared by all instances. InitCollision passes it by ref to the animation size
	/// query, so its contents hold only until the next such call.
	/// </summary>
	protected static UnityEngine.Vector2		s_WorkVec = new Vector2();
	/// <summary>
	/// One damage record shared by every instance; GetDamageData returns this same object whichever
	/// instance is asked.
	/// </summary>
	protected static CDamageData				s_DamageData = new CDamageData();

	/// <summary>
	/// Base shadow opacity. OnRender multiplies it by m_Alpha and then by the height fade.
	/// </summary>
	public const float		SHADOW_ALPHA = 0.5f;
	
	/// <summary>
	/// Next serial handed out by OnInit. Values run 0 to 9998 and then wrap, which keeps every
	/// serial below the 10000 multiplier in GetSortKey.
	/// </summary>
	private static int s_SerialCount = 0;
	/// <summary>
	/// End copies this counter into m_EndNo and then increments it, so end numbers rise in the
	/// order objects ended. Only End changes it.
	/// </summary>
	private static int s_EndCount    = 0;

	/// <summary>
	/// OnInit does not touch m_Type, m_SubID, m_Priority, m_bVisible or m_ObjectId, so these
	/// survive re-initialisation and keep whatever was last set.
	/// </summary>
	private ObjectType			m_Type			= ObjectType.Invalid;
	private int					m_SubID			= -1;
	private ObjectSubType		m_SubType		= ObjectSubType.Invalid;

	//! 勢力
	private ObjectForce			m_Force			= ObjectForce.Invalid;

	//! 所属グループ
	private int					m_Group			= -1;

	//! プライオリティ
	private int					m_Priority		= 1000;

	//! オブジェクト通し番号
	private int					m_SerialNo		= -1;

	//! 終了通し番号
	private int					m_EndNo			= -1;
	
	//! 終了フラグ
	private bool				m_bEnd			= false;

	//! 終了タイプ
	private EndType				m_EndType		= EndType.Invalid;

	//! 吹きとばし移動ベクトル
	protected Vector2			m_MoveBlow		= new Vector2();

	//! 吹きとばし移動フラグ
	protected bool				m_bMoveBlow		= false;

	//! 開始までの遅延フラグ
	private bool				m_bStartDelay		= false;

	//! 開始遅延タイマー
	private float				m_StartDelayTimer	= 0.0f;

	//! 親オブジェクト
	protected CObject			m_ObjRide			= null;

	//! ターゲット
	protected CObject			m_Target			= null;

	//! オブジェクトデータ
	protected CDBObjectData		m_ObjData			= null;

	//! アニメ状態
	private AnimState			m_AnimState		= AnimState.Invalid;
	
	//! 前回のアニメ状態
	private AnimState			m_AnimStatePrev	= AnimState.Invalid;

	//! アニメループフラグ
	private bool				m_bAnimLoop		= true;

	//! オブジェクト情報
	protected ObjectId			m_ObjectId		= ObjectId.Invalid;

	//! オブジェクト攻撃データ（移動時に上書きされてしまうので退避しておく用）
	protected CAttackData		m_ObjAtkData		= new CAttackData();

	//! ゲーム上の位置
	protected Vector2			m_PosGameObj		= new Vector2();

	//! 座標
	protected Vector3			m_Pos				= new Vector3();

	//! 座標(offset等を含まない状態)
	protected Vector3			m_PosRaw			= new Vector3();

	//! 前回座標
	protected Vector3			m_PosPrev			= new Vector3();

	//! 座標オフセット
	protected Vector3			m_PosOffset			= new Vector3();

	//! 画像オフセット補正値(揺れ等用）
	protected Vector3			m_PosOffsetShake	= new Vector3();

	//! オブジェクトの向き
	protected Vector3			m_DirVec			= new Vector3();

	//! 移動ベクトル
	protected Vector3			m_Move				= new Vector3();

	//! 前回移動ベクトル
	protected Vector3			m_MoveLast			= new Vector3();

	//! 移動方向ベクトル
	protected Vector3			m_MoveDir			= new Vector3();

	//! アニメ更新速度処理比率_ステータス
	protected float				m_AnimSpeedRate_Status	= 1.0f;
	
	//! アニメ更新速度処理比率_アクション
	protected float				m_AnimSpeedRate_Action	= 1.0f;

	//! タッチ位置
	protected Vector2			m_OperateTargetPos		= new Vector2();

	//! タッチで指定している物かどうか（ドラッグ操作できるかどうか）
	protected bool				m_bValidTouchArea		= false;

	//! ドラッグ操作対象のタッチID
	protected int				m_TouchID				= -1;

	//! オブジェクトの向き
	protected CharaDir			m_CharaDir				= CharaDir.Invalid;
	
	//! 前回オブジェクトの向き
	protected CharaDir			m_CharaDirPrev			= CharaDir.Invalid;

	//! 向きを固定するフラグ
	protected bool				m_bFixDir				= false;

	//! 向きを固定するフラグ
	protected bool				m_bFixDirFirst			= false;

	//! 移動不許可フラグ
	protected bool				m_bDisableMove			= false;

	//! イベントモード待機フラグ
	protected bool				m_bEventModeWait		= false;

	//! マップ上の配置
	protected Vector2			m_MapPartsPos			= new Vector2();

	//! スケール
	protected Vector2			m_Scale					= new Vector2();

	//! α値
	protected float				m_Alpha					= 1.0f;

	//! バウンド時の重力の大きさ比率
	protected float				m_BoundGravityRate		= 1.0f;

	//! バウンド力
	protected float				m_BoundPower			= 0.0f;
	
	//! バウンド速度
	protected float				m_BoundSpeed			= 0.0f;

	//! バウンド回数
	protected int				m_BoundCount			= 0;

	//! バウンドフラグ
	protected bool				m_bBound				= false;

	//! アニメ
	protected CAnimation		m_Anim				= null;

	//! アニメセット
	protected CAnimSet			m_AnimSet			= null;

	//! アニメ使用
	protected bool				m_bUseAnim			= false;

	//! 影スプライト
	protected CSpriteSimple		m_Spr_Shadow			= null;
	
	//! 表示判定
	protected CBox				m_ColDisp				= new CBox();

	//! キャラ判定
	protected CCollisionData	m_ColChara				= new CCollisionData( 16, 0, 0 );

	//! マップ判定
	protected CCollisionData	m_ColMap				= new CCollisionData( 16, 0, 0 );

	//! 攻撃判定有効フラグ
	protected bool				m_bValidCollision_Attack	= true;

	//! ダメージ判定有効フラグ
	protected bool				m_bValidCollision_Damage	= true;

	//! マップ判定有効フラグ
	protected bool				m_bValidCollision_Map		= true;

	//! ベース完成テータス変化データ
	protected CBaseStatusData	m_BaseStatusData		= new CBaseStatusData();

	//! 移動速度補正比率_ステータス
	protected float				m_MoveSpeedRate_Status	= 1.0f;
	
	//! 移動速度処理比率_アクション
	protected float				m_MoveSpeedRate_Action	= 1.0f;

	//! マップ判定を無効にするフラグ
	protected bool				m_bIgnoreMapCollision	= false;

	//! 画面内フラグ
	protected bool				m_bInScreen				= false;

	//! 表示フラグ
	protected bool				m_bVisible				= true;

	//! 角度補正角度（度数）
	protected float				m_AdjustAngle			= 0.0f;

	//! 角度補正角度補正最大値
	protected float				m_AdjustAngleMax		= 0.0f;

	//! 角度補正角度補正最大値下限値
	protected float				m_AdjustAngleMaxMin		= 0.0f;

	//! 角度補正角度最大値補正減速値
	protected float				m_AdjustAngleMaxAttenuation	= 0.0f;

	//! 角度補正角度間隔
	protected float				m_AdjustAngleInterval	= 0.0f;

	//! 角度補正タイマー
	protected float				m_AdjustAngleTimer		= 0.0f;
	
	//! 角度補正間隔
	protected float				m_AdjustAngleTimeInterval		= 0.0f;
	
	//! 索敵角度
	protected float				m_SearchAngle			= 0.0f;

	//! 索敵距離
	protected float				m_SearchDistance		= 0.0f;

	//! ホーミングフラグ
	protected bool				m_bHoming				= false;

	/// <summary>
	/// Set as the last step of OnInit and cleared by OnExit. OnExit returns early while it is
	/// false, so an OnExit without a completed OnInit, or a second OnExit, does nothing.
	/// </summary>
	protected bool				m_bInit					= false;

	//! オブジェクト参照情報
	public	CObject				m_Prev					= null;
	public	CObject				m_Next					= null;
	
	/// <summary>
	/// Only the type is fixed at construction; OnInit resets the rest each time it runs.
	/// </summary>
	public
	CObject( ObjectType type )
	{
		m_Type		= type;
	}
	
	public virtual void	
	OnInit()
	{
		// The serial is the tiebreak in GetSortKey. The wrap at 9999 keeps it from spilling into
		// the y part of that key.
		m_SerialNo = s_SerialCount;
		s_SerialCount++;
		if ( s_SerialCount >= 9999 )
		{
			s_SerialCount = 0;
		}
		
		// -1 means no end number yet, until End assigns one.
		m_EndNo		= -1;
		m_SubType	= ObjectSubType.Invalid;
		m_Force		= ObjectForce.None;

		m_Group = -1;
		
		m_ObjRide	= null;
		m_Target	= null;
		m_ObjData	= null;

		// m_PosRaw is the base that UpdatePos combines with a ride parent's position to produce
		// m_Pos, so all three start together at the origin.
		m_Pos.x = m_Pos.y = m_Pos.z = 0.0f;
		m_PosRaw.x = m_PosRaw.y = m_PosRaw.z = 0.0f;
		m_PosPrev.x = m_PosPrev.y = m_PosPrev.z = 0.0f;
		
		
		m_PosOffset.x = m_PosOffset.y = m_PosOffset.z = 0.0f;
		m_PosOffsetShake.x = m_PosOffsetShake.y = m_PosOffsetShake.z = 0.0f;
		
		// The default facing vector (0,1) is read as Down by GetCharaDirFromVector, which matches
		// the SetCharaDir(Down) call further on.
		m_DirVec.x = 0.0f;		m_DirVec.y = 1.0f;		m_DirVec.z = 0.0f;

		m_Move.x	= 0.0f;
		m_Move.y	= 0.0f;
		m_Move.z	= 0.0f;
		m_MoveLast.x	= 0.0f;
		m_MoveLast.y	= 0.0f;
		m_MoveLast.z	= 0.0f;
		m_MoveDir.x	= 0.0f;
		m_MoveDir.y	= 1.0f;
		m_MoveDir.z	= 1.0f;

		//アニメ状態
		m_AnimState			= AnimState.Invalid;
		m_AnimStatePrev		= AnimState.Invalid;

		//アニメループフラグ
		m_bAnimLoop = true;

		//アニメ更新速度
		m_AnimSpeedRate_Status	= 1.0f;
		m_AnimSpeedRate_Action	= 1.0f;

		// Animation stays off unless InitAnim finds an entry for the starting state and facing.
		m_bUseAnim = false;

		m_OperateTargetPos.x = 0.0f;
		m_OperateTargetPos.y = 0.0f;
		// A touch id of -1 means no touch is tracked for drag movement in OperatePeripheral.
		m_TouchID = -1;
		m_bValidTouchArea = false;
		
		m_CharaDir			= CharaDir.Invalid;
		m_CharaDirPrev		= CharaDir.Invalid;
		m_bFixDir			= false;
		m_bFixDirFirst		= false;

		m_bDisableMove		= false;
		m_bEventModeWait	= false;

		m_MapPartsPos.x = 0.0f;
		m_MapPartsPos.y = 0.0f;
		m_Scale.x = 1.0f;
		m_Scale.y = 1.0f;

		m_Alpha				= 1.0f;
		
		m_BoundGravityRate	= 1.0f;
		m_BoundPower   		= 0.0f;
		m_BoundSpeed   		= 0.0f;
		m_BoundCount   		= 0;
		m_bBound   				= false;
		
		// Collision starts fully enabled. The zero-size check below and InitCollision can switch
		// parts of it off from the data.
		m_bValidCollision_Attack 	= true ;
		m_bValidCollision_Damage 	= true;
		m_bValidCollision_Map	 	= true;
		m_bIgnoreMapCollision   	= false;
		m_bInScreen							= false;

		m_EndType			= EndType.Invalid;
		
		//ステータス系
		m_BaseStatusData.Clear();
		m_MoveSpeedRate_Status	= 1.0f;
		m_MoveSpeedRate_Action	= 1.0f;

		//角度補正系
		m_AdjustAngle					= 0.0f;
		m_AdjustAngleMax				= 0.0f;
		m_AdjustAngleMaxMin				= 0.0f;
		m_AdjustAngleMaxAttenuation		= 0.0f;
		m_AdjustAngleInterval			= 0.0f;
		m_AdjustAngleTimer				= 0.0f;
		m_AdjustAngleTimeInterval		= 0.0f;

		//ホーミング系
		m_SearchAngle			= 0.0f;
		m_SearchDistance		= 0.0f;
		m_bHoming				= false;

		m_bEnd				= false;
		m_EndType			= EndType.Invalid;
		
		m_MoveBlow.x			= 0.0f;
		m_MoveBlow.y			= 0.0f;
		m_bMoveBlow				= false;
		m_bStartDelay			= false;
		m_StartDelayTimer		= 0.0f;
		
		// Without an id, m_ObjData stays null. Later steps such as InitAnim read m_ObjData without
		// a check, so the id has to be set before OnInit.
		if( m_ObjectId  != ObjectId.Invalid )
		{
			m_ObjData = CDBParam.GetObjectData( m_ObjectId );
		
			// Hp starts full: both current and maximum take the data's Hp.
			m_BaseStatusData.m_Hp		= m_ObjData.m_Hp;
			m_BaseStatusData.m_HpMax	= m_ObjData.m_Hp;
			
			// SetScale rebuilds the collision boxes, which reads m_ObjData, so it can only run
			// after the lookup above.
			SetScale( 1.0f );
			
			// When the character box and the map box both have zero width and height, the object
			// takes no part in attack, damage or map collision.
			if( m_ObjData.m_ColCharaW == 0 &&
				m_ObjData.m_ColCharaH == 0 &&
				m_ObjData.m_ColMapW == 0&&
				m_ObjData.m_ColMapH == 0
			)
			{
				m_bValidCollision_Attack = false;
				m_bValidCollision_Damage = false;
				m_bValidCollision_Map = false;
			}
			
		}

		m_ObjAtkData.Clear();
		
		// With bSetOpt false, only m_CharaDir changes and no animation setup runs. InitAnim below
		// reads this facing to pick the first clip.
		SetCharaDir( CharaDir.Down, false );

		if( m_ObjData != null )
		{
			//影スプライト
			if( m_ObjData.m_bDispShadow == true )
			{
				// The shadow sprite is requested only when the data asks for a shadow. OnRender
				// draws it under the same data flag.
				m_Spr_Shadow = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteDataId( SpriteDataId.COMMON_SHADOW );
			}
		}
		
		//Anim
		InitAnim();
		
		// Boxes are cleared and rebuilt after InitAnim because InitCollision sizes the display box
		// from the animation's reported size.
		m_ColChara.Clear();
		m_ColDisp.Clear();
		m_ColMap.Clear();
		
		InitCollision();
		
		m_bInit = true;
	}
	
	public virtual void	
	OnExit()
	{
		// This guard makes OnExit a no-op before a completed OnInit and on a repeat call.
		if( m_bInit == false )
		{
			return;
		}
		
		// Each owned resource is shut down and its field nulled, so the next OnInit builds fresh
		// ones.
		if( m_Spr_Shadow != null )
		{
			m_Spr_Shadow.OnDestroy();
			m_Spr_Shadow = null;
		}
		
		if( m_AnimSet != null )
		{
			m_AnimSet.OnExit();
			m_AnimSet = null;
		}
		
		if( m_Anim != null )
		{
			m_Anim.OnExit();
			m_Anim = null;
		}
		
		m_ObjData = null;

		m_ObjAtkData.Clear();

		// SetTarget(null) first drops this object's reference on its target. The object manager's
		// ReleaseReferenceAll is then given this object, which matches ReleaseReference below,
		// where a holder drops a target equal to the object passed in.
		SetTarget( null );
		
		CObjectMan pOM = CObjectMan.GetInstance();
		if( pOM != null )
		{
			pOM.ReleaseReferenceAll( this );
		}

		m_bInit = false;

		return;
	}
	
	public virtual void	
	OnStart()
	{
		// This clears the end flag and any pending start delay, so a delay set through
		// SetStartDelay before OnStart is lost; it has to be set afterwards.
		m_bEnd = false;

		m_bStartDelay			= false;
		m_StartDelayTimer		= 0.0f;
	}

	public void
	OnUpdateDelay()
	{
		// The delay is counted down by frame time and ends once it reaches zero, with the timer
		// clamped to 0. For example, 0.5 at a frame time of 0.016 leaves 0.004 after 31 calls and
		// ends on the 32nd.
		if( m_bStartDelay == false )
		{
			return;
		}
		
		m_StartDelayTimer -= CSystem.GetInstance().GetFrameTime();

		if( m_StartDelayTimer <= 0.0f )
		{
			m_StartDelayTimer = 0.0f;
			m_bStartDelay = false;
		}
	}

	public virtual void	
	OnUpdatePre()
	{
		//移動ベクトルをクリア
		m_Move.x = m_Move.y = 0.0f;
		
		//一時的に指定した向きを固定するフラグをOFF
		m_bFixDirFirst = false;

		//前回位置更新
		UpdatePosPrev();

		// A ride parent takes precedence over bouncing. While one is set, UpdateBound is not
		// called, so a bounce started on a riding object stays frozen and its z follows m_PosRaw
		// plus the parent.
		if( m_ObjRide != null )
		{
			//親オブジェクト追従時の座標更新
			UpdatePos();
		}
		else
		{
			if( m_bBound == true )
			{
				UpdateBound();
				
				// UpdateBound clears m_bBound through EndBound on the landing that ends the
				// sequence. OnFallGround therefore fires once per bounce sequence, on that frame.
				if( m_bBound == false )
				{
					//落下終了時
					OnFallGround();
				}
			}
		}
	}
	
	public virtual void	
	OnUpdatePost()
	{
		//前回向き更新
		m_CharaDirPrev	= m_CharaDir;
		
		// Facing is taken from this frame's movement. m_CharaDirPrev is saved first so that
		// SetupAnimParam can see whether the facing changed.
		Vector3		v;
		v = new Vector3();
		
		// A fixed facing is overridden for one frame by m_bFixDirFirst, which OnUpdatePre clears
		// again on the next frame.
		if( m_bFixDir == false || m_bFixDirFirst == true )
		{
			//移動ベクトルから方向を更新
			CharaDir	dir;
			
			dir = CharaDir.Invalid;
			
			if( dir == CharaDir.Invalid )
			{
				v.x = m_Move.x;		v.y = m_Move.y;		v.z = m_Move.z;
				dir = GetCharaDirFromVector( v );
				// A zero or exactly diagonal move gives Invalid, for example m_Move (3,3). Facing
				// then falls back to m_DirVec, and if that is also tied the facing stays as it
				// was.
				if( dir == CharaDir.Invalid )
				{
					v.x = m_DirVec.x;		v.y = m_DirVec.y;		v.z = m_DirVec.z;
					dir = GetCharaDirFromVector( v );
				}
			}

			if( dir != CharaDir.Invalid )
			{
				// bSetOpt is false here so the axis-aligned vector for the facing does not
				// overwrite m_MoveDir or m_DirVec.
				SetCharaDir( dir, false );
			}

			if( m_Move.x != 0.0f ||
				m_Move.y != 0.0f ||
				m_Move.z != 0.0f
			)
			{
				//移動方向ベクトル
				m_DirVec.x = m_MoveDir.x;
				m_DirVec.y = m_MoveDir.y;
			}
		}

		//アニメ更新
		if( m_bUseAnim == true )
		{
			// The two speed rates multiply. For example, status 0.5 and action 2.0 give a rate of
			// 1.0.
			SetupAnimParam();
			
			m_Anim.SetAnimSpeedRate( m_AnimSpeedRate_Action * m_AnimSpeedRate_Status );
			m_Anim.OnUpdate();
		}
	}
	
	public virtual void
	OnRender()
	{
		if( IsEnd() )
		{
			return;
		}

		// Objects whose data has m_bDisp false draw nothing, not even a shadow, and do not add to
		// the render count.
		if( m_ObjData.m_bDisp == false )
		{
			return;
		}

		Vector3		shift;
		shift = CGameCamera.GetPosShift();

		//キャラ
		if( m_bUseAnim == true )
		{
			// The position plus both offsets is truncated to whole units per axis before the
			// camera shift is added.
			m_Anim.SetPos
			(
				shift.x + (int)( m_Pos.x + m_PosOffset.x + m_PosOffsetShake.x ),
				shift.y + (int)( m_Pos.y + m_PosOffset.y + m_PosOffsetShake.y ),
				shift.z + (int)( m_Pos.z +  m_PosOffset.z +  m_PosOffsetShake.z )
			);
			
			m_Anim.SetAlpha( m_Alpha );
			m_Anim.OnRender();
		}
		
		//影
		if( m_ObjData.m_bDispShadow == true )
		{
			CDBSpriteData pSD = CDBParam.GetSpriteData( SpriteDataId.COMMON_SHADOW );
		
			float fAlpha;

			//とりあえず高さのみで判定
			fAlpha = Utility.LIMIT_F( 1.0f - ( m_Pos.z / 1000.0f ), 0.0f, 1.0f );
			
			float	scale;
			float	alpha;
			
			// The scale maps the data's shadow size onto the shadow sprite's display width, then
			// applies the base scale and m_Scale.x. For example, size 32 on a 64-wide sprite with
			// base 1 and scale 2 gives 1.0, before the fade shrinks it.
			scale = (float)( m_ObjData.m_ShadowSize ) / (float)( pSD.m_DispW ) * m_ObjData.m_BaseScale * m_Scale.x;
			alpha = SHADOW_ALPHA * m_Alpha;
			
			// The shadow is placed from x and y only, unlike the character position above, which
			// also carries z.
			m_Spr_Shadow.SetPos
			(
				shift.x + (int)( m_Pos.x + m_PosOffset.x + m_PosOffsetShake.x ),
				shift.y + (int)( m_Pos.y + m_PosOffset.y + m_PosOffsetShake.y )
 			);			
			m_Spr_Shadow.SetScale( scale * fAlpha );
			m_Spr_Shadow.SetAlpha( alpha * fAlpha );
			
			m_Spr_Shadow.OnRender();
		}

		//描画オブジェクトカウント
		if( CObjectMan.GetInstance() != null )
		{
			CObjectMan.GetInstance().m_RenderCount ++;
		}
	}
	
	/// <summary>
	/// These callbacks are empty in the base type. Of them, this class itself calls only
	/// OnFallGround, from OnUpdatePre when a bounce ends.
	/// </summary>
	public virtual void
	OnGivenDamage( Vector3 col_pos, CObject obj, CAttackData atk_data, CDamageData dmg_data )
	{
		return;
	}
	
	public virtual void
	OnReceivedDamage( Vector3 col_pos, CObject obj, CAttackData atk_data )
	{
		return;
	}
	
	public virtual void
	OnCollideMap( Vector3 col_vec )
	{
		return;
	}
	
	public virtual void
	OnFallGround()
	{
		return;
	}
	
	public virtual void
	OnMoveEnd()
	{
		return;
	}
	
	public virtual void
	OperatePeripheral()
	{
		// With movement disabled, the method returns before touching m_Move, so that vector keeps
		// whatever OnUpdatePre or other code left in it.
		if( m_bDisableMove != false )
		{
			return;
		}
		
		{
			Vector2		resolution;

			resolution = CSystem.GetInstance().GetResolution( Telvefen.Lib.ResolutionType.Application );

			float			move_speed;
			CTouch			pTouch;
			CVirtualPad		pVpad;
			Vector2			move_vector;

			move_speed = GetMoveSpeed();
			// move_vector is a struct copy of a shared work buffer. Both of its components are
			// assigned by the button checks below before anything reads them.
			move_vector = Lib.Work.Vector2.work1;

			Vector2		stick;
			
			stick = new Vector2();
			
			pTouch = CTouch.GetInstance();
			pVpad = CVirtualPad.GetInstance();
			
			//パッド入力値移動
			stick = pVpad.GetStickValue();

			//キーからベクトルを取得
			if( pVpad.IsOn( BtnId.DLU ) != false )
			{
				// When opposite buttons are both held, up wins over down and left over right,
				// because the first matching branch is taken.
				move_vector.y = -1.0f;
			}
			else if( pVpad.IsOn( BtnId.DLD ) != false )
			{
				move_vector.y = 1.0f;
			}
			else
			{
				move_vector.y = 0.0f;
			}

			if( pVpad.IsOn( BtnId.DLL ) != false )
			{
				move_vector.x = -1.0f;
			}
			else if( pVpad.IsOn( BtnId.DLR ) != false )
			{
				move_vector.x = 1.0f;
			}
			else
			{
				move_vector.x = 0.0f;
			}

			if( move_vector.x != 0.0f ||
				move_vector.y != 0.0f
			)
			{
				//正規化
				Lib.Math.Vector2.Normalize( ref move_vector );
			}
			
			//スティックからベクトルを取得
			if( move_vector.x == 0 && move_vector.y == 0 )
			{
				// The stick is read only when no direction button is held. It is normalised too,
				// so any nonzero tilt moves at full speed.
				move_vector.x = stick.x;
				move_vector.y = -stick.y;		//上方向がマイナスなので呑み込む

				if( move_vector.x != 0.0f ||
					move_vector.y != 0.0f
				)
				{
					//正規化
					Lib.Math.Vector2.Normalize( ref move_vector );
				}
			}

			//リミッターを掛ける
			move_vector.x = Utility.LIMIT_F( move_vector.x, -1.0f, 1.0f );
			move_vector.y = Utility.LIMIT_F( move_vector.y, -1.0f, 1.0f );

			//タッチ入力による移動
			if( move_vector.x == 0.0f &&
				move_vector.y == 0.0f
			)
			{
				// Touch steering is tried only when neither buttons nor stick gave a direction and
				// the virtual pad reports a valid trackpad.
				if( pVpad.IsValidTrackPad() == true )
				{
					if( pVpad.IsValid( BtnId.Trackpad ) == true )
					{
						switch( CConfigData.GetInstance().GetTouchOperateType() )
						{
						// Mouse mode steers toward a target point. The target starts at the
						// object's position when a drag begins and then moves by the finger's drag
						// times the configured rate, so the object follows relative drags instead
						// of jumping to the touch.
						case TouchOperateType.Mouse:
							m_Move.x = 0.0f;
							m_Move.y = 0.0f;
							
							if( m_bValidTouchArea == false )
							{
								if( pTouch.IsTrigger() == true )
								{
									// A new drag is picked only when none is active. Among the
									// first nine touch slots, the first one that was just pressed
									// and is not claimed by the virtual pad becomes the tracked
									// touch.
									m_TouchID = -1;
									
									//操作領域を指定していない場合、タッチした場所を確認して、対象のタッチを探す
									for( int i = 0; i < 9; i ++ )
									{
										int		id;

										id = pTouch.GetTouchIDFromIndex( i );

										if( pTouch.IsTriggerFromIndex( i ) == true &&
											pVpad.IsUsedTouchID( id ) == false
										)
										{
											m_TouchID = id;
											break;
										}
									}

									if( m_TouchID != -1 )
									{
										CBox		box;

										Vector2		pos;

										box = Lib.Work.Box.work1;
											
										pos = pTouch.GetPosFromTouchID( m_TouchID );
										
										//判定用エリア定義
										box.x = 0.0f;
										box.y = 0.0f;
										// Only a tracked touch that lies inside the 0..720 by
										// 0..540 area starts a drag; anywhere else,
										// m_bValidTouchArea stays false.
										box.w = 720.0f;
										box.h = 540.0f;
										
										if( Collision.IsOnArea2D( pos, box ) == true )
										{
											m_OperateTargetPos.x = m_Pos.x;
											m_OperateTargetPos.y = m_Pos.y;

											m_bValidTouchArea = true;
										}
									}
								}
							}
							
							
							if( m_TouchID != -1 )
							{
								//タッチ 目標位置設定
								if( m_bValidTouchArea == true && 
									pTouch.IsOnFromTouchID( m_TouchID ) == true
								)
								{
									Vector2		vMove;

									//移動量
									float			len_tap;
									float			rate;
									
									rate = CConfigData.GetInstance().GetMouseOperateRate();
									
									vMove = pTouch.GetPosMoveFromTouchID( m_TouchID );
									
									//目標位置更新
									m_OperateTargetPos.x += vMove.x * rate;
									m_OperateTargetPos.y += vMove.y * rate;
		
									//目標位置までの移動
									move_vector.x = m_OperateTargetPos.x - m_Pos.x;
									move_vector.y = m_OperateTargetPos.y - m_Pos.y;

									len_tap = move_vector.magnitude;
									if( len_tap > 0.0f )
									{
										//移動スピードを越えないように
										move_speed = Mathf.Min( move_speed, len_tap );

										//正規化
										Lib.Math.Vector2.Normalize( ref move_vector );
										
										m_MoveDir.x = move_vector.x;
										m_MoveDir.y = move_vector.y;
			
										m_Move.x = move_vector.x * move_speed;
										m_Move.y = move_vector.y * move_speed;
									}
								}
								
								int index;	//タッチインデックス
								
								//操作対象のタッチが離されていたら、強制開放
								index = pTouch.GetIndexFromTouchID( m_TouchID );
								
								// A drag ends when the tracked touch is gone (index -1) or
								// released. m_TouchID keeps its value, but only a fresh press can
								// start a new drag.
								if( index == -1 || 
									pTouch.IsReleaseFromIndex( index ) == true
								)
								{
									m_bValidTouchArea = false;
								}
							}
							break;
						case TouchOperateType.Tablet:

							//現状はトラックパッド前提
							if( pVpad.IsOn( BtnId.Trackpad ) == true )
							{
								//トラックパッド 方向設定
								Vector2			vTpad;
								Vector3			vShift;

								vTpad = pVpad.GetTrackPadValue();
								vShift = CGameCamera.GetPosShift();

								// Tablet mode maps the trackpad value from 0..1 to -1..1 around
								// the centre and normalises it. For example, (0.75,0.5) becomes
								// (0.5,0) and then (1,0), so any off-centre press moves at full
								// speed.
								move_vector.x = ( vTpad.x - 0.5f ) * 2.0f;
								move_vector.y = ( vTpad.y - 0.5f ) * 2.0f;
								
								float		len_vMove;
								
								len_vMove = move_vector.magnitude;
								
								if( len_vMove > 0 )
								{
									//正規化
									Lib.Math.Vector2.Normalize( ref move_vector );
									
									m_MoveDir.x = move_vector.x;
									m_MoveDir.y = move_vector.y;

									m_Move.x = move_vector.x * move_speed;
									m_Move.y = move_vector.y * move_speed;
								}
								else
								{
									m_Move.x = 0.0f;
									m_Move.y = 0.0f;
								}
								
							}
							
							break;
						}
					}
				}
			}
			
			//移動指示がされていなければ何もなし
			if( move_vector.x != 0.0f ||
				move_vector.y != 0.0f 
			)
			{
				//移動方向ベクトル
				m_MoveDir.x = move_vector.x;
				// These last steps apply to every input source. m_MoveDir keeps the last nonzero
				// direction while idle, and m_Move is rewritten from move_vector and the possibly
				// capped speed, replacing what the touch cases wrote.
				m_MoveDir.y = move_vector.y;
			}

			m_Move.x = move_vector.x * move_speed;
			m_Move.y = move_vector.y * move_speed;
		}

	}
	
	public bool
	CheckCollision_Chara( Vector3 pos )
	{
		// These are thin wrappers that test against this object's character box.
		return Collision.Check( pos, m_ColChara );
	}
	
	public bool
	CheckCollision_Chara( CCollisionData cd )
	{
		return Collision.Check( cd, m_ColChara );
	}
	
	public bool
	CheckCollision_Chara( ref Vector3 rColPos, CCollisionData cd )
	{
		// The ref overload passes rColPos through so that Collision.Check can write a position
		// back into it.
		return Collision.Check( ref rColPos, cd, m_ColChara );
	}


	public bool
	CheckCollision_Map( ref Vector3 rColPos, CCollisionData cd )
	{
		// This works like the character check but against the map box.
		return Collision.Check( ref rColPos, cd, m_ColMap );
	}
	
	public void
	UpdateBound()
	{
		if( m_bBound == false )
		{
			return;
		}

		float	gravity;
		
		// Each step, the bounce speed falls by 0.8 times the gravity rate, scaled by the time
		// conversion rate, and the speed is added to z.
		gravity = 0.8f * m_BoundGravityRate;
		
		m_BoundSpeed -= gravity * CSystem.GetInstance().GetTimeConvertRate();
		m_Pos.z += m_BoundSpeed;
		
		if( m_Pos.z <= 0.0f )
		{
			m_Pos.z = 0.0f;
			
			// On landing, z is clamped to 0 and the power halves. The bounce ends if no hops
			// remain or the halved power is at or below gravity; otherwise a new hop starts with
			// the halved power as its upward speed.
			m_BoundPower *= 0.5f;
			
			// For example, with gravity 0.8, power 6 and count 2, the landings give 3 (count 1,
			// hop), then 1.5 (count 0, hop), then 0.75, which ends the bounce. A negative count is
			// never decremented, so only the power test ends it.
			if( m_BoundCount == 0 ||
				m_BoundPower <= gravity )
			{
				EndBound();
			}
			else
			{
				if( m_BoundCount > 0 )
				{
					m_BoundCount--;
				}

				StartBound( m_BoundPower, m_BoundGravityRate, m_BoundCount );
			}
		}
	}

	
	public void
	StartBound( float bound_power, float gravity_rate, int bound_num )
	{
		// The power is both the value that halves on each landing and the first upward speed.
		// bound_num counts the extra hops; 0 stops at the first landing.
		m_BoundGravityRate = gravity_rate;
		m_BoundPower		= bound_power;
		m_BoundSpeed		= bound_power;
		m_BoundCount		= bound_num;
		m_bBound			= true;
	}
	
	public void
	EndBound()
	{
		// All bounce fields return to rest values; m_Pos.z is left where it is.
		m_BoundGravityRate	= 1.0f;
		m_BoundPower		= 0.0f;
		m_BoundSpeed		= 0.0f;
		m_BoundCount		= 0;
		m_bBound			= false;
	}

	public void
	SetBoundSpeed( float bound_speed )
	{
		// Only the current vertical speed changes, while power and remaining count stay. It has an
		// effect only while m_bBound is true.
		m_BoundSpeed	= bound_speed;
	}

	//アニメ初期化
	protected virtual void
	InitAnim()
	{
		// A fresh animation and set are made on each init. The set is indexed by animation state,
		// then by facing.
		m_Anim	= new CAnimation();
		m_AnimSet = new CAnimSet( 5, 4 );
		m_AnimSet.Clear();
		
		// The starting state is Wait, looping.
		SetAnimState( AnimState.Wait, true );
		
		//派生クラスで突っ込まれたアニメをセットする
		SetAnimSet();
		
		// The animation is used only if the set has an entry for Wait at the facing from OnInit.
		// Otherwise m_bUseAnim stays false, and OnUpdatePost and OnRender skip the character
		// sprite.
		if( m_AnimSet.m_Data[ (int)m_AnimState ].m_AnimId[ (int)m_CharaDir ] == AnimDataId.Invalid )
		{
			//スプライト初期化。作られていない物はアニメ使用せず
		}
		else
		{
			m_Anim.OnInit( SpriteListId.Invalid );
			m_Anim.ChangeAnim( m_AnimSet.m_Data[ (int)m_AnimState ].m_AnimId[ (int)m_CharaDir ] );
			// The first clip takes its loop flag from the set's m_bLoop. Later clip changes in
			// SetupAnimParam use m_bAnimLoop instead.
			m_Anim.SetLoopFlag( m_AnimSet.m_bLoop );
			
			m_bUseAnim = true;
		}
		
		// The base scale is applied whether or not the animation is used.
		m_Anim.SetBaseScale( m_ObjData.m_BaseScale );
		return;
	}
	
	/// <summary>
	/// This is empty in the base type, so a base object gets no animation unless a subclass fills
	/// m_AnimSet here.
	/// </summary>
	protected virtual void		SetAnimSet()
	{
	}
	
	//アニメパラメータセット
	protected void
	SetupAnimParam()
	{
		// The object counts as moving when the larger of |m_Move.x| and |m_Move.y| is above 0.01.
		// Moving selects Walk. Stopping returns only Walk to Wait, so any other state a subclass
		// set stays in place.
		bool	is_move;
		
		{
			float	abs_x;
			float	abs_y;
			float	len;
			
			abs_x = Mathf.Abs( m_Move.x );
			abs_y = Mathf.Abs( m_Move.y );
			
			len = Mathf.Max( abs_x, abs_y );
			
			if( len > 0.01f )
			{
				is_move = true;
			}
			else
			{
				is_move = false;
			}
		}

		if( is_move == true )
		{
			SetAnimState( AnimState.Walk, true );
		}
		else
		{
			if( m_AnimState == AnimState.Walk )
			{
				SetAnimState( AnimState.Wait, true );
			}
		}
		
		//アニメ
		if( m_bUseAnim == true )
		{
			//向きまたは状態が変わった
			if( m_CharaDir != m_CharaDirPrev ||
				m_AnimState  != m_AnimStatePrev
			)
			{
				// ChangeAnim is called only when the facing or state differs from the previous
				// one. A missing entry keeps the current clip.
				AnimDataId	anim_id;

				//向きに合ったアニメ取得
				anim_id = m_AnimSet.m_Data[ (int)m_AnimState ].m_AnimId[ (int)m_CharaDir ];

				if( anim_id != AnimDataId.Invalid )
				{
					m_Anim.ChangeAnim( anim_id );
					m_Anim.SetLoopFlag( m_bAnimLoop );
				}
			}
		}

		// The state is saved after the comparison so the next call compares against this call's
		// state.
		m_AnimStatePrev = m_AnimState;
	}
	
	protected void
	SetAnimState( AnimState state, bool bLoop )
	{
		m_AnimState = state;
		m_bAnimLoop = bLoop;
	}

	public void
	UpdateMove()
	{
		float		rate;

		rate = CSystem.GetInstance().GetTimeConvertRate();

		// Knockback takes priority and runs even for ended objects. Normal movement needs
		// IsEnableMove. Both are scaled by the time conversion rate, and the boxes are rebuilt
		// either way.
		if( m_bMoveBlow == true )
		{
			//吹き飛ばし中
			m_Pos.x += m_MoveBlow.x * rate;
			m_Pos.y += m_MoveBlow.y * rate;
			// Knockback decays to 70% each frame and stops once its squared length is at most 1.
			// At rate 1, (10,0) moves 10, 7, 4.9, 3.43, 2.40, 1.68 and 1.18; the leftover 0.82
			// then squares below 1, so it is never applied.
			m_MoveBlow.x *= 0.7f;
			m_MoveBlow.y *= 0.7f;

			if( m_MoveBlow.sqrMagnitude <= 1.0f )
			{
				m_bMoveBlow = false;
			}
		}
		else
		{
			if( IsEnableMove() == true )
			{
				m_Pos.x += m_Move.x * rate;
				m_Pos.y += m_Move.y * rate;
			}
		}
		
		UpdateCollision();
	}
	
	public void
	SetBlowMoveVector( Vector2 move )
	{
		m_MoveBlow.x = move.x;
		m_MoveBlow.y = move.y;
		// A new call replaces any knockback in progress.
		m_bMoveBlow = true;
	}
	
	/// <summary>
	/// Only x and y of the given vector are kept.
	/// </summary>
	public void
	SetBlowMoveVector( Vector3 move )
	{
		if( float.IsNaN( move.x ) )
	    {
	        ;
	    }
	    if( float.IsNaN( move.y ) )
	    {
	        ;
	    }
	    m_MoveBlow.x = move.x;
		m_MoveBlow.y = move.y;
		m_bMoveBlow = true;
	}
		
	public void
	SetStartDelay( float delay )
	{
		// A positive delay starts the countdown run by OnUpdateDelay. Zero or a negative value
		// clears any pending delay.
		if( delay > 0.0f )
		{
			m_StartDelayTimer		= delay;
			m_bStartDelay			= true;
		}
		else
		{
			m_StartDelayTimer		= 0.0f;
			m_bStartDelay			= false;
		}
	}

	public virtual void
	End( EndType type = EndType.None )
	{
		// Ending without a kind records None.
		End( type, null );
	}

	public virtual void
	End( EndType type, CObject obj )
	{
		// Nothing is released here. IsEnd turns true, which stops OnRender and IsEnableMove. A
		// second call overwrites the kind and takes a new, higher end number.
		m_EndType = type;
		m_bEnd = true;
		
		//終了シリアルナンバーを与えておく
		m_EndNo = s_EndCount;
		
		s_EndCount ++;

		return;
	}
	
	public virtual void
	ProcEvent( ObjectEventId ev, CObject obj = null, int param  = 0 )
	{
		// Only Hide is handled here; any other event does nothing unless a subclass handles it.
		switch( ev )
		{
			case	ObjectEventId.Hide:
				{
					SetVisible( false );
				}
				break;
		}
	}
	
	
	//共通
	//! オブジェクトタイプゲット
	public ObjectType
	GetObjectType()
	{
		return m_Type;
	}
	
	//! サブタイプセット
	public void	
	SetObjectSubType( ObjectSubType sub_type )
	{
		m_SubType = sub_type;
		return;
	}

	//! サブタイプゲット
	public ObjectSubType	
	GetObjectSubType()
	{
		return m_SubType;
	}

	//! 勢力をセットする
	public void
	SetObjectForce( ObjectForce force )
	{
		m_Force = force;
	}
	
	//! 勢力をゲットする
	public ObjectForce
	GetObjectForce()
	{
		return m_Force;
	}

	//! グループ番号をセット
	public void
	SetGroup( int group )
	{
		m_Group = group;
	}

	//! グループ番号をゲット
	public int
	GetGroup()
	{
		return m_Group;
	}
	
	//! 表示優先度(プライオリティ)をセット
	public void
	SetPriority( int pri )
	{
		m_Priority = pri;
	}
	
	//! 表示優先度(プライオリティ)をゲット
	public int	
	GetPriority()
	{
		return m_Priority;
	}
	
	public int
	GetSerialNo()
	{
		return m_SerialNo;
	}

	public int
	GetEndNo()
	{
		return m_EndNo;
	}

	public int
	GetSortKey()
	{
		int key = 0;

		// The key orders by drawn y first and serial second. For example, y 12.7 with serial 42
		// gives 120042, and y -3.2 truncates toward zero to -3, giving -29958.
		key = (int)( m_Pos.y + m_PosOffset.y + m_PosOffsetShake.y) * 10000;
		
		key += m_SerialNo;
	
		return key;
	}
	
	//! 終了判定取得
	public bool
	IsEnd()
	{
		return m_bEnd;
	}

	//! 死亡判定有無取得
	public virtual bool
	IsDead()
	{
		// Death depends only on Hp, not on the end flag.
		return ( m_BaseStatusData.m_Hp <= 0 );
	}

	public bool
	IsStartDelay()
	{
		return m_bStartDelay;
	}

	public virtual void
	SetVisible( bool bVisible )
	{
		m_bVisible = bVisible;
	}

	public bool
	IsVisible()
	{
		return m_bVisible;
	}

	public bool
	IsInit()
	{
		return m_bInit;
	}

	//!Idセット
	public void
	SetObjectId( ObjectId obj_id )
	{
		m_ObjectId = obj_id;
	}

	//!Idゲット
	public ObjectId
	GetObjectId()
	{
		return m_ObjectId;
	}

	//! 親オブジェクトをセット
	public void
	SetRideObject( CObject obj )
	{
		m_ObjRide = obj;
	}

	public virtual void
	SetTarget( CObject obj )
	{
		// The old target is unreferenced before the new one is referenced, so passing the current
		// target again leaves its count where it was. Passing null only releases.
		if( m_Target != null )
		{
			m_Target.Unreference( this );
		}
	
		m_Target = obj;
		
		if( m_Target != null )
		{
			m_Target.Reference( this );
		}
	}

	
	public virtual void
	ReleaseReference( CObject obj )
	{
		// The target is cleared only if it matches obj, and it is unreferenced first; any other
		// target is kept.
		if( m_Target == null )
		{
			return;
		}
			
		if( m_Target != obj )
		{
			return;
		}

		m_Target.Unreference( this );
		m_Target = null;
	}
		
	//! ターゲットをゲット
	public virtual CObject
	GetTarget()
	{
		return m_Target;
	}

	//! データをゲット
	public CDBObjectData
	GetObjectData()
	{
		return m_ObjData;
	}
	
	//! オブジェクト攻撃パラメータをゲット
	public CAttackData
	GetAttackData()
	{
		return m_ObjAtkData;
	}

	public virtual CBaseStatusData
	GetBaseStatusData()
	{
		return m_BaseStatusData;
	}
	
	//! サブIDをセットする
	public virtual void	
	SetSubID( int sub_id )
	{
		m_SubID = sub_id;
	}

	//! サブIDをゲットする
	public int		
	GetSubID()
	{
		return m_SubID;
	}
	
	//! パラメータセット系
	public void
	SetPos( float x, float y )
	{
		// The two-argument form sets z to 0.
		SetPos( x, y, 0.0f );
	}
	
	public void
	SetPosZ( float z )
	{
		// Only the raw z changes; x and y come back from m_PosRaw. After SetPosDiff or UpdateMove,
		// which move m_Pos but not m_PosRaw, this call therefore returns x and y to the last
		// SetPos.
		m_PosRaw.z = z;
		
		UpdatePos();
	}

	//! 座標をセットする
	public virtual void
	SetPos( float x, float y, float z )
	{
		// The position is stored as m_PosRaw. UpdatePos then derives m_Pos, adding the ride
		// parent's position if there is one, so for a riding object these values are relative to
		// the parent.
		m_PosRaw.x = x;
		m_PosRaw.y = y;
		m_PosRaw.z = z;

		UpdatePos();
	}
	
	public void
	SetPos( Vector2 pos )
	{
		SetPos( pos.x, pos.y, 0.0f );
	}

	public void
	SetPos( Vector3 pos )
	{
		SetPos( pos.x, pos.y, pos.z );
	}
	
	
	public void
	SetPosDiff( float x, float y )
	{
		SetPosDiff( x, y, 0.0f );
	}
	
	public virtual void
	SetPosDiff( float x, float y, float z )
	{
		// m_Pos is moved directly, bypassing m_PosRaw and the parent. The previous position is
		// also set to the new one, so GetPos and GetPosPrev agree right after the shift.
		m_Pos.x += x;
		m_Pos.y += y;
		m_Pos.z += z;

		UpdateCollision();

		UpdatePosPrev();
	}
	
	public void
	SetPosDiff( Vector2 vec_diff )
	{
		SetPosDiff( vec_diff.x, vec_diff.y, 0.0f );
	}

	public void
	SetPosDiff( Vector3 vec_diff )
	{
		SetPosDiff( vec_diff.x, vec_diff.y, vec_diff.z );
	}
	
	public virtual void
	SetPosOffset( float x, float y, float z )
	{
		// The offset affects drawing, collision boxes, the screen test and the sort key, but it is
		// never folded into m_Pos.
		m_PosOffset.x = x;
		m_PosOffset.y = y;
		m_PosOffset.z = z;
	}
	
	public Vector3
	GetPos()
	{
		// Vector3 is a struct, so callers get a copy. Changing the position needs SetPos or
		// SetPosDiff.
		return m_Pos;
	}

	public void
	UpdatePosPrev()
	{
		m_PosPrev.x = m_Pos.x;
		m_PosPrev.y = m_Pos.y;
		m_PosPrev.z = m_Pos.z;
	}

	public Vector3
	GetPosPrev()
	{
		return m_PosPrev;
	}


	//! Xスケールパラメータセット
	public void
	SetScale( float scale )
	{
		SetScale( scale, scale );
	}

	//! Xスケールパラメータセット
	public virtual void
	SetScale( float x, float y )
	{
		// The scale multiplies the data's collision sizes, so the boxes are rebuilt at once. The
		// animation receives the scale only if it already exists.
		m_Scale.x = x;
		m_Scale.y = y;

		if( m_Anim != null )
		{
			m_Anim.SetScale(
				m_Scale.x,
				m_Scale.y
			);
		}

		UpdateCollision();
	}

	public void
	SetScale( Vector2 scale )
	{
		SetScale( scale.x, scale.y );
	}

	public Vector2
	GetScale()
	{
		return m_Scale;
	}

	//! α値パラメータセット
	public virtual void
	SetAlpha( float alpha )
	{
		m_Alpha = alpha;
	}

	public float
	GetAlpha()
	{
		return m_Alpha;
	}
	
	public Vector3
	GetMoveVector()
	{
		return m_Move;
	}
	
	public Vector3
	GetMoveDirVector()
	{
		return m_MoveDir;
	}
	
	public Vector3
	GetMoveVectorLast()
	{
		return m_MoveLast;
	}

	public void
	UpdateMoveLast()
	{
		// A zero move leaves the last nonzero one in place, so it still holds the direction of
		// travel after stopping.
		if( m_Move.x != 0.0f ||
			m_Move.y != 0.0f
		)
		{
			m_MoveLast.x = m_Move.x;
			m_MoveLast.y = m_Move.y;
		}
	}

	//向き操作
	public CharaDir
	GetCharaDirFromVector( Vector3 vec )
	{
		CharaDir	dir;

		// The dominant axis picks the facing, and negative y means Up, as in
		// GetDirVectorFromCharaDir. Ties, including the zero vector, give Invalid: (2,-5) gives Up
		// and (3,3) gives Invalid.
		dir = CharaDir.Invalid;

		float	abs_x;
		float	abs_y;
		
		abs_x = Mathf.Abs( vec.x );
		abs_y = Mathf.Abs( vec.y );
		
		if( abs_x > abs_y )
		{
			if( vec.x < 0.0f )
			{
				dir = CharaDir.Left;
			}
			else if( vec.x > 0.0f )
			{
				dir = CharaDir.Right;
			}
		}
		else if( abs_x < abs_y )
		{
			if( vec.y < 0.0f )
			{
				dir = CharaDir.Up;
			}
			else if( vec.y > 0.0f )
			{
				dir = CharaDir.Down;
			}
		}
		
		return dir;
	}
	
	//!向きベクトルゲット
	public Vector3
	GetDirVector()
	{
		return m_DirVec;
	}
	
	public bool
	GetDirVectorFromCharaDir( ref Vector2 vec, CharaDir dir )
	{
		bool	bResult;
		
		// Each facing maps to a unit vector. Any other value zeroes vec and returns false, which
		// SetCharaDir uses to skip its updates.
		bResult = false;
		
		switch( dir )
		{
		case CharaDir.Up:
			vec.x = 0.0f;
			vec.y = -1.0f;
			bResult = true;
			break;
		case CharaDir.Right:
			vec.x = 1.0f;
			vec.y = 0.0f;
			bResult = true;
			break;
		case CharaDir.Down:
			vec.x = 0.0f;
			vec.y = 1.0f;
			bResult = true;
			break;
		case CharaDir.Left:
			vec.x = -1.0f;
			vec.y = 0.0f;
			bResult = true;
			break;
		default:
			vec.x = 0.0f;
			vec.y = 0.0f;
			break;
		}

		return bResult;
	}
	
	public int
	GetAngleFromCharaDir( CharaDir dir )
	{
		// Angles are in degrees, with Right at 0 and Down at 90, so they grow toward positive y.
		// An unknown facing gives 0, the same as Right.
		int	angle = 0;
		
		switch( dir )
		{
		case CharaDir.Up:
			angle = 270;
			break;
		case CharaDir.Right:
			angle = 0;
			break;
		case CharaDir.Down:
			angle = 90;
			break;
		case CharaDir.Left:
			angle = 180;
			break;
		}

		return angle;
	}

	public virtual float
	GetMoveSpeed()
	{
		// The result is the data speed times both rates. For example, speed 4 with rates 1.5 and
		// 0.5 gives 3.
		return ( m_ObjData.m_MoveSpeed * m_MoveSpeedRate_Action * m_MoveSpeedRate_Status );
	}
	
	public float
	GetMoveSpeedRate_Status()
	{
		return m_MoveSpeedRate_Status;
	}

	public virtual void
	SetCharaDir( CharaDir dir, bool bSetOpt = true )
	{
		// With bSetOpt true, a valid facing also points m_MoveDir and m_DirVec along its axis and
		// reruns the animation setup. With false, or with an invalid facing, only m_CharaDir
		// changes.
		m_CharaDir = dir;
		
		if( bSetOpt == false )
		{
			return;
		}
		
		//移動方向ベクトルの設定
		Vector2		vec = s_WorkVec;

		if( GetDirVectorFromCharaDir( ref vec, dir ) == true )
		{
			m_MoveDir.x = vec.x;
			m_MoveDir.y = vec.y;
		
			//向きベクトルの設定
			m_DirVec.x = vec.x;
			m_DirVec.y = vec.y;
			
			//アニメ再設定
			SetupAnimParam();
		}
	}

	public CCollisionData
	GetCollision_Chara()
	{
		return m_ColChara;
	}
	
	//地形用判定情報ゲット
	public CCollisionData
	GetCollision_Map()
	{
		return m_ColMap;
	}
	
	public virtual bool
	IsValidColision_Attack()
	{
		return m_bValidCollision_Attack;
	}

	public virtual bool
	IsValidColision_Damage()
	{
		// Damage needs both the runtime flag and the data's m_bEnableBreak. Map collision below
		// likewise needs the data flag as well as the runtime one.
		if( m_bValidCollision_Damage == false )
		{
			return false;
		}
		
		if( m_ObjData.m_bEnableBreak == false )
		{
			return false;
		}
		
		return true;
	}

	public virtual bool
	IsValidColision_Map()
	{
		if( m_ObjData.m_bEnableMapCollision == false )
		{
			return false;
		}

		return m_bValidCollision_Map;
	}
	
	public virtual bool
	IsAttackableObject( CObject obj )
	{
		return true;
	}
	
	public bool
	IsIgnoreMapCollision()
	{
		return m_bIgnoreMapCollision;
	}
	
	public bool
	IsOnScreen()
	{
		CBox		s;
		Vector3		shift	= CGameCamera.GetPosShift();

		s = CSystem.GetInstance().GetScreenBox( ResolutionType.Application );
		
		//m_ColDispに座標反映
		m_ColDisp.x = shift.x + ( m_Pos.x + m_PosOffset.x - m_ColDisp.w_half );
		m_ColDisp.y = shift.y + ( m_Pos.y + m_PosOffset.y - m_ColDisp.h_half );
		
		return Collision.IsOnArea2D( m_ColDisp, s );
	}
	
	public bool
	IsOnScreen( CBox box0 )
	{
		CBox		s;

		s = CSystem.GetInstance().GetScreenBox( ResolutionType.Application );
		
		return Collision.IsOnArea2D( box0, s );
	}

	//! 終了判定タイプをゲットする
	public EndType
	GetEndType()
	{
		return m_EndType;
	}

	public virtual bool
	IsEnableOperate()
	{
		if( CPlayData.GetInstance().IsGamePause() )
		{
			return false;
		} 

		return true;
	}

	public virtual bool
	IsEnableMove()
	{
		// Ended objects stop applying m_Move, though knockback in UpdateMove still runs.
		if( IsEnd() == true )
		{
			return false;
		}

		return true;
	}
	
	
	public virtual bool
	IsEnableAbnormlStatus( AbnormalStatusType as_type )
	{
		return true;
	}
	
	
	public virtual float
	GetDamageRate()
	{
		return 1.0f;
	}
	
	//! フィールド上のダメージ表示計算
	public 	CDamageData
	GetDamageData()
	{
		return s_DamageData;
	}
	
	//! 重さによるスピードへの影響を与える比率を取得
	public float
	GetWeightRate()
	{
		float	weight_rate;
		
		// Weight 100 gives 1. Lighter objects go up to 2 at weight 0 (80 gives 1.2). Heavier ones
		// fall to 0 at weight 255 (193 gives 0.4).
		if( m_ObjData.m_Weight < 100 )
		{
			weight_rate = ( 100 + ( 100 - m_ObjData.m_Weight ) ) * 0.01f;
		}
		else
		{
			weight_rate = 1.0f - ( m_ObjData.m_Weight - 100 ) / 155.0f;
		}
		
		return weight_rate;
	}
	
	//処理
	//座標更新
	protected void
	UpdatePos()
	{
		// m_Pos is rebuilt from m_PosRaw on every call. It reads the parent's current m_Pos, so
		// the result depends on whether the parent has already moved this frame.
		m_Pos.x = m_PosRaw.x;
		m_Pos.y = m_PosRaw.y;
		m_Pos.z = m_PosRaw.z;
		
		if( m_ObjRide != null )
		{
			//親オブジェクト追従時の座標更新
			Vector3		pos;
			
			pos = m_ObjRide.GetPos();

			m_Pos.x += pos.x;
			m_Pos.y += pos.y;
			m_Pos.z += pos.z;
		}
		
		UpdateCollision();
	}
	
	protected bool
	SetMoveVectorFromPos( float rad_max, float rad_range, Vector3 pos )
	{
		// A range of 0 returns false at once without turning.
		if( rad_range == 0 )
		{
			return false;
		}

		bool	bOverRange = false;
		
		//向きベクトルの更新
		Vector3		vec;
		vec = Lib.Work.Vector3.work1;
		
		Lib.Math.Vector3.GetDirectionVector( ref vec, m_Pos, pos );
		
		float	a;
		
		// The direction turns toward pos by the angle clamped to ±rad_range, but only while
		// |angle| is below rad_max; otherwise it returns true and nothing turns. For example, an
		// angle of 0.3 with a range of 0.1 turns 0.1. A float.MaxValue angle leaves everything as
		// it was and returns false.
		a = Lib.Math.Vector3.GetVectorAngleRad( m_MoveDir, vec );
		
		if( a != float.MaxValue )
		{
			if( Mathf.Abs( a ) < rad_max )
			{
				float		rz;
				
				//角度を絞る
				rz = Utility.LIMIT_F( a, -rad_range, rad_range );
						
				Lib.Math.Vector3.Rotate( ref m_MoveDir, rz );
				Lib.Math.Vector3.Normalize( ref m_MoveDir );
				
				m_DirVec.x = m_MoveDir.x;
				m_DirVec.y = m_MoveDir.y;
			}
			else
			{
				bOverRange = true;
			}
		}

		return bOverRange;
	}
	
	//! ダメージ値を返す処理（各オブジェクトに放り込む）
	protected virtual float
	CalcDamage( CAttackData ad )
	{
		//ダメージを与えないフラグがONの場合は即返
		if( ad.m_bNoDamage == true )
		{
			// A no-damage attack returns 0, which is the only way to get below the floor of 1.
			return 0;
		}

		// Damage is max(attack, 0) times a random factor times GetDamageRate times 0.5, plus
		// poison attack, floored at 1. For example, attack 100, rand_rate 0.2, roll 0.5 and rate 1
		// give a factor of 1.0 and 50 damage; a roll of 0 gives a factor of 0.8 and 40.
		float	damage = 0;
		
		//乱数 ( 0 ... 1.0 )
		float	rand_base;
		float	rand_add;
		float	rand_rate;
		float	des_rate;
		
		//ダメージランダム率取得
		rand_rate = ad.GetDamageRandomRate();
		
		//ダメージ倍率取得
		des_rate = GetDamageRate();
		
		//攻撃力_0以下は0にする
		rand_base = ad.m_Attack;
		if( rand_base < 0 )
		{
			rand_base = 0;
		}
		
		//乱数作成
		rand_add = ( 1.0f - rand_rate + ( rand_rate * 2 * Utility.GetRandRate() ) );
		
		//乱数_0以下は0にする
		if( rand_add < 0 )
		{
			// A rand_rate above 1 can make the factor negative. It is clamped to 0, and the floor
			// of 1 still applies.
			rand_add = 0;
		}
		
		//最終計算
		damage = rand_base * rand_add * des_rate * 0.5f;
		
		//属性ダメージ
		damage += ad.m_AttackPoison;
		
		//ダメージ値を変換
		if( damage < 1.0f )
		{
			damage = 1.0f;
		}
		
		// The result is truncated to a whole number even though it is returned as float: 47.9
		// becomes 47.
		return (int)damage;
	}

	//ダメージオブジェクトをセットする
	protected void
	SetDamageObject( Vector3 col_pos, CObject obj, CDamageData dmg_data )
	{
		// This plays the visible and audible side of a hit from a filled damage record: number
		// pop-ups, the hit effect near the contact point, element and destruction sounds, and
		// start effects for newly added abnormal statuses. It does not change Hp.
		Vector3		target_pos;

		CObjectMan  pOM = CObjectMan.GetInstance();
		
		//ダメージ演出用座標の決定。相手がいない場合は倒される
		if( obj != null )
		{
			// target_pos feeds only the effect's z; x and y come from col_pos.
			target_pos = obj.GetPos();
		}
		else
		{
			target_pos = m_Pos;
		}

		//フィールド上のダメージの数値表示
		if( dmg_data.m_bNoDispDamage == false )
		{
			if( dmg_data.m_bNoDamage == false )
			{
				CNumberObject.Type				type;
				
				type = CNumberObject.Type.Invalid;

				//フィールド上表示
				if( dmg_data.m_Damage >= 0 )
				{
					// Player-side objects show damage in red and others in white. A negative
					// damage value leaves the type Invalid, so no number appears.
					if( m_Force == ObjectForce.Player )
					{
						type = CNumberObject.Type.Damage_Red;
					}
					else
					{
						type = CNumberObject.Type.Damage_White;
					}
				}

				if( type != CNumberObject.Type.Invalid )
				{
					CNumberObjectMan	pNOM;
					
					pNOM = CNumberObjectMan.GetInstance();
					
					if( pNOM	!= null )
					{
						pNOM.AddNumber( m_Pos.x, m_Pos.y, m_Pos.z, type, (int)dmg_data.m_Damage, 0.0f, true );
					}
				}
			}
		}

		//mp回復量
		if( dmg_data.m_DamageMp > 0 )
		{
			// The MP figure appears whenever it is positive, regardless of the no-damage and
			// no-display flags.
			CNumberObjectMan	pNOM;
			
			pNOM = CNumberObjectMan.GetInstance();
			
			if( pNOM != null )
			{
				pNOM.AddNumber( m_Pos.x, m_Pos.y, m_Pos.z, CNumberObject.Type.Damage_Purple, (int)dmg_data.m_DamageMp, 0.0f, true );
			}
		}
		
		//フィールド上ダメージエフェクト出現
		if( dmg_data.m_bNoDispDamageEffect == false )
		{
			if( dmg_data.m_bNoDamage == false )
			{
				if( dmg_data.m_bDamagePoison == false )
				{
					//ダメージエフェクト
					float		x, y, z;
					
					// Each axis gets a RAND_MM(-5,5) jitter around the contact x,y and the
					// target's z. Poison damage spawns no hit effect.
					x = col_pos.x + Utility.RAND_MM( -5, 5 );
					y = col_pos.y + Utility.RAND_MM( -5, 5 );
					z = target_pos.z + Utility.RAND_MM( -5, 5 );
					
					PlayDamageEffect( dmg_data.m_ElementType, x, y, z );
				}
			}
		}

		//ダメージ演出音
		if( dmg_data.m_bNoDamage == false )
		{
			if( dmg_data.m_bNoDamageSe == false )
			{
				PlayDamageSe( dmg_data.m_ElementType );

				//倒された
				if( dmg_data.m_bDead == true )
				{
					// An extra destruction sound plays for enemies, generators and map objects
					// when the hit was fatal and the sound is not muted.
					switch( GetObjectType() )
					{
						case ObjectType.Enemy:
						case ObjectType.Generator:
						case ObjectType.MapObject:
							CSoundMan.GetInstance().PlaySe( SeId.EnemyDestroy_1, m_Pos, 0.75f );
							break;

						default:
							break;
					}
				}
			}
		}

		//ダメージ付帯エフェクト
		CObject_Effect pEffect;
		
		pEffect = null;

		if( dmg_data.IsAdditionAbnormalStatusNew( AbnormalStatusType.Slow ) == true )
		{
			// The slow and poison start effects ride this object, raised by the data's base
			// height, and both play the same Damage_Slow sound.
			pEffect = pOM.AddEffect( EffectId.AbnormalStatus_Slow_Begin, 1000, 0 );
			
			if( pEffect != null )
			{
				pEffect.SetPosOffset( 0, 0, m_ObjData.m_BaseHeight );
				pEffect.SetRideObject( this );
			}
			
			CSoundMan.GetInstance().PlaySe( SeId.Damage_Slow, m_Pos, 1.0f );
		}
		
		if( dmg_data.IsAdditionAbnormalStatusNew( AbnormalStatusType.Poison ) == true )
		{
			pEffect = pOM.AddEffect( EffectId.AbnormalStatus_Poison_Begin, 1000, 0 );
			
			if( pEffect != null )
			{
				pEffect.SetPosOffset( 0, 0, m_ObjData.m_BaseHeight );
				pEffect.SetRideObject( this );
			}
			
			CSoundMan.GetInstance().PlaySe( SeId.Damage_Slow, m_Pos, 1.0f );
		}

		if( dmg_data.IsAdditionAbnormalStatusNew( AbnormalStatusType.Shock ) == true ||
			dmg_data.IsAdditionAbnormalStatusNew( AbnormalStatusType.Paralysis ) == true
		)
		{
			CSoundMan.GetInstance().PlaySe( SeId.ThunderShock, m_Pos, 1.0f );
		}
	}
	
	//ダメージエフェクト再生
	protected void
	PlayDamageEffect( ElementType e_type, float x, float y, float z )
	{
		EffectId		effect_id;

		effect_id = EffectId.Invalid;

		CObjectMan		pOM;
	
		CObject_Effect	pEffect;
		
		pOM = CObjectMan.GetInstance();
	
		pEffect = null;
		
		//ダメージ発光エフェクト
		switch( e_type )
		{
		case ElementType.None:	 effect_id = EffectId.Invalid;			break;
		case ElementType.Fire:	 effect_id = EffectId.Invalid;			break;
		case ElementType.Ice:	 effect_id = EffectId.Invalid;			break;
		case ElementType.Thunder: effect_id = EffectId.Invalid;			break;
		}
		
		if( effect_id != EffectId.Invalid )
		{
			pEffect = pOM.AddEffect( effect_id, 1000, 0 );
			
			if( pEffect != null )
			{
				pEffect.SetPos( x, y, z );
			}
		}
		
		//ダメージエフェクト
		switch( e_type )
		{
		// Each of the four listed elements gets its own hit effect at the given point. Any other
		// element leaves effect_id Invalid, and nothing spawns.
		case ElementType.None:	 effect_id = EffectId.DamageNone_Burst;		break;
		case ElementType.Fire:	 effect_id = EffectId.DamageFire_Explode;	break;
		case ElementType.Ice:	 effect_id = EffectId.DamageIce_Chill;		break;
		case ElementType.Thunder: effect_id = EffectId.DamageThunder_Shock;	break;
		}
		
		if( effect_id != EffectId.Invalid )
		{
			pEffect = pOM.AddEffect( effect_id, 1000, 0 );
			
			if( pEffect != null )
			{
				pEffect.SetPos( x, y, z );
			}
		}
	}
	
	//ダメージSE再生
	protected void
	PlayDamageSe( ElementType e_type )
	{
		CSoundMan	pSM = CSoundMan.GetInstance();

		//既存サウンド再生
		switch( e_type )
		{

		// Thunder reuses the no-element sound. Element values outside the four cases play nothing.
		case ElementType.None:
			pSM.PlaySe( SeId.Damage_ElementNone_1, m_Pos, 0.75f );
			break;
		
		case ElementType.Fire:
			pSM.PlaySe( SeId.Explode, m_Pos, 0.75f );
			break;
		
		case ElementType.Ice:
			pSM.PlaySe( SeId.Damage_Ice, m_Pos, 0.75f );
			break;
		
		case ElementType.Thunder:
			pSM.PlaySe( SeId.Damage_ElementNone_1, m_Pos, 0.75f );
			break;
		}
	}
	
	//! 当たり判定初期化
	protected virtual void
	InitCollision()
	{
		if( m_ObjData == null )
		{
			return;
		}

		if( ( m_Anim != null ) &&
			( m_Anim.GetSize( ref s_WorkVec ) == true )
		)
		{
			// The display box is twice the animation's reported size when one is available, and
			// 384 square otherwise. Calc follows so that IsOnScreen reads matching half sizes.
			m_ColDisp.w = s_WorkVec.x * 2;
			m_ColDisp.h = s_WorkVec.y * 2;
		}
		else
		{
			m_ColDisp.w = 384;
			m_ColDisp.h = 384;
		}
		
		m_ColDisp.Calc();
	
		//とりあえず通常の当たり判定と共通
		if( m_ObjData.m_ColCharaW == 0 &&
			m_ObjData.m_ColCharaH == 0
		)
		{
			// A zero character size disables damage but leaves attack enabled. A zero map size
			// disables map collision. Objects with all four sizes zero were already fully disabled
			// in OnInit.
			m_bValidCollision_Damage = false;
		}
		
		if( m_ObjData.m_ColMapW == 0 &&
			m_ObjData.m_ColMapH == 0
		)
		{
			m_bValidCollision_Map = false;
		}
	}
	
	protected void
	UpdateCollision()
	{
		UpdateCollision_Chara();
		UpdateCollision_Map();
	}
	
	//! 座標データ更新
	protected virtual void
	UpdateCollision_Chara()
	{
		//全オブジェクト共通部分
		m_ColChara.m_Type		= CCollisionData.Type.Box;
		m_ColChara.m_Num	= 1;
		
		// Each axis of the box is data size times base scale times current scale, and the box is
		// centred on position plus offset. For example, width 20, base 1.5 and scale 2 give a box
		// 60 wide whose x starts at pos - 30.
		m_ColChara.m_Box[0].w = m_ObjData.m_ColCharaW * m_ObjData.m_BaseScale * m_Scale.x;
		m_ColChara.m_Box[0].h = m_ObjData.m_ColCharaH * m_ObjData.m_BaseScale * m_Scale.y;
		
		m_ColChara.m_Box[0].Calc();
		
		m_ColChara.m_Box[0].x = m_Pos.x + m_PosOffset.x - m_ColChara.m_Box[0].w_half;
		m_ColChara.m_Box[0].y = m_Pos.y + m_PosOffset.y - m_ColChara.m_Box[0].h_half;
		
		m_ColChara.m_Object	= this;
		m_ColChara.CreateBoundingBox();
	}
	
	//! 座標データ更新
	protected virtual void
	UpdateCollision_Map()
	{
		//全オブジェクト共通部分
		m_ColMap.m_Type		= CCollisionData.Type.Box;
		m_ColMap.m_Num		= 1;
		
		// This uses the same layout as the character box but with the map sizes, so the two boxes
		// share a centre but can differ in size.
		m_ColMap.m_Box[0].w = m_ObjData.m_ColMapW * m_ObjData.m_BaseScale * m_Scale.x;
		m_ColMap.m_Box[0].h = m_ObjData.m_ColMapH * m_ObjData.m_BaseScale * m_Scale.y;
		
		m_ColMap.m_Box[0].Calc();
		
		m_ColMap.m_Box[0].x = m_Pos.x + m_PosOffset.x - m_ColMap.m_Box[0].w_half;
		m_ColMap.m_Box[0].y = m_Pos.y + m_PosOffset.y - m_ColMap.m_Box[0].h_half;
		
		m_ColMap.m_Object	= this;
		m_ColMap.CreateBoundingBox();
	}
	
	public void
	DropItemAll()
	{
		// At most one item drops, from a chain tried in order until one succeeds: the object's own
		// drop, a rate-4 map drop, then the herb, weapon, stone and potion bonuses from player
		// status. Coins and, on Normal or Hard, one mana item are rolled independently afterwards.
		int							flip_x;

		CObjectMan					pOM;

		CPlayData					pPD;
		
		MapId						map_id;
		DifficultyType				map_diff;
		
		CPlayerStatusData			pPSD;
			
		CDBMapData.CDifficultyData	pDD;
		
		bool						bDrop;
		
		flip_x = 16;
		
		pOM = CObjectMan.GetInstance();
		pPD = CPlayData.GetInstance();
		map_id = pPD.GetMapId();
		map_diff = pPD.GetDifficultyType();

		pPSD		= pPD.GetPlayerStatusData();
		
		pDD = CDBParam.GetMapData( map_id ).m_DiffData[ (int)map_diff ];

		bDrop = false;

		//敵の確定ドロップ
		if( pPD.IsDropItem( (int)m_ObjData.m_DropItemRate, true ) == true )
		{
			pOM.DropItemEnemy( m_Pos, m_ObjData.m_DropItemId, flip_x, true );
			bDrop = true;
		}

		//敵を倒したときの回復アイテムドロップ
		if( bDrop == false )
		{
			if( pPD.IsDropItem( 4, true ) == true )
			{
				pOM.DropItemMap( m_Pos, flip_x, true, ItemDropType.All, DropItemLv.Normal );
				bDrop = true;
			}
		}
		
		//補助ドロップ
		//干し肉
		if( bDrop == false )
		{
			if( pPSD.m_AddHerbDropRandomValue > 0 )
			{
				if( pPD.IsDropItem( pPSD.m_AddHerbDropRandomValue, false ) == true )
				{
					CItemData		pID;
					
					pID = ItemUtility.GetItemDataWork();
					
					pID.Clear();
					pID.SetItemId( ItemId.Expend_Herb );
					
					CObject_Item	pItem;
					
					pItem = pOM.DropItemSimple( m_Pos, ObjectId.ITEM_COMMON, pID.GetItemId(), flip_x, true );
					
					if( pItem != null )
					{
						pItem.SetItemData( pID );
					}
					
					bDrop = true;
				}
			}
		}

		//武器ドロップ
		if( bDrop == false )
		{
			if( pPSD.m_AddWeaponDropRandomValue > 0 )
			{
				if( pPD.IsDropItem( pPSD.m_AddWeaponDropRandomValue, false ) == true )
				{
					pOM.DropExItemMap( m_Pos, flip_x, true, ItemDropType.WeaponOnly, DropItemLv.Normal );
					bDrop = true;
				}
			}
		}
		
		//原石ドロップ
		if( bDrop == false )
		{
			if( pPSD.m_AddStoneDropRandomValue > 0 )
			{
				if( pPD.IsDropItem( pPSD.m_AddStoneDropRandomValue, false ) == true )
				{
					pOM.DropExItemMap( m_Pos, flip_x, true, ItemDropType.StoneOnly, DropItemLv.Normal );
					bDrop = true;
				}
			}
		}
		
		//ポーションドロップ
		if( bDrop == false )
		{
			if( pPSD.m_AddPotionDropRandomValue > 0 )
			{
				if( pPD.IsDropItem( pPSD.m_AddPotionDropRandomValue, false ) == true )
				{
					pOM.DropExItemMap( m_Pos, flip_x, true, ItemDropType.PotionOnly, DropItemLv.Normal );
					bDrop = true;
				}
			}
		}

		//コイン
		int		drop_rate;

		drop_rate = pPD.GetCoinDropRandomValue();
		int	coin;
		
		// Coin value is the drop money scaled by a percentage using integer division. For example,
		// 80 money at rate 150 gives 120.
		coin = (int)( (int)m_ObjData.m_DropMoney * (int)drop_rate / 100 );

		{
			int	k;
			int	num;
			
			num = 3;
			// At most three coins drop, each the largest denomination of 100, 50, 25, 10 or 5 that
			// fits what remains. For example, 130 gives 100, 25 and 5, and 120 gives 100, 10 and
			// 10.
			for( k = 0; k < num; k ++ )
			{
				if( coin >= 100 )
				{
					pOM.DropItemSimple( m_Pos, ObjectId.ITEM_COIN_100G, ItemId.Invalid, flip_x, true );
					coin -= 100;
				}
				else if( coin >= 50 )
				{
					pOM.DropItemSimple( m_Pos, ObjectId.ITEM_COIN_50G, ItemId.Invalid, flip_x, true );
					coin -= 50;
				}
				else if( coin >= 25 )
				{
					pOM.DropItemSimple( m_Pos, ObjectId.ITEM_COIN_25G, ItemId.Invalid, flip_x, true );
					coin -= 25;
				}
				else if( coin >= 10 )
				{
					pOM.DropItemSimple( m_Pos, ObjectId.ITEM_COIN_10G, ItemId.Invalid, flip_x, true );
					coin -= 10;
				}
				else if( coin >= 5 )
				{
					pOM.DropItemSimple( m_Pos, ObjectId.ITEM_COIN_5G, ItemId.Invalid, flip_x, true );
					coin -= 5;
				}
				else if( coin >= 0 )
				{
					pOM.DropItemSimple( m_Pos, ObjectId.ITEM_COIN_1G, ItemId.Invalid, flip_x, true );
					coin -= 1;
				}
				else
				{
					break;
				}
			}
		}
		
		//マナ
		ObjectId		mana_id;
		int				mana_rand;
		
		mana_id = ObjectId.Invalid;
		
		// Normal drops the larger mana item from a roll of 70 up, and Hard only from 90 up. Other
		// difficulties drop none.
		mana_rand = Utility.RAND_MM( 40, 100 );
		
		switch( map_diff )
		{
		case DifficultyType.Normal:
			if( mana_rand >= 70 )
			{
				mana_id = ObjectId.ITEM_MANA_M;
			}
			else
			{
				mana_id = ObjectId.ITEM_MANA_S;
			}
			break;
		
		case DifficultyType.Hard:
			if( mana_rand >= 90 )
			{
				mana_id = ObjectId.ITEM_MANA_M;
			}
			else
			{
				mana_id = ObjectId.ITEM_MANA_S;
			}
			break;
			
		default:
			break;
		}
		
		if( mana_id != ObjectId.Invalid )
		{
			pOM.DropItemSimple( m_Pos, mana_id, ItemId.Invalid, flip_x, true );
		}
	}
	
	protected CObject_Bullet
	CreateBullet_Simple( ObjectId obj_id, float x, float y, float z, ObjectSubType sub_type, float angle = 0.0f, float delay = 0.0f )
	{
		// The bullet takes this object's force and the given subtype and is aimed at angle. It is
		// then pushed along its own move direction by the data's m_Shift, so the start point
		// follows the aim. z survives because the position is read back whole before SetPos.
		CObject_Bullet		pObj;
		
		pObj = null;

		CObjectMan			pOM = CObjectMan.GetInstance();
		if( pOM != null )
		{
			pObj = (CObject_Bullet)( pOM.AddObject( ObjectType.Bullet, obj_id, 1000, delay ));
			// An empty bullet pool gives null, which the callers check for.
			if( pObj == null )
			{
				return null;
			}
			pObj.SetPos( x, y, z );
			pObj.SetObjectForce( GetObjectForce() );
			pObj.SetObjectSubType( sub_type );
			pObj.SetMoveDirection( angle, true );
			
			//シフト
			CDBObjectData	pOD;
			
			pOD = pObj.GetObjectData();
			if( pOD.m_Shift != 0.0f )
			{
				Vector3		pos;
				Vector3		dir;
				
				pos = pObj.GetPos();
				
				dir = pObj.GetMoveDirVector();
				
				pos.x = pos.x + ( dir.x * pOD.m_Shift );
				pos.y = pos.y + ( dir.y * pOD.m_Shift );

				pObj.SetPos( pos );
			}
		}

		return pObj;
	}
	
	
	protected CObject_Bullet
	CreateBullet_Aim( ObjectId obj_id, float x, float y, float z, ObjectSubType sub_type, bool bRandom, float aim_angle, float delay )
	{
		// This sets only the x,y position (the two-argument SetPos makes z 0), the force and the
		// subtype.
		CObject_Bullet		pObj;

		pObj = (CObject_Bullet)( CObjectMan.GetInstance().AddObject( ObjectType.Bullet, obj_id, 1000, delay ));
		pObj.SetPos( x, y );
		pObj.SetObjectForce( GetObjectForce() );
		pObj.SetObjectSubType( sub_type );
		
		return pObj;
	}
	
	protected CObject_Bullet
	CreateBullet( ObjectId obj_id, ObjectSubType sub_type, float x, float y, float z, bool bAim, int aim_angle, int offset_angle, int offset_angle_rnd, float delay )
	{
		CObject_Bullet		pObj;
		
		pObj = null;

		CObjectMan			pOM = CObjectMan.GetInstance();
		if( pOM != null )
		{
			//撃ち角補正
			float	offset;

			// The firing angle is absolute: offset_angle plus, when offset_angle_rnd is nonzero, a
			// RAND_BS term whose lower bound is -rnd shifted right. That shift rounds down, so rnd
			// 10 gives -5 and rnd 5 gives -3.
			offset = 0.0f;

			Vector2		vec = Lib.Work.Vector2.work1;
			Vector2		def = Lib.Work.Vector2.work2;

			//発射方向角度
			{
				//絶対角だよ
					
				offset = offset_angle;

				//発射方向角度ランダム		
				if( offset_angle_rnd != 0 )
				{
					offset += Utility.RAND_BS( ( -offset_angle_rnd ) >> 1, offset_angle_rnd );
				}
			}
			
			if( true )
			{
				//bulletは自由だよ
					
				pObj = (CObject_Bullet)( pOM.AddObject( ObjectType.Bullet, obj_id, 1000, delay ));
				pObj.SetPos( x, y, z );
				pObj.SetObjectForce( m_Force );
				pObj.SetObjectSubType( sub_type );
					
				pObj.SetMoveDirection( offset, true );
			}
		}
		
		return pObj;
	}
	
	protected CObject_Bullet
	CreateBullet_Offset( ObjectId obj_id, ObjectSubType sub_type, float x, float y, float z, float Offset_x, float Offset_y, float Offset_z, bool bAim, int aim_angle, int offset_angle, int offset_angle_rnd, float delay )
	{
		CObject_Bullet		pObj;
		
		pObj = null;
		
		CObjectMan			pOM = CObjectMan.GetInstance();
		
		if( pOM != null )
		{
			//撃ち角補正
			float	offset;
			// The angle is built exactly as in CreateBullet.
			offset = 0;
			
			Vector2		vec = Lib.Work.Vector2.work1;
			Vector2		def = Lib.Work.Vector2.work2;
			
			//発射方向角度
			{
				//絶対角だよ
				
				offset = offset_angle;

				//発射方向角度ランダム		
				if( offset_angle_rnd != 0 )
				{
					offset += Utility.RAND_BS( ( -offset_angle_rnd ) >> 1, offset_angle_rnd );
				}
			}
			
			//生成オフセット計算
			{
				pObj = (CObject_Bullet)( pOM.AddObject( ObjectType.Bullet, obj_id, 1000, delay ));
				pObj.SetObjectForce( m_Force );
				pObj.SetObjectSubType( sub_type );
				
				vec.x = Offset_x;
				vec.y = Offset_y;
				
				// The spawn offset is rotated by the firing angle, converted from degrees, so it
				// turns with the shot. The z offset is added unrotated, after SetMoveDirection has
				// run.
				Lib.Math.Vector2.Rotate( ref vec, Utility.DegToRad( offset ) );
				
				Offset_x = vec.x;
				Offset_y = vec.y;
				
				//計算したオフセットを頭から足すからセット
				pObj.SetMoveDirection( offset, true );
				pObj.SetPos( x + Offset_x, y + Offset_y, z + Offset_z );
			}
		}
		
		return pObj;
	}
}
}
