/*
 * Draws two full-screen fade layers, Low and All, indexed by Type. Each layer is a sprite with one
 * interpolator for alpha and one for gray level. Start sets the layer's mode and run flag and
 * starts both interpolators toward their targets. OnUpdate steps running layers, and UpdateFade
 * clears the run flag once both interpolators have ended. OnRender reads the interpolators every
 * frame, so a finished fade keeps showing its final state. The sprites exist only after OnInit,
 * which must run before OnRender.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
	public class CScreenFilter
	{

		// =================================================
		// define
		//

		public enum Type
		{
			/// <summary>
			/// Low and All are 0 and 1 and index m_Data directly.
			/// </summary>
			Invalid = -1,

			Low,
			All,

			Num,
		}

		public enum Mode
		{
			Invalid = -1,

			Fade,
			/// <summary>
			/// Check starts no interpolation, and UpdateCheck does nothing.
			/// </summary>
			Check,

			Num,
		}

		// =================================================
		// local class
		//

		private class CData
		{
			public CSpriteSimple m_Spr;
			public CInterpolate m_ItplAlpha;
			public CInterpolate m_ItplColor;

			public bool m_bRun;
			public Mode m_Mode = Mode.Invalid;
			
		}
		
		// =================================================
		// public
		//
		
		// =================================================
		// private
		//
		
		private CData[] m_Data;
		private static CScreenFilter s_Instance = null;
		private bool m_bVisible = true;

		// =================================================
		// function
		//
		
		public CScreenFilter()
		{
			// One layer per Type value.
			m_Data = new CData[2];
			
			for( int i=0 ; i<m_Data.Length ; i++ ){
				m_Data[i] = new CData();
				
				m_Data[i].m_Mode = Mode.Invalid;
				m_Data[i].m_Spr = null;
				m_Data[i].m_ItplAlpha = new CInterpolate();
				m_Data[i].m_ItplColor= new CInterpolate();
				m_Data[i].m_bRun = false;
			}
		}

		public void OnInit()
		{
			s_Instance = this;
			
			CSpriteMan spr_man = CSpriteMan.GetInstance();
			
			Vector2 pos = CSystem.GetInstance().GetBasePos( ResolutionType.Application );
			Vector2 resolution = CSystem.GetInstance().GetResolution( ResolutionType.Application );

			m_Data[0].m_Spr = spr_man.GetUsableSimpleFromSpriteListId( SpriteListId.System_ScreenFilter_Low );
			m_Data[1].m_Spr = spr_man.GetUsableSimpleFromSpriteListId( SpriteListId.System_ScreenFilter_All );

			for( int i=0 ; i<m_Data.Length ; i++ ){
				m_Data[i].m_Spr.SetFromSpriteDataId( SpriteDataId.System_White );
				// A one-pixel margin on every side keeps the screen edges covered.
				m_Data[i].m_Spr.SetPos( pos.x-1, pos.y-1 );
				m_Data[i].m_Spr.SetSize( resolution.x+2, resolution.y+2 );
				m_Data[i].m_Spr.SetColor( 0, 0, 0, 255 );
			}

			for( int i=0 ; i<m_Data.Length ; i++ ){
				// Both layers start fully transparent; SetAlpha stops any interpolation first.
				SetAlpha( (Type)i, 0 );
			}
		}
		
		public void OnExit()
		{
			s_Instance = null;		
		}
		
		public void OnUpdate()
		{
			for( int i=0 ; i<m_Data.Length ; i++ ){
				CData data = m_Data[i];

				// Idle layers are not stepped, but OnRender still draws them.
				if( data.m_bRun == false ){
					continue ;
				}
				
				switch( data.m_Mode ){
				case Mode.Fade: UpdateFade( data ); break;
				case Mode.Check: UpdateCheck( data ); break;
				}
			}
		}
		
		public void OnRender()
		{
			if( m_bVisible == false ){
				return ;
			}

			for( int i=0 ; i<m_Data.Length ; i++ ){
				CData data = m_Data[i];

				float alpha = data.m_ItplAlpha.GetValue();
				// The interpolated color is a gray level: 0 gives black and 1 gives white (255).
				float color = data.m_ItplColor.GetValue()*255;

				data.m_Spr.SetColor( color, color, color, 255 );
				data.m_Spr.SetAlpha( alpha );
				// Fully transparent layers are skipped.
				if( alpha > 0 ){
					data.m_Spr.OnRender();	
				}
			}
		}
		
		/// <summary>
		/// Color defaults to 0, so plain fades go to or from black.
		/// </summary>
		public void StartFade_Time( Type type, float delay, float time, float alpha,  float color=0 )
		{
			Start( type, Mode.Fade, delay, time, alpha, color );
		}

		public void StartFadeIn_Time( Type type, float delay, float time )
		{
			StartFade_Time( type, delay, time, 1 );	
		}

		public void StartFadeIn_Time( Type type, float time )
		{
			StartFade_Time( type, 0, time, 1 );
		}

		public void StartWhiteIn_Time( Type type, float time )
		{
			// Targets opaque white.
			StartFade_Time( type, 0, time, 1, 1 );
		}

		public void StartFadeOut_Time( Type type, float delay, float time )
		{
			StartFade_Time( type, delay, time, 0 );	
		}

		public void StartFadeOut_Time( Type type, float time = 0.0f )
		{
			StartFade_Time( type, 0, time, 0 );	
		}

		public void StartWhiteOut_Time( Type type, float time )
		{
			// Fades alpha to 0 while the gray level moves to white.
			StartFade_Time( type, 0, time, 0, 1 );
		}

		public static CScreenFilter GetInstance()
		{
			return s_Instance;
		}

		public void SetAlpha( Type type, float alpha )
		{
			// The running interpolation is aborted so the value set here is what remains.
			m_Data[ (int)type ].m_ItplAlpha.Abort();
			m_Data[ (int)type ].m_ItplAlpha.SetValue( alpha );
		}

		public float GetAlpha( Type type )
		{
			return m_Data[ (int)type ].m_ItplAlpha.GetValue();
		}

		public bool IsEnd( Type type )
		{
			// A layer has ended only when both its alpha and color interpolations are done.
			if( m_Data[ (int)type ].m_ItplAlpha.IsEnd() &&
			    m_Data[ (int)type ].m_ItplColor.IsEnd() ){
				return true;
			} else {
				return false;
			}
		}

		public bool IsEndAll()
		{
			for( int i=0 ; i<m_Data.Length ; i++ ){
				if( IsEnd( (Type)i ) == false ){
					return false;
				}
			}

			return true;
		}

		public bool IsBusy( Type type )
		{
			// A layer counts as busy while either interpolator is busy.
			if( m_Data[ (int)type ].m_ItplAlpha.IsBusy() ||
			    m_Data[ (int)type ].m_ItplColor.IsBusy() ){
				return true;
			} else {
				return false;				
			}
		}

		public void SetVisible( bool bVisible )
		{
			m_bVisible = bVisible;
		}

		// =================================================
		// private
		//

		private void Start( Type type, Mode mode, float delay, float time, float alpha, float color )
		{
			CData data = m_Data[(int)type];

			data.m_Mode = mode;
			data.m_bRun = true;

			switch( mode ){
			case Mode.Fade:
				data.m_ItplAlpha.Start( CInterpolate.Type.Normal, delay, time, alpha );
				data.m_ItplColor.Start( CInterpolate.Type.Normal, delay, time, color );
				break;
			case Mode.Check:
				break;
			}

			// Any new fade makes the filter visible again, undoing SetVisible(false).
			m_bVisible = true;
		}

		private void UpdateFade( CData data )
		{
			// Only interpolators that are still busy are advanced.
			if( data.m_ItplAlpha.IsBusy() ){
				data.m_ItplAlpha.OnUpdate();
			}
			if( data.m_ItplColor.IsBusy() ){
				data.m_ItplColor.OnUpdate();
			}

			// The run flag clears only when both have finished.
			if( data.m_ItplAlpha.IsEnd() && data.m_ItplColor.IsEnd() ){
				data.m_bRun = false;
			}
		}

		private void UpdateCheck( CData data )
		{
		}

	}
	
}
