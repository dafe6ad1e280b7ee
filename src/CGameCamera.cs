/*
 * Tracks a 2D camera position that either follows a target object or moves along an interpolated
 * path, adds a randomized shake offset, and publishes the integer result into the static s_Pos
 * read by the static getters. OnInit must run first: it registers the instance and creates the
 * interpolator that OnUpdate, StartMovePos and GetNewPos rely on. Each OnUpdate advances the
 * shake, steps the interpolator, eases m_PosCalc toward the new target and writes s_Pos through
 * UpdatePos. The static getters fall back to zero when no instance is registered and fill a shared
 * static s_Pos2, so every call overwrites the previous result.
 */
using UnityEngine;

namespace Telvefen
{
    using Telvefen.Lib;

	/**
	 *  ゲーム用カメラ
	 */
	public class CGameCamera
	{
		/// <summary>
		/// Fraction of the remaining gap closed per update, scaled by the time conversion rate;
		/// e.g. a 100-unit gap shrinks by 20 when that rate is 1.
		/// </summary>
		public const float CAMERA_MOVE_RATE = 0.2f;	// カメラ追尾速度

		private static CGameCamera	s_Instance = null;		// 唯一のインスタンスへのポインタ
		private Camera				m_Camera = null;		// カメラクラス
		private Vector3				m_Pos = new Vector3();			// カメラ座標
		private Vector2				m_PosCalc = new Vector2();		// カメラ座標
		private Vector2				m_PosOffset = new Vector2();	// カメラ座標オフセット
		private CObject				m_Obj = null;			// 追尾オブジェクト
		private CInterpolatePlural	m_Itpl_Pos = null;		// 座標の補間(オブジェクト追尾無効時用)
		private float				m_ShakeTime = 0f;		// カメラ揺れ時間
		private float				m_ShakeTimer = 0f;		// カメラ揺れタイマー
		private Vector2				m_ShakePower = new Vector2();	// カメラ揺れの幅
		private float				m_ShakeRotate = 0f;		// カメラ揺れの方向
		private bool				m_bShake = false;		// カメラ揺れフラグ
		/// <summary>
		/// Published camera position, written by UpdatePos and zeroed by OnInit or by the getters
		/// when no instance exists; s_Pos2 is the reused result buffer for those getters.
		/// </summary>
		private static Vector3		s_Pos = new Vector3();			// カメラ座標
		private static Vector3		s_Pos2 = new Vector3();			// カメラ座標

		/**
		 *  初期化
		 */
		public void OnInit()
		{
			// Until this runs, the static getters treat the camera as sitting at zero.
			s_Instance = this;
			m_Camera = CCameraMan.GetInstance().GetCamera( CCameraMan.Type.Main );
			m_Pos.x = m_Camera.transform.position.x;
			m_Pos.y = m_Camera.transform.position.y;
			m_Pos.z = m_Camera.transform.position.z;
			s_Pos.x = 0;
			s_Pos.y = 0;
			s_Pos.z = 0;
			m_PosCalc.x = 0;
			m_PosCalc.y = 0;
			m_PosOffset.x = 0;
			m_PosOffset.y = 0;
			m_Obj = null;
			// Used as a two-channel value: StartMovePos writes channels 0 and 1 and GetNewPos
			// reads them back as x and y.
			m_Itpl_Pos = new CInterpolatePlural( TypeId.Vector2 );			/// ベクトル型として機能させる
			m_ShakeTime = 0f;
			m_ShakeTimer = 0f;
			m_ShakePower.x = 0f;
			m_ShakePower.y = 0f;
			m_bShake = false;
		}
		
		/**
		 *  終了処理
		 */
		public void OnExit()
		{
			s_Instance = null;
		}

