/*
 * Draws a cursor highlight panel that eases toward a target rectangle and pulses its brightness.
 * StartChange_Pos, StartChange_Size and StartChange_All either set or animate the position and
 * size faders, widening the target by the frame margin on every side. OnUpdate steps those faders
 * and runs a repeating brightness cycle, and OnRender multiplies three alpha sources onto the
 * panel. OnInit must run first because it builds the panel and resets every fader; Open and Close
 * run a separate alpha fade whose end IsEndAnim reports.
 */
using UnityEngine;
using System;


namespace Telvefen
{
	public class CCursorFrame
	{
		public enum Type
		{
			Invalid			= -1,
			Common,
			
			Num,
		}
		
		/// <summary>
		/// Each state names the step to start next when the pulse fader ends: FadeOut dims to 0.5,
		/// FadeIn brightens to 1.0, and Wait holds at 1.0 before the cycle repeats.
		/// </summary>
		public enum FadeState
		{
			Invalid = -1,
			
			FadeOut,
			FadeIn,
			Wait,
			
			Num,
		}
		
		public const float CHANGE_TIME				= 0.1f;
		public const float FADE_TIME_OUT			= 0.25f;
		public const float FADE_TIME_IN				= 0.25f;
		public const float FADE_TIME_WAIT			= 0.25f;
		
		
		private Type m_Type = Type.Invalid;
		private FadeState m_FadeState = FadeState.Invalid;
		
		private Lib.CPanel m_Panel;
		
		private Lib.CFade m_Fade_Pos		= new Lib.CFade();
		private Lib.CFade m_Fade_Size		= new Lib.CFade();
		private Lib.CFade m_Fade_Alpha		= new Lib.CFade();
		/// <summary>
		/// The pulse gets its own fader, apart from m_Fade_Alpha, so Open and Close fades and the
		/// endless pulse never overwrite each other.
		/// </summary>
		private Lib.CFade m_Fade_AlphaFade	= new Lib.CFade();
		
		private Vector2 m_FrameSize         = new Vector2();
		private float   m_Alpha				= 1.0f;
		
		private bool m_bPause				= false;
		private bool m_bVisible				= true;
		private bool m_bInit				= false;

		

		#region Public

		public CCursorFrame()
		{
		}

		public void OnInit (Type type, SpriteListId slId)
		{
			m_Type = type;
			m_FadeState = FadeState.FadeIn;

			m_Panel = new Lib.CPanel();

			// Only Common swaps in a created panel and sets the 8-unit margin; any other type
			// keeps the plain CPanel made just above.
			switch( m_Type ){
			case Type.Common:
				m_Panel = GraphicsUtility.CreatePanel( PanelType.CursorFrame, slId );

				m_FrameSize.x = 8.0f;
				m_FrameSize.y = 8.0f;
				break;
			}

			m_Fade_Pos.SetValue2( 0.0f, 0.0f );
			m_Fade_Size.SetValue2( 0.0f, 0.0f );
			m_Fade_Alpha.SetValue1(	1.0f );
			m_Fade_AlphaFade.SetValue1( 1.0f );

			m_Alpha			= 1.0f;
			m_bPause		= false;
			m_bVisible		= true;
			m_bInit			= true;
		}

		public void OnExit()
		{
			if( !m_bInit ) return;

			m_Panel.OnExit();
			m_Panel = null;

			m_bInit = false;
		}

		public void OnUpdate()
		{
			// These faders advance even while paused; Pause stops only the pulse.
			if( m_Fade_Pos.IsBusy() )		m_Fade_Pos.OnUpdate();
			if( m_Fade_Size.IsBusy() )		m_Fade_Size.OnUpdate();
			if( m_Fade_Alpha.IsBusy() )		m_Fade_Alpha.OnUpdate();

			if( !m_bPause ){
				// Each pulse step lasts FADE_TIME_WAIT, so one dim, brighten and hold cycle takes
				// 0.75 seconds.
				if( m_Fade_AlphaFade.IsEnd() ){
					switch( m_FadeState ){
					case FadeState.FadeOut:
						m_Fade_AlphaFade.StartFade_Time1( FADE_TIME_WAIT, 0.5f );
						m_FadeState = FadeState.FadeIn;
						break;
					case FadeState.FadeIn:
						m_Fade_AlphaFade.StartFade_Time1( FADE_TIME_WAIT, 1.0f);
						m_FadeState = FadeState.Wait;
						break;
					case FadeState.Wait:
						m_Fade_AlphaFade.StartFade_Time1( FADE_TIME_WAIT, 1.0f );
						m_FadeState = FadeState.FadeOut;
						break;
					}
				}
				if( m_Fade_AlphaFade.IsBusy() ) m_Fade_AlphaFade.OnUpdate();
			}
		}

