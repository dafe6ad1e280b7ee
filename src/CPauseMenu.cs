/*
 * Runs a pause menu with two choices, return or abort, drawn as panels with text sprites and a
 * moving cursor frame. A state machine goes End, Open, Wait, Close and back to End. OnInit builds
 * the display objects and SetupVirtualPad registers the touch boxes in a disabled state. Open
 * starts the menu, and OnUpdate and OnRender are then called each frame until IsEnd is true.
 * GetResult then gives the choice. The menu state, the result and the cursor index are shared
 * across these methods.
 */
using UnityEngine;
using Telvefen.Lib;
using System;

namespace Telvefen {
public class CPauseMenu {
	/// <summary>
	/// These touch-box button IDs are registered in SetupVirtualPad and checked in the Wait state.
	/// </summary>
	private class BtnAssign{
		public const BtnId Return = BtnId.Common_10;
		public const BtnId Abort  = BtnId.Common_11;
	};
	
	/// <summary>
	/// The order matters because IsEndAnim treats the first half of m_DispObj as panels. With Num
	/// at 4, only indices 0 and 1 are checked, so panels must come before sprites.
	/// </summary>
	private enum DispObjId{
		Invalid = -1,
		Panel_Return,
		Panel_Abort,
		
		Spr_Return,
		Spr_Abort,
		
		
		Num,
	};

	
	public enum Result{
		Invalid = -1,
		Return = 0,
		Abort,
		Config,
		
		Num,
	};
	
	public enum State{
		Invalid = -1,
		End = 0,
		Open,
		Close,
		Wait,
		
		Num,
	};
	
	public enum CursorId{
		Invalid = -1,
		Return = 0,
		Abort,
		
		Num,
	};
	
	// 表示リスト位置
	public const int LIST_X = 480;
	public const int LIST_Y = 160;

	public const int LIST_ITEM_W = 360;
	public const int LIST_ITEM_H = 120;
	/// <summary>
	/// This gives a row step of 136, used by the panels, sprites, touch boxes and cursor alike.
	/// </summary>
	public const int LIST_INTERVAL_Y = LIST_ITEM_H + 16;
	
	private CDispObject[] m_DispObj;
	private CCursorFrame m_CursorFrame;
	
	private State m_State = State.Invalid;
	private Result m_Result = Result.Invalid;
	private CursorId m_CursorId = CursorId.Invalid;
	
	public CPauseMenu(){
	}
	
	public void OnInit(){
		m_State = State.End;
		m_Result = Result.Invalid;
		m_CursorId = CursorId.Return;
		
		m_DispObj = new CDispObject[(int)DispObjId.Num];
		for (int i=0; i<m_DispObj.Length; i++)
		{
			m_DispObj[i] = new CDispObject();
		}

		//--- パネル
		float panelX = 300;
		float panelY = 100;
		float panelW = LIST_ITEM_W;
		float panelH = LIST_ITEM_H;
		
		m_DispObj[(int)DispObjId.Panel_Return].OnInit_PanelEx(SpriteListId.System_Interface_Low_1, PanelType.CommonPanelB, 0, 0, panelW, panelH, 32, 32);
		m_DispObj[(int)DispObjId.Panel_Abort].OnInit_PanelEx(SpriteListId.System_Interface_Low_1, PanelType.CommonPanelB, 0, 0, panelW, panelH, 32, 32);
		
		m_DispObj[(int)DispObjId.Panel_Return].SetPos(panelX, panelY);
		m_DispObj[(int)DispObjId.Panel_Abort].SetPos(panelX, panelY + LIST_INTERVAL_Y);

		//--- スプライト
		float sprX = LIST_X;
		float sprY = LIST_Y;
		
		m_DispObj[(int)DispObjId.Spr_Return].OnInit_Sprite(SpriteListId.System_Interface_Low_2, SpriteDataId.PauseMenu_Text_Return, sprX, sprY);
		sprY += LIST_INTERVAL_Y;
		m_DispObj[(int)DispObjId.Spr_Abort].OnInit_Sprite(SpriteListId.System_Interface_Low_2, SpriteDataId.PauseMenu_Text_Abort, sprX, sprY);
		sprY += LIST_INTERVAL_Y;
		
		m_CursorFrame = new CCursorFrame();
		m_CursorFrame.OnInit(CCursorFrame.Type.Common, SpriteListId.System_Interface_Low_3);
		m_CursorFrame.StartChange_Size(LIST_ITEM_W, LIST_ITEM_H, true);
		
		// A bNow of true snaps the cursor to the Return row with no sound.
		ChangeCursor(0,true);
	}
	public void OnExit(){
		if (m_DispObj!=null)
		{
			for (int i=0; i<m_DispObj.Length; i++)
			{
				m_DispObj[i].OnExit();
				m_DispObj[i] = null;
			}
			m_DispObj = null;
		}
		
		m_CursorFrame.OnExit();
		m_CursorFrame = null;
	}
	
