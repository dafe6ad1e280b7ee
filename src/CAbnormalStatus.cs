/*
 * Tracks status ailments for one character, with one Data slot for each AbnormalStatusType,
 * indexed by the enum's integer value. Start arms a slot with a duration, an effect and its
 * timing. OnUpdate runs each frame unless the game is paused. It counts the timers down and spawns
 * effects that ride the owner. Depending on the ailment, it eases a movement-speed rate or raises
 * a one-frame damage tick flag. End and EndDebuff switch slots off, and callers read the results
 * through the getters. SetObject has to be called after OnInit and before OnUpdate, because
 * OnUpdate reads the owner's position without a null check.
 */
using UnityEngine;
using System;
using Telvefen.Lib;

namespace Telvefen
{
public class CAbnormalStatus : IDisposable
{
	/// <summary>
	/// Lower bound that the Slow/Freeze speed rate is clamped to.
	/// </summary>
	public const float	SLOW_MOVE_SPEED_RATE = 0.5f;
	/// <summary>
	/// Seconds between Poison damage ticks.
	/// </summary>
	public const float	POISON_DAMAGE_TIME = 2.0f;
	/// <summary>
	/// Seconds between Burn damage ticks; Start also uses it as Burn's effect interval.
	/// </summary>
	public const float	BURN_DAMAGE_TIME = 1.5f;

	/// <summary>
	/// State for one ailment. m_ValueFloat changes meaning by type: it is the speed rate for
	/// Slow/Freeze and the countdown to the next damage tick for Poison/Burn.
	/// </summary>
	public class Data
	{
		public EffectId		m_EffectId = EffectId.Invalid;
		public int			m_ValueInt;
		public float		m_ValueFloat;
		public float		m_ValueInterval;
		public bool			m_bFlag;
		/// <summary>
		/// Remaining duration in seconds, clamped to 0 once it runs out.
		/// </summary>
		public float		m_Timer;
		public bool			m_bValid;

		/// <summary>
		/// Countdown to the next effect spawn, reloaded from m_EffectInterval each time it reaches
		/// zero.
		/// </summary>
		public float		m_EffectTimer;
		public float		m_EffectInterval;

		public SeId			m_SeId = SeId.Invalid;

		// 主
		public CAttackData	m_ObjAtkData;
	}
	private CObject_Character	m_Obj;
	private Data[]				m_Data;
	public CAbnormalStatus()
	{
		// Slots and their attack data are allocated once here; OnInit reuses them without
		// reallocating.
		m_Data = new Data[ (int)AbnormalStatusType.Num ];
		for( int cnt = 0; cnt < m_Data.Length; cnt++ ){
			m_Data[ cnt ] = new Data();
			m_Data[ cnt ].m_ObjAtkData = new CAttackData();
		}
	}

	public void Dispose()
	{
		for( int cnt = 0; cnt < m_Data.Length; cnt++ ){
			m_Data[ cnt ].m_ObjAtkData = null;
			m_Data[ cnt ] = null;
		}
		m_Data = null;
	}

	public void OnInit()
	{
		// The owner is cleared, so SetObject must follow OnInit before the slots are updated or
		// started.
		m_Obj = null;

		for( int cnt = 0; cnt < m_Data.Length; cnt++ ){
			m_Data[ cnt ].m_ValueInt = 0;
			m_Data[ cnt ].m_ValueFloat = 0.0f;
			m_Data[ cnt ].m_ValueInterval = 0.0f;
			m_Data[ cnt ].m_bFlag = false;
			m_Data[ cnt ].m_Timer = 0.0f;
			m_Data[ cnt ].m_bValid = false;
			m_Data[ cnt ].m_EffectId = EffectId.Invalid;
			m_Data[ cnt ].m_EffectTimer = 0.0f;
			m_Data[ cnt ].m_EffectInterval = 0.0f;
			m_Data[ cnt ].m_SeId = SeId.Invalid;
			// Clearing the attack data also resets the m_AttackPoison maximum that Start
			// accumulates.
			m_Data[ cnt ].m_ObjAtkData.Clear();
		}
	}

	public void OnExit()
	{
	}

