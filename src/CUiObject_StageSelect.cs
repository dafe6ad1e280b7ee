/*
 * Draws one stage card on the stage-select screen. The card shows the stage name and image, and
 * for each difficulty whether it was played, its best clear time and its rank. OnInit creates 15
 * display objects at 0,0 and gives each a fixed offset. SetParam takes a StageId, reads name,
 * progress, record times and ranks from CPlayData, and sets texts, sprites and visibility.
 * OnRender asks again on every frame whether the stage is playable and draws every child grayed
 * with COLOR_INVALID when it is not.
 */
namespace Telvefen
{
	using UnityEngine;
	using Telvefen.Lib;
	public class CUiObject_StageSelect : CUiObjectBase
	{
		/// <summary>
		/// Every Normal entry is immediately followed by its Hard entry. SetParam reaches the Hard
		/// object by adding 1 to the Normal index, so the pairs must stay adjacent and in this
		/// order.
		/// </summary>
		private enum DispObjId
		{
			Invalid = -1,
			Panel_Common,
			Panel_Line_Normal,
			Panel_Line_Hard,
			Font_Name,
			Font_RecordTime_Normal,
			Font_RecordTime_Hard,
			Spr_Image,
			Spr_Text_Normal,
			Spr_Text_Hard,
			Spr_TimeText_Normal,
			Spr_TimeText_Hard,
			Spr_RankText_Normal,
			Spr_RankText_Hard,
			Spr_Rank_Normal,
			Spr_Rank_Hard,
			Num,
		};
		/// <summary>
		/// The card is 540 by 128, and the offsets below are measured from its top-left corner.
		/// </summary>
		private const float PANEL_W = 540.0f;
		private const float PANEL_H = 128.0f;
		private CDispObject[] m_DispObj;
		/// <summary>
		/// OnRender passes this to IsPlayableStage, and it stays Invalid until SetParam has been
		/// called.
		/// </summary>
		private StageId m_StageId = StageId.Invalid;

		public CUiObject_StageSelect(
				CUiObjectBase parent,
				int idx
			) : base(parent, idx)
		{
		}
		
