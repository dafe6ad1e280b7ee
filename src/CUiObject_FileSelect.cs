/*
 * Shows one save slot on the file-select screen as a panel with a stage image and rows of text,
 * and picks the slot from GetObjectId. OnInit creates the 13 display objects and sets their layout
 * once, placing each slot's panel below the previous one. SetParam then reads that slot's save
 * summary from CGameData and chooses which objects are visible and what they read. OnRender copies
 * this object's position, alpha and color into every child and draws it. OnRender and SetParam
 * index m_DispObj with no null check, so they are only valid between OnInit and OnExit.
 */
namespace Telvefen
{
	using UnityEngine;
	using Telvefen.Lib;
	public class CUiObject_FileSelect : CUiObjectBase
	{
		/// <summary>
		/// Each entry is an index into m_DispObj, and Num gives the array length, so any entry
		/// added here gets a CDispObject from the loop in OnInit.
		/// </summary>
		private enum DispObjId
		{
			Invalid = -1,
			Panel_Common,
			Spr_Image,
			Font_NewGame,
			Font_Name,
			Font_GameProg,
			Font_PlayTime_Text,
			Font_PlayTime_Value,
			Font_Money_Text,
			Font_Money_Value,
			Font_WeaponNum_Text,
			Font_WeaponNum_Value,
			Font_StoneNum_Text,
			Font_StoneNum_Value,
			Num,
		};
		/// <summary>
		/// Panels are 128 high but spaced PANEL_INTERVAL_Y (132) apart, which leaves a 4-pixel gap
		/// between consecutive slots.
		/// </summary>
		private const int PANEL_X = 224;
		private const int PANEL_Y = 24;
		private const int PANEL_W = 512;
		private const int PANEL_H = 128;
		public const float PANEL_INTERVAL_Y = 132.0f;
		/// <summary>
		/// Children are indexed by DispObjId. They are created in OnInit and released in OnExit.
		/// </summary>
		private CDispObject[] m_DispObj;
		/// <summary>
		/// Holds the result of the last SetParam call and stays false until SetParam has run.
		/// </summary>
		private bool m_bNewGame;

		public CUiObject_FileSelect(
				CUiObjectBase parent,
				int idx
			) : base(parent, idx)
		{
		}
		
