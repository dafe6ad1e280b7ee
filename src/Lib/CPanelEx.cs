/*
 * Animates a panel opening and closing by fading its width, height and a separate object alpha,
 * then draws it centred in a fixed box. OnInit creates the CPanel and picks the step length for
 * the action type. Open or Close go through ChangeState, which seeds the fades and resets m_Phase.
 * Each OnUpdate ticks all three fades, then runs the routine for the current state and action
 * type, which starts the next fade once the previous one ends. OnRender reads the current width
 * and height to size and place the panel.
 */
namespace Telvefen.Lib
{
	public class CPanelEx
	{
		/// <summary>
		/// Open and Close are running transitions, Wait is fully open and idle, and Closed skips
		/// update and render; Invalid is the state before OnInit.
		/// </summary>
		public enum State
		{
			Invalid = -1,

			Open = 0,
			Close,
			Wait,
			Closed,

			Num
		};

		public enum ActionType
		{
			Invalid = -1,

			TwoStep = 0,
			Bound,

			Num
		};

		private State    m_State  = State.Invalid;
		/// <summary>
		/// Step index inside the current Open or Close routine; ChangeState resets it to 0.
		/// </summary>
		private int      m_Phase;
		private CPanel   m_Panel;
		private UnityEngine.Vector3   m_Pos      = new UnityEngine.Vector3();
		private UnityEngine.Vector2   m_Size     = new UnityEngine.Vector2();
		/// <summary>
		/// Only the y of this is read: the height the panel starts from when opening, and shrinks
		/// to in a TwoStep close.
		/// </summary>
		private UnityEngine.Vector2   m_SizeMin  = new UnityEngine.Vector2();
		private ActionType m_ActionType = ActionType.Invalid;
		/// <summary>
		/// Duration of each size fade, set in OnInit: 0.05 for TwoStep and 0.15 for Bound; any
		/// other action type leaves both at 0.
		/// </summary>
		private float      m_FadeTimeW;
		private float      m_FadeTimeH;

		private CFade      m_FadeSizeW  = new CFade();
		private CFade      m_FadeSizeH  = new CFade();
		/// <summary>
		/// Alpha exposed through GetObjectAlpha; it rises only after the size fades finish and
		/// falls before they start.
		/// </summary>
		private CFade      m_FadeObjAlpha  = new CFade();

		public CPanelEx()
		{
		}

		/// <summary>
		/// Must run before the forwarding setters, which use m_Panel. Leaves the panel Closed with
		/// every fade at zero, so nothing draws until Open.
		/// </summary>
		public void OnInit(PanelType panelType, SpriteListId slId, ActionType actionType)
		{
			m_State = State.Closed;
			m_ActionType = actionType;

			m_Panel = GraphicsUtility.CreatePanel(panelType, slId);

			m_FadeSizeW.SetValue1(0.0f);
			m_FadeSizeH.SetValue1(0.0f);
			m_FadeObjAlpha.SetValue1(0.0f);

			switch (actionType)
			{
			case ActionType.TwoStep: m_FadeTimeW = m_FadeTimeH = 0.05f; break;
			case ActionType.Bound:   m_FadeTimeW = m_FadeTimeH = 0.15f; break;
			}
		}

		/// <summary>
		/// The null check lets OnExit run twice, or before OnInit, without touching a missing
		/// panel.
		/// </summary>
		public void OnExit()
		{
			if (m_Panel != null)
			{
				m_Panel.OnExit();
				m_Panel = null;
			}
		}

		public void OnUpdate()
		{
			// A closed panel keeps its fades frozen; Open, Close and Wait all tick them.
			if (IsClosed())
			{
				return;
			}

			// パネルサイズ変化
			m_FadeSizeW.OnUpdate();
			m_FadeSizeH.OnUpdate();

			// OBJ変化
			m_FadeObjAlpha.OnUpdate();

			// Open finishes in Wait and Close finishes in Closed.
			switch (m_State)
			{
			case State.Open:
				bool bEnd = false;

				// An action type with no routine leaves bEnd false, so the panel stays in Open.
				switch (m_ActionType)
				{
				case ActionType.TwoStep: bEnd = UpdateState_OpenTwoStep(); break;
				case ActionType.Bound:   bEnd = UpdateState_OpenBound(); break;
				}

				if (bEnd)
				{
					ChangeState(State.Wait);
				}
				break;

			case State.Close:
				bool bEnd1 = false;

				switch (m_ActionType)
				{
				case ActionType.TwoStep: bEnd1 = UpdateState_CloseTwoStep(); break;
				case ActionType.Bound:   bEnd1 = UpdateState_CloseBound(); break;
				}

				if (bEnd1)
				{
					ChangeState(State.Closed);
				}
				break;

			case State.Wait:
				break;
			}
		}

