/*
 * Holds one sound slot, either SE or BGM, with its database entry, its loaded AudioClip and
 * volume, and a short replay block. Setup fills the slot for one type and blanks the other type's
 * id, Clear empties it, and CSoundMan finds slots by their id and type.
 */
using System;
using Math = Telvefen.Lib.Math;
using UnityEngine;

namespace Telvefen.Lib {
	public class CSoundResource {

		private CDBSeData m_DBSe;
		private CDBBgmData m_DBBgm;

		private AudioClip m_AudioClip;

		// 連続再生を制限する為のタイマ
		private float m_WaitTimer;

		// データベースで決定する
		private SoundType m_Type = SoundType.Invalid;		// 種別
		private SeId m_SeId = SeId.Invalid;				// サウンドＩＤ
		private BgmId m_BgmId = BgmId.Invalid;
		private float m_Volume = 1.0f;

		public CSoundResource() {

		}

		public void OnUpdate() {
			// While this is above 0, IsReady returns false; PlaySe sets 0.1 s and it falls to 0
			// over the following frames.
			if( m_WaitTimer > 0 ) {
				m_WaitTimer -= CSystem.GetInstance().GetFrameTime();
				if( m_WaitTimer <= 0 ) {
					m_WaitTimer = 0;
				}
			}
		}

		public void Setup( SeId se_id, CDBSeData db ) {
			m_Type = SoundType.Se;
			m_SeId = se_id;
			m_BgmId = BgmId.Invalid;
			m_DBSe = db;
			m_DBBgm = null;
			m_AudioClip = SoundUtility.GetAudioClip( db.m_FileName );
			m_Volume = db.m_Volume;
		}

		public void Setup( BgmId bgm_id, CDBBgmData db ) {
			m_Type = SoundType.Bgm;
			m_SeId = SeId.Invalid;
			m_BgmId = bgm_id;
			m_DBSe = null;
			m_DBBgm = db;
			m_AudioClip = SoundUtility.GetAudioClip( db.m_FileName );
			m_Volume = db.m_Volume;
		}

		public void Clear() {
			// The wait timer is kept, so a cleared and reloaded slot may still be briefly blocked.
			m_Type = SoundType.Invalid;
			m_SeId = SeId.Invalid;
			m_BgmId = BgmId.Invalid;
			m_DBSe = null;
			m_DBBgm = null;
			m_AudioClip = null;
			m_Volume = 1.0f;
		}

		// 各データの取得
		public SoundType GetSoundType() {
			return m_Type;
		}

		public SeId GetSeId() {
			return m_SeId;
		}

		public BgmId GetBgmId() {
			return m_BgmId;
		}

		public SeCategory GetSeCategory() {
			// Valid only after an SE Setup, since m_DBSe is null otherwise.
			return m_DBSe.m_Category;
		}

		public AudioClip GetAudioClip() {
			return m_AudioClip;
		}

		public float GetVolume() {
			return m_Volume;
		}

		// 再生待ちタイマをセットする
		public void SetWaitTimer( float time ) {
			m_WaitTimer = time;
		}

		// 再生可能状態を調べる
		public bool IsReady() {
			// もし再生待ち状態なら
			if( m_WaitTimer > 0 ) {
				return false;
			}
			return true;
		}

	}
}