	public void OnUpdate()
	{
		// ゲームポーズ中は時間を進めない
		if (CPlayData.GetInstance().IsGamePause() == true) {
			return ;
		}

		float	dt = CSystem.GetInstance().GetFrameTime();
		CObjectMan objectMan = CObjectMan.GetInstance();
		// Read once per frame; it is used only as the position of the sound effect.
		Vector3 pos = m_Obj.GetPos();

		for( int cnt = 0; cnt < m_Data.Length; cnt++ ){
			Data	data = m_Data[ cnt ];
			if( !data.m_bValid ){
				continue;
			}

			AbnormalStatusType	ast = (AbnormalStatusType)cnt;

			// エフェクトを出す
			data.m_EffectTimer -= dt;
			// Start loads this timer with the interval, so the first effect appears one interval
			// after the ailment begins (for example, 0.5 s for Poison).
			if( data.m_EffectTimer <= 0 ){
				data.m_EffectTimer = data.m_EffectInterval;
				CObject_Effect	objEft = objectMan.AddEffect( data.m_EffectId, 1000, 0.0f );
				if( objEft != null ){
					float	offsetX = 0.0f;
					float	offsetY = 0.0f;
					float	offsetZ = 0.0f;
					CDBObjectData	objData = null;
					// With no owner the offsets stay zero. Otherwise the height offset is base
					// height times scale, and offsetZ is half the scaled collision width.
					if (m_Obj != null) {
						objData = m_Obj.GetObjectData();
						offsetY = objData.m_BaseHeight * objData.m_BaseScale;
						offsetZ = objData.m_ColCharaW * objData.m_BaseScale * 0.5f;
					}

					// Freeze and Burn scatter within ±half width and 75–125% of the height.
					// Paralysis/Shock use 0–125% of the height. Slow and Poison stay centred at
					// full height.
					switch( ast ){
					case AbnormalStatusType.Slow:
						break;
					case AbnormalStatusType.Freeze:
						offsetX = Utility.RAND_F_MM( -offsetZ, offsetZ );
						offsetY *= Utility.RAND_F_MM( 0.75f, 1.25f );
						break;
					case AbnormalStatusType.Paralysis:
					case AbnormalStatusType.Shock:
						offsetX = Utility.RAND_F_MM( -offsetZ, offsetZ );
						offsetY *= Utility.RAND_F_MM( 0.0f, 1.25f );
						break;
					case AbnormalStatusType.Poison:
						break;
					case AbnormalStatusType.Burn:
						offsetX = Utility.RAND_F_MM( -offsetZ, offsetZ );
						offsetY *= Utility.RAND_F_MM( 0.75f, 1.25f );
						break;
					}

					// The height offset is passed as the third component.
					objEft.SetPosOffset( offsetX, 0.0f, offsetY );
					objEft.SetScale(1.0f);
					objEft.SetRideObject( m_Obj );
				}
				// エフェクトにあわせてサウンドを出す
				if( data.m_SeId != SeId.Invalid ){
					CSoundMan.GetInstance().PlaySe( data.m_SeId, pos, 1.0f );
				}
			}

			switch( ast ){
			case AbnormalStatusType.Slow:
			case AbnormalStatusType.Freeze:
				// The speed rate moves 0.02 per frame, not per second. From 1.0 it reaches the 0.5
				// floor in 25 frames. After the timer expires it climbs back over 25 frames, and
				// only then does the slot become invalid.
				data.m_Timer -= dt;
				if( data.m_Timer > 0.0f ){
					data.m_ValueFloat -= 0.02f;
					if( data.m_ValueFloat < SLOW_MOVE_SPEED_RATE ){
						data.m_ValueFloat = SLOW_MOVE_SPEED_RATE;
					}
				} else {	// 時間が0以下になるので戻ってくる
					data.m_Timer = 0.0f;
					data.m_ValueFloat += 0.02f;
					if( data.m_ValueFloat > 1.0f ){
						data.m_ValueFloat = 1.0f;
						data.m_bValid = false;
					}
				}
				break;
			case AbnormalStatusType.Paralysis:
			case AbnormalStatusType.Shock:
				// Paralysis and Shock simply expire when their timer reaches zero.
				data.m_Timer -= dt;
				if( data.m_Timer <= 0.0f ){
					data.m_Timer = 0.0f;
					data.m_bValid = false;
				}
				break;
			case AbnormalStatusType.Poison:
			case AbnormalStatusType.Burn:
				data.m_Timer -= dt;
				if( data.m_Timer <= 0.0f ){
					data.m_Timer = 0.0f;
					data.m_bValid = false;
				} else {    // 正常状態が終了しているわけではないので減らす
					// Each tick reloads the countdown and sets m_bFlag for that single frame. With
					// Poison's 2.0 s interval, ticks fire about 2 s and 4 s after the start. If
					// the duration ends before the next tick, that tick never fires.
					data.m_ValueFloat -= dt;
					if( data.m_ValueFloat <= 0.0f ){
						data.m_ValueFloat = data.m_ValueInterval;
						data.m_bFlag      = true;
					} else {
						data.m_bFlag = false;
					}
				}
				break;
			}
		}
	}

	public void OnRender()
	{
	}

