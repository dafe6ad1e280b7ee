/*
 * Animates one property of a CSpriteSimple. Start reads a CSpriteExAnimKeyData, applies its random
 * ranges to the time and targets, and starts a CInterpolatePlural with one, two or three floats.
 * OnUpdate ticks a hold timer and the interpolation and writes the current value to the sprite
 * through UpdateParam. Sprite-change types swap the sprite once in Start and then only wait on the
 * timer. m_Type doubles as the busy flag, with Invalid meaning idle.
 */
using UnityEngine;

namespace Telvefen.Lib
{
// アニメーションキー
public class CSpriteExAnimKey {
	private CSpriteSimple	m_Spr;

	/// <summary>
	/// Created for Vector3, so one instance can carry the 1D, 2D and 3D cases.
	/// </summary>
	private CInterpolatePlural m_Itpls;

	/// <summary>
	/// Hold time set only by the TexCoord and sprite-change cases; it counts down by frame time and
	/// is clamped at 0.
	/// </summary>
	private float		m_Timer;

	private SpriteAnimType		m_Type		= SpriteAnimType.Invalid;

	private bool		m_bFlipH;
	private bool		m_bFlipV;

	//------------------------------------------------
	// 基本関数
	//------------------------------------------------
	public CSpriteExAnimKey()
	{
		m_Itpls = new CInterpolatePlural(TypeId.Vector3);
	}

	/// <summary>
	/// Must precede Start, since Start and UpdateParam write to m_Spr; the flip flags are also
	/// reset here.
	/// </summary>
	public void OnInit(CSpriteSimple spr)
	{
		m_Spr = spr;

		m_bFlipH = m_bFlipV = false;

		Abort();

		m_Itpls.OnInit();
	}

	public void OnExit()
	{
		m_Spr = null;

		Abort();
	}

	public void OnUpdate()
	{
		if (!IsBusy())
		{
			return;
		}

		if (m_Timer > 0.0f)
		{
			// Clamped so the timer never goes negative: 0.01 minus a frame of 0.016 gives 0.
			m_Timer -= CSystem.GetInstance().GetFrameTime();
			if (m_Timer < 0.0f)
			{
				m_Timer = 0.0f;
			}
		}

		m_Itpls.OnUpdate();

		// The value is written each frame while the interpolation runs; once it stops, the key
		// ends as soon as the timer is at or below 0.
		if (m_Itpls.IsBusy())
		{
			UpdateParam();
		}
		else
		{
			if (m_Timer <= 0.0f)
			{
				End();
			}
		}
	}

