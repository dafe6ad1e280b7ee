//--------------------------------------------------------------------------------------
// GuidanceGaugeNumberObject.cs
// 数値
//--------------------------------------------------------------------------------------

//--------------------------------------------------------------------------------------
// Include
//--------------------------------------------------------------------------------------
using UnityEngine;
using Telvefen;
using Telvefen.Lib;

namespace Telvefen {
	//--------------------------------------------------------------------------------------
	// CNumberObject
	//--------------------------------------------------------------------------------------
	public class CNumberObject {
		/// <summary>
		/// Type chooses the colour family of the digit sprites and whether the damage or the
		/// recovery animation is used.
		/// </summary>
		public enum Type {
			Invalid = -1,
			Damage_White = 0,
			Damage_Red,
			Damage_Purple,
			Recovery_Green,
			Recovery_Blue,
			Num,
		};


		/// <summary>
		/// One CNumberObject draws one digit through this sprite.
		/// </summary>
		private CSpriteEx	m_Spr = null;

		/// <summary>
		/// These are links used by CNumberObjectList. They are public so the list can relink nodes,
		/// and they are null while the object is in no list.
		/// </summary>
		public CNumberObject m_Prev = null;
		public CNumberObject m_Next = null;


		//初期化/////////////////////////
		public CNumberObject() {
			m_Spr = new CSpriteEx();
		}
		//初期化
		public void		OnInit(Type type, int val, float x, float y, float z, float scale, float time_delay) {
			// val must be one digit from 0 to 9, added to the colour's _0 sprite ID. For example,
			// Damage_Red with 7 gives Value_L_Red_0 + 7. A type not in the switch leaves the ID as
			// Invalid.
			SpriteDataId sprId = SpriteDataId.Invalid;
			switch (type) {
				case Type.Damage_White:
					sprId = SpriteDataId.Value_L_White_0 + val;
					break;
				case Type.Damage_Red:
					sprId = SpriteDataId.Value_L_Red_0 + val;
					break;
				case Type.Damage_Purple:
					sprId = SpriteDataId.Value_L_Purple_0 + val;
					break;
				case Type.Recovery_Green:
					sprId = SpriteDataId.Value_L_Green_0 + val;
					break;
				case Type.Recovery_Blue:
					sprId = SpriteDataId.Value_L_Blue_0 + val;
					break;
			}
			m_Spr.OnInitFromSpriteDataId(sprId);
			m_Spr.SetPosOffset(x, y, z);
			m_Spr.SetScale(scale);
			// The alpha starts at 0, so the digit is invisible during its delay until the alpha
			// keys fade it in.
			m_Spr.SetAlpha(0.0f);
			CSpriteExAnimKeyList key;
			switch (type) {
				case Type.Damage_White:
				case Type.Damage_Red:
				case Type.Damage_Purple:
					// The damage bounce rises 10 on Z in 0.1 s, falls back, rises 5 in 0.05 s, and
					// falls back: 0.3 s in total after the delay.
					key = m_Spr.CreateKeyList(SpriteAnimType.PosOffsetZ);
					key.SetDelayTime(time_delay);
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f, z + 10);
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f, z);
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.05f, z + 5);
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.05f, z);
					// The damage alpha fades in over 0.1 s, holds for 1.3 s, and fades out over
					// 0.1 s, so the digit lasts about 1.5 s after its delay.
					key = m_Spr.CreateKeyList(SpriteAnimType.Alpha);
					key.SetDelayTime(time_delay);
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f, 1.0f);
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 1.3000001f, 1.0f);
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.1f, 0.0f);
					break;
				case Type.Recovery_Green:
				case Type.Recovery_Blue:
					key = m_Spr.CreateKeyList(SpriteAnimType.PosOffsetZ);
					key.SetDelayTime(time_delay);
					// The zero-length first key puts the digit at z+50 at once. It then rises to
					// z+80 over 0.15 s.
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.0f, z + 50.0f);
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.15f, z + 80.0f);
					key = m_Spr.CreateKeyList(SpriteAnimType.Alpha);
					key.SetDelayTime(time_delay);
					// The recovery alpha is 0.2 s in, 2.0 s held, and 0.2 s out: 2.4 s in total.
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f, 1.0f);
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 2.0f, 1.0f);
					key.AddKeyData1(SpriteAnimCategory.Invalid, CInterpolate.Type.Normal, 0.2f, 0.0f);
					break;
			}
			m_Spr.Start();
		}
		//終了
		public void OnExit() {
			m_Spr.OnExit();
		}
		//更新
		public void OnUpdate() {
			m_Spr.OnUpdate();
			// When the sprite's animation finishes, the sprite is released. isEnd then turns true,
			// and the manager moves this object back to its stock.
			if (m_Spr.IsEnd(false)) {
				m_Spr.OnExit();
			}
		}
		//描画
		public void OnRender() {
			// Each frame, the camera shift becomes the sprite's position, and the offset set in
			// OnInit places the digit relative to it.
			Vector3	pos_shift = CGameCamera.GetPosShift();
			m_Spr.SetPos(pos_shift);
			m_Spr.OnRender();
		}
		//お片付け
		public void	abort() {
			// Objects that have already ended are skipped, so Abort is not called twice on the
			// sprite.
			if (isEnd()) return;
			m_Spr.Abort();
		}
		//終了
		public bool	isEnd() {
			return m_Spr.IsEnd(false);
		}
	};
}
