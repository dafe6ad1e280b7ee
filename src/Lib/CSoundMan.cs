/*
 * Runs game audio as a singleton that owns a fixed pool of sound resources, each holding one BGM
 * or SE, and a pool of players that each wrap an AudioSource on a single GameObject. Load methods
 * fill resource slots from database entries. PlaySe and PlayBgm take the first free player and
 * bind it to a resource, and OnUpdate ticks SE replay timers and every busy player until it stops
 * and frees itself. Stop methods find busy players by the sound type of their bound resource.
 * OnInit must run before any other call, since the pools are null until then.
 */
using System;
using Math = Telvefen.Lib.Math;
using UnityEngine;

namespace Telvefen.Lib {
	public class CSoundMan {

		//--------------------------------------
		// フィールド
		private CSoundResource[] m_SndRes_Bgm = null;	// サウンドリソース
		private CSoundResource[] m_SndRes_Se = null;
		private CSoundPlayer[] m_SndPly = null;			// サウンドプレイヤ

		private GameObject m_GameObject = null;
		private AudioListener m_AudioListener = null;

		/// <summary>
		/// One volume per SoundType, indexed by the enum value and multiplied into every player's
		/// volume; OnInit sets each to 1.
		/// </summary>
		private float[] m_MasterVolume = null;


		private bool m_bInit = false;		// 初期化済みか

		//--------------------------------------
		// メソッド
		private static CSoundMan s_Instance = new CSoundMan();

		// 初期化処理
		public void OnInit( int numSndResBgm, int numSndResSe, int numSndPly ) {
			// Calling OnInit again only clears the flag through OnExit, then builds new pools and
			// a new GameObject.
			if( m_bInit ) {
				OnExit();
			}

			// 入れ物を作る
			m_GameObject = new GameObject( "SoundMan" );
			m_AudioListener = m_GameObject.AddComponent< AudioListener >();

			m_SndRes_Bgm = new CSoundResource[ numSndResBgm ];
			for( int i = 0; i < m_SndRes_Bgm.Length; i++ ) {
				m_SndRes_Bgm[ i ] = new CSoundResource();
			}
			m_SndRes_Se = new CSoundResource[ numSndResSe ];
			for( int i = 0; i < m_SndRes_Se.Length; i++ ) {
				m_SndRes_Se[ i ] = new CSoundResource();
			}
			m_SndPly = new CSoundPlayer[ numSndPly ];
			for( int i = 0; i < m_SndPly.Length; i++ ) {
				m_SndPly[ i ] = new CSoundPlayer();
				// Each player gets its own AudioSource on the shared GameObject, so up to
				// numSndPly sounds can play at once.
				m_SndPly[ i ].OnInit( m_GameObject.AddComponent< AudioSource >() );
			}
			m_MasterVolume = new float[ ( int )SoundType.Num ];
			for( int i = 0; i < m_MasterVolume.Length; i++ ) {
				m_MasterVolume[ i ] = 1.0f;
			}

			m_bInit = true;
		}

		// 終了処理
		public void OnExit() {
			if( !m_bInit ) {
				return;
			}

			m_bInit = false;
		}

		// 更新処理
		public void OnUpdate() {
			if( !m_bInit ) {
				return;
			}

			// Only SE resources are ticked here, since only PlaySe sets a replay wait timer.
			for( int i = 0; i < m_SndRes_Se.Length; i++ ) {
				m_SndRes_Se[ i ].OnUpdate();
			}

			for( int i = 0; i < m_SndPly.Length; i++ ) {
				// Free players are skipped; a busy one frees itself inside its OnUpdate once its
				// AudioSource stops.
				if( m_SndPly[ i ].IsUsed() ) {
					m_SndPly[ i ].OnUpdate();
				}
			}
		}

		// 読み込んだデータを開放
		public void UnloadAll() {

		}

		// サウンドリソースの据わりを調べる
		public bool IsReady() {

			return true;
		}

		public bool IsReadySe() {

			return true;
		}

		public bool IsReadyBgm() {

			return true;
		}