		/**
		 *  更新
		 */
		public void OnUpdate()
		{
			// カメラ揺れ処理
			if ( m_bShake )
			{
				// A negative m_ShakeTime shakes until EndShake because the timer never advances; a
				// zero time fails the test below and ends the shake on this update.
				if ( m_ShakeTime > 0f )
				{
					m_ShakeTimer += CSystem.GetInstance().GetFrameTime();
				}
				if ( m_ShakeTime < 0f || m_ShakeTimer < m_ShakeTime )
				{
					float	rate = 1f;
					// Envelope ramps in over the first 10% and out over the last 10%; e.g. time 2s
					// gives time10 0.2, so timer 0.1 yields rate 0.5 and timer 1.9 yields 0.1/0.2
					// = 0.5.
					if ( m_ShakeTime > 0f )
					{
						float	time10 = m_ShakeTime * 0.1f;
						float	time90 = m_ShakeTime - m_ShakeTimer;
						if ( m_ShakeTimer < time10 )
						{
							rate = m_ShakeTimer / time10;
						}
						else if ( time90 < time10 )
						{
							rate = time90 / time10;
						}
						else
						{
							rate = 1f;
						}
					}
					// The direction jumps by a random step each update and is pulled back by 360
					// once it passes 360.
					m_ShakeRotate += Utility.RAND_F_BS( 60f, 240f );
					if ( m_ShakeRotate >= 360f )
					{
						m_ShakeRotate -= 360f;
					}
					float	rad = Utility.DegToRad( m_ShakeRotate );
					// Each axis gets the direction component times a random magnitude bounded by
					// its own power, scaled by the envelope.
					m_PosOffset.x = Mathf.Cos( rad ) * Utility.RAND_F_BS( 0f, m_ShakePower.x ) * rate;
					m_PosOffset.y = Mathf.Sin( rad ) * Utility.RAND_F_BS( 0f, m_ShakePower.y ) * rate;
				}
				else
				{
					EndShake();
				}
			}

			// The interpolator only steps while busy, but GetNewPos still reads its last value
			// when idle.
			if ( m_Itpl_Pos.IsBusy() )
			{
				m_Itpl_Pos.OnUpdate();
			}

			Vector3		work1 = Telvefen.Lib.Work.Vector3.work1;
			Vector3		work2 = Telvefen.Lib.Work.Vector3.work2;
			// GetNewPos always returns true, so this block runs on every update.
			if( GetNewPos( out work1 ) == true )
			{
				work2.x = work1.x - m_PosCalc.x;
				work2.y = work1.y - m_PosCalc.y;
				work2.z = 0;
				// A squared gap under 2 (distance below about 1.41) snaps straight to the target;
				// otherwise the camera eases, e.g. a gap of 10 at rate 1 moves 2.
				if( work2.sqrMagnitude < 2 )
				{
					m_PosCalc.x = work1.x;
					m_PosCalc.y = work1.y;
				}
				else
				{
					float	flm = CSystem.GetInstance().GetTimeConvertRate();
					m_PosCalc.x += ( work1.x - m_PosCalc.x ) * CAMERA_MOVE_RATE * flm;
					m_PosCalc.y += ( work1.y - m_PosCalc.y ) * CAMERA_MOVE_RATE * flm;
				}
				UpdatePos();
			}
		}

		/**
		 *  位置の再計算
		 */
		public void Setup()
		{
			Vector3	pos = GetPosCenter();
			m_Pos.x = pos.x - 480;
			m_Pos.y = pos.y - 270;
		}

		/**
		 *  座標の移動のスタート(追尾しない場合)
		 */
		public void StartMovePos( float time, float pos_x, float pos_y )
		{
			// Starts from the published s_Pos, which already includes the shake offset and integer
			// truncation.
			m_Itpl_Pos.Start_Float2( CInterpolate.Type.Normal, 0, time, s_Pos.x, s_Pos.y, pos_x, pos_y );
			// A non-positive time also sets m_PosCalc directly so the camera jumps without easing.
			if ( time <= 0f )
			{
				m_Pos.x = pos_x;
				m_Pos.y = pos_y;
				m_PosCalc.x = pos_x;
				m_PosCalc.y = pos_y;
			}
		}

		/**
		 *  座標の移動のスタート
		 */
		public void StartMovePos( float time, CObject obj )
		{
			// Captures the object's position once; later movement of the object is not followed.
			Vector3	pos = obj.GetPos();
			float	posX = pos.x;
			float	posY = pos.y;
			m_Itpl_Pos.Start_Float2( CInterpolate.Type.Normal, 0, time, s_Pos.x, s_Pos.y, posX, posY );
		}

		/**
		 *  座標の移動は終了しているか(追尾しない場合)
		 */
		public bool IsEndMovePos()
		{
			return m_Itpl_Pos.IsEnd();
		}