		public void OnRender()
		{
			if (IsClosed())
			{
				return;
			}

			// Nothing is drawn while either axis is 0, for example at the start of Open, when the
			// width fade begins from 0.
			if (m_FadeSizeW.GetValue(0) > 0.0f && m_FadeSizeH.GetValue(0) > 0.0f)
			{
				float w = m_FadeSizeW.GetValue(0);
				float h = m_FadeSizeH.GetValue(0);

				// Centres the current size in the full-size box: with m_Pos.x 100, m_Size.x 200
				// and w 50, pos_x = 100 + (200 - 50) * 0.5 = 175, so the panel spans 175 to 225
				// around the box centre 200.
				float pos_x = m_Pos.x + (m_Size.x - w) * 0.5f;
				float pos_y = m_Pos.y + (m_Size.y - h) * 0.5f;

				m_Panel.SetPos(pos_x, pos_y);
				m_Panel.SetSize(w, h);
				m_Panel.OnRender();
			}
		}

		/// <summary>
		/// Calling Open again while opening restarts from zero width, because ChangeState reseeds
		/// the fades.
		/// </summary>
		public void Open()
		{
			ChangeState(State.Open);
		}

		/// <summary>
		/// Close restarts from full size and alpha 1 even if Open had not finished.
		/// </summary>
		public void Close()
		{
			ChangeState(State.Close);
		}

		public void SetPos(float x, float y)
		{
			m_Pos.x = x; m_Pos.y = y; m_Pos.z = 0.0f;
		}

		public UnityEngine.Vector3 GetPos()
		{
			return (m_Pos);
		}

		public void SetSize(float w, float h)
		{
			m_Size.x = w; m_Size.y = h;
		}

		public void SetMinSize(float w, float h)
		{
			m_SizeMin.x = w;
			m_SizeMin.y = h;
		}

		/// <summary>
		/// This and the following forwarders need OnInit first and must not run after OnExit, since
		/// they call m_Panel directly.
		/// </summary>
		public void SetAlpha(float a)
		{
			m_Panel.SetAlpha(a);
		}

		public void SetColor(UnityEngine.Vector4 color)
		{
			m_Panel.SetColor(color);
		}

		public void SetVisible(bool bVisible)
		{
			m_Panel.SetVisible(bVisible);
		}

		public bool IsVisible()
		{
			return (m_Panel.IsVisible());
		}

		public bool IsWait()
		{
			return (m_State == State.Wait);
		}

		public bool IsClosed()
		{
			return (m_State == State.Closed);
		}

		/// <summary>
		/// Also true in Invalid, before OnInit has run.
		/// </summary>
		public bool IsBusy()
		{
			return (m_State != State.Wait && m_State != State.Closed);
		}

		public float GetObjectAlpha()
		{
			return (m_FadeObjAlpha.GetValue(0));
		}

		// private function ======================================================

		private void ChangeState(State state)
		{
			// Open seeds width 0, height m_SizeMin.y and alpha 0; Close seeds full size and alpha
			// 1; Wait and Closed keep the current values.
			switch (state)
			{
			case State.Open:
				m_FadeSizeW.SetValue1(0.0f);
				m_FadeSizeH.SetValue1(m_SizeMin.y);
				m_FadeObjAlpha.SetValue1(0.0f);
				break;

			case State.Close:
				m_FadeSizeW.SetValue1(m_Size.x);
				m_FadeSizeH.SetValue1(m_Size.y);
				m_FadeObjAlpha.SetValue1(1.0f);
				break;

			case State.Wait:
				break;
			}

			m_State = state;
			// Reset so the next update begins at phase 0 of the new routine.
			m_Phase = 0;
		}

		/// <summary>
		/// Called once per update while Open: each phase starts one fade, and the next phase waits
		/// for it with IsEnd. The width grows at the minimum height, then the height grows, then
		/// the object alpha rises over 0.05; returns true on the update that sees the alpha done.
		/// </summary>
		public bool UpdateState_OpenTwoStep()
		{
			bool bEnd = false;

			switch (m_Phase)
			{
			case 0:
				m_FadeSizeW.StartFade_Time1(m_FadeTimeW, m_Size.x);
				m_Phase++; break;

			case 1:
				if (m_FadeSizeW.IsEnd())
				{
					m_FadeSizeH.StartFade_Time1(m_FadeTimeH, m_Size.y);
					m_Phase++;
				}
				break;

			case 2:
				if (m_FadeSizeH.IsEnd())
				{
					m_FadeObjAlpha.StartFade_Time1(0.05f, 1.0f);
					m_Phase++;
				}
				break;

			case 3:
				if (m_FadeObjAlpha.IsEnd())
				{
					bEnd = true;
				}
				break;
			}

			return (bEnd);
		}