	public void OnUpdate(){
		if (IsEnd())
		{
			return;
		}

		for (int i=0; i<m_DispObj.Length; i++)
		{
			m_DispObj[i].OnUpdate();
		}

		// Each text sprite copies its panel's alpha, so the text fades in and out with its panel.
		float panelA = m_DispObj[(int)DispObjId.Panel_Return].GetPanelEx().GetObjectAlpha();
		m_DispObj[(int)DispObjId.Spr_Return].SetAlpha(panelA);
		panelA = m_DispObj[(int)DispObjId.Panel_Abort].GetPanelEx().GetObjectAlpha();
		m_DispObj[(int)DispObjId.Spr_Abort].SetAlpha(panelA);
		
		m_CursorFrame.OnUpdate();
		
		CSoundMan soundMan = CSoundMan.GetInstance();
		CVirtualPad virtualPad = CVirtualPad.GetInstance();
		
		//--- 状態別処理
		switch(m_State)
		{
		case State.Open:
			// The menu only accepts input once both panels have finished opening.
			if (IsEndAnim())
			{
				ChangeState(State.Wait);
			}
			break;

		case State.Close:
			if (IsEndAnim())
			{
				ChangeState(State.End);
			}
			break;

		case State.Wait:
			// Only the first matching branch runs each frame. ST, Cancel or Escape close the menu
			// with Return and the cancel sound.
			if (virtualPad.IsTrigger(BtnId.ST) ||
				virtualPad.IsTrigger(BtnId.Cancel) ||
				virtualPad.IsTrigger(BtnId.Escape))
			{
				soundMan.PlaySe(SeId.Cancel_1, 1f);
				m_Result = Result.Return;
				ChangeState(State.Close);
			}
			else if (virtualPad.IsTrigger(BtnAssign.Return) ||
					 virtualPad.IsTrigger(BtnId.Escape))
			{
				soundMan.PlaySe(SeId.Decide_1, 1f);
				m_Result = Result.Return;
				ChangeState(State.Close);
			}
			else if(virtualPad.IsRelease(BtnAssign.Abort, false))
			{
				soundMan.PlaySe(SeId.Decide_1, 1f);
				m_Result = Result.Abort;
				ChangeState(State.Close);
			}
			else if(virtualPad.IsTrigger(BtnId.Decide))
			{
				soundMan.PlaySe(SeId.Decide_1, 1f);
				switch(m_CursorId)
				{
				case CursorId.Return:
					m_Result = Result.Return;
					break;
				case CursorId.Abort:
					m_Result = Result.Abort;
					break;
				}
				ChangeState(State.Close);
			}
			else if(virtualPad.IsOnRepeat(BtnId.DLU, BtnId.ALU))
			{
				ChangeCursor(-1,false);
			}
			else if(virtualPad.IsOnRepeat(BtnId.DLD, BtnId.ALD))
			{
				ChangeCursor(1,false);
			}
			
			break;
		}
	}
	