		public override void OnInit()
		{
			base.OnInit();

			float posX = (float)PANEL_X;
			// Slot index 2, for example, gives posY = 24 + 132 * 2 = 288, so each slot sits one
			// interval lower than the one before.
			float posY = (float)PANEL_Y + PANEL_INTERVAL_Y * GetObjectId();

			m_DispObj = new CDispObject[(int)DispObjId.Num];
			for (int i = 0; i < m_DispObj.Length; i++) {
				m_DispObj[i] = new CDispObject();
			}
			// 0:PanelCommon
			m_DispObj[(int)DispObjId.Panel_Common].OnInit_Panel(
					SpriteListId.System_Interface_High_1,
					PanelType.CommonPanelB,
					posX, posY,
					(float)PANEL_W, (float)PANEL_H
				);
			// 1:Spr_Image
			m_DispObj[(int)DispObjId.Spr_Image].OnInit_Sprite(
					SpriteListId.System_Interface_High_1,
					SpriteDataId.StageSelect_Image_S1,
					posX+296, posY+8
				);

			// Labels start 8 pixels inside the panel, and the label column is indented a further
			// 22. With posX 224 that gives x 232 for the name and x 254 for the other labels, and
			// the first row sits at posY + 8.
			float fix_size = 22;
			float txt_x = 8 + posX;
			float txt2_x = 8 + 22 + posX;
			float txt_y = 8 + posY;
			float txt_interval_y = fix_size;
			// 2:Font_NewGame
			m_DispObj[(int)DispObjId.Font_NewGame].OnInit_Font(
					SpriteListId.System_Font24_High_1,
					FontType.S22,
					true,
					posX + PANEL_W / 2 - 44,
					posY + PANEL_H / 2 - 11,
					false, false, false
				);
			// 3:Font_Name
			m_DispObj[(int)DispObjId.Font_Name].OnInit_Font(
					SpriteListId.System_Font24_High_1,
					FontType.S22,
					true,
					txt_x, txt_y,
					false, false, false
				);
			// Each following row moves down by fix_size (22), so the four value rows land at posY
			// + 30, 52, 74 and 96.
			txt_y += txt_interval_y;
			// 5:Font_PlayTime_Text
			m_DispObj[(int)DispObjId.Font_PlayTime_Text].OnInit_Font(
					SpriteListId.System_Font24_High_1,
					FontType.S22,
					true,
					txt2_x, txt_y,
					false, false, false
				);
			// 6:Font_PlayTime_Value
			m_DispObj[(int)DispObjId.Font_PlayTime_Value].OnInit_Font(
					SpriteListId.System_Font24_High_1,
					FontType.S22,
					false,
					512 - 52, txt_y,
					false, false, false
				);
			txt_y += txt_interval_y;
			// 7:Font_Money_Text
			m_DispObj[(int)DispObjId.Font_Money_Text].OnInit_Font(
					SpriteListId.System_Font24_High_1,
					FontType.S22,
					true,
					txt2_x, txt_y,
					false, false, false
				);
			// 8:Font_Money_Value
			m_DispObj[(int)DispObjId.Font_Money_Value].OnInit_Font(
					SpriteListId.System_Font24_High_1,
					FontType.S22,
					false,
					512 - 96, txt_y,
					false, false, false
				);
			txt_y += txt_interval_y;
			// 9:Font_WeaponNum_Text
			m_DispObj[(int)DispObjId.Font_WeaponNum_Text].OnInit_Font(
					SpriteListId.System_Font24_High_1,
					FontType.S22,
					true,
					txt2_x, txt_y,
					false, false, false
				);
			// 10:Font_WeaponNum_Value
			m_DispObj[(int)DispObjId.Font_WeaponNum_Value].OnInit_Font(
					SpriteListId.System_Font24_High_1,
					FontType.S22,
					false,
					512 - 30, txt_y,
					false, false, false
				);
			txt_y += txt_interval_y;
			// 11:Font_StoneNum_Text
			m_DispObj[(int)DispObjId.Font_StoneNum_Text].OnInit_Font(
					SpriteListId.System_Font24_High_1,
					FontType.S22,
					true,
					txt2_x, txt_y,
					false, false, false
				);
			// 12:Font_StoneNum_Value
			m_DispObj[(int)DispObjId.Font_StoneNum_Value].OnInit_Font(
					SpriteListId.System_Font24_High_1,
					FontType.S22,
					false,
					512 - 30, txt_y,
					false, false, false
				);
			txt_y += txt_interval_y;

			// The slot number passed into the File text is one-based, so object id 0 is formatted
			// with 1.
			m_DispObj[(int)DispObjId.Font_Name].SetText(
					string.Format(CDBParam.GetText(TextId.File), GetObjectId() + 1)
				);
			m_DispObj[(int)DispObjId.Font_NewGame].SetText(CDBParam.GetText(TextId.NewGame));
			m_DispObj[(int)DispObjId.Font_PlayTime_Text].SetText(CDBParam.GetText(TextId.PlayTime));
			m_DispObj[(int)DispObjId.Font_Money_Text].SetText(CDBParam.GetText(TextId.Money));
			m_DispObj[(int)DispObjId.Font_WeaponNum_Text].SetText(CDBParam.GetText(TextId.WeaponNum));
			m_DispObj[(int)DispObjId.Font_StoneNum_Text].SetText(CDBParam.GetText(TextId.StoneNum));
		}
		
		/// <summary>
		/// Each child is shut down before the array is dropped, and base.OnExit runs last. The null
		/// check makes a second call do nothing.
		/// </summary>
		public override void OnExit()
		{
			if (m_DispObj != null) {
				for (int i = 0; i < m_DispObj.Length; i++) {
					m_DispObj[i].OnExit();
					m_DispObj[i] = null;
				}
				m_DispObj = null;
			}
			base.OnExit();
		}
		
		public override void OnUpdate()
		{
		}
		
		public override void OnRender()
		{
			// When fully transparent, the method returns before touching any child, so hidden
			// slots cost no per-child work.
			if (m_Alpha == 0.0f) {
				return;
			}

			float posX = m_Pos.x + m_PosOffset.x;
			float posY = m_Pos.y + m_PosOffset.y;
			// Position, alpha and color are pushed to every child on each frame, so changes made
			// to this object between frames carry over to all of them.
			for (int i = 0; i < m_DispObj.Length; i++) {
				m_DispObj[i].SetPos(posX, posY);
				m_DispObj[i].SetAlpha(m_Alpha);
				m_DispObj[i].SetColor(m_Color1);
				m_DispObj[i].OnRender();
			}
		}

