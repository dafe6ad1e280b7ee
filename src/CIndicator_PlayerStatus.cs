/*
 * Shows the player's HP, MP, attack, stone slots and per-grade skill rates, and can preview an
 * equipment change by colouring each value against the committed stats. It keeps its own
 * CPlayerStatusData, filled from CPlayData in OnInit and ResetPlayerStatusData. SetTryEquipGlobe
 * and SetTryEquipStone change that local object, and UpdateInfo writes its values into the text
 * objects and compares them with CPlayData's. Open becomes Wait and Close becomes End on the next
 * OnUpdate, and after End nothing updates or draws.
 */
using UnityEngine;


namespace Telvefen
{
	public class CIndicator_PlayerStatus
	{
		/// <summary>
		/// Each value indexes m_DispObj, and Num sets the array length, so a new display object
		/// needs an entry before Num plus an init call in OnInit.
		/// </summary>
		private enum DispObjId
		{
			Invalid	= -1,
			
			Panel_Bg,
			
			Spr_Hp,
			Spr_Mp,
			Spr_Attack,
			Spr_StoneSlot,
			
			Spr_Grade1,
			Spr_Grade2,
			Spr_Grade3,
			Spr_Grade4,
			
			Font_Value_Hp,
			Font_Value_MpG1,
			Font_Value_MpG4,
			Font_Value_Attack,
			Font_Value_StoneSlot,
			
			Font_Value_SkillRateG1,
			Font_Value_SkillRateG2,
			Font_Value_SkillRateG3,
			Font_Value_SkillRateG4,
			
			Font_Text_Hyphen,
			
			Num,
		}
		
		private enum State
		{
			Invalid		= -1,
			End			= 0,
			Open,
			Close,
			Wait,
			
			Num,
		}
		/// <summary>
		/// Invalid is not End, so the indicator draws after OnInit even before Open is called.
		/// </summary>
		private State m_State = State.Invalid;
		
		
        public const float SIZE_W					= 336.0f;
        public const float SIZE_H					= 112.0f;

		private Lib.CDispObject[] m_DispObj;
		
		private Vector2 m_Pos = new Vector2();
		private bool m_bTryEquip;
		private CPlayerStatusData m_PlayerStatusData = new CPlayerStatusData();
		
		private bool m_bVisible = true;		
		
		public CIndicator_PlayerStatus()
		{
		}
		