		/// <summary>
		/// The sizes overshoot and settle. With Bound's 0.15, the width goes to 0.3x and the height
		/// to 1.4x over 0.15, then to 1.2x and 0.8x over 0.1125, then 0.9x and 1.1x over 0.075,
		/// then to the exact size over 0.0375, and then the alpha rises.
		/// </summary>
		public bool UpdateState_OpenBound()
		{
			bool bEnd = false;

			switch (m_Phase)
			{
			case 0:
				m_FadeSizeW.StartFade_Time1(m_FadeTimeW, m_Size.x * 0.3f);
				m_FadeSizeH.StartFade_Time1(m_FadeTimeH, m_Size.y * 1.4f);
				m_Phase++; break;

			case 1:
				// Both axes get the same duration in every step, so whichever reports the end
				// first marks the end of the step.
				if (m_FadeSizeW.IsEnd() || m_FadeSizeH.IsEnd())
				{
					m_FadeSizeW.StartFade_Time1(m_FadeTimeW * 0.75f, m_Size.x * 1.2f);
					m_FadeSizeH.StartFade_Time1(m_FadeTimeH * 0.75f, m_Size.y * 0.8f);
					m_Phase++;
				}
				break;

			case 2:
				if (m_FadeSizeW.IsEnd() || m_FadeSizeH.IsEnd())
				{
					m_FadeSizeW.StartFade_Time1(m_FadeTimeW * 0.50f, m_Size.x * 0.9f);
					m_FadeSizeH.StartFade_Time1(m_FadeTimeH * 0.50f, m_Size.y * 1.1f);
					m_Phase++;
				}
				break;

			case 3:
				if (m_FadeSizeW.IsEnd() || m_FadeSizeH.IsEnd())
				{
					m_FadeSizeW.StartFade_Time1(m_FadeTimeW * 0.25f, m_Size.x);
					m_FadeSizeH.StartFade_Time1(m_FadeTimeH * 0.25f, m_Size.y);
					m_Phase++;
				}
				break;

			case 4:
				if (m_FadeSizeW.IsEnd() || m_FadeSizeH.IsEnd())
				{
					m_FadeObjAlpha.StartFade_Time1(0.05f, 1.0f);
					m_Phase++;
				}
				break;

			case 5:
				if (m_FadeObjAlpha.IsEnd())
				{
					bEnd = true;
				}
				break;
			}

			return (bEnd);
		}

		/// <summary>
		/// Mirrors the TwoStep open: the alpha fades out, the height drops to m_SizeMin.y, then the
		/// width goes to 0.
		/// </summary>
		public bool UpdateState_CloseTwoStep()
		{
			bool bEnd = false;

			switch (m_Phase)
			{
			case 0:
				m_FadeObjAlpha.StartFade_Time1(0.05f, 0.0f);
				m_Phase++;
				break;

			case 1:
				if (m_FadeObjAlpha.IsEnd())
				{
					m_FadeSizeH.StartFade_Time1(m_FadeTimeH, m_SizeMin.y);
					m_Phase++;
				}
				break;

			case 2:
				if (m_FadeSizeH.IsEnd())
				{
					m_FadeSizeW.StartFade_Time1(m_FadeTimeW, 0.0f);
					m_Phase++;
				}
				break;

			case 3:
				if (m_FadeSizeW.IsEnd())
				{
					bEnd = true;
				}
				break;
			}

			return (bEnd);
		}

		/// <summary>
		/// The alpha fades out, then both axes shrink to 0 together; the routine is done when
		/// either axis ends.
		/// </summary>
		public bool UpdateState_CloseBound()
		{
			bool bEnd = false;

			switch (m_Phase)
			{
			case 0:
				m_FadeObjAlpha.StartFade_Time1(0.05f, 0.0f);
				m_Phase++;
				break;

			case 1:
				if (m_FadeObjAlpha.IsEnd())
				{
					m_FadeSizeW.StartFade_Time1(m_FadeTimeW, 0.0f);
					m_FadeSizeH.StartFade_Time1(m_FadeTimeH, 0.0f);
					m_Phase++;
				}
				break;

			case 2:
				if (m_FadeSizeW.IsEnd() || m_FadeSizeH.IsEnd())
				{
					bEnd = true;
				}
				break;

			}

			return (bEnd);
		}
	}
}
