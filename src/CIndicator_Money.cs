/*
 * Shows the player's money in a fixed panel with a short state flow: Open becomes Wait and Close
 * becomes End on the next OnUpdate, and once End is reached nothing updates or draws. The text
 * changes only when UpdateInfo reads the current amount, which needs OnInit to have built the font
 * first.
 */
using UnityEngine;


namespace Telvefen
{
	public class CIndicator_Money
	{
		private enum State
		{
			Invalid		= -1,
			End			= 0,
			Open,
			Close,
			Wait,
			
			Num,
		}
		private State m_State = State.Invalid;
		
		

		private Lib.CFontObject m_Font;
		private Lib.CPanel m_Panel;
		
		public CIndicator_Money()
		{
		}
		
		public void OnInit()
		{
			// Invalid is not End, so the indicator draws right after OnInit even before Open is
			// called.
			m_State		= State.Invalid;
			
			m_Font = new Lib.CFontObject();
			m_Font.OnInit(FontType.S22);
			m_Font.SetPos(0.0f + 472.0f, 24f);
			m_Font.SetSpriteListId(SpriteListId.System_Font24_High_1);
			
			m_Panel = GraphicsUtility.CreatePanel( PanelType.CommonPanelA, SpriteListId.System_Interface_High_1);
			m_Panel.SetPos(460.0f, 12.0f);
			m_Panel.SetSize(132.0f, 48f);
		}
		
		public void OnExit()
		{
			// The null checks make a second OnExit call do nothing.
			if(m_Font != null){
				m_Font.OnExit();
				m_Font = null;
			}
			if(m_Panel != null){
				m_Panel.OnExit();
				m_Panel = null;
			}
		}
		
		public void OnUpdate()
		{
			if(IsEnd()) return;

			switch(m_State){
				case State.Open:
					ChangeState(State.Wait);
					break;
				case State.Close:
					ChangeState(State.End);
					break;
				case State.Wait:
					break;
			}
		}
		
		public void OnRender()
		{
			if(IsEnd()) return;

			m_Panel.OnRender();
			
			m_Font.SetPosOffset(0f, 0f);
			m_Font.OnRender(-1);
		}

		public void Open()
		{
			ChangeState(State.Open);
		}
		public void Close()
		{
			ChangeState(State.Close);
		}

		public void UpdateInfo()
		{
			// The amount is right-aligned in eight characters: 1500 shows as "    1500＄".
			m_Font.SetText( string.Format("{0,8}＄", CPlayData.GetInstance().GetMoney() ) );
		}

		public void SetPos(float x, float y)
		{
			// Moves only the text; the panel stays at (460, 12).
			m_Font.SetPos( x, y );
		}
		
		public bool IsWait(){ return m_State == State.Wait; }
		public bool IsEnd(){ return m_State == State.End; }
		
		
		private void ChangeState(State state)
		{
			m_State = state;
		}
	}
	
	
}