		public void OnInit()
		{
			m_Pos.x	= 0f;
			m_Pos.y	= 0f;
			
			// Every slot gets an object before any init call, so OnExit, OnRender and SetPos can
			// loop over the whole array.
			m_DispObj = new Lib.CDispObject[(int)DispObjId.Num];
			for(int i=0; i<m_DispObj.Length; i++){
				m_DispObj[i] = new Lib.CDispObject();
			}			
			
			
			m_DispObj[(int)DispObjId.Panel_Bg].OnInit_Panel(     SpriteListId.Main_Interface_3,			PanelType.CommonPanelA,	        	0.0f,   0.0f,   336.0f,	88.0f	);

        	m_DispObj[(int)DispObjId.Spr_Hp].OnInit_Sprite(          SpriteListId.Main_Interface_3,			SpriteDataId.InfoIndicator_Text_Hp,				8.0f,   8.0f	        );
			m_DispObj[(int)DispObjId.Spr_Mp].OnInit_Sprite(          SpriteListId.Main_Interface_3,			SpriteDataId.InfoIndicator_Text_Mp,				8f,     32f	        );
			m_DispObj[(int)DispObjId.Spr_Attack].OnInit_Sprite(      SpriteListId.Main_Interface_3,			SpriteDataId.InfoIndicator_Text_TotalAttack,	156.0f, 8.0f	        );
			m_DispObj[(int)DispObjId.Spr_StoneSlot].OnInit_Sprite(   SpriteListId.Main_Interface_3,			SpriteDataId.InfoIndicator_Text_StoneSlot,		156.0f, 32.0f	        );
			m_DispObj[(int)DispObjId.Spr_Grade1].OnInit_Sprite(      SpriteListId.Main_Interface_3,			SpriteDataId.InfoIndicator_Text_Grade1,			8.0f,   56.0f	        );
			m_DispObj[(int)DispObjId.Spr_Grade2].OnInit_Sprite(      SpriteListId.Main_Interface_3,			SpriteDataId.InfoIndicator_Text_Grade2,			90.0f,  56.0f	        );
			m_DispObj[(int)DispObjId.Spr_Grade3].OnInit_Sprite(      SpriteListId.Main_Interface_3,			SpriteDataId.InfoIndicator_Text_Grade3,			172.0f, 56.0f	        );
			m_DispObj[(int)DispObjId.Spr_Grade4].OnInit_Sprite(      SpriteListId.Main_Interface_3,			SpriteDataId.InfoIndicator_Text_Grade4,			254.0f, 56.0f	        );
			
			m_DispObj[(int)DispObjId.Font_Value_Hp].OnInit_Font(           SpriteListId.Main_Font24_3,       FontType.S22,       false,  32.0f,      8.0f,       false,  false,  false);
			m_DispObj[(int)DispObjId.Font_Value_MpG1].OnInit_Font(         SpriteListId.Main_Font24_3,       FontType.S22,       false,  32.0f,      32.0f,      false,  false,  false);
			m_DispObj[(int)DispObjId.Font_Value_MpG4].OnInit_Font(         SpriteListId.Main_Font24_3,       FontType.S22,       false,  85.0f,      32.0f,      false,  false,  false);
			m_DispObj[(int)DispObjId.Font_Value_Attack].OnInit_Font(       SpriteListId.Main_Font24_3,       FontType.S22,       false,  290.0f,     8.0f,       false,  false,  false);
			m_DispObj[(int)DispObjId.Font_Value_StoneSlot].OnInit_Font(    SpriteListId.Main_Font24_3,       FontType.S22,       false,  290.0f,     32.0f,      false,  false,  false);
			// The skill-rate texts land at x = 40, 122, 204 and 286, each 32 units right of its
			// grade label at 8, 90, 172 and 254.
			for(int i=0; i<4; ++i)
				m_DispObj[(int)DispObjId.Font_Value_SkillRateG1 + i].OnInit_Font(       SpriteListId.Main_Font24_3,       FontType.S22,       true,   (float)(40.0f + 82.0f * i),     56.0f,      false,  false,  false);
			// The "～" at x 65 sits between the G1 MP value at 32 and the G4 MP value at 85, so MP
			// reads as a range from grade 1 to grade 4.
			m_DispObj[(int)DispObjId.Font_Text_Hyphen].OnInit_Font(        SpriteListId.Main_Font24_3,       FontType.S22,       true,   65.0f,      32.0f,      false,  false,  false);
			// Only the hyphen gets its text here; the numeric texts are set by UpdateInfo, reached
			// directly or through ResetPlayerStatusData and the try-equip methods.
			m_DispObj[(int)DispObjId.Font_Text_Hyphen].SetText("～");
			
			// 一時的なPlayerStatusData（計算表示用）
            m_PlayerStatusData.Copy( CPlayData.GetInstance().GetPlayerStatusData() );
			m_PlayerStatusData.SetTemporaryFlag(true);
		}
		
