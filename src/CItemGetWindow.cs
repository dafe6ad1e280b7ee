//--------------------------------------------------------------------------------------
// GuidanceGaugeItemGetWindow.cs
// アイテムゲット時のウィンドウ
//--------------------------------------------------------------------------------------

//--------------------------------------------------------------------------------------
// Include
//--------------------------------------------------------------------------------------
using UnityEngine;
using Telvefen;
using Telvefen.Lib;

namespace Telvefen {
	//--------------------------------------------------------------------------------------
	// CItemGetWindow
	//--------------------------------------------------------------------------------------
	public class CItemGetWindow {
		/// <summary>
		/// Life cycle of one window. OnInit leaves it in End, which is the idle state. Open moves
		/// it to Open (fade in), then Wait (held on screen), then Close (fade out), and back to
		/// End. Abort jumps straight to End. Invalid is only the value before OnInit runs.
		/// </summary>
		public enum State {
			Invalid = -1,
			End = 0,
			Open,
			Close,
			Wait,
			Num
		};

		/// <summary>
		/// FADE_TIME is used for the alpha fade in, the alpha fade out, and the downward slide
		/// started by Move. WAIT_TIME is how many seconds the window stays fully visible.
		/// </summary>
		public const float FADE_TIME = 0.25f;
		public const float WAIT_TIME = 3.0f;

		public const float PANEL_H = 32.0f;
		public const float BASE_POS_X = 24.0f;
		public const float BASE_POS_Y = 108.0f;
		/// <summary>
		/// This is the vertical step for one slot. For example, a window pushed down twice slides
		/// to 2*34 = 68 below BASE_POS_Y.
		/// </summary>
		public const float POS_INTERVAL_Y = 34.0f;//32.0f + 余白2.0f

		private CInterpolate m_Itpl_Move = new CInterpolate();
		private CInterpolate m_Itpl_Alpha = new CInterpolate();
		private CFontObject m_Font = new CFontObject();
		private CPanel m_Panel = null;//見た目
		/// <summary>
		/// The rendered Y is m_Pos.y plus the current value of m_Itpl_Move.
		/// </summary>
		private Vector2 m_Pos = new Vector2();//m_Itpl_*で移動やフェードするのでオフセットのみ記録
		private State m_State = State.Invalid;
		private float m_Timer = 0.0f;
		/// <summary>
		/// m_Index counts how many times this window has been pushed down since its last Open. Open
		/// resets it to 0.
		/// </summary>
		private int m_Index = 0;

		//初期化
		public CItemGetWindow() {
		}
		/// <summary>
		/// OnInit creates the panel and font, so it must run before Open or OnRender. It ends in
		/// End, which lets the manager treat the window as free.
		/// </summary>
		public void OnInit() {
			m_State = State.End;
			m_Timer = 0.0f;
			m_Pos.x = 0.0f;
			m_Pos.y = 0.0f;
			m_Index = 0;

			m_Panel = GraphicsUtility.CreatePanel(PanelType.ItemGetWindow, SpriteListId.System_Interface_Low_1);

			m_Font.OnInit(FontType.S22);

			m_Itpl_Move.SetValue(0.0f);
			m_Itpl_Alpha.SetValue(0.0f);
		}
		public void OnExit() {
			m_Panel.OnExit();
			m_Font.OnExit();
		}
		//更新
		public void OnUpdate() {
			// An ended window skips its update, so both interpolators stay frozen.
			if (IsEnd()) {
				return;
			}

			//各更新
			m_Itpl_Move.OnUpdate();
			m_Itpl_Alpha.OnUpdate();

			//状態更新
			switch (m_State) {
				case State.Open:
					//フェード補間待ち
					if (m_Itpl_Alpha.IsEnd()) {
						// Once the alpha reaches 1, the window switches to Wait. ChangeState
						// clears m_Timer, so the wait is counted from full visibility.
						ChangeState(State.Wait);
					}
					break;
				case State.Close:
					//フェード補間待ち
					if (m_Itpl_Alpha.IsEnd()) {
						ChangeState(State.End);
					}
					break;
				case State.Wait:
					//表示しっぱなし
					m_Timer += CSystem.GetInstance().GetFrameTime();
					// Frame time is added up while in Wait. After 3.0 seconds in total, the fade
					// out starts.
					if (m_Timer >= WAIT_TIME) {
						ChangeState(State.Close);
					}
					break;
				default:
					break;
			}
		}
		//描画
		public void OnRender() {
			if (IsEnd()) {
				return;
			}

			// Nothing is drawn while the alpha value is below zero.
			if (m_Itpl_Alpha.GetValue() < 0.0f) {
				return;
			}

			// The text is drawn 6 right and 5 down from the panel. Open makes the panel the text
			// width plus 12, so the text has 6 pixels of margin on each side.
			float posX = m_Pos.x;
			float posY = m_Pos.y + m_Itpl_Move.GetValue();
			float alpha = m_Itpl_Alpha.GetValue();

			//パネル
			m_Panel.SetPos(posX, posY);
			m_Panel.SetAlpha(alpha);
			m_Panel.OnRender();

			//テキスト
			m_Font.SetPos(posX+6.0f, posY+5.0f);
			m_Font.SetAlpha(alpha);
			m_Font.OnRender(-1);
		}
		//開始
		public void Open(string str) {
			// The text width is measured at scale 1.0, the same scale later passed to SetInfo, so
			// the panel fits the text that is actually drawn.
			m_Index = 0;
			m_Pos.x = BASE_POS_X;
			m_Pos.y = BASE_POS_Y;

			//テキストサイズ取得
			float fontW = m_Font.GetStringSizeW(1.0f, str);
			//パネルサイズ調整
			m_Panel.SetSize(fontW + 12.0f, PANEL_H);

			//テキスト設定
			m_Font.SetInfo(SpriteListId.System_Font24_Low, 0.0f, 0.0f, 1.0f, str);

			//補間をリセット
			m_Itpl_Move.End();
			// Both interpolators are stopped and zeroed, so a slide or fade left over from the
			// window's last use does not carry over. Each Open starts transparent at the base
			// position.
			m_Itpl_Move.SetValue(0.0f);
			m_Itpl_Alpha.End();
			m_Itpl_Alpha.SetValue(0.0f);

			ChangeState(State.Open);
		}
		public void Move() {
			m_Index++;
			// The slide target is an absolute offset and not a delta. For example, a third Move
			// slides to 3*34 = 102 below the base.
			m_Itpl_Move.Start(CInterpolate.Type.Normal, 0.0f, FADE_TIME, m_Index*POS_INTERVAL_Y);
		}
		public void Abort() {
			// This ends the window with no fade, so OnRender and OnUpdate stop at once.
			ChangeState(State.End);
		}
		public bool IsEnd() {
			return (m_State == State.End);
		}


		//状態変化
		private void ChangeState(State state) {
			// Only Open and Close start an alpha fade, to 1 and to 0. Every transition, including
			// End and Wait, resets m_Timer.
			switch (state) {
				case State.Open://開始処理
					m_Itpl_Alpha.Start(CInterpolate.Type.Normal, 0.0f, FADE_TIME, 1.0f);
					break;
				case State.Close:
					m_Itpl_Alpha.Start(CInterpolate.Type.Normal, 0.0f, FADE_TIME, 0.0f);
					break;
				case State.Wait:
					break;
				default:
					break;
			}
			m_State = state;
			m_Timer = 0.0f;
		}
	};

}