	// アニメーション開始
	public void Start(SpriteAnimType type, CSpriteExAnimKeyData data, bool bLoopTop)
	{
		// A busy key is aborted first, so a restart does not apply the old target.
		if (IsBusy())
		{
			Abort();
		}
		m_Type = type;
		// m_Type must be set before this, because GetBaseScale switches on it.
		float base_scale = GetBaseScale();

		switch (m_Type)
		{
		case SpriteAnimType.PosX:
		case SpriteAnimType.PosY:
		case SpriteAnimType.PosZ:
		case SpriteAnimType.PosOffsetX:
		case SpriteAnimType.PosOffsetY:
		case SpriteAnimType.PosOffsetZ:
		case SpriteAnimType.Scale1:
		case SpriteAnimType.ScaleX:
		case SpriteAnimType.ScaleY:
		case SpriteAnimType.Rotate:
		case SpriteAnimType.Alpha:
			{
				// 1D値

				float time = data.m_Time + Utility.RAND_F_MM(-data.m_TimeRnd, data.m_TimeRnd);
				float val1 = data.m_Value[0] + Utility.RAND_F_MM(-data.m_ValueRnd[0], data.m_ValueRnd[0]);

				// The target is scaled by base_scale: for PosOffsetX with a scale base x of 2, a
				// value of 10 becomes 20.
				m_Itpls.Start_Float1(data.m_ItplType, 0.0f, time, val1 * base_scale);
			}
			break;

		case SpriteAnimType.Scale2:
		case SpriteAnimType.Size:
			{
				// 2D値

				float time = data.m_Time + Utility.RAND_F_MM(-data.m_TimeRnd, data.m_TimeRnd);
				float val1 = data.m_Value[0] + Utility.RAND_F_MM(-data.m_ValueRnd[0], data.m_ValueRnd[0]);
				float val2 = data.m_Value[1] + Utility.RAND_F_MM(-data.m_ValueRnd[1], data.m_ValueRnd[1]);

				m_Itpls.Start_Float2(data.m_ItplType, 0.0f, time, val1 * base_scale, val2 * base_scale);
			}
			break;

		case SpriteAnimType.Pos:
		case SpriteAnimType.PosOffset:
			{
				// 3D値

				float time = data.m_Time + Utility.RAND_F_MM(-data.m_TimeRnd, data.m_TimeRnd);
				float val1 = data.m_Value[0] + Utility.RAND_F_MM(-data.m_ValueRnd[0], data.m_ValueRnd[0]);
				float val2 = data.m_Value[1] + Utility.RAND_F_MM(-data.m_ValueRnd[1], data.m_ValueRnd[1]);
				float val3 = data.m_Value[2] + Utility.RAND_F_MM(-data.m_ValueRnd[2], data.m_ValueRnd[2]);

				m_Itpls.Start_Float3(data.m_ItplType, 0.0f, time, val1 * base_scale, val2 * base_scale, val3 * base_scale);
			}
			break;

		case SpriteAnimType.TexCoord:
			{
				SpriteDataId id = (SpriteDataId)data.m_Value[0];

				// 反転値
				if (id != SpriteDataId.Invalid)
				{
					bool bFlipH = (data.m_ValueRnd[1] != 0) ? (Utility.RAND_BS(0, 2) != 0 ? false : true) : ((data.m_Value[1] == 0) ? false : true);
					bool bFlipV = (data.m_ValueRnd[2] != 0) ? (Utility.RAND_BS(0, 2) != 0 ? false : true) : ((data.m_Value[2] == 0) ? false : true);
				}
				
				// This type starts no interpolation here and only holds for m_Timer.
				m_Timer = data.m_Time + Utility.RAND_F_MM(-data.m_TimeRnd, data.m_TimeRnd);
			}
			break;

		case SpriteAnimType.ChangeSprite:
		case SpriteAnimType.ChangeSpriteFlipH:
		case SpriteAnimType.ChangeSpriteFlipV:
			{
				// 置き換え
				SpriteDataId id = (SpriteDataId)data.m_Value[0];

				// The sprite is replaced immediately; UpdateParam has nothing further to write for
				// these types.
				m_Spr.SetFromSpriteDataId(id);

				// 反転はループ先頭で決める ＝ 描画途中では反転しないようにする
				// アニメーションを作る側では、反転してすぐに出ないように気を付ける事
				if (bLoopTop)
				{
					if (m_Type == SpriteAnimType.ChangeSpriteFlipH || m_Type == SpriteAnimType.ChangeSpriteFlipV)
					{
						if (m_Type == SpriteAnimType.ChangeSpriteFlipH)
						{
							// The flip is set when RAND_BS(0, 2) returns 0.
							m_bFlipH = (Utility.RAND_BS(0, 2) != 0 ? false : true);
						}
						if (m_Type == SpriteAnimType.ChangeSpriteFlipV)
						{
							m_bFlipV = (Utility.RAND_BS(0, 2) != 0 ? false : true);
						}
					}
				}
				
				m_Timer = data.m_Time + Utility.RAND_F_MM(-data.m_TimeRnd, data.m_TimeRnd);
			}
			break;
		}

		// The check uses the unrandomised m_Time, so a zero base time ends the interpolation at
		// once, even if m_TimeRnd would have given a nonzero duration.
		if (data.m_Time == 0.0f)
		{
			m_Itpls.End();
		}
		// Applies the value on the start frame, so the sprite does not show a stale value until
		// the next update.
		UpdateParam();
	}

	/// <summary>
	/// UpdateParam has to run before m_Type is cleared, because it returns early on Invalid; this
	/// order writes the final value.
	/// </summary>
	public void End()
	{
		m_Itpls.End();

		UpdateParam();
		m_Type  = SpriteAnimType.Invalid;
	}

	/// <summary>
	/// Unlike End, this writes no final value, so the sprite keeps whatever was last applied.
	/// </summary>
	public void Abort()
	{
		m_Itpls.Abort();
		m_Type  = SpriteAnimType.Invalid;
	}

