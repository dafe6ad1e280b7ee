//--------------------------------------------------------------------------------------
// GuidanceGauge.cs
// ガイダンス表示ゲージ
//--------------------------------------------------------------------------------------

//--------------------------------------------------------------------------------------
// Include
//--------------------------------------------------------------------------------------
using UnityEngine;
using Telvefen;
using Telvefen.Lib;


namespace Telvefen {
	//--------------------------------------------------------------------------------------
	// GuidanceGaugeクラス
	//--------------------------------------------------------------------------------------
	public class GuidanceGauge {
		/// <summary>
		/// These are the slots of m_Spr. HP and MP use Value, Slash, and ValueMax; Mana uses
		/// GradeText and GradeValue. Slots a type does not use stay null.
		/// </summary>
		public enum SprId {
			Invalid = -1,
			GaugeBg = 0,
			Gauge,
			Value1,
			Value2,
			Value3,
			Slash,
			ValueMax1,
			ValueMax2,
			ValueMax3,
			GradeText,
			GradeValue,
			Num,
		};

		public enum Type {
			Invalid = -1,
			Hp = 0,
			Mp,
			Mana,
			Num
		};

		public const float GAUGE_FADE_WAIT_TIME = 0.5f;
		public const float GAUGE_FADE_TIME = 0.25f;
		public const int GAUGE_FADE_TYPE_INVALID = -1;
		public const int GAUGE_FADE_TYPE_USE = 0;
		public const int GAUGE_FADE_TYPE_RESET = 1;
		/// <summary>
		/// The full bar is 252 by 12 pixels. The filled width is this width times the value ratio.
		/// </summary>
		public const int GAUGE_SIZE_W = 252;
		public const int GAUGE_SIZE_H = 12;

		/// <summary>
		/// The three current-value digits sit at x+166, +178, and +190. The slash is at +202, and
		/// the max value starts at +218.
		/// </summary>
		public const int VALUE_OFFSET_X = 166;
		public const int VALUE_OFFSET_Y = -2;
		public const int VALUE_SHIFT_X = 12;
		public const int VALUE_SHIFT_Y = 14;
		public const int SLASH_OFFSET_X = 202;
		public const int SLASH_OFFSET_Y = -2;
		public const int VALUE_MAX_OFFSET_X = 218;
		public const int VALUE_MAX_OFFSET_Y = -2;
		public const int VALUE_MAX_SHIFT_X = 12;
		public const int VALUE_MAX_SHIFT_Y = 14;
		public const int GRADE_TEXT_OFFSET_X = 198;
		public const int GRADE_TEXT_OFFSET_Y = -2;
		public const int GRADE_VALUE_OFFSET_X = 242;
		public const int GRADE_VALUE_OFFSET_Y = -2;

		/// <summary>
		/// A shake lasts 0.25 s. Its starting range depends on the HP ratio: 5, 8, or 12 pixels.
		/// </summary>
		public const float GAUGE_SHAKE_TIME = 0.25f;
		public const float GAUGE_SHAKE_RANGE_NORMAL = 5.0f;
		public const float GAUGE_SHAKE_RANGE_DYING_1 = 8.0f;
		public const float GAUGE_SHAKE_RANGE_DYING_2 = 12.0f;


		private Type		m_Type = Type.Invalid;
		private Vector2		m_Pos = new Vector2();
		private CSpriteSimple[]	m_Spr = null;
		/// <summary>
		/// This counts down from GAUGE_SHAKE_TIME. Zero means the gauge is not shaking.
		/// </summary>
		private float			m_ShakeTimer = 0.0f;