		//--------------------------------------
		// 基本メソッドは関係ないメソッド
		public void CreateSoundPlayerManSe( SeCategory ctg, int num ) {

		}

		public void CreateSoundPlayerManBgm( int num ) {

		}

		// 全サウンドの停止
		public void StopAll( float fade_time ) {
			StopBgmAll( fade_time );
		}

		// サウンドパラメータの更新
		public void UpdateParam() {

		}

		//================
		// ＳＥ
		// カテゴリ別のロード
		public void LoadSe( SeCategory ctg ) {
			// ＤＢのカテゴリを参照し、一致するＩｄだけをロートする
			for( int i = 0; i <= 42; i++ ) {
				// Slot i receives SeId i, so for loaded sounds the id and the slot index match.
				SeId id = ( SeId )i;
				CDBSeData db = CDBParam.GetSeData( id );
				if( db.m_Category == ctg ) {
					// ロード
					m_SndRes_Se[ i ].Setup( id, db );
				}
			}
		}

		// カテゴリ別のアンロード
		public void UnloadSe( SeCategory ctg ) {
			for( int i = 0; i < m_SndRes_Se.Length; i++ ) {
				if( m_SndRes_Se[ i ].GetSeCategory() == ctg ) {
					m_SndRes_Se[ i ].Clear();
				}
			}
		}

		// 全アンロード
		public void UnloadSeAll() {
			for( int i = 0; i < m_SndRes_Se.Length; i++ ) {
				m_SndRes_Se[ i ].Clear();
			}
		}

		// すべてのＳＥカテゴリのロード済み状態を調べる
		public bool IsReadySeAll() {
			return true;
		}

		// ＳＥの再生
		public void PlaySe( SeId se_id, float volume = 1.0f ) {
			PlaySe( se_id, Math.Vector3.Zero, volume, 0 );
		}

		public void PlaySe( SeId se_id, float volume, float delay ) {
			PlaySe( se_id, Math.Vector3.Zero, volume, delay );
		}

		public void PlaySe( SeId se_id, Vector3 pos, float volume ) {
			PlaySe( se_id, pos, volume, 0 );
		}

		public void PlaySe( SeId se_id, Vector3 pos, float volume, float delay ) {
			// 再生
			CSoundResource sr = GetSoundResourceSe( se_id );
			if( sr == null ) {
				return;
			}
			// A resource played within the last 0.1 s is not ready, so repeated calls in the same
			// moment play once and the rest are dropped silently.
			if( !sr.IsReady() ) {
				return;
			}
			CSoundPlayer sp = GetSoundPlayer();
			// When every player is busy, the sound is dropped.
			if( sp == null ) {
				return;
			}
			sp.Setup( sr, volume, true, pos, false, delay );
			sp.Play();

			// Starts the 0.1 s block on this resource, which OnUpdate counts down.
			sr.SetWaitTimer( 0.1f );
		}

		// ＳＥの全停止
		public void StopSeAll(float fade_time = 0.0f) {
			for( int i = 0; i < m_SndPly.Length; i++ ) {
				if( m_SndPly[ i ].IsUsed() && m_SndPly[ i ].GetSoundType() == SoundType.Se ) {
					if( m_SndPly[ i ].IsPlaying() ) {
						m_SndPly[ i ].Unset();
					}
				}
			}
		}

		// ＳＥの再生中
		public bool IsPlayingSe( int hSnd ) {
			// hSnd indexes the player pool directly.
			return m_SndPly[ hSnd ].IsPlaying();
		}

		public bool IsPlayingSe() {
			for( int i = 0; i < m_SndPly.Length; i++ ) {
				if( m_SndPly[ i ].IsUsed() && m_SndPly[ i ].GetSoundType() == SoundType.Se ) {
					if( m_SndPly[ i ].IsPlaying() ) {
						return true;
					}
				}
			}
			return false;
		}

		//================
		// ＢＧＭ
		public void LoadBgm( BgmId bgm_id ) {
			CDBBgmData db = CDBParam.GetBgmData( bgm_id );
			if( db == null ) {
				return;
			}
			// Every BGM goes into slot 0, replacing the previous one, and PlayBgm plays whatever
			// that slot holds.
			m_SndRes_Bgm[ 0 ].Setup( bgm_id, db );
		}