	public bool IsBusy()
	{
		return (m_Type != SpriteAnimType.Invalid);
	}

	public bool IsEnd()
	{
		return (m_Type == SpriteAnimType.Invalid);
	}

	private void UpdateParam()
	{
		if (m_Type == SpriteAnimType.Invalid)
		{
			return;
		}

		switch (m_Type)
		{
		case SpriteAnimType.Pos:
			m_Spr.SetPos(m_Itpls.GetValue_Vector3());
			break;

		case SpriteAnimType.PosX:
			{
				// The single-axis cases read, change one component and write back, so a PosX key
				// and a PosY key can run together on one sprite.
				Vector3 pos = m_Spr.GetPos();
				pos.x = m_Itpls.GetValue_Float1();
				m_Spr.SetPos(pos);
			}
			break;

		case SpriteAnimType.PosY:
			{
				Vector3 pos = m_Spr.GetPos();
				pos.y = m_Itpls.GetValue_Float1();
				m_Spr.SetPos(pos);
			}
			break;

		case SpriteAnimType.PosZ:
			{
				Vector3 pos = m_Spr.GetPos();
				pos.z = m_Itpls.GetValue_Float1();
				m_Spr.SetPos(pos);
			}
			break;

		case SpriteAnimType.PosOffset:
			m_Spr.SetPosOffset(m_Itpls.GetValue_Vector3());
			break;

		case SpriteAnimType.PosOffsetX:
			{
				Vector3 pos = m_Spr.GetPosOffset();
				pos.x = m_Itpls.GetValue_Float1();
				m_Spr.SetPosOffset(pos);
			}
			break;

		case SpriteAnimType.PosOffsetY:
			{
				Vector3 pos = m_Spr.GetPosOffset();
				pos.y = m_Itpls.GetValue_Float1();
				m_Spr.SetPosOffset(pos);
			}
			break;

		case SpriteAnimType.PosOffsetZ:
			{
				Vector3 pos = m_Spr.GetPosOffset();
				pos.z = m_Itpls.GetValue_Float1();
				m_Spr.SetPosOffset(pos);
			}
			break;

		case SpriteAnimType.Scale1:
			{
				// The same value is applied to both axes.
				float scale = m_Itpls.GetValue_Float1();
				m_Spr.SetScale(scale, scale);
			}
			break;

		case SpriteAnimType.Scale2:
			{
				Vector2 scale = m_Itpls.GetValue_Vector2();
				m_Spr.SetScale(scale.x, scale.y);
			}
			break;

		case SpriteAnimType.ScaleX:
			{
				Vector2 scale = m_Spr.GetScale();
				scale.x = m_Itpls.GetValue_Float1();
				m_Spr.SetScale(scale);
			}
			break;

		case SpriteAnimType.ScaleY:
			{
				Vector2 scale = m_Spr.GetScale();
				scale.y = m_Itpls.GetValue_Float1();
				m_Spr.SetScale(scale);
			}
			break;

		case SpriteAnimType.Size:
			m_Spr.SetSize(m_Itpls.GetValue_Vector2());
			break;

		case SpriteAnimType.Rotate:
			m_Spr.SetRotate(m_Itpls.GetValue_Float1());
			break;

		case SpriteAnimType.Alpha:
			m_Spr.SetAlpha(m_Itpls.GetValue_Float1());
			break;

		case SpriteAnimType.ChangeSprite:
		case SpriteAnimType.ChangeSpriteFlipH:
		case SpriteAnimType.ChangeSpriteFlipV:
			// いらない
			break;
		}
	}

	/// <summary>
	/// Offset and size values are multiplied by the x of the sprite's scale base, even for both
	/// axes of Size: a scale base of (2, 3) turns a size of 10 into 20 on each axis. Every other
	/// type uses 1.
	/// </summary>
	private float GetBaseScale()
	{
		float base_scale = 1;

		switch (m_Type)
		{
		case SpriteAnimType.PosOffset:
		case SpriteAnimType.PosOffsetX:
		case SpriteAnimType.PosOffsetY:
		case SpriteAnimType.PosOffsetZ:
		case SpriteAnimType.Size:
			// スプライトの原点基準スケールを使う
			Vector2 scale_base = m_Spr.GetScaleBase();
			base_scale = scale_base.x;
			break;
		}

		return (base_scale);
	}
}

}