	// 異常状態を開始する
	public bool Start( AbnormalStatusType type, float time, float param )
	{
		// The result is true if the ailment was already active, but the slot is re-armed either
		// way.
		bool	bResult = false;
		Data	data = m_Data[ (int)type ];

		// もうすでに異常状態になってる時はtrue
		if( data.m_bValid ){
			bResult = true;
		}

		data.m_ValueInt = 0;
		data.m_ValueFloat = 0.0f;
		data.m_ValueInterval = 0.0f;
		data.m_bFlag = false;
		// A new duration replaces the remaining one; the two are not added.
		data.m_Timer = time;
		data.m_bValid = true;
		data.m_EffectTimer = 0.0f;
		data.m_SeId = SeId.Invalid;

		switch( type ){
		case AbnormalStatusType.Slow:
		case AbnormalStatusType.Freeze:
			// Slow/Freeze ramp from the owner's current status speed rate, so SetObject must
			// already have been called.
			data.m_ValueFloat = m_Obj.GetMoveSpeedRate_Status();
			break;
		case AbnormalStatusType.Paralysis:
		case AbnormalStatusType.Shock:
			break;
		case AbnormalStatusType.Poison:
		case AbnormalStatusType.Burn:
			if( type == AbnormalStatusType.Poison ){
				data.m_ValueInterval = POISON_DAMAGE_TIME;;
			} else if( type == AbnormalStatusType.Burn ){
				data.m_ValueInterval = BURN_DAMAGE_TIME;;
			}
			// On a fresh start the first tick waits a full interval. On a re-application the
			// countdown stays at 0, so the next OnUpdate fires a tick at once.
			if( !bResult ){
				data.m_ValueFloat = data.m_ValueInterval;
			}

            // Poison deals poison-element damage; Burn uses the fire element.
            data.m_ObjAtkData.m_ElementType = type == AbnormalStatusType.Poison ? ElementType.Poison : ElementType.Fire;
			// Keeps the largest param seen across re-applications until OnInit clears it.
			if( data.m_ObjAtkData.m_AttackPoison < param ){
				data.m_ObjAtkData.m_AttackPoison = param;
			}
		break;
		}

		// Shock reuses the Paralysis effect. Burn is the only type given a sound, which plays with
		// each effect spawn.
		switch( type ){
		case AbnormalStatusType.Slow:
			data.m_EffectId = EffectId.AbnormalStatus_Slow;
			data.m_EffectInterval = 0.7f;
			data.m_EffectTimer = data.m_EffectInterval;
			break;
		case AbnormalStatusType.Freeze:
			data.m_EffectId = EffectId.AbnormalStatus_Freeze;
			data.m_EffectInterval = 1.0f;
			data.m_EffectTimer = 0.0f;
			break;
		case AbnormalStatusType.Paralysis:
		case AbnormalStatusType.Shock:
			data.m_EffectId = EffectId.AbnormalStatus_Paralysis;
			data.m_EffectInterval = 0.8f;
			data.m_EffectTimer = 0.0f;
			break;
		case AbnormalStatusType.Poison:
			data.m_EffectId = EffectId.AbnormalStatus_Poison;
			data.m_EffectInterval = 0.5f;
			data.m_EffectTimer = data.m_EffectInterval;
			break;
		case AbnormalStatusType.Burn:
			data.m_EffectId = EffectId.AbnormalStatus_Burn;
			data.m_EffectInterval = BURN_DAMAGE_TIME;
			data.m_SeId = SeId.Explode;
			data.m_EffectTimer = 0.0f;
			break;
		}

		// Runs after the switch, so every type waits one full effect interval before its first
		// spawn.
		data.m_EffectTimer = data.m_EffectInterval;

		return bResult;
	}

	// 異常状態終了
	public bool End( AbnormalStatusType type )
	{
		// Only the valid flag is cleared. A Slow/Freeze ended this way skips the recovery ramp,
		// and its speed rate keeps its last value.
		Data	data = m_Data[ (int)type ];
		if( data.m_bValid ){
			data.m_bValid = false;
			return true;
		}
		return false;
	}
	/// <summary>
	/// All six Ends are evaluated, and the result is true if at least one ailment was active.
	/// </summary>
	public bool EndDebuff()
	{
		int	cnt = 0;
		if (End(AbnormalStatusType.Slow)) {
			cnt++;
		}
		if (End(AbnormalStatusType.Paralysis)) {
			cnt++;
		}
		if (End(AbnormalStatusType.Poison)) {
			cnt++;
		}
		if (End(AbnormalStatusType.Burn)) {
			cnt++;
		}
		if (End(AbnormalStatusType.Freeze)) {
			cnt++;
		}
		if (End(AbnormalStatusType.Shock)) {
			cnt++;
		}
		return cnt > 0;
	}

	public void SetObject( CObject_Character obj )
	{
		m_Obj = obj;
	}

	public CAttackData GetAttackData( AbnormalStatusType type )
	{
		// Returns the slot's own attack data object, which Start updates in place.
		return m_Data[ (int)type ].m_ObjAtkData;
	}

	public bool IsValid( AbnormalStatusType type )
	{
		return m_Data[ (int)type ].m_bValid;
	}

	public int GetValueInt ( AbnormalStatusType type )
	{
		return m_Data[ (int)type ].m_ValueInt;
	}

	public float GetValueFloat( AbnormalStatusType type )
	{
		return m_Data[ (int)type ].m_ValueFloat;
	}

	public bool GetFlag( AbnormalStatusType type )
	{
		// True only during the frame in which a Poison/Burn damage tick fires.
		return m_Data[ (int)type ].m_bFlag;
	}

	public float GetTime( AbnormalStatusType type )
	{
		// Remaining duration, which is 0 once expired.
		return m_Data[ (int)type ].m_Timer;
	}
}
}