		// ＢＧＭのアンロード
		public void UnloadBgm() {
			UnloadBgmAll();
		}

		// ＢＧＭの全アンロード
		public void UnloadBgmAll() {
			// Players are stopped before their resources are cleared, because Clear sets the type
			// to Invalid and StopBgmAll could then no longer find them as BGM.
			StopBgmAll( 0 );

			for( int i = 0; i < m_SndRes_Bgm.Length; i++ ) {
				m_SndRes_Bgm[ i ].Clear();
			}
		}

		// ＢＧＭの再生
		public void PlayBgm( int dummy, float volume, bool bLoop ) {
			BgmId hBgm = m_SndRes_Bgm[ 0 ].GetBgmId();

			CSoundResource sr = GetSoundResourceBgm( hBgm );
			if( sr == null ) {
				return;
			}
			CSoundPlayer sp = GetSoundPlayer();
			if( sp == null ) {
				return;
			}

			// Unlike PlaySe, BGM skips the replay timer and may loop.
			sp.Setup( sr, volume, false, Math.Vector3.Zero, bLoop, 0 );
			sp.Play();
		}

		// ＢＧＭの全停止
		public void StopBgmAll( float fadeTime ) {
			for( int i = 0; i < m_SndPly.Length; i++ ) {
				if( m_SndPly[ i ].IsUsed() && m_SndPly[ i ].GetSoundType() == SoundType.Bgm ) {
					if( m_SndPly[ i ].IsPlaying() ) {
						// With fadeTime above 0 the player keeps running and fades out over that
						// time; with 0 it stops and frees at once.
						m_SndPly[ i ].Stop( fadeTime );
					}
				}
			}
		}

		// ＢＧＭの再生中
		public bool IsPlayingBgmAll() {
			for( int i = 0; i < m_SndPly.Length; i++ ) {
				if( m_SndPly[ i ].IsUsed() && m_SndPly[ i ].GetSoundType() == SoundType.Bgm ) {
					if( m_SndPly[ i ].IsPlaying() ) {
						return true;
					}
				}
			}
			return false;
		}

		// ＢＧＭのフェードアウト中状態を取得
		public bool IsFadeoutBgmAll() {

			return false;
		}

		//================
		// 汎用
		public void SetMasterVolume( SoundType type, float volume ) {
			// type must be Bgm or Se; Invalid or Num would index outside the array.
			m_MasterVolume[ ( int )type ] = volume;
		}

		public float GetMasterVolume( SoundType type ) {
			return m_MasterVolume[ ( int )type ];
		}

		//==============================
		// インスタンスを取得する
		public static bool IsExistInstance() {

			return s_Instance != null;
		}

		public static CSoundMan GetInstance() {

			return s_Instance;
		}

		//==============================
		// サウンドリソース
		private CSoundResource GetSoundResourceBgm( BgmId bgm_id ) {
			for( int i = 0; i < m_SndRes_Bgm.Length; i++ ) {
				if( m_SndRes_Bgm[ i ].GetBgmId() == bgm_id ) {
					return m_SndRes_Bgm[ i ];
				}
			}
			return null;
		}

		private CSoundResource GetSoundResourceSe( SeId se_id ) {
			for( int i = 0; i < m_SndRes_Se.Length; i++ ) {
				if( m_SndRes_Se[ i ].GetSeId() == se_id ) {
					return m_SndRes_Se[ i ];
				}
			}
			return null;
		}

		//==============================
		// サウンドプレイヤ
		// 空き領域を取得する
		private CSoundPlayer GetSoundPlayer() {

			// 空き領域をを検索
			for( int i = 0; i < m_SndPly.Length; i++ ) {
				// The first free player is taken; null means the pool is full.
				if( !m_SndPly[ i ].IsUsed() ) {
					return m_SndPly[ i ];
				}
			}
			// 無かったのでＮＵＬＬを返す
			return null;
		}
	}
}
