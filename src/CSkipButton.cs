/*
 * Shows a skip-button sprite at the centre of the virtual pad's ST button circle and fades it with
 * an interpolator. Open fades toward 1 and settles in Wait; Close fades toward 0 and settles in
 * End, where nothing updates or draws. OnRender scales the fade by one minus the guidance alpha,
 * hiding the button while guidance shows.
 */
using System;
using UnityEngine;

namespace Telvefen
{
	public class CSkipButton
	{
		/// <summary>
		/// Length of each fade in or out, in seconds.
		/// </summary>
		public const float FADE_TIME = 0.5f;

		private enum DispObjId
		{
			Invalid = -1,

			Spr_Btn = 0,	// ボタン.

			Num
		}

		private enum State
		{
			Invalid = -1,

			End = 0,
			Open,
			Close,
			Wait,

			Num
		}

		private Telvefen.Lib.CDispObject[] m_DispObj = null;

		private CSkipButton.State m_State = State.Invalid;
		private Telvefen.Lib.CInterpolate m_Itpl = new Telvefen.Lib.CInterpolate();

		// コンストラクタ.
		public CSkipButton()
		{

		}

		//----------------------------------
		// 継承関数.
		//----------------------------------

		public void OnInit()
		{
			m_DispObj = new Telvefen.Lib.CDispObject[ (int)DispObjId.Num ];
			for ( int i = 0; i < m_DispObj.Length; i++ )
			{
				m_DispObj[ i ] = new Telvefen.Lib.CDispObject();
			}

			// The position is read once here, so later changes to the ST area are not followed.
			Lib.CCircle circle = Telvefen.Lib.CVirtualPad.GetInstance().GetButtonData_AreaCircle( Telvefen.Lib.BtnId.ST );
			m_DispObj[ (int)DispObjId.Spr_Btn ].OnInit_Sprite( SpriteListId.Main_Interface_3, SpriteDataId.Guidance_Btn_Skip, circle.x, circle.y );

			// Starts ended with value 0, so nothing draws until Open.
			ChangeState( State.End );
		}

		public void OnExit()
		{
			// The null check lets OnExit run twice, or before OnInit, without failing.
			if ( m_DispObj != null )
			{
				for ( int i = 0; i < m_DispObj.Length; i++ )
				{
					m_DispObj[ i ].OnExit();
					m_DispObj[ i ] = null;
				}
				m_DispObj = null;
			}
		}

		public void OnUpdate()
		{
			if ( IsEnd() == true )
			{
				return;
			}

			switch ( m_State )
			{
				case State.Open:
					m_Itpl.OnUpdate();
					if ( m_Itpl.IsEnd() == true )
					{
						ChangeState( State.Wait );
					}
					break;


				case State.Close:
					m_Itpl.OnUpdate();
					if ( m_Itpl.IsEnd() == true )
					{
						ChangeState( State.End );
					}
					break;


				case State.Wait:
					break;
			}
		}

		public void OnRender()
		{
			if ( IsEnd() == true )
			{
				return;
			}
			
			// カウント中は表示しない.
			float alpha_cnt = CGuidance.GetInstance().GetAlpha();
			// Example: fade 1 with guidance alpha 0.25 gives 0.75; a fully shown guidance hides
			// the button.
			float alpha = m_Itpl.GetValue() * ( 1.0f - alpha_cnt );

			for ( int i = 0; i < m_DispObj.Length; i++ )
			{
				m_DispObj[ i ].SetAlpha( alpha );
				m_DispObj[ i ].OnRender();
			}
		}

		//----------------------------------
		// 関数.
		//----------------------------------

		// 開く.
		public void Open()
		{
			ChangeState( State.Open );
		}

		// 閉じる.
		public void Close()
		{
			ChangeState( State.Close );
		}

		//----------------------------------
		// 取得関数.
		//----------------------------------

		// 表示完了かどうか.
		public bool IsWait()
		{
			return ( m_State == State.Wait );
		}

		// 動作終了かどうか.
		public bool IsEnd()
		{
			return ( m_State == State.End );
		}

		//----------------------------------
		// 便利関数.
		//----------------------------------

		// 状態を変更.
		private void ChangeState( State state )
		{
			switch ( state )
			{
				case State.End:
					// End and Wait snap the value to its final level, so an unfinished fade cannot
					// leave it in between.
					m_Itpl.SetValue( 0.0f );
					break;

				case State.Wait:
					m_Itpl.SetValue( 1.0f );
					break;

				case State.Open:
					// Any running fade is dropped first, so Open during a Close (or the reverse)
					// starts the new fade at once.
					m_Itpl.Abort();
					m_Itpl.Start( Telvefen.Lib.CInterpolate.Type.Normal, 0.0f, FADE_TIME, 1.0f );
					break;

				case State.Close:
					m_Itpl.Abort();
					m_Itpl.Start( Telvefen.Lib.CInterpolate.Type.Normal, 0.0f, FADE_TIME, 0.0f );
					break;
			}

			m_State = state;
		}
	}
}