		public void OnExit()
		{
			// Once the array is null, a second OnExit call does nothing.
			if(m_DispObj != null){
				for(int i=0; i<m_DispObj.Length; i++){
					m_DispObj[i].OnExit();
					m_DispObj[i] = null;
				}
				m_DispObj = null;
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
			// Hiding stops drawing only; OnUpdate still moves the state along.
			if(!m_bVisible) return;

			// Objects draw in enum order, so Panel_Bg goes first and the labels and values follow
			// it.
			for(int i=0; i<m_DispObj.Length; i++) m_DispObj[i].OnRender();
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
			// real holds the committed stats from CPlayData and result the local preview; these
			// differ only after a try-equip call.
			CPlayerStatusData      real = CPlayData.GetInstance().GetPlayerStatusData();
			CPlayerStatusData result = m_PlayerStatusData;
			
			// The (int) cast truncates and {0,3} right-aligns in three characters: an HP max of
			// 99.9 shows as " 99".
			m_DispObj[(int)DispObjId.Font_Value_Hp].SetText(				string.Format("{0,3}", (int)result.m_HpMax)									 );
			m_DispObj[(int)DispObjId.Font_Value_MpG1].SetText(				string.Format("{0,3}", (int)result.GetMaxMpFromActionGrade(ActionGrade.G1))  );
			m_DispObj[(int)DispObjId.Font_Value_MpG4].SetText(				string.Format("{0,3}", (int)result.GetMaxMpFromActionGrade(ActionGrade.G4))	 );
			m_DispObj[(int)DispObjId.Font_Value_Attack].SetText(			string.Format("{0,3}", (int)result.GetAttack())						       			 );
			m_DispObj[(int)DispObjId.Font_Value_StoneSlot].SetText(			string.Format("{0,3}", (int)result.GetStoneSlotNum())				       			 );

           // 各行動ランクの加速率
            m_DispObj[(int)DispObjId.Font_Value_SkillRateG1].SetText(result.GetSkillRate(ActionGrade.G1).ToString("F2"));
            m_DispObj[(int)DispObjId.Font_Value_SkillRateG2].SetText(result.GetSkillRate(ActionGrade.G2).ToString("F2"));
            m_DispObj[(int)DispObjId.Font_Value_SkillRateG3].SetText(result.GetSkillRate(ActionGrade.G3).ToString("F2"));
            m_DispObj[(int)DispObjId.Font_Value_SkillRateG4].SetText(result.GetSkillRate(ActionGrade.G4).ToString("F2"));

			// While previewing, each value is coloured by comparing committed against previewed;
			// the skill rates compare unrounded floats, so a change below 0.005 stays normal even
			// when F2 rounding shows different digits.
			if( m_bTryEquip ){
				m_DispObj[(int)DispObjId.Font_Value_Hp].SetColor(				GetCompareColor(real.m_HpMax, 							result.m_HpMax									)	);
				m_DispObj[(int)DispObjId.Font_Value_MpG1].SetColor(				GetCompareColor(real.GetMaxMpFromActionGrade(ActionGrade.G1), 	result.GetMaxMpFromActionGrade(ActionGrade.G1))		);
				m_DispObj[(int)DispObjId.Font_Value_MpG4].SetColor(				GetCompareColor(real.GetMaxMpFromActionGrade(ActionGrade.G4), 	result.GetMaxMpFromActionGrade(ActionGrade.G4))		);
				m_DispObj[(int)DispObjId.Font_Value_Attack].SetColor(			GetCompareColor(real.GetAttack(), 						result.GetAttack()								)	);
				m_DispObj[(int)DispObjId.Font_Value_StoneSlot].SetColor(		GetCompareColor(real.GetStoneSlotNum(), 				result.GetStoneSlotNum()						)	);

				// 各行動ランクの加速率
				m_DispObj[(int)DispObjId.Font_Value_SkillRateG1].SetColor( GetCompareColor(real.GetSkillRate(ActionGrade.G1), result.GetSkillRate(ActionGrade.G1)));
				m_DispObj[(int)DispObjId.Font_Value_SkillRateG2].SetColor( GetCompareColor(real.GetSkillRate(ActionGrade.G2), result.GetSkillRate(ActionGrade.G2)));
				m_DispObj[(int)DispObjId.Font_Value_SkillRateG3].SetColor( GetCompareColor(real.GetSkillRate(ActionGrade.G3), result.GetSkillRate(ActionGrade.G3)));
				m_DispObj[(int)DispObjId.Font_Value_SkillRateG4].SetColor( GetCompareColor(real.GetSkillRate(ActionGrade.G4), result.GetSkillRate(ActionGrade.G4)));
				
			}else{
				// Without a preview every value goes back to the normal colour, clearing any up or
				// down colour left from an earlier try.
				m_DispObj[(int)DispObjId.Font_Value_Hp].SetColor(				ItemDef.COLOR_NORMAL	);
				m_DispObj[(int)DispObjId.Font_Value_MpG1].SetColor(				ItemDef.COLOR_NORMAL	);
				m_DispObj[(int)DispObjId.Font_Value_MpG4].SetColor(				ItemDef.COLOR_NORMAL	);
				m_DispObj[(int)DispObjId.Font_Value_Attack].SetColor(			ItemDef.COLOR_NORMAL	);
				m_DispObj[(int)DispObjId.Font_Value_StoneSlot].SetColor(		ItemDef.COLOR_NORMAL	);

				// 各行動ランクの加速率
				m_DispObj[(int)DispObjId.Font_Value_SkillRateG1].SetColor( ItemDef.COLOR_NORMAL );
				m_DispObj[(int)DispObjId.Font_Value_SkillRateG2].SetColor( ItemDef.COLOR_NORMAL );
				m_DispObj[(int)DispObjId.Font_Value_SkillRateG3].SetColor( ItemDef.COLOR_NORMAL );
				m_DispObj[(int)DispObjId.Font_Value_SkillRateG4].SetColor( ItemDef.COLOR_NORMAL );
			}
		}

		public void SetPos(float x, float y)
		{
			m_Pos.x = x;
			m_Pos.y	= y;
			
			for(int i=0; i<m_DispObj.Length; i++){
				// Every object, background included, gets the same x and y.
				m_DispObj[i].SetPos(x, y);
			}			
		}
		
		public bool IsWait(){ return m_State == State.Wait; }
		public bool IsEnd(){ return m_State == State.End; }
		
		/// <summary>
		/// Refilling from CPlayData drops every tried change, so the next preview starts again from
		/// the committed stats.
		/// </summary>
		public void ResetPlayerStatusData()
		{
            m_PlayerStatusData.Copy(CPlayData.GetInstance().GetPlayerStatusData());
			
			m_bTryEquip = false;
			
			UpdateInfo();
		}
		
		/// <summary>
		/// Changes pile up on the local data: trying a globe and then a stone previews both
		/// together until ResetPlayerStatusData runs.
		/// </summary>
		public void SetTryEquipGlobe(CItemData itemdata)
		{
            // calculate(仮データ)
			m_PlayerStatusData.EquipGlobe(itemdata);
			// CalcPlayerParam and then ResetPlayerParam run on the local data before UpdateInfo
			// reads its values.
			m_PlayerStatusData.CalcPlayerParam();
			m_PlayerStatusData.ResetPlayerParam();
			
			m_bTryEquip = true;
			
			UpdateInfo();
		}
		public void SetTryEquipStone(int idx, CItemData itemdata)
		{
			// calculate(仮データ)
			m_PlayerStatusData.EquipStone(idx, itemdata);
			m_PlayerStatusData.CalcPlayerParam();
			m_PlayerStatusData.ResetPlayerParam();
			
			m_bTryEquip = true;
			
			UpdateInfo();
			
		}
		
		public void SetPanelAlpha(float alpha)
		{
			// Only the background panel's alpha changes; the labels and values keep theirs.
			m_DispObj[(int)DispObjId.Panel_Bg].SetAlpha(alpha);
		}
		
		public void SetVisible(bool bVisible)
		{
			m_bVisible = bVisible;
		}
		
		private void ChangeState(State state)
		{
			m_State = state;
		}
		
		private Vector4 GetCompareColor(float val1, float val2)
		{
			// diff is committed minus previewed, so a positive diff means the preview is lower.
			// Example: attack 120 committed and 125 previewed gives -5 and COLOR_VALUE_UP, while
			// skill rates 1.250 and 1.253 give -0.003, inside the ±0.005 band, so COLOR_NORMAL.
			float diff = (val1 - val2);
			
			if     ( diff > 0.005f )	return ItemDef.COLOR_VALUE_DOWN;
			else if( diff < -0.005f )return ItemDef.COLOR_VALUE_UP;
			else												return ItemDef.COLOR_NORMAL;
		}
	}
	
	
} // namespace