		public void OnRender()
		{
			if( !m_bVisible ) return;

			m_Panel.SetPos( m_Fade_Pos.GetValue(0), m_Fade_Pos.GetValue(1) );
			m_Panel.SetSize( m_Fade_Size.GetValue(0), m_Fade_Size.GetValue(1) );
			// Example: fully opened (1.0), pulse at its dim point (0.5) and SetAlpha(0.8) give a
			// panel alpha of 0.4.
			m_Panel.SetAlpha( m_Fade_Alpha.GetValue(0) * m_Fade_AlphaFade.GetValue(0) * m_Alpha );

			m_Panel.OnRender();
		}

		public void StartChange_Pos(float x, float y, bool bNow)
		{
			// The margin shifts the frame out from the target: a target at (100, 50) puts the
			// frame at (92, 42).
			x -= m_FrameSize.x;
			y -= m_FrameSize.y;

			if( bNow ){
				m_Fade_Pos.SetValue2(x, y);
			}else{
				m_Fade_Pos.StartFade_Time2(CHANGE_TIME, x, y);
			}
		}

		public void StartChange_Size(float w, float h, bool bNow)
		{
			// The margin is added on both sides: a 200 by 40 target gives a 216 by 56 frame, which
			// centres on the target when paired with StartChange_Pos.
			w += m_FrameSize.x*2.0f;
			h += m_FrameSize.y*2.0f;

			if( bNow ){
				m_Fade_Size.SetValue2(w, h);
			}else{
				m_Fade_Size.StartFade_Time2(CHANGE_TIME, w, h);
			}
		}

		public void StartChange_All(float x, float y, float w, float h, bool bNow)
		{
			x -= m_FrameSize.x;
			y -= m_FrameSize.y;
			w += m_FrameSize.x*2.0f;
			h += m_FrameSize.y*2.0f;

			if( bNow ){
				m_Fade_Pos.SetValue2(x, y);
				m_Fade_Size.SetValue2(w, h);
			}else{
				m_Fade_Pos.StartFade_Time2(CHANGE_TIME, x, y);
				m_Fade_Size.StartFade_Time2(CHANGE_TIME, w, h);
			}
		}

		public void Open(float time=CCursorFrame.FADE_TIME_IN)
		{
			// Both faders restart from 0 even if the frame is already showing; the pulse first
			// reaches 0.5, and state FadeIn makes its next step brighten to 1.0.
			m_Fade_Alpha.SetValue1(0.0f);
			m_Fade_Alpha.StartFade_Time1(time, 1.0f );
			m_Fade_AlphaFade.SetValue1(0.0f);
			m_Fade_AlphaFade.StartFade_Time1( CCursorFrame.FADE_TIME_OUT, 0.5f );
			m_FadeState = FadeState.FadeIn;
		}

		public void Close(float time=CCursorFrame.FADE_TIME_OUT)
		{
			// Only the outer alpha fades to 0; the pulse keeps cycling underneath.
			m_Fade_Alpha.SetValue1(1.0f);
			m_Fade_Alpha.StartFade_Time1(time, 0.0f );

		}

		public void SetAlpha(float alpha)
		{
			m_Alpha = alpha;
		}
		public float GetVisible()
		{
			return m_Alpha;
		}

		public void Pause(bool bFlag, float alpha=float.NaN)
		{
			// The NaN default leaves the pulse value as it is; passing a value jumps to it, so
			// Pause(true, 1.0f) freezes the frame at full pulse brightness.
			if( !float.IsNaN(alpha) ){
				m_Fade_AlphaFade.SetValue1(alpha);
			}
			m_bPause = bFlag;
		}

		public void SetVisible(bool bFlag)
		{
			m_bVisible = bFlag;
		}
		public bool IsVisible()
		{
			return m_bVisible;
		}

		public bool IsEndAnim()
		{
			return m_Fade_Alpha.IsEnd();
		}
		#endregion
	}

} // namespace
