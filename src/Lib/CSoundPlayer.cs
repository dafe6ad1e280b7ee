/*
 * Wraps one AudioSource as a reusable player. Setup binds it to a sound resource and computes
 * volume and stereo pan, and Play starts it unless a delay is pending. OnUpdate counts down the
 * delay, applies fade-out and recomputes volume while playing. A player counts as used while it
 * holds a resource, and OnUpdate calls Unset once the source stops, which returns it to
 * CSoundMan's free pool. OnInit must supply the AudioSource before Setup.
 */
using System;
using UnityEngine;
using Math = Telvefen.Lib.Math;

namespace Telvefen.Lib {

	public class CSoundPlayer {
		// 距離による音量の定数
		private const float DISTANCE_MIN			= 300.0f;
		private const float DISTANCE_MAX			= 960.0f;
		private const float DISTANCE_DELTA		= ( DISTANCE_MAX - DISTANCE_MIN );
		private const float DISTANCE_MIN_SQR	= ( DISTANCE_MIN * DISTANCE_MIN );
		private const float DISTANCE_MAX_SQR	= ( DISTANCE_MAX * DISTANCE_MAX );
		/// <summary>
		/// Attenuation interpolates in squared distance to avoid a square root: 300² = 90000 and
		/// 960² = 921600, so the span is 831600.
		/// </summary>
		private const float DISTANCE_DELTA_SQR = ( DISTANCE_MAX_SQR - DISTANCE_MIN_SQR );
		/// <summary>
		/// The distance factor runs from VOLUME_POS_MIN at or past DISTANCE_MAX up to 0.1 + 0.9 = 1
		/// at or inside DISTANCE_MIN.
		/// </summary>
		private const float VOLUME_POS_MIN = 0.1f;
		private const float VOLUME_POS_DELTA = 0.9f;

		// 定位の定数
		private const float PAN_MAX = 600.0f;

		//-----------------
		// フィールド
		private float m_VolumeUser = 1.0f;			// ユーザ操作によるボリューム
		private float m_VolumePan = 1.0f;			// 距離による音量減衰用ボリューム
		private float m_VolumeFadeOut = 1.0f;		// フェードアウト用ボリューム

		private Vector3 m_Pos = new Vector3();	// ３Ｄ座標

		private bool m_bEnablePan;				// 距離による減衰を有効にするか

		private float m_FadeTime;				// フェードの時間（秒）
		private float m_FadeTimer;				// フェードのタイマ（秒）
		private bool m_bFadeOut;

		private float m_DelayTime;				// 再生遅延の時間

		private AudioSource m_AudioSource;		// サウンドリソースへの参照

		//---------------
		// サウンドリソース
		private CSoundResource m_SndRes = null;

		// 距離計算用のワーク
		private static Vector3 s_Work = new Vector3();

		//--------------------
		// Public メソッド

		public CSoundPlayer() {

		}

		// 初期化時の処理
		public void Clear() {
			// Resets volumes, position, pan and fade, and drops the resource, which marks the
			// player free. m_DelayTime and the AudioSource are left as they are.
			m_VolumeUser = 1.0f;
			m_VolumePan = 1.0f;
			m_VolumeFadeOut = 1.0f;

			m_Pos.x = 0;
			m_Pos.y = 0;
			m_Pos.z = 0;

			m_bEnablePan = false;

			m_FadeTime = 0.0f;
			m_FadeTimer = 0.0f;
			m_bFadeOut = false;

			m_SndRes = null;
		}

		// この場所から自分で処理が開始される
		public void OnInit( AudioSource src ) {

			m_AudioSource = src;
		}

		public void Setup( CSoundResource sr, float volume, bool bAdjustVolume, Vector3 pos, bool bLoop, float delay ) {
			m_SndRes = sr;

			m_VolumeUser = volume;		// ユーザ操作ボリューム
			m_VolumePan = 1.0f;		// 距離による減衰ボリューム
			m_VolumeFadeOut = 1.0f;	// フェードアウトボリューム

			m_Pos.x = pos.x;
			m_Pos.y = pos.y;
			m_Pos.z = pos.z;

			m_bEnablePan = false;	// 距離の減衰は使用しない

			m_FadeTime = 0.0f;		// フェードアウトの時間
			m_FadeTimer = 0.0f;		// フェードアウトのタイマ
			m_bFadeOut = false;		// フェードアウトは使用しない

			m_DelayTime = delay;	// 再生までの遅延

			m_AudioSource.loop = false;
			m_AudioSource.clip = m_SndRes.GetAudioClip();
			// Volume and pan are computed after the resource is bound, since CalcVolume reads its
			// volume and sound type.
			m_AudioSource.volume = CalcVolume();
			m_AudioSource.panStereo = CalcPan();
			m_AudioSource.loop = bLoop;
		}

		public void Unset() {
			// 停止
			m_AudioSource.Stop();

			// Clearing the resource is what makes IsUsed false and lets GetSoundPlayer hand this
			// player out again.
			m_SndRes = null;
		}