		public override void OnInit()
		{
			base.OnInit();

			// Spr_Image is created here but not set up. SetParam initializes it with the stage's
			// image on each call.
			m_DispObj = new CDispObject[(int)DispObjId.Num];
			for (int i = 0; i < m_DispObj.Length; i++) {
				m_DispObj[i] = new CDispObject();
			}
			// 0:PanelCommon
			m_DispObj[(int)DispObjId.Panel_Common].OnInit_Panel(
					SpriteListId.Main_Interface_1,
					PanelType.CommonPanelB,
					0, 0,
					PANEL_W, PANEL_H
				);
			// 1:PanelLineNormal, 2:PanelLineHard
			m_DispObj[(int)DispObjId.Panel_Line_Normal].OnInit_Panel(
					SpriteListId.Main_Interface_1,
					PanelType.TitleBgLine,
					0, 0,
					78.0f * 4, 2.0f * 4
				);
			m_DispObj[(int)DispObjId.Panel_Line_Hard].OnInit_Panel(
					SpriteListId.Main_Interface_1,
					PanelType.TitleBgLine,
					0, 0,
					78.0f * 4, 2.0f * 4
				);
			// Offsets are written as multiples of 4. The Normal line sits at (32, 64) and the Hard
			// line at (32, 100), and each line is 312 by 8.
			m_DispObj[(int)DispObjId.Panel_Line_Normal].SetPosOffset(8.0f*4, 16.0f*4);
			m_DispObj[(int)DispObjId.Panel_Line_Hard].SetPosOffset(8.0f*4, 25.0f*4);
			// 7:Spr_Text_Normal, 8:Spr_Text_Hard
			m_DispObj[(int)DispObjId.Spr_Text_Normal].OnInit_Sprite(
					SpriteListId.Main_Interface_1,
					SpriteDataId.StageSelect_Stage_Normal,
					0, 0
				);
			m_DispObj[(int)DispObjId.Spr_Text_Hard].OnInit_Sprite(
					SpriteListId.Main_Interface_1,
					SpriteDataId.StageSelect_Stage_Hard,
					0, 0
				);
			// 9:Spr_TimeText_Normal, 10:Spr_TimeText_Hard
			m_DispObj[(int)DispObjId.Spr_TimeText_Normal].OnInit_Sprite(
					SpriteListId.Main_Interface_1,
					SpriteDataId.Result_Item_ClearTime,
					0, 0
				);
			m_DispObj[(int)DispObjId.Spr_TimeText_Hard].OnInit_Sprite(
					SpriteListId.Main_Interface_1,
					SpriteDataId.Result_Item_ClearTime,
					0, 0
				);
			// 11:Spr_RankText_Normal, 12:Spr_RankText_Hard
			m_DispObj[(int)DispObjId.Spr_RankText_Normal].OnInit_Sprite(
					SpriteListId.Main_Interface_1,
					SpriteDataId.Result_Item_Rank,
					0, 0
				);
			m_DispObj[(int)DispObjId.Spr_RankText_Hard].OnInit_Sprite(
					SpriteListId.Main_Interface_1,
					SpriteDataId.Result_Item_Rank,
					0, 0
				);
			// 13:Spr_Rank_Normal, 14:Spr_Rank_Hard
			m_DispObj[(int)DispObjId.Spr_Rank_Normal].OnInit_Sprite(
					SpriteListId.Main_Interface_1,
					SpriteDataId.Result_Rank_C,
					0, 0
				);
			m_DispObj[(int)DispObjId.Spr_Rank_Hard].OnInit_Sprite(
					SpriteListId.Main_Interface_1,
					SpriteDataId.Result_Rank_C,
					0, 0
				);
			// The Normal row uses y 56 and the Hard row y 92, 36 apart, matching the divider
			// lines. The rank sprite lands at x 32 + 296 - 6 = 322, one pixel lower than the row.
			m_DispObj[(int)DispObjId.Spr_Text_Normal].SetPosOffset(8.0f*4, 14.0f*4);
			m_DispObj[(int)DispObjId.Spr_Text_Hard].SetPosOffset(8.0f*4, 23.0f*4);
			m_DispObj[(int)DispObjId.Spr_TimeText_Normal].SetPosOffset(8.0f*4+116.0f+2, 14.0f*4);
			m_DispObj[(int)DispObjId.Spr_TimeText_Hard].SetPosOffset(8.0f*4+116.0f+2, 23.0f*4);
			m_DispObj[(int)DispObjId.Spr_RankText_Normal].SetPosOffset(8.0f*4+248.0f+2, 14.0f*4);
			m_DispObj[(int)DispObjId.Spr_RankText_Hard].SetPosOffset(8.0f*4+248.0f+2, 23.0f*4);
			m_DispObj[(int)DispObjId.Spr_Rank_Normal].SetPosOffset(8.0f*4+296.0f-6, 14.0f*4+1);
			m_DispObj[(int)DispObjId.Spr_Rank_Hard].SetPosOffset(8.0f*4+296.0f-6, 23.0f*4+1);
			// Only the stage labels keep full size; the clear-time label, rank label and rank
			// sprite are drawn at half scale.
			float s_Stage = 1.0f;
			float s_Rank = 0.5f;
			m_DispObj[(int)DispObjId.Spr_Text_Normal].SetScale(s_Stage);
			m_DispObj[(int)DispObjId.Spr_Text_Hard].SetScale(s_Stage);
			m_DispObj[(int)DispObjId.Spr_TimeText_Normal].SetScale(s_Rank);
			m_DispObj[(int)DispObjId.Spr_TimeText_Hard].SetScale(s_Rank);
			m_DispObj[(int)DispObjId.Spr_RankText_Normal].SetScale(s_Rank);
			m_DispObj[(int)DispObjId.Spr_RankText_Hard].SetScale(s_Rank);
			m_DispObj[(int)DispObjId.Spr_Rank_Normal].SetScale(s_Rank);
			m_DispObj[(int)DispObjId.Spr_Rank_Hard].SetScale(s_Rank);
			
			// 3:Font_Name
			m_DispObj[(int)DispObjId.Font_Name].OnInit_Font(
					SpriteListId.Main_Font24_2,
					FontType.S22,
					false,
					0, 0,
					false, false, false
				);
			// 4:Font_RecordTime_Normal
			m_DispObj[(int)DispObjId.Font_RecordTime_Normal].OnInit_Font(
					SpriteListId.Main_Font24_2,
					FontType.S22,
					false,
					0, 0,
					false, false, false
				);
			// 5:Font_RecordTime_Hard
			m_DispObj[(int)DispObjId.Font_RecordTime_Hard].OnInit_Font(
					SpriteListId.Main_Font24_2,
					FontType.S22,
					false,
					0, 0,
					false, false, false
				);
			// The record times share x 177 and use y 48 and 84, the same 36-pixel gap as the rows
			// above.
			m_DispObj[(int)DispObjId.Font_Name].SetPosOffset(16,16);
			m_DispObj[(int)DispObjId.Font_RecordTime_Normal].SetPosOffset(177, 12*4);
			m_DispObj[(int)DispObjId.Font_RecordTime_Hard].SetPosOffset(177, 21*4);
		}
		
		/// <summary>
		/// Children are shut down and dropped before base.OnExit. The null check makes a repeated
		/// call do nothing.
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
			if (m_Alpha == 0.0f) {
				return;
			}

			// Playability is checked on every frame rather than stored in SetParam, so a change in
			// CPlayData shows on the next render.
			bool enablePlay = CPlayData.GetInstance().IsPlayableStage(m_StageId);

			float posX = m_Pos.x + m_PosOffset.x;
			float posY = m_Pos.y + m_PosOffset.y;
			for (int i = 0; i < m_DispObj.Length; i++) {
				m_DispObj[i].SetPos(posX, posY);
				m_DispObj[i].SetAlpha(m_Alpha);
				// A stage that cannot be played draws every child in COLOR_INVALID, which replaces
				// m_Color1.
				m_DispObj[i].SetColor(enablePlay ? m_Color1 : AppDef.COLOR_INVALID);
				m_DispObj[i].OnRender();
			}
		}