		/// <summary>
		/// Hides all children first and then turns on only what applies. Calling it again therefore
		/// never leaves rows visible from a previous slot state.
		/// </summary>
		public void SetParam()
		{
			CGameData.CSaveDataInfo saveDataInfo = CGameData.GetInstance().GetSaveDataInfo(GetObjectId());
			
			for (int i = 0; i < m_DispObj.Length; i++) {
				m_DispObj[i].SetVisible(false);
			}
			m_DispObj[(int)DispObjId.Panel_Common].SetVisible(true);

			// A new-game slot shows only the panel and the new-game caption and skips every value,
			// so those children keep whatever text they had before.
			m_bNewGame = saveDataInfo.m_GameProgress == GameProgress.NewGame;
			if (m_bNewGame) {
				m_DispObj[(int)DispObjId.Font_NewGame].SetVisible(true);
				return;
			}
			m_DispObj[(int)DispObjId.Font_Name].SetVisible(true);

			uint playTime = saveDataInfo.m_TotalPlayTime;			// 単位:sec
			// Play time is stored in seconds. For 3725 s, hour = 3725 / 3600 = 1 and min = (3725 /
			// 60) % 60 = 62 % 60 = 2, which prints " 1:02".
			uint hour = playTime / 60 / 60;
			uint min = (playTime / 60) % 60;
			// {0,2} pads the hour to two characters with a leading space, and D2 pads minutes with
			// a zero. Hours above 99 widen the text instead of being cut off.
			m_DispObj[(int)DispObjId.Font_PlayTime_Value].SetText(
					string.Format("{0,2}:{1:D2}", hour, min)
				);
			m_DispObj[(int)DispObjId.Font_PlayTime_Text].SetVisible(true);
			m_DispObj[(int)DispObjId.Font_PlayTime_Value].SetVisible(true);

			// The amount is right-aligned in eight characters and followed by a full-width dollar
			// sign.
			m_DispObj[(int)DispObjId.Font_Money_Value].SetText(
					string.Format("{0,8}＄", saveDataInfo.m_Money)
				);
			m_DispObj[(int)DispObjId.Font_Money_Text].SetVisible(true);
			m_DispObj[(int)DispObjId.Font_Money_Value].SetVisible(true);

			// The weapon row shows the m_ItemNum_Globe count, right-aligned in three characters.
			m_DispObj[(int)DispObjId.Font_WeaponNum_Value].SetText(
					string.Format("{0,3}", saveDataInfo.m_ItemNum_Globe)
				);
			m_DispObj[(int)DispObjId.Font_WeaponNum_Text].SetVisible(true);
			m_DispObj[(int)DispObjId.Font_WeaponNum_Value].SetVisible(true);

			m_DispObj[(int)DispObjId.Font_StoneNum_Value].SetText(
					string.Format("{0,3}", saveDataInfo.m_ItemNum_Stone)
				);
			m_DispObj[(int)DispObjId.Font_StoneNum_Text].SetVisible(true);
			m_DispObj[(int)DispObjId.Font_StoneNum_Value].SetVisible(true);
			
			// Each progress value maps to one of three chapter images, and all S3 branches share
			// the S3 image. A progress value not listed here leaves sprImage as Invalid.
			SpriteDataId sprImage = SpriteDataId.Invalid;
			switch (saveDataInfo.m_GameProgress) {
				case GameProgress.NewGame:
					break;
				case GameProgress.S1:
					sprImage = SpriteDataId.StageSelect_Image_S1;
					break;
				case GameProgress.S2:
					sprImage = SpriteDataId.StageSelect_Image_S2;
					break;
				case GameProgress.S3A:
				case GameProgress.S3B:
				case GameProgress.S3A5:
				case GameProgress.S3A6:
				case GameProgress.S3A7:
				case GameProgress.S3A8:
					sprImage = SpriteDataId.StageSelect_Image_S3;
					break;
			}
			m_DispObj[(int)DispObjId.Spr_Image].SetSpriteDataId(sprImage);
			m_DispObj[(int)DispObjId.Spr_Image].SetVisible(true);
		}

		public bool IsNewGame() { return m_bNewGame; }
	}
}