		//初期化/////////////////////
		public GuidanceGauge()
		{
		}
		/// <summary>
		/// The sprites are taken from CSpriteMan, and OnUpdate, OnRender, and SetAlpha index m_Spr
		/// directly, so this must run before any of them.
		/// </summary>
		public void OnInit(Type type, int x, int y)
		{
			//基本
			m_Type = type;
			m_Pos.x = x;
			m_Pos.y = y;
			m_ShakeTimer = 0.0f;

			//スプライト
			m_Spr = new CSpriteSimple[(int)SprId.Num];
			SpriteDataId baseSprId = SpriteDataId.Invalid;
			SpriteDataId gaugeSprId = SpriteDataId.Invalid;
			switch (m_Type) {
				case Type.Hp:
					baseSprId = SpriteDataId.Guidance_Hp_GaugeBg;
					gaugeSprId = SpriteDataId.Guidance_Hp_Gauge;
					break;
				case Type.Mp:
					baseSprId = SpriteDataId.Guidance_Mp_GaugeBg;
					gaugeSprId = SpriteDataId.Guidance_Mp_Gauge;
					break;
				case Type.Mana:
					baseSprId = SpriteDataId.Guidance_Mana_GaugeBg;
					gaugeSprId = SpriteDataId.Guidance_Mana_Gauge;
					break;
			}

			//土台
			CSpriteSimple baseSpr = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteDataId(baseSprId);
			// The background and the fill share the same origin, so the fill draws over the left
			// part of the background.
			baseSpr.SetPos(x, y);
			m_Spr[(int)SprId.GaugeBg] = baseSpr;
			//ゲージ
			CSpriteSimple gaugeSpr = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteDataId(gaugeSprId);
			gaugeSpr.SetPos(x, y);
			m_Spr[(int)SprId.Gauge] = gaugeSpr;


			switch (m_Type) {
				case Type.Hp:
				case Type.Mp:
					//現在値
					for (int i = 0; i < 3; i++) {
						// Every digit slot starts as the white 0 sprite. OnUpdate swaps each one
						// to the sprite for its real digit.
						CSpriteSimple spr = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteDataId(SpriteDataId.Value_S_White_0);
						spr.SetPos(x + VALUE_OFFSET_X + VALUE_SHIFT_X*i, y + VALUE_OFFSET_Y);
						m_Spr[(int)SprId.Value1+i] = spr;
					}
					//スラッシュ
					CSpriteSimple sprS = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteDataId(SpriteDataId.Value_S_White_Slash);
					sprS.SetPos(x + SLASH_OFFSET_X, y + SLASH_OFFSET_Y);
					m_Spr[(int)SprId.Slash] = sprS;
					//最大値
					for (int i = 0; i < 3; i++) {
						CSpriteSimple spr = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteDataId(SpriteDataId.Value_S_White_0);
						spr.SetPos(x + VALUE_MAX_OFFSET_X + VALUE_SHIFT_X*i, y + VALUE_MAX_OFFSET_Y);
						m_Spr[(int)SprId.ValueMax1+i] = spr;
					}
					break;
				case Type.Mana:
					//グレードテキスト
					CSpriteSimple textSpr = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteDataId(SpriteDataId.Guidance_GradeText);
					textSpr.SetPos(x + GRADE_TEXT_OFFSET_X, y + GRADE_TEXT_OFFSET_Y);
					m_Spr[(int)SprId.GradeText] = textSpr;
					//グレードの値				
					CSpriteSimple gradeSpr = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteDataId(SpriteDataId.Value_S_White_0);
					gradeSpr.SetPos(x + GRADE_VALUE_OFFSET_X, y + GRADE_VALUE_OFFSET_Y);
					m_Spr[(int)SprId.GradeValue] = gradeSpr;
					break;
			}


		}
		/// <summary>
		/// Each sprite that is present is destroyed, and its slot is set to null.
		/// </summary>
		public void OnExit() {
			//スプライト
			if (m_Spr != null) {
				for (int i = 0; i < m_Spr.Length; i++) {
					if (m_Spr[i] != null) {
						m_Spr[i].OnDestroy();
						m_Spr[i] = null;
					}
				}
			}
			m_Spr = null;
		}
		public void OnUpdate() {
			int val = 0;//現在値
			int valMax = 0;//最大値
			float rate = 0.0f;//ゲージ割合
			GetValue(out val, out valMax, out rate);


			//シェイク
			bool bIsShake = (m_ShakeTimer > 0.0f);
			// The countdown is clamped at 0. bIsShake was read before the decrement, so the final
			// shaking frame still runs and scales the offset by 0, which puts the gauge back at
			// rest.
			if (bIsShake) {
				m_ShakeTimer -= CSystem.GetInstance().GetFrameTime();
				if (m_ShakeTimer <= 0.0f) {
					m_ShakeTimer = 0.0f;
				}
			}


			int s, sn; bool b = false;

			//ゲージ
			s = (int)((float)GAUGE_SIZE_W * rate);
			CSpriteSimple	sprGauge = m_Spr[(int)SprId.Gauge];
			// For example, a ratio of 0.5 gives 126 px. The texture coordinates are set to the
			// same width, so the fill image is cropped rather than stretched.
			sprGauge.SetSize(s, GAUGE_SIZE_H);
			sprGauge.SetTexCoordSize(s, GAUGE_SIZE_H);


			switch (m_Type) {
				case Type.Hp:
				case Type.Mp:
					//揺れ
					if (bIsShake && m_Type == Type.Hp) {
						// Only HP shakes, even though MP shares this case. The offset is applied
						// at a random angle.
						float frad = Utility.DegToRad(Utility.RAND_BS(0, 360));
						float rng;//振れ幅
						if (rate < 0.1f) {
							rng = GAUGE_SHAKE_RANGE_DYING_2;
						} else if (rate < 0.25f) {
							rng = GAUGE_SHAKE_RANGE_DYING_1;
						} else {
							rng = GAUGE_SHAKE_RANGE_NORMAL;
						}
						// The range shrinks with the time left. For example, at a ratio of 0.2 the
						// base is 8, and with 0.125 s left it becomes 4 pixels.
						rng *= m_ShakeTimer / GAUGE_SHAKE_TIME;

						float sx = Mathf.Cos(frad) * rng;
						float sy = Mathf.Sin(frad) * rng;

						m_Spr[(int)SprId.GaugeBg].SetPosOffset(sx, sy);
						m_Spr[(int)SprId.Gauge].SetPosOffset(sx, sy);
					}


					//色
					Vector4 semuColor = LibDef.COLOR_WHITE;
					// Only HP digits change colour: red under 10%, yellow under 25%, white
					// otherwise. MP digits stay white.
					if (m_Type == Type.Hp) {
						if (rate < 0.1f) {
							semuColor = LibDef.COLOR_RED;
						} else if (rate < 0.25f) {
							semuColor = LibDef.COLOR_YELLOW;
						} else {
							semuColor = LibDef.COLOR_WHITE;
						}
					}

					//現在値
					CSpriteSimple sprV1 = m_Spr[(int)SprId.Value1];
					// The digit slots are fixed, so the current value is right-aligned. For
					// example, 47 hides Value1 and shows 4 and 7. Values above 999 show only their
					// last three digits.
					b = (val >= 100);
					if (b) {
						sn = (val / 100) % 10;
						sprV1.SetFromSpriteDataId((SpriteDataId)((int)SpriteDataId.Value_S_White_0 + sn));
						sprV1.SetColor(semuColor);
					}
					sprV1.SetVisible(b);
					CSpriteSimple sprV2 = m_Spr[(int)SprId.Value2];
					b = (val >= 10);
					if (b) {
						sn = (val / 10) % 10;
						sprV2.SetFromSpriteDataId((SpriteDataId)((int)SpriteDataId.Value_S_White_0 + sn));
						sprV2.SetColor(semuColor);
					}
					sprV2.SetVisible(b);
					CSpriteSimple sprV3 = m_Spr[(int)SprId.Value3];
					sn = val % 10;
					sprV3.SetFromSpriteDataId((SpriteDataId)((int)SpriteDataId.Value_S_White_0 + sn));
					sprV3.SetColor(semuColor);

					//最大値
					if (valMax >= 0) {
						// The max value is left-aligned: each digit it has moves x 12 further
						// along. For example, 80 hides ValueMax1 and places 8 at +218 and 0 at
						// +230.
						float x = m_Pos.x + VALUE_MAX_OFFSET_X;
						float y = m_Pos.y + VALUE_MAX_OFFSET_Y;

						if (valMax >= 100) {
							sn = (valMax / 100) % 10;
							sprV1 = m_Spr[(int)SprId.ValueMax1];
							sprV1.SetFromSpriteDataId((SpriteDataId)((int)SpriteDataId.Value_S_White_0 + sn));
							sprV1.SetPos(x, y);
							sprV1.SetVisible(true);
							x += VALUE_MAX_SHIFT_X;
						} else {
							m_Spr[(int)SprId.ValueMax1].SetVisible(false);
						}
						if (valMax >= 10) {
							sn = (valMax / 10) % 10;
							sprV2 = m_Spr[(int)SprId.ValueMax2];
							sprV2.SetFromSpriteDataId((SpriteDataId)((int)SpriteDataId.Value_S_White_0 + sn));
							sprV2.SetPos(x, y);
							x += VALUE_MAX_SHIFT_X;
						}
						sn = valMax % 10;
						sprV3 = m_Spr[(int)SprId.ValueMax3];
						sprV3.SetFromSpriteDataId((SpriteDataId)((int)SpriteDataId.Value_S_White_0 + sn));
						sprV3.SetPos(x, y);
					} else {
						// A negative max hides all three max digits.
						m_Spr[(int)SprId.ValueMax1].SetVisible(false);
						m_Spr[(int)SprId.ValueMax2].SetVisible(false);
						m_Spr[(int)SprId.ValueMax3].SetVisible(false);
					}
					break;


				case Type.Mana:
					//グレードの値
					ActionGrade grade = CPlayData.GetInstance().GetPlayerStatusData().GetGrade();
					CSpriteSimple	sprGrade = m_Spr[(int)SprId.GradeValue];
					// The digit shown is the grade's integer value plus one.
					sprGrade.SetFromSpriteDataId((SpriteDataId)((int)SpriteDataId.Value_S_White_0 + (int)grade + 1));
					break;
			}
		}
		public void OnRender() {
			// Drawing follows SprId order, so the background comes first and the fill and digits
			// are drawn over it.
			for (int i = 0; i < m_Spr.Length; i++) {
				if (m_Spr[i] != null) {
					m_Spr[i].OnRender();
				}
			}
		}
		/// <summary>
		/// Each call restarts the shake at full length and full range.
		/// </summary>
		public void StartShake() {
			m_ShakeTimer = GAUGE_SHAKE_TIME;
		}
		public void SetAlpha(float alpha) {
			for (int i = 0; i < m_Spr.Length; i++) {
				if (m_Spr[i] != null) {
					m_Spr[i].SetAlpha(alpha);
				}
			}
		}

		/// <summary>
		/// The ratio is computed from the truncated value, so the bar and the digits agree.
		/// </summary>
		private void GetValue(out int val, out int valMax, out float rate) {
			CPlayerStatusData playerData = CPlayData.GetInstance().GetPlayerStatusData();

			val = 0;
			valMax = 0;
			rate = 0.0f;

			switch (m_Type) {
				case Type.Hp:
					// 0.1 is added before truncating, so a stored value just under a whole number
					// shows as that number. For example, 49.95 becomes 50.05, which shows as 50.
					val = (int)(playerData.m_Hp + 0.1f);
					valMax = playerData.m_HpMax;
					rate = (float)val / (float)valMax;
					break;
				case Type.Mp:
					val = (int)(playerData.m_Mp + 0.1f);
					valMax = playerData.m_MpMax;
					rate = (float)val / (float)valMax;
					break;
				case Type.Mana:
					val = playerData.GetManaPoint();
					valMax = playerData.GetNecessaryManaPoint();
					// At grade G4 the bar is drawn full, whatever the mana values are.
					if (playerData.GetGrade() == ActionGrade.G4) {
						rate = 1.0f;
					} else {
						rate = (float)val / (float)valMax;
					}
					break;
			}
		}
	};
}