		/// <summary>
		/// Must run after OnInit and before the first OnRender, because it sets up Spr_Image and
		/// stores the stage OnRender checks. Calling it again fully redraws the card's content for
		/// another stage.
		/// </summary>
		public void SetParam(StageId stage)
		{
			m_StageId = stage;

			CPlayData playData = CPlayData.GetInstance();

			m_DispObj[(int)DispObjId.Font_Name].SetText(playData.GetStageName(m_StageId));
				
			// 6:Spr_Image
			SpriteDataId spriteDataId = SpriteDataId.Invalid;
			// Each stage group maps to its chapter image. A StageId not listed here passes Invalid
			// to OnInit_Sprite.
			switch (m_StageId) {
				case StageId.S1A1:
				case StageId.S1A2:
				case StageId.S1A3:
				case StageId.S1A4:
					spriteDataId = SpriteDataId.StageSelect_Image_S1;
					break;
				case StageId.S2A1:
				case StageId.S2A2:
				case StageId.S2A3:
				case StageId.S2A4:
					spriteDataId = SpriteDataId.StageSelect_Image_S2;
					break;
				case StageId.S3A1:
				case StageId.S3A2:
				case StageId.S3A3:
				case StageId.S3A4:
				case StageId.S3A5:
				case StageId.S3A6:
				case StageId.S3A7:
					spriteDataId = SpriteDataId.StageSelect_Image_S3;
					break;
				case StageId.S3A8:
					spriteDataId = SpriteDataId.StageSelect_Image_S3;
					break;
			}
			// This object is re-initialized on every call, with a sprite list other than the one
			// the other children use, at a fixed (324, 8).
			m_DispObj[(int)DispObjId.Spr_Image].OnInit_Sprite(
					SpriteListId.Main_Interface_2,
					spriteDataId,
					324, 8
				);

			for (int i = 0; i < 2; i++) {
				// 1:PanelLineNormal, 2:PanelLineHard
				// 4:Font_RecordTime_Normal, 5:Font_RecordTime_Hard
				DifficultyType dispDifficulty = (i == 0)?DifficultyType.Normal:DifficultyType.Hard;
				// Pass 0 handles Normal and pass 1 handles Hard. Each pair below is reached as the
				// Normal index plus i.
				bool bPlayed = playData.IsPlayedStage(stage, dispDifficulty);
				bool bCleared = playData.IsClearedStage(stage, dispDifficulty);
				// Record time is shown only for a played difficulty. If a difficulty is cleared it
				// shows the time, if played but not cleared it shows dashes, and if never played
				// the text is left as it is but hidden.
				CDispObject dispObj = m_DispObj[(int)(DispObjId.Font_RecordTime_Normal+i)];
				dispObj.SetVisible(bPlayed);
				if (bCleared) {
					// 記録
					int recordTime = playData.GetRecordTime(stage, dispDifficulty);
					// recordTime is in seconds. 754 gives min = 12 and sec = 34, so "12:34". 65
					// gives " 1:05", because minutes are space-padded and seconds zero-padded.
					int sec = recordTime % 60;
					int min = recordTime / 60;
					dispObj.SetText(string.Format("{0,2}:{1,2}", min, sec.ToString("D2")));
				}
				else if (bPlayed) {
					// 未クリア(プレイ済みだけど)
					dispObj.SetText("--:--");
				}
				
				dispObj = m_DispObj[(int)(DispObjId.Spr_Rank_Normal+i)];
				dispObj.SetVisible(bPlayed);
				if (bPlayed) {
					ResultRank rank = playData.GetResultRank(stage, dispDifficulty);
					// The rank sprite is Result_Rank_S offset by the ResultRank value. This relies
					// on the rank sprites being consecutive in SpriteDataId and in the same order
					// as ResultRank; for example a rank value of 2 selects Result_Rank_S + 2.
					dispObj.SetSpriteDataId((SpriteDataId)((int)SpriteDataId.Result_Rank_S+(int)rank));
				}
				
				// A difficulty's whole row appears only once it has been played: line, time, stage
				// label, time label and rank label.
				m_DispObj[(int)(DispObjId.Panel_Line_Normal+i)].SetVisible(bPlayed);
				m_DispObj[(int)DispObjId.Font_RecordTime_Normal+i].SetVisible(bPlayed);
				m_DispObj[(int)DispObjId.Spr_Text_Normal+i].SetVisible(bPlayed);
				m_DispObj[(int)DispObjId.Spr_TimeText_Normal+i].SetVisible(bPlayed);
				m_DispObj[(int)DispObjId.Spr_RankText_Normal+i].SetVisible(bPlayed);
			}
			
			// Sets the object's second color from playability as well. This is separate from the
			// per-frame gray applied to the children in OnRender.
			if (playData.IsPlayableStage(stage)) {
				SetColor2(AppDef.COLOR_NORMAL);
			}
			else {
				// プレイできないので色を変更
				SetColor2(AppDef.COLOR_INVALID);
			}
		}
		
		public StageId GetStageId() { return m_StageId; }
	}
}