	public void OnRender(){
		if (IsEnd())
		{
			return;
		}
		
		for (int i=0; i<m_DispObj.Length; i++)
		{
			m_DispObj[i].OnRender();
		}
		m_CursorFrame.OnRender();
	}
	
	public void Open(){
		CSoundMan.GetInstance().PlaySe(SeId.PauseMenu, 1f);
		ChangeState(State.Open);
	}
	
	public bool IsEnd(){
		return (State.End == m_State);
	}
	
	public Result GetResult(){
		return m_Result;
	}
	
	public void SetupVirtualPad(){
		//--- タッチパネル座標指定	
		float x = 300;
		float y = 100;
			
		CVirtualPad virtualPad = CVirtualPad.GetInstance();
			
		// The boxes cover the panel rects at y 100 and 236. They stay disabled until the Wait
		// state enables them.
		virtualPad.SetButtonData_Box(BtnAssign.Return, x, y, LIST_ITEM_W, LIST_ITEM_H);
		y += LIST_INTERVAL_Y;
		virtualPad.SetButtonData_Box(BtnAssign.Abort, x, y, LIST_ITEM_W, LIST_ITEM_H);
		y += LIST_INTERVAL_Y;
		
		SetValidVirtualPad(false);
	}
	
	private void SetValidVirtualPad(bool bFlag){
		CVirtualPad virtualPad = CVirtualPad.GetInstance();
		
		virtualPad.SetValidFlag(BtnAssign.Return, bFlag);
		virtualPad.SetValidFlag(BtnAssign.Abort, bFlag);
	}

	/// <summary>
	/// Exit actions run for the previous state before entry actions for the new one. m_State is set
	/// last so the switch on prev still sees the old state. Leaving Wait disables touch, so taps
	/// count only while waiting.
	/// </summary>
	private void ChangeState(State state){
		State prev = m_State;
		
		//--- 事後処理
		switch(prev)	// m_State
		{
		case State.Wait:
			SetValidVirtualPad(false);
			break;
		}
		
		//--- 事前処理
		switch(state)
		{
		case State.Open:
			// Each opening resets the cursor to Return, whatever was chosen last time.
			m_CursorId = CursorId.Return;
			ChangeCursor(0,true);
			
			m_DispObj[(int)DispObjId.Panel_Return].GetPanelEx().Open();
			m_DispObj[(int)DispObjId.Panel_Abort].GetPanelEx().Open();
			
			break;

		case State.Close:
			m_DispObj[(int)DispObjId.Panel_Return].GetPanelEx().Close();
			m_DispObj[(int)DispObjId.Panel_Abort].GetPanelEx().Close();
			
			m_CursorFrame.Close(0.1f);
			break;
		
		case State.Wait:
			m_CursorFrame.Open(0.25f);
			SetValidVirtualPad(true);
			break;
		}
		
		m_State = state;
	}
	
	private void ChangeCursor(int val, bool bNow){
		
		// LIMIT_I is given the bounds Return and Abort. For example, moving down from Abort (1)
		// gives 2, which is held at 1.
		m_CursorId = (CursorId)Utility.LIMIT_I((int)m_CursorId + val, (int)CursorId.Return, (int)CursorId.Abort);
		if (!bNow)
		{
			CSoundMan.GetInstance().PlaySe(SeId.Cursor_1, 1f);
		}
		
		// The y position is 100 plus 136 times the index, so Return is at 100 and Abort at 236,
		// matching the panels.
		m_CursorFrame.StartChange_Pos(300f, 100f + LIST_INTERVAL_Y * (int)m_CursorId, bNow);
	}
	
	private bool IsEndAnim(){
		int datamax = (int)(m_DispObj.Length / 2);				// 構成要素を「パネル」「テキスト」の2種類に分けているので、前半のパネル分だけを判定する
		for (int i = 0; i < datamax; i++)
		{
			if (m_DispObj[i].GetPanelEx().IsBusy())	// パネルが動作中の間はfalseを返す
			{
				return false;
			}
		}
		
		// This returns true only when no panel is busy, and it serves both the Open and Close
		// transitions.
		return true;
	}
}
}