		public void Play() {
			// A delayed player is not started here. OnUpdate calls Play again when the delay runs
			// out, and its delay check keeps it from freeing the player in the meantime.
			if( m_DelayTime > 0 ) {
				return;
			}
			m_AudioSource.Play();
		}

		public void Stop( float fadeTime ) {

			if( fadeTime > 0 ) {
				// Fading keeps the player playing; OnUpdate lowers the volume and stops the player
				// when the timer reaches 0.
				m_FadeTime = fadeTime;
				m_FadeTimer = fadeTime;

				m_bFadeOut = true;

			} else {

				Unset();
			}
		}

		// 更新処理
		public void OnUpdate() {
			// 遅延うらあるかどうか
			if( m_DelayTime > 0 ) {
				m_DelayTime -= CSystem.GetInstance().GetFrameTime();
				if( m_DelayTime <= 0 ) {
					// m_DelayTime is already at or below 0 here, so Play starts the source instead
					// of returning.
					Play();
					m_DelayTime = 0f;
				}
			} else {
				// 再生中だけの処理
				if( IsPlaying() ) {
					// フェードアウトがあるなら
					if( m_bFadeOut ) {
						m_FadeTimer -= CSystem.GetInstance().GetFrameTime();
						if( m_FadeTimer < 0.0f ) {
							m_FadeTimer = 0.0f;
						}
						// フェードアウト終了
						if( m_FadeTimer <= 0.0f ) {
							// 停止する
							Stop( 0 );
							m_bFadeOut = false;
							// Returns here because Unset cleared the resource that CalcVolume
							// would read.
							return;
						}
					}

					// 再生中なので音量の更新
					m_AudioSource.volume = CalcVolume();
					m_AudioSource.panStereo = CalcPan();
				} else {
					// 止まっているので
					Unset();
				}
			}
		}

		// ########################################################################
		//
		// 再生終了すわり関数
		//
		// ########################################################################
		public SoundType GetSoundType() {
			if( m_SndRes != null ) {
				return m_SndRes.GetSoundType();
			}
			// A free player reports Invalid, so CSoundMan's type checks skip it.
			return SoundType.Invalid;
		}

		// サウンドの再生中
		public bool IsPlaying() {

			return m_AudioSource != null && m_AudioSource.isPlaying;
		}

		public bool IsUsed() {
			return m_SndRes != null;
		}

		//--------------------
		// Private メソッド
		private float CalcVolume() {
			float volume_pan;
			if( m_bEnablePan ) {
				Vector3 camPos = CGameCamera.GetPosCenter();
				s_Work.x = camPos.x - m_Pos.x;
				s_Work.y = camPos.y - m_Pos.y;
				s_Work.z = 0;
				float mag = s_Work.sqrMagnitude;	// 平方根を避ける
				if( mag <= DISTANCE_MIN_SQR ) {
					m_VolumePan = 1.0f;
				} else if( mag <= DISTANCE_MAX_SQR ) {
					// Example: at distance 630 the squared distance is 396900, percent is (396900
					// - 90000) / 831600 ≈ 0.369, and the factor is 0.1 + 0.9 × 0.631 ≈ 0.668.
					float percent = ( mag - DISTANCE_MIN_SQR ) / DISTANCE_DELTA_SQR;
					m_VolumePan = VOLUME_POS_MIN + VOLUME_POS_DELTA * ( 1 - percent );
				}else {
					m_VolumePan = VOLUME_POS_MIN;
				}
			} else{
				m_VolumePan = 1f;
			}
			if( m_bFadeOut ) {
				// Linear ramp: with a 2 s fade, 0.5 s in, the factor is 1.5 / 2 = 0.75.
				m_VolumeFadeOut = m_FadeTimer / m_FadeTime;
			} else {
				m_VolumeFadeOut = 1f;
			}
			// The final volume is the product of the master, resource, user, distance and fade
			// factors.
			float volume_point = CSoundMan.GetInstance().GetMasterVolume( GetSoundType() ) * m_SndRes.GetVolume() * m_VolumeUser * m_VolumePan * m_VolumeFadeOut;

			// 範囲チェック
			return Utility.LIMIT_F( volume_point, 0.0f, 2.0f );

		}

		public float CalcPan() {
			float pan = 0;

			if( m_bEnablePan ) {
				// カメラと音の発生位置の差分を求める
				Vector3 camPos = CGameCamera.GetPosCenter();
				// Pan is the horizontal offset from the camera divided by 600, so a source 300 to
				// the right gives 0.5; vertical offset has no effect.
				float dist = m_Pos.x - camPos.x;

				// 定位の値を求める
				pan = dist / PAN_MAX;

				// 定位の値を制限する
				pan = Utility.LIMIT_F( pan, -1.0f, 1.0f );
			}

			return pan;
		}
	}

}