		/**
		 *  カメラの震わせスタート
		 */
		public void StartShake( float time, float power_x, float power_y )
		{
			// A negative time shakes until EndShake; zero ends on the next update.
			m_ShakeTime = time;
			m_ShakeTimer = 0;
			m_ShakePower.x = power_x;
			m_ShakePower.y = power_y;
			m_bShake = true;
		}

		/**
		 *  カメラの震わせ終了
		 */
		public void EndShake()
		{
			m_ShakeTime = 0;
			m_ShakeTimer = 0;
			m_PosOffset.x = 0;
			m_PosOffset.y = 0;
			m_bShake = false;
		}

		/**
		 *  カメラの震わせは終了しているか
		 */
		public bool IsEndShake()
		{
			return !m_bShake;
		}

		/**
		 *  唯一のインスタンスへのポインタを取得
		 */
		public static CGameCamera GetInstance()
		{
			return s_Instance;
		}

		/**
		 *  Unityカメラを取得
		 */
		public Camera GetUnityCamera()
		{
			return m_Camera;
		}

		/**
		 *  カメラのずらし量を取得
		 */
		public static Vector3 GetPosShift()
		{
			if ( s_Instance == null )
			{
				s_Pos.x = 0;
				s_Pos.y = 0;
				s_Pos.z = 0;
			}
			// Shift is the negated position plus 480 and 270; e.g. s_Pos (100, 50) gives (380,
			// 220).
			s_Pos2.x = -s_Pos.x + 480;
			s_Pos2.y = -s_Pos.y + 270;
			s_Pos2.z = -s_Pos.z;
			return s_Pos2;
		}

		/**
		 *  カメラ画面中央の座標を取得
		 */
		public static Vector3 GetPosCenter()
		{
			if ( s_Instance == null )
			{
				s_Pos.x = 0;
				s_Pos.y = 0;
				s_Pos.z = 0;
			}
			s_Pos2.x = s_Pos.x;
			s_Pos2.y = s_Pos.y;
			s_Pos2.z = s_Pos.z;
			return s_Pos2;
		}

		/**
		 *  カメラ画面左上の座標を取得
		 */
		public static Vector3 GetPosLeftTop()
		{
			if ( s_Instance == null )
			{
				s_Pos.x = 0;
				s_Pos.y = 0;
				s_Pos.z = 0;
			}
			s_Pos2.x = s_Pos.x - 480;
			s_Pos2.y = s_Pos.y - 270;
			s_Pos2.z = s_Pos.z;
			return s_Pos2;
		}

		/**
		 *  追尾オブジェクトの設定
		 */
		public void SetObject( CObject obj )
		{
			// When tracking is dropped, a zero-time move to the old target's position leaves the
			// interpolator there, so GetNewPos keeps the camera in place instead of jumping to an
			// older interpolated value.
			if ( m_Obj != null && obj == null )
			{
				StartMovePos( 0f, m_Obj );
			}
			m_Obj = obj;
		}

		/**
		 *  座標の再設定
		 */
		public void ResetPos()
		{
			Vector3		work1 = Telvefen.Lib.Work.Vector3.work1;
			if( GetNewPos( out work1 ) == true )
			{
				m_PosCalc.x = work1.x;
				m_PosCalc.y = work1.y;
				UpdatePos();
			}
		}

		/**
		 *  座標の設定
		 */
		public void SetPos( float x, float y )
		{
			m_PosCalc.x = x;
			m_PosCalc.y = y;
			UpdatePos();
		}

		/**
		 *  新しく位置を取得
		 */
		private bool GetNewPos( out Vector3 oPos )
		{
			// A tracked object takes priority over the interpolator.
			if ( m_Obj != null )
			{
				Vector3	pos = m_Obj.GetPos();
				oPos.x = pos.x;
				oPos.y = pos.y;
				oPos.z = 0f;
			}
			else
			{
				oPos.x = m_Itpl_Pos.GetValue( 0 );
				oPos.y = m_Itpl_Pos.GetValue( 1 );
				oPos.z = 0f;
			}
			return true;
		}

		/**
		 *  座標更新処理
		 */
		private void UpdatePos()
		{
			// The cast truncates toward zero, so published positions are whole numbers.
			s_Pos.x = (int)( m_PosCalc.x + m_PosOffset.x );
			s_Pos.y = (int)( m_PosCalc.y + m_PosOffset.y );
			s_Pos.z = 0;
		}
	}
}
