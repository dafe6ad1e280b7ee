/*
 * Runs the settings screen as a task: OnLoad loads the screen's BGM, builds the touch areas and
 * sprites and reads the stored volumes, then OnUpdate drives a small state machine (Idle, Alert,
 * End) and OnRender draws every display object plus the cursor frame. Two tabs share one set of
 * helpers. The first tab edits volumes, screen filter, operation display, input preset and button
 * layout by moving between group rows and a cursor within the row. The second picks a button whose
 * input code is then captured through a fade-in, message, fade-out sub-state. Cursor and group are
 * stored per tab and read through GetCursorId and GetGroupId, so every helper acts on whichever
 * tab m_Category names. Cursor moves and captured inputs raise m_bRequestSave, and on leaving, the
 * End state fades to black, saves the configuration if flagged and hands over to the event-select
 * sequence.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
///<summary>
///コンフィグ
///</summary>
public class CTask_Config : CTaskBase{

	
	//定数
	public const float CFG1_PANEL_X					= (128.0F);
	/// <summary>
	/// Layout of the first tab in screen pixels. Each row of panels is CFG1_PANEL_SY (74) apart,
	/// and the horizontal steps are the button widths plus 8: 80 + 8 = 88, 256 + 8 = 264 and 168 +
	/// 8 = 176. These values are shared by InitSprite for drawing and by SetupVirtualPad for touch
	/// boxes, so changing one without the other misaligns touch and picture.
	/// </summary>
	public const float CFG1_PANEL_Y					= (92.0F);
	public const float CFG1_PANEL_W					= (704.0F);
	public const float CFG1_PANEL_H					= (70.0F);
	public const float CFG1_BTN_X					= (306.0F);
	public const float CFG1_BTN_Y					= (98.0F);
	public const float CFG1_BTN_W_1					= (80.0F);
	public const float CFG1_BTN_H_1					= (58.0F);
	public const float CFG1_BTN_W_2					= (256.0F);
	public const float CFG1_BTN_H_2					= (58.0F);
	public const float CFG1_BTN_W_3					= (168.0F);
	public const float CFG1_BTN_H_3					= (58.0F);
	public const float CFG1_PANEL_SX_1				= (88.0F);
	public const float CFG1_PANEL_SX_2				= (264.0F);
	public const float CFG1_PANEL_SX_3				= (176.0F);
	public const float CFG1_PANEL_SY				= (74.0F);
	/// <summary>
	/// Layout of the second tab: three columns CFG2_PANEL_SX (312) apart and rows CFG2_PANEL_SY
	/// (76) apart. The top row (decide, cancel) starts at the _1 x values and the lower rows at the
	/// _2 x values.
	/// </summary>
	public const float CFG2_PANEL_W					= (308.0F);
	public const float CFG2_PANEL_H					= (72.0F);
	public const float CFG2_PANEL_X_1				= (326.0F);
	public const float CFG2_PANEL_X_2				= (14.0F);
	public const float CFG2_PANEL_Y					= (104.0F);
	public const float CFG2_BTN_X_1					= (488.0F);
	public const float CFG2_BTN_X_2					= (176.0F);
	public const float CFG2_BTN_Y					= (110.0F);
	public const float CFG2_BTN_W					= (140.0F);
	public const float CFG2_BTN_H					= (68.0F);
	public const float CFG2_PANEL_SX				= (312.0F);
	public const float CFG2_PANEL_SY				= (76.0F);

	/// <summary>
	/// Margin between a drawn button and its touch box. SetupVirtualPad places boxes 8 px further
	/// left and up and 16 px wider and taller than the sprite; for example, the first BGM button is
	/// drawn at x 306 with width 80 and touched through a box at 298 with width 96.
	/// </summary>
	public const float BTN_ADD_W					= (16.0F);
	public const float BTN_ADD_H					= (16.0F);
	public const float BTN_ADD_X					= (-8.0F);
	public const float BTN_ADD_Y					= (-8.0F);

	/// <summary>
	/// Seconds used by ChangeInputWaitState for both the darkening before a key capture and the
	/// brightening after it.
	/// </summary>
	public const float INPUT_WAIT_FADE_TIME			= (0.25F);

	///<summary>
	///ボタンアサイン番号
	///</summary>
	private class BtnAssign
	{
		/// <summary>
		/// Virtual pad button numbers whose boxes this screen registers or looks up.
		/// ChangeCursorFrame starts from Return and treats a result still equal to Return as "no
		/// panel found", which hides the cursor frame.
		/// </summary>
		public const int Return							= (21);
		public const int Tab_Config1					= (14);
		public const int Tab_Config2					= (17);

		/// <summary>
		/// First-tab panel numbers run without gaps from 25 to 45 in the same order as the
		/// first-tab CursorId values. ChangeCursorFrame depends on that order when it converts a
		/// cursor into a button number by adding a group offset.
		/// </summary>
		public const int VolumeBgm_0					= (25);
		public const int VolumeBgm_1					= (26);
		public const int VolumeBgm_2					= (27);
		public const int VolumeBgm_3					= (28);
		public const int VolumeBgm_4					= (29);
		public const int VolumeBgm_5					= (30);
		public const int VolumeSe_0						= (31);
		public const int VolumeSe_1						= (32);
		public const int VolumeSe_2						= (33);
		public const int VolumeSe_3						= (34);
		public const int VolumeSe_4						= (35);
		public const int VolumeSe_5						= (36);
		public const int ScreenFilter_On				= (37);
		public const int ScreenFilter_Off				= (38);
		public const int DispOperate_Pad				= (39);
		public const int DispOperate_TouchPanel			= (40);
		public const int InputConfig_TypeXB				= (41);
		public const int InputConfig_TypePS4			= (42);
		public const int InputConfig_Custom				= (43);
		public const int ButtonConfig_Circle			= (44);
		public const int ButtonConfig_Cross				= (45);

		/// <summary>
		/// Second-tab numbers reuse 25 to 38. The two sets do not collide in the pad because
		/// SetupVirtualPad clears every box before registering the boxes of the current tab only.
		/// </summary>
		public const int Btn_Decide						= (25);
		public const int Btn_Cancel						= (26);
		public const int Btn_LL							= (27);
		public const int Btn_LR							= (28);
		public const int Btn_LU							= (29);
		public const int Btn_LD							= (30);
		public const int Btn_RL							= (31);
		public const int Btn_RD							= (32);
		public const int Btn_RU							= (33);
		public const int Btn_RR							= (34);
		public const int Btn_L1							= (35);
		public const int Btn_R1							= (36);
		public const int Btn_Start						= (37);
		public const int Btn_Select						= (38);
	}

	///<summary>
	///カテゴリ
	///</summary>
	private enum Category{
		/// <summary>
		/// Index into the per-tab arrays m_Cursor and m_GroupId; Num sizes those arrays.
		/// </summary>
		Invalid = -1,
		Config1,
		Config2,

		Num,
	}

	///<summary>
	///ステート
	///</summary>
	private enum State{
		/// <summary>
		/// Top-level screen state, dispatched by OnUpdate. ChangeState also resets m_Phase, which
		/// the Alert and End handlers use as a step counter.
		/// </summary>
		Invalid = -1,
		Idle,
		Alert,
		End,

		Num,
	}

	///<summary>
	///グループ番号
	///</summary>
	private enum GroupId{
		/// <summary>
		/// Rows of the first tab, top to bottom. The up and down keys step through VolumeBgm to
		/// ButtonConfig in this order, so inserting a value changes navigation and the offsets in
		/// ChangeCursorFrame.
		/// </summary>
		Invalid = -1,
		VolumeBgm,
		VolumeSe,
		ScreenFilter,
		DispOperate,
		InputConfig,
		ButtonConfig,

		Num,
	}

	///<summary>
	///カーソル番号
	///</summary>
	private enum CursorId{
		/// <summary>
		/// One value per selectable panel across both tabs, grouped in row order. Several methods
		/// turn a cursor into a setting by subtracting the first value of its group, so each
		/// group's values must stay consecutive. VolumeBgm_0 must also stay at 0, because the BGM
		/// volume is taken from the cursor value unchanged.
		/// </summary>
		Invalid = -1,
		VolumeBgm_0,
		VolumeBgm_1,
		VolumeBgm_2,
		VolumeBgm_3,
		VolumeBgm_4,
		VolumeBgm_5,
		VolumeSe_0,
		VolumeSe_1,
		VolumeSe_2,
		VolumeSe_3,
		VolumeSe_4,
		VolumeSe_5,
		ScreenFilter_On,
		ScreenFilter_Off,
		DispOperate_Pad,
		DispOperate_TouchPanel,
		InputConfig_TypeXB,
		InputConfig_TypePS4,
		InputConfig_Custom,
		ButtonConfig_Circle,
		ButtonConfig_Cross,
		Btn_Decide,
		Btn_Cancel,
		Btn_LL,
		Btn_LR,
		Btn_LU,
		Btn_LD,
		Btn_RL,
		Btn_RD,
		Btn_RU,
		Btn_RR,
		Btn_L1,
		Btn_R1,
		Btn_Start,
		Btn_Select,

		Num,
	}

	///<summary>
	///ボリューム番号
	///</summary>
	private enum VolumeId{
		Invalid = -1,
		/// <summary>
		/// Six volume steps. GetVolumeValueFromVolumeId maps step n to the stored value 2n, so the
		/// steps cover 0 to 10.
		/// </summary>
		Volume_0,
		Volume_1,
		Volume_2,
		Volume_3,
		Volume_4,
		Volume_5,

		Num,
	}

	///<summary>
	///表示オブジェクトアサイン
	///</summary>
	private enum DispObjId{
		Invalid = -1,
		/// <summary>
		/// Indices into m_DispObj. UpdateSprite shows, hides and colours objects by looping over
		/// ranges of this enum, for example Panel_Bg_VolumeBgm to Panel_Btn_ButtonConfig_2 for the
		/// first tab. An entry added inside or between these ranges therefore joins that range's
		/// visibility and colour rules.
		/// </summary>
		Spr_Bg,
		Spr_UpperBarBg,
		Spr_Title,
		Spr_Btn_Return,
		Spr_Btn_Tab_Config1,
		Spr_Btn_Tab_Config2,

		Panel_Bg_VolumeBgm,
		Panel_Bg_VolumeSe,
		Panel_Bg_ScreenFilter,
		Panel_Bg_DispOperate,
		Panel_Bg_InputConfig,
		Panel_Bg_ButtonConfig,

		Panel_Btn_VolumeBgm_0,
		Panel_Btn_VolumeBgm_1,
		Panel_Btn_VolumeBgm_2,
		Panel_Btn_VolumeBgm_3,
		Panel_Btn_VolumeBgm_4,
		Panel_Btn_VolumeBgm_5,
		Panel_Btn_VolumeSe_0,
		Panel_Btn_VolumeSe_1,
		Panel_Btn_VolumeSe_2,
		Panel_Btn_VolumeSe_3,
		Panel_Btn_VolumeSe_4,
		Panel_Btn_VolumeSe_5,
		Panel_Btn_ScreenFilter_1,
		Panel_Btn_ScreenFilter_2,
		Panel_Btn_DispOperate_1,
		Panel_Btn_DispOperate_2,
		Panel_Btn_InputConfig_1,
		Panel_Btn_InputConfig_2,
		Panel_Btn_InputConfig_3,
		Panel_Btn_ButtonConfig_1,
		Panel_Btn_ButtonConfig_2,

		Panel_Bg_Btn_Decide,
		Panel_Bg_Btn_Cancel,
		Panel_Bg_Btn_LL,
		Panel_Bg_Btn_LR,
		Panel_Bg_Btn_LU,
		Panel_Bg_Btn_LD,
		Panel_Bg_Btn_RL,
		Panel_Bg_Btn_RD,
		Panel_Bg_Btn_RU,
		Panel_Bg_Btn_RR,
		Panel_Bg_Btn_L1,
		Panel_Bg_Btn_R1,
		Panel_Bg_Btn_Start,
		Panel_Bg_Btn_Select,
		Panel_Btn_Btn_Decide,
		Panel_Btn_Btn_Cancel,
		Panel_Btn_Btn_LL,
		Panel_Btn_Btn_LR,
		Panel_Btn_Btn_LU,
		Panel_Btn_Btn_LD,
		Panel_Btn_Btn_RL,
		Panel_Btn_Btn_RD,
		Panel_Btn_Btn_RU,
		Panel_Btn_Btn_RR,
		Panel_Btn_Btn_L1,
		Panel_Btn_Btn_R1,
		Panel_Btn_Btn_Start,
		Panel_Btn_Btn_Select,

		Font_Text_VolumeBgm,
		Font_Text_VolumeSe,
		Font_Text_ScreenFilter,
		Font_Text_DispOperate,
		Font_Text_InputConfig,
		Font_Text_ButtonConfig,

		Font_Value_VolumeBgm_0,
		Font_Value_VolumeBgm_1,
		Font_Value_VolumeBgm_2,
		Font_Value_VolumeBgm_3,
		Font_Value_VolumeBgm_4,
		Font_Value_VolumeBgm_5,
		Font_Value_VolumeSe_0,
		Font_Value_VolumeSe_1,
		Font_Value_VolumeSe_2,
		Font_Value_VolumeSe_3,
		Font_Value_VolumeSe_4,
		Font_Value_VolumeSe_5,
		Font_Value_ScreenFilter_1,
		Font_Value_ScreenFilter_2,
		Font_Value_DispOperate_1,
		Font_Value_DispOperate_2,
		Font_Value_InputConfig_1,
		Font_Value_InputConfig_2,
		Font_Value_InputConfig_3,
		Font_Value_ButtonConfig_1,
		Font_Value_ButtonConfig_2,

		Font_Text_Btn_Decide,
		Font_Text_Btn_Cancel,
		Font_Text_Btn_LL,
		Font_Text_Btn_LR,
		Font_Text_Btn_LU,
		Font_Text_Btn_LD,
		Font_Text_Btn_RL,
		Font_Text_Btn_RD,
		Font_Text_Btn_RU,
		Font_Text_Btn_RR,
		Font_Text_Btn_L1,
		Font_Text_Btn_R1,
		Font_Text_Btn_Start,
		Font_Text_Btn_Select,
		Font_Value_Btn_Decide,
		Font_Value_Btn_Cancel,
		Font_Value_Btn_LL,
		Font_Value_Btn_LR,
		Font_Value_Btn_LU,
		Font_Value_Btn_LD,
		Font_Value_Btn_RL,
		Font_Value_Btn_RD,
		Font_Value_Btn_RU,
		Font_Value_Btn_RR,
		Font_Value_Btn_L1,
		Font_Value_Btn_R1,
		Font_Value_Btn_Start,
		Font_Value_Btn_Select,

		Num,
	}

	///<summary>
	///入力待ちステート
	///</summary>
	private enum InputWaitState{
		Invalid = -1,
		/// <summary>
		/// Sub-state of Idle for capturing a key on the second tab. End means no capture is running
		/// and normal menu input is read; a capture runs FadeIn, Wait, FadeOut and then returns to
		/// End.
		/// </summary>
		FadeIn,
		Wait,
		FadeOut,
		End,

		Num,
	}

	//変数
	private int m_Phase = 0;

	/// <summary>
	/// Current top-level state; it stays Invalid, so OnUpdate does nothing, until load step 300
	/// switches to Idle.
	/// </summary>
	private CTask_Config.State m_State = CTask_Config.State.Invalid;
	/// <summary>
	/// The load sequence calls ChangeGroup before ChangeCategory and relies on this initial Config1
	/// so that the group is stored in the first tab's slot.
	/// </summary>
	private CTask_Config.Category m_Category = CTask_Config.Category.Config1;
	/// <summary>
	/// Per-tab cursor and group, indexed by Category, so each tab remembers its own position when
	/// the player switches with L1 and R1.
	/// </summary>
	private CTask_Config.CursorId[] m_Cursor = null;
	private CTask_Config.GroupId[] m_GroupId = null;
	/// <summary>
	/// Selected volume steps for BGM and SE. UpdateVolume turns them into stored values, and
	/// ChangeGroup uses them to place the cursor on the active step.
	/// </summary>
	private CTask_Config.VolumeId m_VolumeId_Bgm = CTask_Config.VolumeId.Invalid;
	private CTask_Config.VolumeId m_VolumeId_Se = CTask_Config.VolumeId.Invalid;
	/// <summary>
	/// Starts at End so that Idle reads menu input at once instead of waiting for a capture.
	/// </summary>
	private CTask_Config.InputWaitState m_InputWaitState = CTask_Config.InputWaitState.End;
	/// <summary>
	/// Created in InitSprite during load step 200 and released in ExitSprite. OnRender and
	/// UpdateSprite index m_DispObj by DispObjId.
	/// </summary>
	private CDispObject[] m_DispObj = null;
	private CCursorFrame m_CursorFrame = null;
	/// <summary>
	/// Set whenever a cursor or group moves or a key is captured; the End state saves the
	/// configuration only when this is set.
	/// </summary>
	private bool m_bRequestSave = false;

	/// <summary>
	/// Last accepted input code during a key capture. It is cleared before each capture starts, and
	/// a nonzero value is written to the configuration on the first later frame that brings no
	/// accepted code.
	/// </summary>
	private uint m_InputCode = 0;


	///<summary>
	///インスタンス生成
	///</summary>
	public CTask_Config(){
		// Fills both per-tab arrays with Invalid. OnLoad step 200 later sets the real starting
		// cursor and group for each tab.
		m_Cursor = new CTask_Config.CursorId[(int)Category.Num];
		for(int i = 0; i < m_Cursor.Length; i ++){
			m_Cursor[i] = CTask_Config.CursorId.Invalid;
		}

		m_GroupId = new CTask_Config.GroupId[(int)Category.Num];
		for(int i = 0; i < m_GroupId.Length; i ++){
			m_GroupId[i] = CTask_Config.GroupId.Invalid;
		}
	}

	///<summary>
	///初期化処理
	///</summary>
	public override void OnInit(){
		// Only starts the loading sequence; the actual work is spread over the OnLoad phases.
		base.OnInit();
		LoadStart();
	}

	///<summary>
	///終了処理
	///</summary>
	public override void OnExit(){
		// Releases sprites and the cursor frame, then stops all sound immediately and unloads
		// every BGM before the base class finishes the exit.
		ExitSprite();
		CSoundMan soundMan = CSoundMan.GetInstance();
		soundMan.StopAll(0.0F);
		soundMan.UnloadBgmAll();
		base.OnExit();
	}

	///<summary>
	///ロード
	///</summary>
	public override void OnLoad(){
		//ロード中でなければ何もしない。
		if(IsLoading() == false){
			return;
		}

		base.OnLoad();

		// Load steps in order: 0 requests the BGM, 100 polls until it is ready, 200 builds input
		// areas, sprites and the initial selection, and 300 waits at least 0.1 s of load time
		// before starting music, fade and the Idle state.
		switch(m_LoadPhase){
		case 0:
			//BGMを読み込み開始する。
			CSoundMan.GetInstance().LoadBgm(BgmId.Config);

			m_LoadPhase = 100;
			break;
		case 100:
			//BGMのロード完了を待つ。
			if(CSoundMan.GetInstance().IsReadyBgm() == true){
				m_LoadPhase = 200;
			}
			break;
		case 200:
			//ロードステップ1
			//バーチャルパッドを仕込む。
			SetupVirtualPad();

			//スプライトの仕込みも行う。
			InitSprite();

			//ボリュームの値を取り出す。
			m_VolumeId_Bgm = GetVolumeIdFromVolumeValue(CConfigData.GetInstance().GetVolume(SoundType.Bgm));
			// Stored volumes are rounded up to the next even step, for example 5 gives Volume_3.
			// UpdateVolume, called a few steps later, writes that rounded value back, so an odd
			// stored volume becomes even on entering this screen.
			m_VolumeId_Se = GetVolumeIdFromVolumeValue(CConfigData.GetInstance().GetVolume(SoundType.Se));
			
			//開始カテゴリとカーソルを決める。
			m_Cursor[(int)CTask_Config.Category.Config1] = CTask_Config.CursorId.VolumeBgm_0;
			// Starting cursors for both tabs. For the first tab this is only a placeholder: the
			// ChangeGroup call below moves the cursor to the step matching the current BGM volume.
			m_Cursor[(int)CTask_Config.Category.Config2] = CTask_Config.CursorId.Btn_Decide;

			//開始グループを決める。
			m_GroupId[(int)CTask_Config.Category.Config1] = CTask_Config.GroupId.VolumeBgm;
			m_GroupId[(int)CTask_Config.Category.Config2] = CTask_Config.GroupId.InputConfig;

			//ボリュームを調整して、
			UpdateVolume();

			//グループ、
			ChangeGroup(CTask_Config.GroupId.VolumeBgm, true);

			//カテゴリを変更して　完成。
			ChangeCategory(CTask_Config.Category.Config1, true);

			m_LoadPhase = 300;
			break;
		case 300:
			//ロードステップ2
			//Bgmを再生する。
			if(GetLoadTime() >= 0.1F){
				// BGM starts here and not in step 200, so the screen has been built for at least
				// 0.1 s of load time before sound and the fade from black begin.
				CSoundMan.GetInstance().PlayBgm(0, 1.0F, true);
	
				//ロー画面のみの暗転を設定する。
				CScreenFilter.GetInstance().SetAlpha(CScreenFilter.Type.Low, 0.0F);

				//オール画面の暗転を設定する。
				CScreenFilter.GetInstance().SetAlpha(CScreenFilter.Type.All, 1.0F);
				// The whole screen is set to fully dark and then faded out; the Low filter used
				// during key capture starts at alpha 0 so nothing stays dimmed.
				CScreenFilter.GetInstance().StartFadeOut_Time(CScreenFilter.Type.All, 0.1F, 0.2F);

				//バックグラウンドカラーを黒にする。
				CSystem.GetInstance().SetBackGoundColor(0.0F, 0.0F, 0.0F);

				//アイドルステートに以降する。
				ChangeState(CTask_Config.State.Idle);

				//ロードを終了する。
				LoadEnd();
			}
			break;
		}
	}

	///<summary>
	///実行
	///</summary>
	public override void OnUpdate(){
		base.OnUpdate();

		// Alert and End advance through m_Phase; Idle uses the key-capture sub-state instead.
		switch(m_State){
		case CTask_Config.State.Idle:
			UpdateState_Idle();
			break;
		case CTask_Config.State.Alert:
			UpdateState_Alert();
			break;
		case CTask_Config.State.End:
			UpdateState_End();
			break;
		}

		// The cursor frame is updated after the state handlers so that a move requested this frame
		// starts animating in the same frame.
		m_CursorFrame.OnUpdate();
	}

	///<summary>
	///描画
	///</summary>
	public override void OnRender(){
		base.OnRender();

		// Draw order follows DispObjId order, so the background and upper bar entries at the start
		// of the enum are drawn first and text entries last.
		for(int i = 0; i < m_DispObj.Length; i ++){
			m_DispObj[i].OnRender();
		}

		m_CursorFrame.OnRender();
	}



	///<summary>
	///アイドル
	///</summary>
	private void UpdateState_Idle(){
		
		//以下、入力受付処理。
		CVirtualPad pad = CVirtualPad.GetInstance();

		// Normal menu input is read only when no key capture is in progress; during a capture the
		// menu keys are ignored until the sub-state returns to End.
		switch(m_InputWaitState){
		case CTask_Config.InputWaitState.End:
			//キャンセルボタン押下で、終了する。
			if(pad.IsTrigger(BtnId.Cancel) == true || pad.IsTrigger(BtnId.Escape) == true){
				// Cancel or Escape is tested before L1 and R1, so at most one of leaving the
				// screen, switching tabs or operating the current tab happens in a frame. Tab
				// switching reacts to release rather than press, and selecting the tab already
				// shown does nothing.
				CSoundMan.GetInstance().PlaySe(SeId.Cancel_1);
				ChangeState(CTask_Config.State.End);
			}
			//L1ボタンでカテゴリを1へ
			else if(pad.IsRelease(BtnId.L1) == true){
				if(m_Category != CTask_Config.Category.Config1){
					ChangeCategory(CTask_Config.Category.Config1, true);
				}
			}
			//R1ボタンでカテゴリを2へ
			else if(pad.IsRelease(BtnId.R1) == true){
				if(m_Category != CTask_Config.Category.Config2){
					ChangeCategory(CTask_Config.Category.Config2, true);
				}
			}
			else{
				//カテゴリに応じて操作する。
				switch(m_Category){
				// Only the current tab's controls are processed; the other tab's panels are hidden
				// and have no touch boxes registered at this point.
				case Category.Config1:
					UpdateOperate_Config1();
					break;
				case Category.Config2:
					UpdateOperate_Config2();
					break;
				}
			}
			break;
		case CTask_Config.InputWaitState.FadeIn:
			//画面が暗くなるまで待つ。
			if(CScreenFilter.GetInstance().IsEndAll() == true){
				//入力待ちへ移行する。
				ChangeInputWaitState(CTask_Config.InputWaitState.Wait);
			}
			break;
		case CTask_Config.InputWaitState.Wait:
			//メッセージが出るまでまつ
			if(CMessageWindow.GetInstance().IsWait() == true || CMessageWindow.GetInstance().IsWaitClose() == true){
				//入力待ち
				//キャンセルボタンで終了する。

				//終了フラグ
				bool fin = false;

				//カスタムの時のみの処理
				if(CConfigData.GetInstance().GetInputConfig() == InputConfig.Custom){
					//タッチ。
					if(CTouch.GetInstance().IsTrigger() == true || pad.IsTrigger(BtnId.Escape) == true){
						CSoundMan.GetInstance().PlaySe(SeId.Cancel_1);
						fin = true;
					}else{
						//コンソール入力を見る。
						uint code = InputUtility.GetKeyDownCode();

						//左スティック系は軸入力のみ、それ以外はジョイスティック個別のボタン入力を除外する。
						CTask_Config.CursorId curId = GetCursorId();
						// For the four left-stick directions only axis codes from AxisMainX_Plus
						// to Axis8_Minus are accepted; any other code is turned into 0 and treated
						// as no input.
						if(curId == CTask_Config.CursorId.Btn_LL || curId == CTask_Config.CursorId.Btn_LR || curId == CTask_Config.CursorId.Btn_LU || curId == CTask_Config.CursorId.Btn_LD){
							uint pMinCode = InputUtility.GetInputCode(AxisCode.AxisMainX_Plus);
							uint mMaxCode = InputUtility.GetInputCode(AxisCode.Axis8_Minus);
							if(code < pMinCode || code > mMaxCode){
								code = 0;
							}
						}else{
							// For every other button, codes tied to a specific joystick number
							// (Joystick1Button0 to Joystick8Button19) are discarded, so only the
							// remaining codes can be assigned.
							uint min = InputUtility.GetInputCode(KeyCode.Joystick1Button0);
							uint max = InputUtility.GetInputCode(KeyCode.Joystick8Button19);
							if(code >= min && code <= max){
								code = 0;
							}
						}

						//コンソール入力が来て、コードがある程度前の入力としてあるのならば、
						if(code == 0 && m_InputCode != 0){
							//データを書き換える
							CConfigData config = CConfigData.GetInstance();
							// An assignment is committed when a code was remembered and the
							// current frame brings none. Each capturable cursor maps to its
							// BtnEditId here; a cursor outside this list writes nothing but still
							// ends the capture below.
							switch(curId){
							case CTask_Config.CursorId.Btn_Decide:
								config.SetInputCodeCustom(BtnEditId.Decide, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_Cancel:
								config.SetInputCodeCustom(BtnEditId.Cancel, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_LL:
								config.SetInputCodeCustom(BtnEditId.LL, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_LR:
								config.SetInputCodeCustom(BtnEditId.LR, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_LU:
								config.SetInputCodeCustom(BtnEditId.LU, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_LD:
								config.SetInputCodeCustom(BtnEditId.LD, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_RL:
								config.SetInputCodeCustom(BtnEditId.RL, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_RD:
								config.SetInputCodeCustom(BtnEditId.RD, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_RU:
								config.SetInputCodeCustom(BtnEditId.RU, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_RR:
								config.SetInputCodeCustom(BtnEditId.RR, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_L1:
								config.SetInputCodeCustom(BtnEditId.L1, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_R1:
								config.SetInputCodeCustom(BtnEditId.R1, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_Start:
								config.SetInputCodeCustom(BtnEditId.ST, m_InputCode);
								break;
							case CTask_Config.CursorId.Btn_Select:
								config.SetInputCodeCustom(BtnEditId.SL, m_InputCode);
								break;
							}

							//カスタムにします
							config.SetInputConfig(InputConfig.Custom);
							// Any successful capture forces the Custom preset and marks the
							// configuration for saving on exit.
							m_bRequestSave = true;

							//効果音を鳴らす
							CSoundMan.GetInstance().PlaySe(SeId.Decide_1);

							// Ending the capture runs the same closing steps for success, touch
							// and Escape: refresh the sprites so the new code shows, clear the
							// pad's input info, close the message and start FadeOut.
							fin = true;
						}
						else if(code != 0){
							//閾値の入力、 1つ前の入力コードとして覚えておく
							m_InputCode = code;
						}
					}
				}
				else{
					//ボタン入力が入るかタッチされたら
					//タッチ。
					if(CTouch.GetInstance().IsTrigger() == true || pad.IsTrigger(BtnId.Escape) == true || InputUtility.GetKeyDownCode() > 0){
						//キャンセルSEを鳴らして、終了する。
						CSoundMan.GetInstance().PlaySe(SeId.Cancel_1);
						// When the preset is not Custom the message only explains that buttons
						// cannot be assigned, and any touch, Escape or key press closes it without
						// changing the configuration.
						fin = true;
					}
				}

				//終了フラグが立ったら
				if(fin == true){
					//UIを更新し
					UpdateSprite();

					//入力情報をクリアして。
					pad.ClearInputInfoAll();

					//アラートメッセージ閉じて。
					CMessageWindow.GetInstance().Close();

					//終了モードへ移行して終了。
					ChangeInputWaitState(CTask_Config.InputWaitState.FadeOut);
				}
			}
			break;
		case CTask_Config.InputWaitState.FadeOut:
			//アラートメッセージが閉じるのを待つ
			if(CMessageWindow.GetInstance().IsEnd() == true){
				//画面が明るくなるまで待つ。
				if(CScreenFilter.GetInstance().IsEndAll() == true){
					//入力待ちへ移行する。
					ChangeInputWaitState(CTask_Config.InputWaitState.End);
				}
			}
			// Normal input returns only after both the message window has fully closed and the Low
			// filter fade has finished.
			break;
		}
	}

	///<summary>
	///アラート
	///</summary>
	private void UpdateState_Alert(){
		// Waits for the message window to finish and then returns to Idle, which resets m_Phase to
		// 0.
		int phase = m_Phase;
		switch(phase){
		case 0:
			//アラートメッセージの終了を待つ。
			if(CMessageWindow.GetInstance().IsEnd() == true){
				ChangeState(CTask_Config.State.Idle);
			}
			break;
		}
	}

	///<summary>
	///終了
	///</summary>
	private void UpdateState_End(){
		// Exit steps: 0 starts a 0.2 s fade to black and fades all sound over the same time, 1
		// waits for the fade, 2 saves if anything changed, and 3 switches to the event-select
		// sequence and ends the task.
		switch(m_Phase){
		case 0:
			//暗転を開始。
			CScreenFilter.GetInstance().StartFadeIn_Time(CScreenFilter.Type.All, 0.2F);

			//Bgmを止める。
			CSoundMan.GetInstance().StopAll(0.2F);

			m_Phase ++;	//次のフェーズへ移行
			break;
		case 1:
			//暗転が終わるまで待つ。
			if(CScreenFilter.GetInstance().IsEndAll() == true){
				m_Phase ++;	//次のフェーズへ移行
			}
			break;
		case 2:
			//セーブフラグが入っていたのなら、
			if(m_bRequestSave == true){
				//ｺﾝﾌｨｸﾞｾｰﾌﾞ
				CSaveData.Result ret = CSaveData.GetInstance().SaveConfig();

				//失敗したらアラートを作る。
				if(ret != CSaveData.Result.Success){
					// A failed save raises a system alert with the save result but does not stop
					// the exit; step 3 still runs on the next frame.
					CSequenceMan.GetInstance().StartSystemAlert(CDBParam.GetText(TextId.SaveError_), ret);
				}
			}

			m_Phase ++;	//次のフェーズへ移行
			break;
		case 3:
			//シーケンスをイベント選択に設定して終了する。
			CSequenceMan.GetInstance().SetNextSequence(SequenceId.EventSelect, 0);
			// SetNextSequence is called before End so that the next sequence is known when this
			// task ends.
			End();
			break;
		}
	}

	///<summary>
	///操作更新_コンフィグ1
	///</summary>
	private void UpdateOperate_Config1(){
		//タッチパネル入力を見る。
		CTouch touch = CTouch.GetInstance();
		// Input for the first tab. Touch and pad input are read in separate branches, and each
		// branch only records a target group, target cursor and decide flag; the shared code after
		// the branches applies them.
		CConfigData configData = CConfigData.GetInstance();

		//バーチャルパッドを見る。
		CVirtualPad pad = CVirtualPad.GetInstance();
		
		//カーソル変更
		CTask_Config.CursorId changeCursor_Id = CTask_Config.CursorId.Invalid;
		CTask_Config.GroupId changeGroup_Id = CTask_Config.GroupId.Invalid;
		
		//決定フラグ
		bool bDecide = false;

		//タッチする。
		if(touch.IsOn() == true || touch.IsRelease() == true){
			// A touch selects and confirms in one action: the touched panel sets both group and
			// cursor, and bDecide is raised so the setting is applied in the same frame.
			if(pad.IsTrigger(BtnId.Common_01) == true){
				changeGroup_Id = CTask_Config.GroupId.VolumeBgm;
				changeCursor_Id = CTask_Config.CursorId.VolumeBgm_0;
			}
			else if(pad.IsTrigger(BtnId.Common_02) == true){
				changeGroup_Id = CTask_Config.GroupId.VolumeBgm;
				changeCursor_Id = CTask_Config.CursorId.VolumeBgm_1;
			}
			else if(pad.IsTrigger(BtnId.Common_03) == true){
				changeGroup_Id = CTask_Config.GroupId.VolumeBgm;
				changeCursor_Id = CTask_Config.CursorId.VolumeBgm_2;
			}
			else if(pad.IsTrigger(BtnId.Common_04) == true){
				changeGroup_Id = CTask_Config.GroupId.VolumeBgm;
				changeCursor_Id = CTask_Config.CursorId.VolumeBgm_3;
			}
			else if(pad.IsTrigger(BtnId.Common_05) == true){
				changeGroup_Id = CTask_Config.GroupId.VolumeBgm;
				changeCursor_Id = CTask_Config.CursorId.VolumeBgm_4;
			}
			else if(pad.IsTrigger(BtnId.Common_06) == true){
				changeGroup_Id = CTask_Config.GroupId.VolumeBgm;
				changeCursor_Id = CTask_Config.CursorId.VolumeBgm_5;
			}
			else if(pad.IsTrigger(BtnId.Common_07) == true){
				changeCursor_Id = CTask_Config.CursorId.VolumeSe_0;
				changeGroup_Id = CTask_Config.GroupId.VolumeSe;
			}
			else if(pad.IsTrigger(BtnId.Common_08) == true){
				changeCursor_Id = CTask_Config.CursorId.VolumeSe_1;
				changeGroup_Id = CTask_Config.GroupId.VolumeSe;
			}
			else if(pad.IsTrigger(BtnId.Common_09) == true){
				changeCursor_Id = CTask_Config.CursorId.VolumeSe_2;
				changeGroup_Id = CTask_Config.GroupId.VolumeSe;
			}
			else if(pad.IsTrigger(BtnId.Common_10) == true){
				changeCursor_Id = CTask_Config.CursorId.VolumeSe_3;
				changeGroup_Id = CTask_Config.GroupId.VolumeSe;
			}
			else if(pad.IsTrigger(BtnId.Common_11) == true){
				changeCursor_Id = CTask_Config.CursorId.VolumeSe_4;
				changeGroup_Id = CTask_Config.GroupId.VolumeSe;
			}
			else if(pad.IsTrigger(BtnId.Common_12) == true){
				changeCursor_Id = CTask_Config.CursorId.VolumeSe_5;
				changeGroup_Id = CTask_Config.GroupId.VolumeSe;
			}
			else if(pad.IsTrigger(BtnId.Common_13) == true){
				changeCursor_Id = CTask_Config.CursorId.ScreenFilter_On;
				changeGroup_Id = CTask_Config.GroupId.ScreenFilter;
			}
			else if(pad.IsTrigger(BtnId.Common_14) == true){
				changeCursor_Id = CTask_Config.CursorId.ScreenFilter_Off;
				changeGroup_Id = CTask_Config.GroupId.ScreenFilter;
			}
			else if(pad.IsTrigger(BtnId.Common_15) == true){
				changeCursor_Id = CTask_Config.CursorId.DispOperate_Pad;
				changeGroup_Id = CTask_Config.GroupId.DispOperate;
			}
			else if(pad.IsTrigger(BtnId.Common_16) == true){
				changeCursor_Id = CTask_Config.CursorId.DispOperate_TouchPanel;
				changeGroup_Id = CTask_Config.GroupId.DispOperate;
			}
			else if(pad.IsTrigger(BtnId.Common_17) == true){
				changeCursor_Id = CTask_Config.CursorId.InputConfig_TypeXB;
				changeGroup_Id = CTask_Config.GroupId.InputConfig;
			}
			else if(pad.IsTrigger(BtnId.Common_18) == true){
				changeCursor_Id = CTask_Config.CursorId.InputConfig_TypePS4;
				changeGroup_Id = CTask_Config.GroupId.InputConfig;
			}
			else if(pad.IsTrigger(BtnId.Common_19) == true){
				changeCursor_Id = CTask_Config.CursorId.InputConfig_Custom;
				changeGroup_Id = CTask_Config.GroupId.InputConfig;
			}
			else if(pad.IsTrigger(BtnId.Common_20) == true){
				changeCursor_Id = CTask_Config.CursorId.ButtonConfig_Circle;
				changeGroup_Id = CTask_Config.GroupId.ButtonConfig;
			}
			else if(pad.IsTrigger(BtnId.Common_21) == true){
				changeCursor_Id = CTask_Config.CursorId.ButtonConfig_Cross;
				changeGroup_Id = CTask_Config.GroupId.ButtonConfig;
			}
			// A touch that hits none of the 21 panels leaves the cursor Invalid and decides
			// nothing.
			if(changeCursor_Id != CTask_Config.CursorId.Invalid){
				bDecide = true;
			}
		}else{
			//決定ボタン入力を見る。
			if(pad.IsTrigger(BtnId.Decide) == true){
				// The decide key applies the setting under the current cursor without moving it.
				bDecide = true;
			}else{
				//上下ボタン入力でグループ、左右ボタン入力でカーソルを見る。
				const int CHANGE_GROUP_W = 1;
				if(pad.IsTrigger(BtnId.DLU, BtnId.ALU) == true){
					// Up and down move one row, and the result is kept between VolumeBgm and
					// ButtonConfig by Utility.LOOP_I. Moving to a row places the cursor on that
					// row's current setting through ChangeGroup.
					changeGroup_Id = (CTask_Config.GroupId)Utility.LOOP_I((int)GetGroupId() + (-CHANGE_GROUP_W), (int)CTask_Config.GroupId.VolumeBgm, (int)CTask_Config.GroupId.Num - 1);
				}else
				if(pad.IsTrigger(BtnId.DLD, BtnId.ALD) == true){
					changeGroup_Id = (CTask_Config.GroupId)Utility.LOOP_I((int)GetGroupId() + CHANGE_GROUP_W, (int)CTask_Config.GroupId.VolumeBgm, (int)CTask_Config.GroupId.Num - 1);
				}else
				if(pad.IsOnRepeat(BtnId.DLL, BtnId.ALL) == true){
					// Left and right step the cursor by one with key repeat. At VolumeBgm_0, minus
					// one gives -1, which equals Invalid, so the press is simply ignored; the
					// clamp below is skipped in that case, with the same result as clamping.
					changeCursor_Id = GetCursorId() - 1;
				}else
				if(pad.IsOnRepeat(BtnId.DLR, BtnId.ALR) == true){
					changeCursor_Id = GetCursorId() + 1;
				}

				//カーソルが変わっていたのなら、グループ内に収める。
				if(changeCursor_Id != CTask_Config.CursorId.Invalid){
					// Clamps the stepped cursor to the current row; for example, pressing right at
					// VolumeSe_5 (11) gives 12, which is limited back to 11.
					switch(GetGroupId()){
					case CTask_Config.GroupId.VolumeBgm:
						changeCursor_Id = (CTask_Config.CursorId)Utility.LIMIT_I((int)changeCursor_Id, (int)CTask_Config.CursorId.VolumeBgm_0, (int)CTask_Config.CursorId.VolumeBgm_5);
						break;
					case CTask_Config.GroupId.VolumeSe:
						changeCursor_Id = (CTask_Config.CursorId)Utility.LIMIT_I((int)changeCursor_Id, (int)CTask_Config.CursorId.VolumeSe_0, (int)CTask_Config.CursorId.VolumeSe_5);
						break;
					case CTask_Config.GroupId.ScreenFilter:
						changeCursor_Id = (CTask_Config.CursorId)Utility.LIMIT_I((int)changeCursor_Id, (int)CTask_Config.CursorId.ScreenFilter_On, (int)CTask_Config.CursorId.ScreenFilter_Off);
						break;
					case CTask_Config.GroupId.DispOperate:
						changeCursor_Id = (CTask_Config.CursorId)Utility.LIMIT_I((int)changeCursor_Id, (int)CTask_Config.CursorId.DispOperate_Pad, (int)CTask_Config.CursorId.DispOperate_TouchPanel);
						break;
					case CTask_Config.GroupId.InputConfig:
						changeCursor_Id = (CTask_Config.CursorId)Utility.LIMIT_I((int)changeCursor_Id, (int)CTask_Config.CursorId.InputConfig_TypeXB, (int)CTask_Config.CursorId.InputConfig_Custom);
						break;
					case CTask_Config.GroupId.ButtonConfig:
						changeCursor_Id = (CTask_Config.CursorId)Utility.LIMIT_I((int)changeCursor_Id, (int)CTask_Config.CursorId.ButtonConfig_Circle, (int)CTask_Config.CursorId.ButtonConfig_Cross);
						break;
					}
				}
			}
		}
		
		//決定フラグ、グループ番号取得、カーソル番号取得が　現在のものとかみあわないのなら
		if((changeGroup_Id != CTask_Config.GroupId.Invalid && changeGroup_Id != GetGroupId()) || (changeCursor_Id != CTask_Config.CursorId.Invalid && changeCursor_Id != GetCursorId())){
			//変更音入れて
			if(bDecide == false){
				// The cursor sound is skipped for touches because they always decide, and the
				// decide sound below is played instead.
				CSoundMan.GetInstance().PlaySe(SeId.Cursor_1);
			}
        
			//セーブフラグ経っておく
			m_bRequestSave = true;
		}
		
		//グループ取得、変更グループが違ったら
		if(changeGroup_Id != CTask_Config.GroupId.Invalid && changeGroup_Id != GetGroupId()){
			// The group must change before the cursor. ChangeGroup moves the cursor to the row's
			// stored setting, and ChangeCursor afterwards then puts it on the panel that was
			// actually touched.
			ChangeGroup(changeGroup_Id, false);
		}
        
		//カーソル取得、変更カーソルが違ったら
		if(changeCursor_Id != CTask_Config.CursorId.Invalid && changeCursor_Id != GetCursorId()){
			ChangeCursor(changeCursor_Id, false);
		}

		//決定してたのなら、
		bool bChg = false;
		bool bVolChg = false;
		if(bDecide == true){
			//決定SE鳴らす、フラグ
			CSoundMan.GetInstance().PlaySe(SeId.Decide_1);
			// Deciding applies the value under the cursor; it does not raise the save flag on its
			// own.
			bChg = true;

			//カテゴリ、グループにおける処理
			switch(GetGroupId()){
			case CTask_Config.GroupId.VolumeBgm:
				// VolumeBgm_0 is 0, so the cursor value is already the volume step; for example,
				// VolumeBgm_3 (3) gives Volume_3.
				m_VolumeId_Bgm = (CTask_Config.VolumeId)GetCursorId();
				bVolChg = true;
				break;
			case CTask_Config.GroupId.VolumeSe:
				// The SE step is the offset within its row, for example VolumeSe_4 (10) minus
				// VolumeSe_0 (6) gives Volume_4.
				m_VolumeId_Se = (CTask_Config.VolumeId)((int)GetCursorId() - (int)CTask_Config.CursorId.VolumeSe_0);
				bVolChg = true;
				break;
			case CTask_Config.GroupId.ScreenFilter:
				configData.SetFilterMode(GetCursorId() == CTask_Config.CursorId.ScreenFilter_On ? FilterMode.Bilinear : FilterMode.Point);
				break;
			case CTask_Config.GroupId.DispOperate:
				// The offset within the row is cast straight to the configuration enum, so
				// OperateType must list its values in the same order as the panels.
				configData.SetOperateType((OperateType)((int)GetCursorId() - (int)CTask_Config.CursorId.DispOperate_Pad));
				break;
			case CTask_Config.GroupId.InputConfig:
				// InputConfig_TypeXB (16) to InputConfig_Custom (18) become 0 to 2. UpdateSprite
				// highlights panel i when i equals the stored value, so this ordering is relied on
				// in both directions.
				configData.SetInputConfig((InputConfig)((int)GetCursorId() - (int)CTask_Config.CursorId.InputConfig_TypeXB));
				break;
			case CTask_Config.GroupId.ButtonConfig:
				configData.SetButtonConfig((ButtonConfig)((int)GetCursorId() - (int)CTask_Config.CursorId.ButtonConfig_Circle));
				break;
			}
		}

		//取得ボリューム更新
		if(bVolChg == true){
			// Volumes are written to the configuration and the sound manager only when a volume
			// row was decided.
			UpdateVolume();
		}

		//スプライト更新
		if(bChg == true || (changeCursor_Id != CTask_Config.CursorId.Invalid && changeCursor_Id != GetCursorId())){
			// Refreshes the panel colours after a decision so the newly selected option is
			// highlighted.
			UpdateSprite();
		}
	}

	///<summary>
	///操作更新_コンフィグ2
	///</summary>
	private void UpdateOperate_Config2(){
		//タッチパネル入力を見る。
		CTouch touch = CTouch.GetInstance();

		//バーチャルパッドを見る。
		CVirtualPad pad = CVirtualPad.GetInstance();
		
		//カーソル変更
		CTask_Config.CursorId changeCursor_Id = CTask_Config.CursorId.Invalid;
		
		//決定フラグ
		bool bDecide = false;

		//タッチする。
		if(touch.IsOn() == true || touch.IsRelease() == true){
			// Touch on the second tab: panels Common_01 to Common_14 map to the buttons, and a hit
			// also decides, which starts the key capture immediately.
			if(pad.IsTrigger(BtnId.Common_01) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_Decide;
			}
			else if(pad.IsTrigger(BtnId.Common_02) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_Cancel;
			}
			else if(pad.IsTrigger(BtnId.Common_03) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_LL;
			}
			else if(pad.IsTrigger(BtnId.Common_04) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_LR;
			}
			else if(pad.IsTrigger(BtnId.Common_05) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_LU;
			}
			else if(pad.IsTrigger(BtnId.Common_06) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_LD;
			}
			else if(pad.IsTrigger(BtnId.Common_07) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_RL;
			}
			else if(pad.IsTrigger(BtnId.Common_08) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_RD;
			}
			else if(pad.IsTrigger(BtnId.Common_09) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_RU;
			}
			else if(pad.IsTrigger(BtnId.Common_10) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_RR;
			}
			else if(pad.IsTrigger(BtnId.Common_11) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_L1;
			}
			else if(pad.IsTrigger(BtnId.Common_12) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_R1;
			}
			else if(pad.IsTrigger(BtnId.Common_13) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_Start;
			}
			else if(pad.IsTrigger(BtnId.Common_14) == true){
				changeCursor_Id = CTask_Config.CursorId.Btn_Select;
			}
			// A touch on an empty area leaves the cursor Invalid, and nothing happens this frame.
			if(changeCursor_Id != CTask_Config.CursorId.Invalid){
				bDecide = true;
			}
		}else{
			//決定ボタン入力を見る。
			if(pad.IsTrigger(BtnId.Decide) == true){
				// The decide key starts a capture for the button under the cursor without moving
				// it.
				bDecide = true;
			}
			//上下左右入力を見る
			else if(pad.IsTrigger(BtnId.DLU, BtnId.ALU) == true){
				// The grid has a top row (Decide, Cancel) above three columns of four (LL to LD,
				// RL to RR, L1 to Select). Up moves within a column and wraps through the top row:
				// LL goes to Decide, and Decide goes to RR at the bottom of the middle column.
				switch(GetCursorId()){
				case CTask_Config.CursorId.Btn_Decide:
					changeCursor_Id = CTask_Config.CursorId.Btn_RR;
					break;
				case CTask_Config.CursorId.Btn_Cancel:
					changeCursor_Id = CTask_Config.CursorId.Btn_Select;
					break;
				case CTask_Config.CursorId.Btn_LL:
					changeCursor_Id = CTask_Config.CursorId.Btn_Decide;
					break;
				case CTask_Config.CursorId.Btn_LR:
					changeCursor_Id = CTask_Config.CursorId.Btn_LL;
					break;
				case CTask_Config.CursorId.Btn_LU:
					changeCursor_Id = CTask_Config.CursorId.Btn_LR;
					break;
				case CTask_Config.CursorId.Btn_LD:
					changeCursor_Id = CTask_Config.CursorId.Btn_LU;
					break;
				case CTask_Config.CursorId.Btn_RL:
					changeCursor_Id = CTask_Config.CursorId.Btn_Decide;
					break;
				case CTask_Config.CursorId.Btn_RD:
					changeCursor_Id = CTask_Config.CursorId.Btn_RL;
					break;
				case CTask_Config.CursorId.Btn_RU:
					changeCursor_Id = CTask_Config.CursorId.Btn_RD;
					break;
				case CTask_Config.CursorId.Btn_RR:
					changeCursor_Id = CTask_Config.CursorId.Btn_RU;
					break;
				case CTask_Config.CursorId.Btn_L1:
					changeCursor_Id = CTask_Config.CursorId.Btn_Cancel;
					break;
				case CTask_Config.CursorId.Btn_R1:
					changeCursor_Id = CTask_Config.CursorId.Btn_L1;
					break;
				case CTask_Config.CursorId.Btn_Start:
					changeCursor_Id = CTask_Config.CursorId.Btn_R1;
					break;
				case CTask_Config.CursorId.Btn_Select:
					changeCursor_Id = CTask_Config.CursorId.Btn_Start;
					break;
				}
			}
			else if(pad.IsTrigger(BtnId.DLD, BtnId.ALD) == true){
				// Down is the reverse of up: Decide goes to RL at the top of the middle column,
				// the bottom of the first two columns returns to Decide, and the third column
				// wraps through Cancel.
				switch(GetCursorId()){
				case CTask_Config.CursorId.Btn_Decide:
					changeCursor_Id = CTask_Config.CursorId.Btn_RL;
					break;
				case CTask_Config.CursorId.Btn_Cancel:
					changeCursor_Id = CTask_Config.CursorId.Btn_L1;
					break;
				case CTask_Config.CursorId.Btn_LL:
					changeCursor_Id = CTask_Config.CursorId.Btn_LR;
					break;
				case CTask_Config.CursorId.Btn_LR:
					changeCursor_Id = CTask_Config.CursorId.Btn_LU;
					break;
				case CTask_Config.CursorId.Btn_LU:
					changeCursor_Id = CTask_Config.CursorId.Btn_LD;
					break;
				case CTask_Config.CursorId.Btn_LD:
					changeCursor_Id = CTask_Config.CursorId.Btn_Decide;
					break;
				case CTask_Config.CursorId.Btn_RL:
					changeCursor_Id = CTask_Config.CursorId.Btn_RD;
					break;
				case CTask_Config.CursorId.Btn_RD:
					changeCursor_Id = CTask_Config.CursorId.Btn_RU;
					break;
				case CTask_Config.CursorId.Btn_RU:
					changeCursor_Id = CTask_Config.CursorId.Btn_RR;
					break;
				case CTask_Config.CursorId.Btn_RR:
					changeCursor_Id = CTask_Config.CursorId.Btn_Decide;
					break;
				case CTask_Config.CursorId.Btn_L1:
					changeCursor_Id = CTask_Config.CursorId.Btn_R1;
					break;
				case CTask_Config.CursorId.Btn_R1:
					changeCursor_Id = CTask_Config.CursorId.Btn_Start;
					break;
				case CTask_Config.CursorId.Btn_Start:
					changeCursor_Id = CTask_Config.CursorId.Btn_Select;
					break;
				case CTask_Config.CursorId.Btn_Select:
					changeCursor_Id = CTask_Config.CursorId.Btn_Cancel;
					break;
				}
			}else if(pad.IsOnRepeat(BtnId.DLL, BtnId.ALL) == true){
				// Left moves along a row across the three columns with wraparound, for example LL
				// goes to L1 and RL to LL; in the top row it toggles between Decide and Cancel.
				switch(GetCursorId()){
				case CTask_Config.CursorId.Btn_Decide:
					changeCursor_Id = CTask_Config.CursorId.Btn_Cancel;
					break;
				case CTask_Config.CursorId.Btn_Cancel:
					changeCursor_Id = CTask_Config.CursorId.Btn_Decide;
					break;
				case CTask_Config.CursorId.Btn_LL:
					changeCursor_Id = CTask_Config.CursorId.Btn_L1;
					break;
				case CTask_Config.CursorId.Btn_LR:
					changeCursor_Id = CTask_Config.CursorId.Btn_R1;
					break;
				case CTask_Config.CursorId.Btn_LU:
					changeCursor_Id = CTask_Config.CursorId.Btn_Start;
					break;
				case CTask_Config.CursorId.Btn_LD:
					changeCursor_Id = CTask_Config.CursorId.Btn_Select;
					break;
				case CTask_Config.CursorId.Btn_RL:
					changeCursor_Id = CTask_Config.CursorId.Btn_LL;
					break;
				case CTask_Config.CursorId.Btn_RD:
					changeCursor_Id = CTask_Config.CursorId.Btn_LR;
					break;
				case CTask_Config.CursorId.Btn_RU:
					changeCursor_Id = CTask_Config.CursorId.Btn_LU;
					break;
				case CTask_Config.CursorId.Btn_RR:
					changeCursor_Id = CTask_Config.CursorId.Btn_LD;
					break;
				case CTask_Config.CursorId.Btn_L1:
					changeCursor_Id = CTask_Config.CursorId.Btn_RL;
					break;
				case CTask_Config.CursorId.Btn_R1:
					changeCursor_Id = CTask_Config.CursorId.Btn_RD;
					break;
				case CTask_Config.CursorId.Btn_Start:
					changeCursor_Id = CTask_Config.CursorId.Btn_RU;
					break;
				case CTask_Config.CursorId.Btn_Select:
					changeCursor_Id = CTask_Config.CursorId.Btn_RR;
					break;
				}
			}else if(pad.IsOnRepeat(BtnId.DLR, BtnId.ALR) == true){
				// Right mirrors left: LL goes to RL, RL to L1, L1 back to LL, and the top row
				// toggles as before.
				switch(GetCursorId()){
				case CTask_Config.CursorId.Btn_Decide:
					changeCursor_Id = CTask_Config.CursorId.Btn_Cancel;
					break;
				case CTask_Config.CursorId.Btn_Cancel:
					changeCursor_Id = CTask_Config.CursorId.Btn_Decide;
					break;
				case CTask_Config.CursorId.Btn_LL:
					changeCursor_Id = CTask_Config.CursorId.Btn_RL;
					break;
				case CTask_Config.CursorId.Btn_LR:
					changeCursor_Id = CTask_Config.CursorId.Btn_RD;
					break;
				case CTask_Config.CursorId.Btn_LU:
					changeCursor_Id = CTask_Config.CursorId.Btn_RU;
					break;
				case CTask_Config.CursorId.Btn_LD:
					changeCursor_Id = CTask_Config.CursorId.Btn_RR;
					break;
				case CTask_Config.CursorId.Btn_RL:
					changeCursor_Id = CTask_Config.CursorId.Btn_L1;
					break;
				case CTask_Config.CursorId.Btn_RD:
					changeCursor_Id = CTask_Config.CursorId.Btn_R1;
					break;
				case CTask_Config.CursorId.Btn_RU:
					changeCursor_Id = CTask_Config.CursorId.Btn_Start;
					break;
				case CTask_Config.CursorId.Btn_RR:
					changeCursor_Id = CTask_Config.CursorId.Btn_Select;
					break;
				case CTask_Config.CursorId.Btn_L1:
					changeCursor_Id = CTask_Config.CursorId.Btn_LL;
					break;
				case CTask_Config.CursorId.Btn_R1:
					changeCursor_Id = CTask_Config.CursorId.Btn_LR;
					break;
				case CTask_Config.CursorId.Btn_Start:
					changeCursor_Id = CTask_Config.CursorId.Btn_LU;
					break;
				case CTask_Config.CursorId.Btn_Select:
					changeCursor_Id = CTask_Config.CursorId.Btn_LD;
					break;
				}
			}
		}
		
		//カーソル取得、変更カーソルが違ったら
		if(changeCursor_Id != CTask_Config.CursorId.Invalid && changeCursor_Id != GetCursorId()){
			
			//変更音入れて
			if(bDecide == false){
				// Touch moves play no cursor sound because they also decide, and the decide sound
				// follows below.
				CSoundMan.GetInstance().PlaySe(SeId.Cursor_1);
			}
        
			//セーブフラグ経っておく
			m_bRequestSave = true;
		}
		
		//カーソル取得、変更カーソルが違ったら
		if(changeCursor_Id != CTask_Config.CursorId.Invalid && changeCursor_Id != GetCursorId()){
			// The cursor is stored and the frame moved before the capture starts, so the message
			// built in ChangeInputWaitState names the newly chosen button.
			ChangeCursor(changeCursor_Id, false);
		}

		//決定してたのなら、
		bool bChg = false;
		// The remembered code is cleared so that an input from before this capture cannot be
		// committed by the first empty frame.
		if(bDecide == true){
			//決定SE鳴らす、フラグ
			CSoundMan.GetInstance().PlaySe(SeId.Decide_1);

			//入力コード規制経って
			m_InputCode = 0;

			//キーコンフィグ待ちステートに移行する。
			ChangeInputWaitState(CTask_Config.InputWaitState.FadeIn);
			// The capture begins with the Low filter fade; the message opens only when
			// ChangeInputWaitState(Wait) is reached after the fade ends.
			bChg = true;
		}

		//スプライト更新
		if(bChg == true || (changeCursor_Id != CTask_Config.CursorId.Invalid && changeCursor_Id != GetCursorId())){
			// Refreshes the sprites when a capture was started so the grid reflects the current
			// preset.
			UpdateSprite();
		}
	}


	///<summary>
	///ステートを変更する。
	///</summary>
	private void ChangeState(CTask_Config.State state){
		// Resetting m_Phase lets every state handler start from step 0.
		m_State = state;
		m_Phase = 0;
	}

	///<summary>
	///カテゴリを変更する。
	///</summary>
	private void ChangeCategory(CTask_Config.Category ctg, bool bNow){
		// Switching tabs re-registers touch boxes for the new tab first, because ChangeCursorFrame
		// reads the frame position from those boxes. UpdateSprite then swaps which panels are
		// visible.
		m_Category = ctg;

		//バーチャルパッドを仕込む。
		SetupVirtualPad();

		//カーソルフレーム変更
		ChangeCursorFrame(bNow);

		//スプライト更新
		UpdateSprite();

		// bNow is true during loading, which keeps the tab sound silent and is also passed to the
		// cursor frame.
		if(bNow == false){
			//変更音入れて
			CSoundMan.GetInstance().PlaySe(SeId.Cursor_2);
		}
	}

	///<summary>
	///取得グループ番号
	///</summary>
	private CTask_Config.GroupId GetGroupId(){
		// Returns the group stored for the current tab; the second tab's slot is set at load but
		// is not used for its navigation.
		return m_GroupId[(int)m_Category];
	}

	///<summary>
	///グループ位置変更
	///</summary>
	private void ChangeGroup(CTask_Config.GroupId group, bool bNow){
		//nowを考慮
		if(bNow == false && group == GetGroupId()){
			// Unless forced by bNow, choosing the row already active does nothing, so the cursor
			// is not pulled back to the stored setting.
			return;
		}

		//グループ設定
		m_GroupId[(int)m_Category] = group;
		
		//カーソルを調整
		CTask_Config.CursorId changeCursor = CTask_Config.CursorId.Invalid;
		CConfigData configData = CConfigData.GetInstance();
		switch(group){
		case CTask_Config.GroupId.VolumeBgm:
			// The cursor lands on the step currently in use, for example m_VolumeId_Bgm Volume_2
			// puts it on VolumeBgm_2.
			changeCursor = (CTask_Config.CursorId)((int)CTask_Config.CursorId.VolumeBgm_0 + ((int)m_VolumeId_Bgm));
			break;
		case CTask_Config.GroupId.VolumeSe:
			changeCursor = (CTask_Config.CursorId)((int)CTask_Config.CursorId.VolumeSe_0 + ((int)m_VolumeId_Se));
			break;
		case CTask_Config.GroupId.ScreenFilter:
			// Filter enabled selects ScreenFilter_On; otherwise the cursor goes one further to
			// ScreenFilter_Off. The rows below add the stored enum value to the first panel of the
			// row in the same way.
			changeCursor = CTask_Config.CursorId.ScreenFilter_On + (configData.IsEnableScreenFilter() == true ? 0 : 1);
			break;
		case CTask_Config.GroupId.DispOperate:
			changeCursor = CTask_Config.CursorId.DispOperate_Pad + (int)configData.GetOperateType();
			break;
		case CTask_Config.GroupId.InputConfig:
			changeCursor = CTask_Config.CursorId.InputConfig_TypeXB + (int)configData.GetInputConfig();
			break;
		case CTask_Config.GroupId.ButtonConfig:
			changeCursor = CTask_Config.CursorId.ButtonConfig_Circle + (int)configData.GetButtonConfig();
			break;
		}
		// A group outside the six listed leaves the cursor unchanged.
		if(changeCursor != CTask_Config.CursorId.Invalid){
			ChangeCursor(changeCursor, bNow);
		}
	}

	///<summary>
	///取得カーソル番号
	///</summary>
	private CTask_Config.CursorId GetCursorId(){
		// Returns the cursor stored for the current tab; it is read before and after changes
		// within the same frame.
		return m_Cursor[(int)m_Category];
	}

	///<summary>
	///カーソル位置変更
	///</summary>
	private void ChangeCursor(CTask_Config.CursorId cursor, bool bNow){
		//カーソル設定
		if(cursor != CTask_Config.CursorId.Invalid || cursor != GetCursorId()){
			// Stores the cursor for the current tab, then moves the frame even when the cursor did
			// not change.
			m_Cursor[(int)m_Category] = cursor;
		}

		//カーソルフレームの位置を調整
		ChangeCursorFrame(bNow);
	}

	///<summary>
	///カーソルフレーム位置調整
	///</summary>
	private void ChangeCursorFrame(bool bNow){
		// Turns the current cursor into a virtual pad number and moves the cursor frame onto that
		// pad box. The local constants rebuild the BtnAssign numbering: 25, then 25 + 6 = 31, 37,
		// 39, 41 and 44.
		int btnId = BtnAssign.Return;
		CTask_Config.CursorId cursor = GetCursorId();
		const int BTN_VOLUME_BGM = 25;
		const int BTN_VOLUME_SE = BTN_VOLUME_BGM + 6;
		const int BTN_SCREEN_FILTER = BTN_VOLUME_SE + 6;
		const int BTN_DISP_OPERATE = BTN_SCREEN_FILTER + 2;
		const int BTN_INPUT_CONFIG = BTN_DISP_OPERATE + 2;
		const int BTN_BUTTON_CONFIG = BTN_INPUT_CONFIG + 3;
		switch(m_Category){
		case Category.Config1:
			switch(GetGroupId()){
			case CTask_Config.GroupId.VolumeBgm:
				// For the BGM row the cursor (0 to 5) adds directly, giving 25 to 30.
				btnId = BTN_VOLUME_BGM + (int)cursor;
				break;
			case CTask_Config.GroupId.VolumeSe:
				// Each row subtracts the CursorId of its first panel. For example, VolumeSe_2 (8)
				// gives 31 + 8 - 6 = 33 and ButtonConfig_Cross (20) gives 44 + 20 - 19 = 45.
				btnId = BTN_VOLUME_SE + (int)cursor - 6;
				break;
			case CTask_Config.GroupId.ScreenFilter:
				btnId = BTN_SCREEN_FILTER + (int)cursor - 12;
				break;
			case CTask_Config.GroupId.DispOperate:
				btnId = BTN_DISP_OPERATE + (int)cursor - 14;
				break;
			case CTask_Config.GroupId.InputConfig:
				btnId = BTN_INPUT_CONFIG + (int)cursor - 16;
				break;
			case CTask_Config.GroupId.ButtonConfig:
				btnId = BTN_BUTTON_CONFIG + (int)cursor - 19;
				break;
			}
			break;
		case Category.Config2:
			const int BTN_BTN_DECIDE = BtnAssign.Btn_Decide;
			// For the second tab, Btn_Decide (21) maps to 25 and Btn_Select (34) to 25 + 13 = 38.
			btnId = BTN_BTN_DECIDE + (int)cursor - (int)CTask_Config.CursorId.Btn_Decide;
			break;
		}

		//BtnIdがﾊｯｹﾝされたら、
		if(btnId != BtnAssign.Return){

			//座標データを取得して、
			CVirtualPad pad = CVirtualPad.GetInstance();
			// When no box is registered under that number, the frame keeps its old rectangle but
			// is still shown below.
			CBox box = pad.GetButtonData_AreaBox((BtnId)btnId);
			if(box != null){
				//膨らんだ分を考慮して、
				const float ADD_W = 10.0F;
				// The frame is shrunk by 10 on every side of the touch box. The box (298, 90, 96,
				// 74) of the first BGM panel becomes (308, 100, 76, 54), which is 2 px inside the
				// drawn button at (306, 98, 80, 58).
				float x = box.x + ADD_W;
				float y = box.y + ADD_W;
				float w = box.w - ADD_W * 2.0F;
				float h = box.h - ADD_W * 2.0F;

				//カーソルフレームを移動する。
				m_CursorFrame.StartChange_All(x, y, w, h, bNow);
			}

			//カーソルフレームを表示して
			m_CursorFrame.SetVisible(true);
		}else{
			//いらないので消して
			m_CursorFrame.SetVisible(false);
		}
	}

	///<summary>
	///入力待ち状態変更
	///</summary>
	private void ChangeInputWaitState(CTask_Config.InputWaitState state){

		//ステートチェンチ
		switch(state){
		// Runs the entry action of the new capture sub-state and stores the state last, so the
		// handlers in UpdateState_Idle see the new state from the next frame onward.
		case CTask_Config.InputWaitState.End:
			//終了なので何もしない。
			break;
		case CTask_Config.InputWaitState.FadeIn:
			//暗い効果を新たにかける。
			CScreenFilter.GetInstance().StartFade_Time(CScreenFilter.Type.Low, 0.0F, INPUT_WAIT_FADE_TIME, 0.5F, 0.0F);
			break;
		case CTask_Config.InputWaitState.Wait:
			//入力待ち

			//本文
			string text = null;

			// With the Custom preset the message names the button being assigned; otherwise it
			// states that assignment is not possible and waits for any input to close.
			if(CConfigData.GetInstance().GetInputConfig() == InputConfig.Custom){
				//カスタムだったら
				//対象のボタンの名前
				TextId textID = TextId.Invalid;
				CTask_Config.CursorId curId = GetCursorId();
				switch(curId){
				case CTask_Config.CursorId.Btn_Decide:
					textID = TextId.Config_BtnName_Decide;
					break;
				case CTask_Config.CursorId.Btn_Cancel:
					textID = TextId.Config_BtnName_Cancel;
					break;
				case CTask_Config.CursorId.Btn_LL:
					textID = TextId.Config_BtnName_LL;
					break;
				case CTask_Config.CursorId.Btn_LR:
					textID = TextId.Config_BtnName_LR;
					break;
				case CTask_Config.CursorId.Btn_LU:
					textID = TextId.Config_BtnName_LU;
					break;
				case CTask_Config.CursorId.Btn_LD:
					textID = TextId.Config_BtnName_LD;
					break;
				case CTask_Config.CursorId.Btn_RL:
					textID = TextId.Config_BtnName_RL;
					break;
				case CTask_Config.CursorId.Btn_RD:
					textID = TextId.Config_BtnName_RD;
					break;
				case CTask_Config.CursorId.Btn_RU:
					textID = TextId.Config_BtnName_RU;
					break;
				case CTask_Config.CursorId.Btn_RR:
					textID = TextId.Config_BtnName_RR;
					break;
				case CTask_Config.CursorId.Btn_L1:
					textID = TextId.Config_BtnName_L1;
					break;
				case CTask_Config.CursorId.Btn_R1:
					textID = TextId.Config_BtnName_R1;
					break;
				case CTask_Config.CursorId.Btn_Start:
					textID = TextId.Config_BtnName_Start;
					break;
				case CTask_Config.CursorId.Btn_Select:
					textID = TextId.Config_BtnName_Select;
					break;
				}
				// A cursor without a listed case leaves textID at Invalid, and the text that
				// GetText returns for it is used in the message.
				string btnName = CDBParam.GetText(textID);

				//文書
				string baseTEXT = CDBParam.GetText(TextId.Config_InputWaitMessage);
				// The button name is inserted into the wait message through string.Format, so the
				// message text must contain a {0} placeholder.
				text = string.Format(baseTEXT, btnName);
			}
			else{
				//カスタムじゃなかったら
				//タッチ、キャンセルボタン押下で戻るようにアラートメッセージを設定して表示する。
				text = CDBParam.GetText(TextId.Config_CantInputConfig);
			}

			// Skip and auto-close are turned off so that the window stays open until
			// UpdateState_Idle closes it after a capture, touch or Escape.
			CMessageWindow message = CMessageWindow.GetInstance();
			message.SetAlert(text);
			message.SetEnableSkip(false);
			message.SetAutoCloseFlag(false);
			message.Open();
			break;
		case CTask_Config.InputWaitState.FadeOut:
			//暗い効果を消す。
			CScreenFilter.GetInstance().StartFade_Time(CScreenFilter.Type.Low, 0.0F, INPUT_WAIT_FADE_TIME, 0.0F, 0.0F);
			break;
		}

		// The state is stored after the entry action for every case, including End, which has no
		// entry action.
		m_InputWaitState = state;
	}



	///<summary>
	///バーチャルパッドの仕込み
	///</summary>
	private void SetupVirtualPad(){
		//一応所持情報を消しておく
		CVirtualPad pad = CVirtualPad.GetInstance();
		// All boxes are cleared first, so only the common buttons and the current tab's panels can
		// be touched; this is also what allows both tabs to reuse the same pad numbers.
		pad.ClearButtonDataAll();

		//バーチャルパッドの作成
		//共通
		pad.SetButtonData_Box(BtnId.Cancel, 0.0F, 0.0F, 132.0F, 112.0F);

		float r = 152.0F;
		// L1 and R1 double as the touch areas of the two tab sprites: 152 px apart, at x 142 and
		// 294, each 148 wide.
		pad.SetButtonData_Box(BtnId.L1, 142.0F + r * 0.0F, 0.0F, 148.0F, 72.0F);
		pad.SetButtonData_Box(BtnId.R1, 142.0F + r * 1.0F, 0.0F, 148.0F, 72.0F);

		//カテゴリ別にやる
		switch(m_Category){
		case Category.Config1:
			{
				// Every first-tab box starts at x 298, which is CFG1_BTN_X minus 8, and each row's
				// box is 16 px wider and taller than its drawn button.
				const float PX = 298.0F;
				float py;
				float distx;
				float w, h;

				//小パネル：BGM音量
				py = 90.0F; distx = CFG1_PANEL_SX_1; w = 96.0F; h = CFG1_PANEL_SY;
				for(int i = 0; i < 6; i ++){
					// Box i of the BGM row starts at 298 + 88i; the sixth (i = 5) starts at 738
					// and ends at 834, 8 px past the drawn button edge at 826.
					pad.SetButtonData_Box((BtnId)(BtnAssign.VolumeBgm_0 + i), PX + distx * i, py, w, h);
				}

				//小パネル：SE音量
				py = 164.0F; distx = CFG1_PANEL_SX_1; w = 96.0F; h = CFG1_PANEL_SY;
				for(int i = 0; i < 6; i ++){
					pad.SetButtonData_Box((BtnId)(BtnAssign.VolumeSe_0 + i), PX + distx * i, py, w, h);
				}

				//小パネル：画面フィルタ
				py = 238.0F; distx = CFG1_PANEL_SX_2; w = 272.0F; h = CFG1_PANEL_SY;
				for(int i = 0; i < 2; i ++){
					pad.SetButtonData_Box((BtnId)(BtnAssign.ScreenFilter_On + i), PX + distx * i, py, w, h);
				}

				//小パネル：操作パネル
				py = 312.0F; distx = CFG1_PANEL_SX_2; w = 272.0F; h = CFG1_PANEL_SY;
				for(int i = 0; i < 2; i ++){
					pad.SetButtonData_Box((BtnId)(BtnAssign.DispOperate_Pad + i), PX + distx * i, py, w, h);
				}

				//小パネル：入力設定
				py = 386.0F; distx = CFG1_PANEL_SX_3; w = 184.0F; h = CFG1_PANEL_SY;
				for(int i = 0; i < 3; i ++){
					pad.SetButtonData_Box((BtnId)(BtnAssign.InputConfig_TypeXB + i), PX + distx * i, py, w, h);
				}

				//小パネル：ボタン設定
				py = 460.0F; distx = CFG1_PANEL_SX_2; w = 272.0F; h = CFG1_PANEL_SY;
				for(int i = 0; i < 2; i ++){
					pad.SetButtonData_Box((BtnId)(BtnAssign.ButtonConfig_Circle + i), PX + distx * i, py, w, h);
				}
			}
			break;
		case Category.Config2:
			{
				// Second-tab boxes follow the same rule of 8 px outside the sprite: 480 and 168
				// against the drawn 488 and 176, y 102 against 110, and 156 by 84 against 140 by
				// 68.
				const float PX_1 = 480.0F;
				const float PX_2 = 168.0F;
				const float PY = 102.0F;
				const float W = 156.0F;
				const float H = 84.0F;
				const float SX = CFG2_PANEL_SX;
				const float SY = CFG2_PANEL_SY;

				// Common_01 and Common_02 form the top row, and Common_03 to Common_14 fill the
				// three columns top to bottom. This matches the order in which
				// UpdateOperate_Config2 maps touches to cursors.
				pad.SetButtonData_Box(BtnId.Common_01, PX_1 + SX * 0, PY + SY * 0, W, H);
				pad.SetButtonData_Box(BtnId.Common_02, PX_1 + SX * 1, PY + SY * 0, W, H);
				pad.SetButtonData_Box(BtnId.Common_03, PX_2 + SX * 0, PY + SY * 1, W, H);
				pad.SetButtonData_Box(BtnId.Common_04, PX_2 + SX * 0, PY + SY * 2, W, H);
				pad.SetButtonData_Box(BtnId.Common_05, PX_2 + SX * 0, PY + SY * 3, W, H);
				pad.SetButtonData_Box(BtnId.Common_06, PX_2 + SX * 0, PY + SY * 4, W, H);
				pad.SetButtonData_Box(BtnId.Common_07, PX_2 + SX * 1, PY + SY * 1, W, H);
				pad.SetButtonData_Box(BtnId.Common_08, PX_2 + SX * 1, PY + SY * 2, W, H);
				pad.SetButtonData_Box(BtnId.Common_09, PX_2 + SX * 1, PY + SY * 3, W, H);
				pad.SetButtonData_Box(BtnId.Common_10, PX_2 + SX * 1, PY + SY * 4, W, H);
				pad.SetButtonData_Box(BtnId.Common_11, PX_2 + SX * 2, PY + SY * 1, W, H);
				pad.SetButtonData_Box(BtnId.Common_12, PX_2 + SX * 2, PY + SY * 2, W, H);
				pad.SetButtonData_Box(BtnId.Common_13, PX_2 + SX * 2, PY + SY * 3, W, H);
				pad.SetButtonData_Box(BtnId.Common_14, PX_2 + SX * 2, PY + SY * 4, W, H);
			}
			break;
		}

		//デバッグ用矩形表示
		pad.SetDebugDrawFlagAll(false);
	}

	///<summary>
	///スプライト初期化
	///</summary>
	private void InitSprite(){
		//表示オブジェクト用意,初期化
		m_DispObj = new CDispObject[(int)DispObjId.Num];

		//表示オブジェクトを初期化して生成して管理リストに登録する。
		for(int i = 0; i < m_DispObj.Length; i ++){
			// Every slot gets an object before any initialisation, so OnRender and UpdateSprite
			// can touch every index.
			m_DispObj[i] = new CDispObject();
		}

		//仮変数
		float px, py, distx, disty, w, h;

		//効果
		float dist = 0.9F;

		//スプライトリスト
		SpriteListId sprList = SpriteListId.Main_Interface_1;

		//パネル
		PanelType panelType = PanelType.CommonPanelA;
		// Backgrounds use the panel style and selectable options use the button style; both come
		// from the same sprite list.
		PanelType btnType = PanelType.CommonButtonA;

		//パネル
		px = CFG1_PANEL_X;
		py = CFG1_PANEL_Y;
		disty = CFG1_PANEL_SY;
		w = CFG1_PANEL_W;
		h = CFG1_PANEL_H;
		{
			// The six row backgrounds start at y 92 and step by 74, so the last one sits at 92 + 5
			// × 74 = 462.
			m_DispObj[(int)DispObjId.Panel_Bg_VolumeBgm].OnInit_Panel(sprList, panelType, px, py + disty * 0, 0, 0, w, h, dist);
		}

		{
			m_DispObj[(int)DispObjId.Panel_Bg_VolumeSe].OnInit_Panel(sprList, panelType, px, py + disty * 1, 0, 0, w, h, dist);
		}

		{
			m_DispObj[(int)DispObjId.Panel_Bg_ScreenFilter].OnInit_Panel(sprList, panelType, px, py + disty * 2, 0, 0, w, h, dist);
		}

		{
			m_DispObj[(int)DispObjId.Panel_Bg_DispOperate].OnInit_Panel(sprList, panelType, px, py + disty * 3, 0, 0, w, h, dist);
		}

		{
			m_DispObj[(int)DispObjId.Panel_Bg_InputConfig].OnInit_Panel(sprList, panelType, px, py + disty * 4, 0, 0, w, h, dist);
		}

		{
			m_DispObj[(int)DispObjId.Panel_Bg_ButtonConfig].OnInit_Panel(sprList, panelType, px, py + disty * 5, 0, 0, w, h, dist);
		}

		px = CFG1_BTN_X;
		py = CFG1_BTN_Y;
		disty = CFG1_PANEL_SY;
		distx = CFG1_PANEL_SX_1;
		w = CFG1_BTN_W_1;
		h = CFG1_BTN_H_1;
		//小パネル：音量1
		{
			// Volume buttons sit at x 306 + 88i on row y 98 (BGM) and 98 + 74 (SE). The value
			// texts further down are placed at the middle of these buttons.
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeBgm_0].OnInit_Panel(sprList, btnType, px + distx * 0, py + disty * 0, 0, 0, w, h, dist);
		}

		//小パネル：音量2
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeBgm_1].OnInit_Panel(sprList, btnType, px + distx * 1, py + disty * 0, 0, 0, w, h, dist);
		}

		//小パネル：音量3
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeBgm_2].OnInit_Panel(sprList, btnType, px + distx * 2, py + disty * 0, 0, 0, w, h, dist);
		}

		//小パネル：音量4
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeBgm_3].OnInit_Panel(sprList, btnType, px + distx * 3, py + disty * 0, 0, 0, w, h, dist);
		}

		//小パネル：音量5
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeBgm_4].OnInit_Panel(sprList, btnType, px + distx * 4, py + disty * 0, 0, 0, w, h, dist);
		}

		//小パネル：音量6
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeBgm_5].OnInit_Panel(sprList, btnType, px + distx * 5, py + disty * 0, 0, 0, w, h, dist);
		}

		//小パネル：音量7
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeSe_0].OnInit_Panel(sprList, btnType, px + distx * 0, py + disty * 1, 0, 0, w, h, dist);
		}

		//小パネル：音量8
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeSe_1].OnInit_Panel(sprList, btnType, px + distx * 1, py + disty * 1, 0, 0, w, h, dist);
		}

		//小パネル：音量9
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeSe_2].OnInit_Panel(sprList, btnType, px + distx * 2, py + disty * 1, 0, 0, w, h, dist);
		}

		//小パネル：音量10
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeSe_3].OnInit_Panel(sprList, btnType, px + distx * 3, py + disty * 1, 0, 0, w, h, dist);
		}

		//小パネル：音量11
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeSe_4].OnInit_Panel(sprList, btnType, px + distx * 4, py + disty * 1, 0, 0, w, h, dist);
		}

		//小パネル：音量12
		{
			m_DispObj[(int)DispObjId.Panel_Btn_VolumeSe_5].OnInit_Panel(sprList, btnType, px + distx * 5, py + disty * 1, 0, 0, w, h, dist);
		}

		px = CFG1_BTN_X;
		py = CFG1_BTN_Y;
		disty = CFG1_PANEL_SY;
		distx = CFG1_PANEL_SX_2;
		w = CFG1_BTN_W_2;
		h = CFG1_BTN_H_2;
		//小パネル：21
		{
			// The two-option rows use the 256-wide button and a 264 step, so the second button
			// starts at 306 + 264 = 570.
			m_DispObj[(int)DispObjId.Panel_Btn_ScreenFilter_1].OnInit_Panel(sprList, btnType, px + distx * 0, py + disty * 2, 0, 0, w, h, dist);
		}

		//小パネル：22
		{
			m_DispObj[(int)DispObjId.Panel_Btn_ScreenFilter_2].OnInit_Panel(sprList, btnType, px + distx * 1, py + disty * 2, 0, 0, w, h, dist);
		}

		//小パネル：22
		{
			m_DispObj[(int)DispObjId.Panel_Btn_DispOperate_1].OnInit_Panel(sprList, btnType, px + distx * 0, py + disty * 3, 0, 0, w, h, dist);
		}

		//小パネル：23
		{
			m_DispObj[(int)DispObjId.Panel_Btn_DispOperate_2].OnInit_Panel(sprList, btnType, px + distx * 1, py + disty * 3, 0, 0, w, h, dist);
		}

		px = CFG1_BTN_X;
		py = CFG1_BTN_Y;
		disty = CFG1_PANEL_SY;
		distx = CFG1_PANEL_SX_3;
		w = CFG1_BTN_W_3;
		h = CFG1_BTN_H_3;
		//小パネル：24
		{
			// The three input presets use the 168-wide button and a 176 step, ending at 306 + 2 ×
			// 176 + 168 = 826.
			m_DispObj[(int)DispObjId.Panel_Btn_InputConfig_1].OnInit_Panel(sprList, btnType, px + distx * 0, py + disty * 4, 0, 0, w, h, dist);
		}

		//小パネル：25
		{
			m_DispObj[(int)DispObjId.Panel_Btn_InputConfig_2].OnInit_Panel(sprList, btnType, px + distx * 1, py + disty * 4, 0, 0, w, h, dist);
		}

		//小パネル：26
		{
			m_DispObj[(int)DispObjId.Panel_Btn_InputConfig_3].OnInit_Panel(sprList, btnType, px + distx * 2, py + disty * 4, 0, 0, w, h, dist);
		}

		px = CFG1_BTN_X;
		py = CFG1_BTN_Y;
		disty = CFG1_PANEL_SY;
		distx = CFG1_PANEL_SX_2;
		w = CFG1_BTN_W_2;
		h = CFG1_BTN_H_2;
		//小パネル：27
		{
			m_DispObj[(int)DispObjId.Panel_Btn_ButtonConfig_1].OnInit_Panel(sprList, btnType, px + distx * 0, py + disty * 5, 0, 0, w, h, dist);
		}

		//小パネル：28
		{
			m_DispObj[(int)DispObjId.Panel_Btn_ButtonConfig_2].OnInit_Panel(sprList, btnType, px + distx * 1, py + disty * 5, 0, 0, w, h, dist);
		}




		// Second-tab row backgrounds: the top row starts at x 326 and the lower rows at x 14.
		// Columns are 312 apart and each background is 308 wide, leaving a 4 px gap.
		px = CFG2_PANEL_X_1;
		float px2 = CFG2_PANEL_X_2;
		py = CFG2_PANEL_Y;
		distx = CFG2_PANEL_SX;
		disty = CFG2_PANEL_SY;
		w = CFG2_PANEL_W;
		h = CFG2_PANEL_H;
		//MENUBAR
		{
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_Decide].OnInit_Panel(sprList, panelType, px + distx * 0, py + disty * 0, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_Cancel].OnInit_Panel(sprList, panelType, px + distx * 1, py + disty * 0, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_LL].OnInit_Panel(sprList, panelType, px2 + distx * 0, py + disty * 1, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_LR].OnInit_Panel(sprList, panelType, px2 + distx * 0, py + disty * 2, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_LU].OnInit_Panel(sprList, panelType, px2 + distx * 0, py + disty * 3, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_LD].OnInit_Panel(sprList, panelType, px2 + distx * 0, py + disty * 4, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_RL].OnInit_Panel(sprList, panelType, px2 + distx * 1, py + disty * 1, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_RD].OnInit_Panel(sprList, panelType, px2 + distx * 1, py + disty * 2, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_RU].OnInit_Panel(sprList, panelType, px2 + distx * 1, py + disty * 3, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_RR].OnInit_Panel(sprList, panelType, px2 + distx * 1, py + disty * 4, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_L1].OnInit_Panel(sprList, panelType, px2 + distx * 2, py + disty * 1, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_R1].OnInit_Panel(sprList, panelType, px2 + distx * 2, py + disty * 2, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_Start].OnInit_Panel(sprList, panelType, px2 + distx * 2, py + disty * 3, 0, 0, w, h, dist);
			m_DispObj[(int)DispObjId.Panel_Bg_Btn_Select].OnInit_Panel(sprList, panelType, px2 + distx * 2, py + disty * 4, 0, 0, w, h, dist);
		}

		py = CFG2_BTN_Y;
		float px3 = CFG2_BTN_X_1;
		float px4 = CFG2_BTN_X_2;
		distx = CFG2_PANEL_SX;
		disty = CFG2_PANEL_SY;
		w = CFG2_BTN_W;
		h = CFG2_BTN_H;
		//小パネル：Btn_Decide
		{
			// The second tab's buttons lie 162 px right of their row backgrounds (488 against 326,
			// 176 against 14) and 6 px lower.
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_Decide].OnInit_Panel(sprList, btnType, px3 + distx * 0, py + disty * 0, 0, 0, w, h, dist);
		}

		//小パネル：Btn_Cancel
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_Cancel].OnInit_Panel(sprList, btnType, px3 + distx * 1, py + disty * 0, 0, 0, w, h, dist);
		}

		//小パネル：Btn_LL
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_LL].OnInit_Panel(sprList, btnType, px4 + distx * 0, py + disty * 1, 0, 0, w, h, dist);
		}

		//小パネル：Btn_LR
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_LR].OnInit_Panel(sprList, btnType, px4 + distx * 0, py + disty * 2, 0, 0, w, h, dist);
		}

		//小パネル：Btn_LU
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_LU].OnInit_Panel(sprList, btnType, px4 + distx * 0, py + disty * 3, 0, 0, w, h, dist);
		}

		//小パネル：Btn_LD
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_LD].OnInit_Panel(sprList, btnType, px4 + distx * 0, py + disty * 4, 0, 0, w, h, dist);
		}

		//小パネル：Btn_RL
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_RL].OnInit_Panel(sprList, btnType, px4 + distx * 1, py + disty * 1, 0, 0, w, h, dist);
		}

		//小パネル：Btn_RD
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_RD].OnInit_Panel(sprList, btnType, px4 + distx * 1, py + disty * 2, 0, 0, w, h, dist);
		}

		//小パネル：Btn_RU
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_RU].OnInit_Panel(sprList, btnType, px4 + distx * 1, py + disty * 3, 0, 0, w, h, dist);
		}

		//小パネル：Btn_RR
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_RR].OnInit_Panel(sprList, btnType, px4 + distx * 1, py + disty * 4, 0, 0, w, h, dist);
		}

		//小パネル：Btn_L1
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_L1].OnInit_Panel(sprList, btnType, px4 + distx * 2, py + disty * 1, 0, 0, w, h, dist);
		}

		//小パネル：Btn_R1
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_R1].OnInit_Panel(sprList, btnType, px4 + distx * 2, py + disty * 2, 0, 0, w, h, dist);
		}

		//小パネル：Btn_Start
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_Start].OnInit_Panel(sprList, btnType, px4 + distx * 2, py + disty * 3, 0, 0, w, h, dist);
		}

		//小パネル：Btn_Select
		{
			m_DispObj[(int)DispObjId.Panel_Btn_Btn_Select].OnInit_Panel(sprList, btnType, px4 + distx * 2, py + disty * 4, 0, 0, w, h, dist);
		}

		//パネル
		sprList = SpriteListId.Main_Interface_1;

		//背景
		{
			// The background comes from the system background list, while the remaining frame
			// sprites come from the interface list. UpdateSprite never changes these six objects.
			m_DispObj[(int)DispObjId.Spr_Bg].OnInit_Sprite(SpriteListId.SystemBg, SpriteDataId.CommonBg, 0.0F, 0.0F);
		}

		//全画面UIバー」
		{
			m_DispObj[(int)DispObjId.Spr_UpperBarBg].OnInit_Sprite(sprList, SpriteDataId.SysScr_UpperBarBg, 96.0F, 0.0F);
		}

		//タイトル」
		{
			// The title is placed at x 960, half of a 1920-wide screen.
			m_DispObj[(int)DispObjId.Spr_Title].OnInit_Sprite(sprList, SpriteDataId.SubTitle_Config, 1920.0F / 2.0F, 10.0F);
		}

		//Return
		{
			m_DispObj[(int)DispObjId.Spr_Btn_Return].OnInit_Sprite(sprList, SpriteDataId.SysScr_Btn_Return, 0.0F, 0.0F);
		}

		//Config1
		{
			m_DispObj[(int)DispObjId.Spr_Btn_Tab_Config1].OnInit_Sprite(sprList, SpriteDataId.SysScr_Btn_Tab_Config1, 146.0F, 2.0F);
		}

		//Config2
		{
			m_DispObj[(int)DispObjId.Spr_Btn_Tab_Config2].OnInit_Sprite(sprList, SpriteDataId.SysScr_Btn_Tab_Config2, 298.0F, 2.0F);
		}

		//フォント
		SpriteListId fntList = SpriteListId.System_Font24_Low;
		{
			px = 216.0F;
			py = 127.0F;
			disty = CFG1_PANEL_SY;

			//項目名
			{
				// Row labels start at y 127, which is the first button row's 98 plus half its
				// height of 58, and then step by 74.
				m_DispObj[(int)DispObjId.Font_Text_VolumeBgm].OnInit_Font(fntList, FontType.S22, true, px	, py, true, true, false);
				py += disty;

				m_DispObj[(int)DispObjId.Font_Text_VolumeSe]	.OnInit_Font(fntList, FontType.S22, true, px	, py, true, true, false);
				py += disty;

				m_DispObj[(int)DispObjId.Font_Text_ScreenFilter].OnInit_Font(fntList, FontType.S22, true, px	, py, true, true, false);
				py += disty;

				m_DispObj[(int)DispObjId.Font_Text_DispOperate] .OnInit_Font(fntList, FontType.S22, true, px	, py, true, true, false);
				py += disty;

				m_DispObj[(int)DispObjId.Font_Text_InputConfig] .OnInit_Font(fntList, FontType.S22, true, px	, py, true, true, false);
				py += disty;

				m_DispObj[(int)DispObjId.Font_Text_ButtonConfig].OnInit_Font(fntList, FontType.S22, true, px	, py, true, true, false);
				py += disty;
			}

			px = 346.0F;
			py = 127.0F;
			distx = CFG1_PANEL_SX_1;

			//小パネル：音量1
			{
				// The value text x 346 equals 306 + 80 / 2, the middle of the first BGM button,
				// and each later value adds the 88 step.
				m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_0].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：音量2
				m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_1].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：音量3
				m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_2].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：音量4
				m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_3].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：音量5
				m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_4].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：音量6
				m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_5].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
			}

			px = 346.0F;
			py = 201.0F;
			distx = CFG1_PANEL_SX_1;

			//小パネル：音量7
			{
				m_DispObj[(int)DispObjId.Font_Value_VolumeSe_0].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：音量8
				m_DispObj[(int)DispObjId.Font_Value_VolumeSe_1].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：音量9
				m_DispObj[(int)DispObjId.Font_Value_VolumeSe_2].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：音量10
				m_DispObj[(int)DispObjId.Font_Value_VolumeSe_3].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：音量11
				m_DispObj[(int)DispObjId.Font_Value_VolumeSe_4].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：音量12
				m_DispObj[(int)DispObjId.Font_Value_VolumeSe_5].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
			}

			px = 434.0F;
			py = 275.0F;
			distx = CFG1_PANEL_SX_2;

			//小パネル：21
			{
				m_DispObj[(int)DispObjId.Font_Value_ScreenFilter_1].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：22
				m_DispObj[(int)DispObjId.Font_Value_ScreenFilter_2].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
			}

			px = 434.0F;
			py = 349.0F;
			distx = CFG1_PANEL_SX_2;

			//小パネル：22
			{
				m_DispObj[(int)DispObjId.Font_Value_DispOperate_1].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：23
				m_DispObj[(int)DispObjId.Font_Value_DispOperate_2].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
			}

			px = 390.0F;
			py = 423.0F;
			distx = CFG1_PANEL_SX_3;

			//小パネル：24
			{
				m_DispObj[(int)DispObjId.Font_Value_InputConfig_1].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：25
				m_DispObj[(int)DispObjId.Font_Value_InputConfig_2].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
				
				//小パネル：26
				m_DispObj[(int)DispObjId.Font_Value_InputConfig_3].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, false);
				px += distx;
			}

			px = 434.0F;
			py = 497.0F;
			distx = CFG1_PANEL_SX_2;

			//小パネル：27
			{
				// The button-layout texts sit at 434 = 306 + 256 / 2 and at y 497 = 98 + 5 × 74 +
				// 29, in the middle of their buttons.
				m_DispObj[(int)DispObjId.Font_Value_ButtonConfig_1].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, true);
				px += distx;
				
				//小パネル：28
				m_DispObj[(int)DispObjId.Font_Value_ButtonConfig_2].OnInit_Font(fntList, FontType.S22, true, px, py, true, true, true);
				px += distx;
			}
		}

		//MENUBAR
		distx = CFG2_PANEL_SX;
		disty = CFG2_PANEL_SY;
		{
			px = 410.0F;
			py = 140.0F;

			//小パネル：Dec
			m_DispObj[(int)DispObjId.Font_Text_Btn_Decide].OnInit_Font(fntList, FontType.S22, true, px + distx * 0, py, true, true, false);
			// The second tab's button labels are set once here from name plus info text;
			// UpdateSprite only changes their colour and visibility.
			m_DispObj[(int)DispObjId.Font_Text_Btn_Decide].SetText(CDBParam.GetText(TextId.Config_BtnName_Decide) + CDBParam.GetText(TextId.Config_BtnInfo_Decide));

			//小パネル：Can
			m_DispObj[(int)DispObjId.Font_Text_Btn_Cancel].OnInit_Font(fntList, FontType.S22, true, px + distx * 1, py, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_Cancel].SetText(CDBParam.GetText(TextId.Config_BtnName_Cancel) + CDBParam.GetText(TextId.Config_BtnInfo_Cancel));

			px = 98.0F;
			py = 216.0F;

			//小パネル：LL
			m_DispObj[(int)DispObjId.Font_Text_Btn_LL].OnInit_Font(fntList, FontType.S22, true, px + distx * 0, py + disty * 0, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_LL].SetText(CDBParam.GetText(TextId.Config_BtnName_LL) + CDBParam.GetText(TextId.Config_BtnInfo_LL));

			//小パネル：LR
			m_DispObj[(int)DispObjId.Font_Text_Btn_LR].OnInit_Font(fntList, FontType.S22, true, px + distx * 0, py + disty * 1, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_LR].SetText(CDBParam.GetText(TextId.Config_BtnName_LR) + CDBParam.GetText(TextId.Config_BtnInfo_LR));

			//小パネル：LU
			m_DispObj[(int)DispObjId.Font_Text_Btn_LU].OnInit_Font(fntList, FontType.S22, true, px + distx * 0, py + disty * 2, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_LU].SetText(CDBParam.GetText(TextId.Config_BtnName_LU) + CDBParam.GetText(TextId.Config_BtnInfo_LU));

			//小パネル：LD
			m_DispObj[(int)DispObjId.Font_Text_Btn_LD].OnInit_Font(fntList, FontType.S22, true, px + distx * 0, py + disty * 3, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_LD].SetText(CDBParam.GetText(TextId.Config_BtnName_LD) + CDBParam.GetText(TextId.Config_BtnInfo_LD));

			//小パネル：RL
			m_DispObj[(int)DispObjId.Font_Text_Btn_RL].OnInit_Font(fntList, FontType.S22, true, px + distx * 1, py + disty * 0, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_RL].SetText(CDBParam.GetText(TextId.Config_BtnName_RL) + CDBParam.GetText(TextId.Config_BtnInfo_RL));

			//小パネル：RD
			m_DispObj[(int)DispObjId.Font_Text_Btn_RD].OnInit_Font(fntList, FontType.S22, true, px + distx * 1, py + disty * 1, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_RD].SetText(CDBParam.GetText(TextId.Config_BtnName_RD) + CDBParam.GetText(TextId.Config_BtnInfo_RD));

			//小パネル：RU
			m_DispObj[(int)DispObjId.Font_Text_Btn_RU].OnInit_Font(fntList, FontType.S22, true, px + distx * 1, py + disty * 2, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_RU].SetText(CDBParam.GetText(TextId.Config_BtnName_RU) + CDBParam.GetText(TextId.Config_BtnInfo_RU));

			//小パネル：RR
			m_DispObj[(int)DispObjId.Font_Text_Btn_RR].OnInit_Font(fntList, FontType.S22, true, px + distx * 1, py + disty * 3, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_RR].SetText(CDBParam.GetText(TextId.Config_BtnName_RR) + CDBParam.GetText(TextId.Config_BtnInfo_RR));

			//小パネル：L1
			m_DispObj[(int)DispObjId.Font_Text_Btn_L1].OnInit_Font(fntList, FontType.S22, true, px + distx * 2, py + disty * 0, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_L1].SetText(CDBParam.GetText(TextId.Config_BtnName_L1) + CDBParam.GetText(TextId.Config_BtnInfo_L1));

			//小パネル：R1
			m_DispObj[(int)DispObjId.Font_Text_Btn_R1].OnInit_Font(fntList, FontType.S22, true, px + distx * 2, py + disty * 1, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_R1].SetText(CDBParam.GetText(TextId.Config_BtnName_R1) + CDBParam.GetText(TextId.Config_BtnInfo_R1));

			//小パネル：Start
			m_DispObj[(int)DispObjId.Font_Text_Btn_Start].OnInit_Font(fntList, FontType.S22, true, px + distx * 2, py + disty * 2, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_Start].SetText(CDBParam.GetText(TextId.Config_BtnName_Start) + CDBParam.GetText(TextId.Config_BtnInfo_Start));

			//小パネル：Select
			m_DispObj[(int)DispObjId.Font_Text_Btn_Select].OnInit_Font(fntList, FontType.S22, true, px + distx * 2, py + disty * 3, true, true, false);
			m_DispObj[(int)DispObjId.Font_Text_Btn_Select].SetText(CDBParam.GetText(TextId.Config_BtnName_Select) + CDBParam.GetText(TextId.Config_BtnInfo_Select));
		}

		//割り当て値
		{
			px = 558.0F;
			py = 144.0F;

			// The assigned-code texts sit in the middle of the second-tab buttons, for example 558
			// = 488 + 140 / 2 and 144 = 110 + 68 / 2. Their text is filled in by UpdateSprite.
			m_DispObj[(int)DispObjId.Font_Value_Btn_Decide].OnInit_Font(fntList, FontType.S22, true, px + distx * 0, py, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_Cancel].OnInit_Font(fntList, FontType.S22, true, px + distx * 1, py, true, true, false);

			px = 246.0F;
			py = 220.0F;

			m_DispObj[(int)DispObjId.Font_Value_Btn_LL].OnInit_Font(fntList, FontType.S22, true, px + distx * 0, py + disty * 0, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_LR].OnInit_Font(fntList, FontType.S22, true, px + distx * 0, py + disty * 1, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_LU].OnInit_Font(fntList, FontType.S22, true, px + distx * 0, py + disty * 2, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_LD].OnInit_Font(fntList, FontType.S22, true, px + distx * 0, py + disty * 3, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_RL].OnInit_Font(fntList, FontType.S22, true, px + distx * 1, py + disty * 0, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_RD].OnInit_Font(fntList, FontType.S22, true, px + distx * 1, py + disty * 1, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_RU].OnInit_Font(fntList, FontType.S22, true, px + distx * 1, py + disty * 2, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_RR].OnInit_Font(fntList, FontType.S22, true, px + distx * 1, py + disty * 3, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_L1].OnInit_Font(fntList, FontType.S22, true, px + distx * 2, py + disty * 0, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_R1].OnInit_Font(fntList, FontType.S22, true, px + distx * 2, py + disty * 1, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_Start].OnInit_Font(fntList, FontType.S22, true, px + distx * 2, py + disty * 2, true, true, false);
			m_DispObj[(int)DispObjId.Font_Value_Btn_Select].OnInit_Font(fntList, FontType.S22, true, px + distx * 2, py + disty * 3, true, true, false);
		}

		//カーソル
		m_CursorFrame = new CCursorFrame();
		// The cursor frame is created last. The ChangeGroup and ChangeCategory calls that follow
		// InitSprite in load step 200 need it to exist.
		m_CursorFrame.OnInit(CCursorFrame.Type.Common, SpriteListId.System_Interface_Low_1);
	}

	///<summary>
	///スプライト終了
	///</summary>
	private void ExitSprite(){
		// Each step checks for null, so OnExit also works when loading ended before InitSprite
		// ran.
		if(m_DispObj != null){
			for(int i = 0; i < m_DispObj.Length; i ++){
				m_DispObj[i].OnExit();
				m_DispObj[i] = null;
			}
			m_DispObj = null;
		}

		//カーソルフレーム
		if(m_CursorFrame != null){
			m_CursorFrame.OnExit();
			m_CursorFrame = null;
		}
	}

	///<summary>
	///スプライト更新
	///</summary>
	private void UpdateSprite(){
		// Rebuilds visibility, colour and text of every option from the current tab and the stored
		// configuration; it can be called repeatedly and keeps no state of its own.
		CConfigData configData = CConfigData.GetInstance();

		bool bCfg1 = m_Category == CTask_Config.Category.Config1;
		// First-tab panels (backgrounds and buttons) are visible only on that tab, chosen by the
		// DispObjId range from Panel_Bg_VolumeBgm to Panel_Btn_ButtonConfig_2.
		for(int i = (int)DispObjId.Panel_Bg_VolumeBgm; i <= (int)DispObjId.Panel_Btn_ButtonConfig_2; i ++){
			m_DispObj[(int)i].SetVisible(bCfg1);
		}

		//カテゴリが大きく変わったのなら
		bool bCfg2 = m_Category == CTask_Config.Category.Config2;
		// The second-tab panels are shown on that tab only, by the same range technique.
		for(int i = (int)DispObjId.Panel_Bg_Btn_Decide; i <= (int)DispObjId.Panel_Btn_Btn_Select; i ++){
			m_DispObj[(int)i].SetVisible(bCfg2);
		}

		//カスタムコンフィグか
		if(bCfg2 == true){
			bool bCustomInput = configData.GetInputConfig() == InputConfig.Custom;
			// Outside the Custom preset the second tab's buttons and texts are tinted light gray,
			// and with Custom they are white.
			for(int i = (int)DispObjId.Panel_Btn_Btn_Decide; i <= (int)DispObjId.Panel_Btn_Btn_Select; i ++){
				m_DispObj[(int)i].SetColor(bCustomInput == false ? LibDef.COLOR_LIGHT_GRAY : LibDef.COLOR_WHITE);
			}
			for(int i = (int)DispObjId.Font_Text_Btn_Decide; i <= (int)DispObjId.Font_Value_Btn_Select; i ++){
				m_DispObj[(int)i].SetColor(bCustomInput == false ? LibDef.COLOR_LIGHT_GRAY : LibDef.COLOR_WHITE);
			}
		}

		CVirtualPad pad = CVirtualPad.GetInstance();

		bool bCfgChange = m_Category != Category.Config2;

		// bCfgChange is the opposite of bCfg2 for two tabs, so each tab's texts show exactly when
		// its panels do.
		for(int i = (int)DispObjId.Font_Text_VolumeBgm; i <= (int)DispObjId.Font_Value_ButtonConfig_2; i ++){
			m_DispObj[(int)i].SetVisible(bCfgChange);
		}
		//持っていなければはじかれるとかはないので大丈夫！
		for(int i = (int)DispObjId.Font_Text_Btn_Decide; i <= (int)DispObjId.Font_Value_Btn_Select; i ++){
			m_DispObj[(int)i].SetVisible(bCfg2);
		}

		//ボリューム系

		int refId = (int)DispObjId.Font_Value_VolumeBgm_0;
		// The selected volume step is tinted light blue and the others white; the labels show the
		// step index 0 to 5, not the stored value of 0 to 10.
		for(int i = 0; i < (int)VolumeId.Num; i ++){
			int id = refId + i;
			bool select = i == (int)m_VolumeId_Bgm;
			m_DispObj[(int)id].SetColor(select == false ? LibDef.COLOR_WHITE : LibDef.COLOR_LIGHT_BLUE);
		}
		refId = (int)DispObjId.Font_Value_VolumeSe_0;
		for(int i = 0; i < (int)VolumeId.Num; i ++){
			int id = refId + i;
			bool select = i == (int)m_VolumeId_Se;
			m_DispObj[(int)id].SetColor(select == false ? LibDef.COLOR_WHITE : LibDef.COLOR_LIGHT_BLUE);
		}

		//画面調整
		refId = (int)DispObjId.Font_Value_ScreenFilter_1;
		for(int i = 0; i < 2; i ++){
			int id = refId + i;
			// Index 0 (On) is highlighted when the filter is enabled and index 1 (Off) otherwise,
			// matching the cursor placement in ChangeGroup.
			bool select = i == (configData.IsEnableScreenFilter() == true ? 0 : 1);
			m_DispObj[(int)id].SetColor(select == false ? LibDef.COLOR_WHITE : LibDef.COLOR_LIGHT_BLUE);
		}

		//操作パネル
		refId = (int)DispObjId.Font_Value_DispOperate_1;
		for(int i = 0; i < 2; i ++){
			int id = refId + i;
			bool select = i == (int)configData.GetOperateType();
			m_DispObj[(int)id].SetColor(select == false ? LibDef.COLOR_WHITE : LibDef.COLOR_LIGHT_BLUE);
		}

		//入力設定
		refId = (int)DispObjId.Font_Value_InputConfig_1;
		for(int i = 0; i < 3; i ++){
			int id = refId + i;
			bool select = i == (int)configData.GetInputConfig();
			m_DispObj[(int)id].SetColor(select == false ? LibDef.COLOR_WHITE : LibDef.COLOR_LIGHT_BLUE);
		}

		//ボタンコンフィグ
		bool bCustom = configData.GetInputConfig() == InputConfig.Custom;
		refId = (int)DispObjId.Font_Value_ButtonConfig_1;
		for(int i = 0; i < 2; i ++){
			int id = refId + i;
			bool select = i == (int)configData.GetButtonConfig();
			// With the Custom preset, both button-layout options are drawn in the gray variants
			// while still marking the stored choice.
			if(bCustom == true){
				m_DispObj[(int)id].SetColor(select == false ? LibDef.COLOR_GRAY : LibDef.COLOR_GRAY_LIGHT_BLUE);
			}else{
				m_DispObj[(int)id].SetColor(select == false ? LibDef.COLOR_WHITE : LibDef.COLOR_LIGHT_BLUE);
			}
		}

		//以下、メニューバーオブジェクトのフォント

		//カテゴリ
		m_DispObj[(int)DispObjId.Font_Text_VolumeBgm]	.SetText(CDBParam.GetText(TextId.Config_VolumeBgm));	//BGM音量
		// Row labels and option texts are rewritten on every refresh from the text database.
		m_DispObj[(int)DispObjId.Font_Text_VolumeSe]	.SetText(CDBParam.GetText(TextId.Config_VolumeSe));	//SE音量
		m_DispObj[(int)DispObjId.Font_Text_ScreenFilter].SetText(CDBParam.GetText(TextId.Config_ScreenFilter));	//画面フィルタ
		m_DispObj[(int)DispObjId.Font_Text_DispOperate]	.SetText(CDBParam.GetText(TextId.Config_DispOperate));	//操作パネル
		m_DispObj[(int)DispObjId.Font_Text_InputConfig]	.SetText(CDBParam.GetText(TextId.Config_InputConfig));	//入力設定
		m_DispObj[(int)DispObjId.Font_Text_ButtonConfig].SetText(CDBParam.GetText(TextId.Config_ButtonConfig));	//ボタン設定

		//値

		m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_0].SetText("０");
		m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_1].SetText("１");
		m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_2].SetText("２");
		m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_3].SetText("３");
		m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_4].SetText("４");
		m_DispObj[(int)DispObjId.Font_Value_VolumeBgm_5].SetText("５");
		m_DispObj[(int)DispObjId.Font_Value_VolumeSe_0].SetText("０");
		m_DispObj[(int)DispObjId.Font_Value_VolumeSe_1].SetText("１");
		m_DispObj[(int)DispObjId.Font_Value_VolumeSe_2].SetText("２");
		m_DispObj[(int)DispObjId.Font_Value_VolumeSe_3].SetText("３");
		m_DispObj[(int)DispObjId.Font_Value_VolumeSe_4].SetText("４");
		m_DispObj[(int)DispObjId.Font_Value_VolumeSe_5].SetText("５");
		m_DispObj[(int)DispObjId.Font_Value_ScreenFilter_1].SetText(CDBParam.GetText(TextId.Config_ScreenFilter_On));
		m_DispObj[(int)DispObjId.Font_Value_ScreenFilter_2].SetText(CDBParam.GetText(TextId.Config_ScreenFilter_Off));
		m_DispObj[(int)DispObjId.Font_Value_DispOperate_1].SetText(CDBParam.GetText(TextId.Config_DispOperate_Pad));
		m_DispObj[(int)DispObjId.Font_Value_DispOperate_2].SetText(CDBParam.GetText(TextId.Config_DispOperate_TP));
		m_DispObj[(int)DispObjId.Font_Value_InputConfig_1]	.SetText(CDBParam.GetText(TextId.Config_InputConfig_XB));
		m_DispObj[(int)DispObjId.Font_Value_InputConfig_2]	.SetText(CDBParam.GetText(TextId.Config_InputConfig_PS4));
		m_DispObj[(int)DispObjId.Font_Value_InputConfig_3]	.SetText(CDBParam.GetText(TextId.Config_InputConfig_Custom));
		m_DispObj[(int)DispObjId.Font_Value_ButtonConfig_1]	.SetText(CDBParam.GetText(TextId.Config_ButtonConfig_Circle));
		m_DispObj[(int)DispObjId.Font_Value_ButtonConfig_2]	.SetText(CDBParam.GetText(TextId.Config_ButtonConfig_Cross));

		// Each assigned-code text shows the code the pad currently holds for that button,
		// converted by InputUtility.GetInputCodeString, so a capture appears once this refresh
		// runs.
		m_DispObj[(int)DispObjId.Font_Value_Btn_Decide].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.Decide)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_Cancel].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.Cancel)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_LL].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.LL)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_LR].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.LR)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_LU].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.LU)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_LD].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.LD)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_RL].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.RL)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_RD].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.RD)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_RU].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.RU)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_RR].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.RR)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_L1].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.L1)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_R1].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.R1)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_Start].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.ST)));
		m_DispObj[(int)DispObjId.Font_Value_Btn_Select].SetText(InputUtility.GetInputCodeString(pad.GetInputCode_Pad(BtnEditId.SL)));
	}


	///<summary>
	///ボリューム値の取得
	///</summary>
	private int GetVolumeValueFromVolumeId(CTask_Config.VolumeId vol_id){
		// Maps step n to 2n (0, 2, 4, 6, 8, 10). Invalid or any value outside the six steps falls
		// back to 10.
		int ret = 10;
		switch(vol_id){
		case CTask_Config.VolumeId.Volume_0:
			ret = 0;
			break;
		case CTask_Config.VolumeId.Volume_1:
			ret = 2;
			break;
		case CTask_Config.VolumeId.Volume_2:
			ret = 4;
			break;
		case CTask_Config.VolumeId.Volume_3:
			ret = 6;
			break;
		case CTask_Config.VolumeId.Volume_4:
			ret = 8;
			break;
		case CTask_Config.VolumeId.Volume_5:
			ret = 10;
			break;
		}
		return ret;
	}

	///<summary>
	///ボリュームIDの取得
	///</summary>
	private CTask_Config.VolumeId GetVolumeIdFromVolumeValue(int volValue){
		// Rounds a stored value up to the next step: 0 or less gives Volume_0, 1 or 2 gives
		// Volume_1, 7 gives Volume_4 and anything above 8 gives Volume_5.
		CTask_Config.VolumeId ret = CTask_Config.VolumeId.Volume_0;
		if(volValue <= 0){
			ret = CTask_Config.VolumeId.Volume_0;
		}else if(volValue <= 2){
			ret = CTask_Config.VolumeId.Volume_1;
		}else if(volValue <= 4){
			ret = CTask_Config.VolumeId.Volume_2;
		}else if(volValue <= 6){
			ret = CTask_Config.VolumeId.Volume_3;
		}else if(volValue <= 8){
			ret = CTask_Config.VolumeId.Volume_4;
		}else{
			ret = CTask_Config.VolumeId.Volume_5;
		}
		return ret;
	}

	///<summary>
	///ボリューム調整
	///</summary>
	private void UpdateVolume(){
		// Writes both volumes back even when only one changed, then asks the sound manager to
		// apply the new parameters.
		CConfigData configData = CConfigData.GetInstance();
		configData.SetVolume(SoundType.Bgm, GetVolumeValueFromVolumeId(m_VolumeId_Bgm));
		configData.SetVolume(SoundType.Se,  GetVolumeValueFromVolumeId(m_VolumeId_Se));
		CSoundMan.GetInstance().UpdateParam();
	}

}

}
