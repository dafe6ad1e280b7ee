/*
 * Runs a stage-select menu with three stage buttons stacked on the left, a row of three buttons
 * along the bottom, a detail panel for the highlighted stage and two wandering background
 * characters. OnInit starts loading, and OnLoad steps through m_LoadPhase 0, 100, 200 and 300 to
 * load resources, build display objects, touch boxes and NPCs, choose the starting cursor and
 * enter State.Menu. On each frame OnUpdate drives the cursor frame and the routine that matches
 * m_State. Those routines share m_Phase and m_Timer, which ChangeState resets. Picking a stage
 * rebuilds the play data from a preset in m_StageData before control passes to the next sequence.
 */
using UnityEngine;
using Telvefen.Lib;

/*
 *	イベント選択.
 */
namespace Telvefen {
    /// <summary>
    /// Overrides the CTaskBase hooks. Every display object, the cursor frame and the player-status
    /// indicator exist only from load phase 200 until OnExit, so OnUpdate and OnRender must not run
    /// before that phase.
    /// </summary>
    public class CTask_EventSelect : CTaskBase {
 
        /*
         * 定義.
         */
        // メインメニュー項目A矩形.
        private const float MENU_A_X			= 32.0f;
        /// <summary>
        /// Rectangle of the first stage button. Button i starts at MENU_A_Y + MENU_A_INTERVAL_Y *
        /// i, so with a height of 128 and a step of 132 the three buttons start at y 32, 164 and
        /// 296 with a 4-pixel gap between them. The same numbers feed the touch boxes, the panels
        /// and the cursor frame, so change them together.
        /// </summary>
        private const float MENU_A_Y			= 32.0f;
        private const float MENU_A_W			= 350.0f;
        private const float MENU_A_H			= 128.0f;
        private const float MENU_A_INTERVAL_Y	= 132.0f;
        // メインメニュー項目B矩形.
        private const float MENU_B_X			= 32.0f;
        /// <summary>
        /// Rectangle of the bottom row. Button k (Credit, Config, HowToPlay) starts at MENU_B_X +
        /// MENU_B_INTERVAL_X * k, which gives x 32, 212 and 392 with a 10-pixel gap between the
        /// 170-wide boxes.
        /// </summary>
        private const float MENU_B_Y			= 432.0f;
        private const float MENU_B_W			= 170.0f;
        private const float MENU_B_H			= 96.0f;
        private const float MENU_B_INTERVAL_X	= 180.0f;
        // 純粋演出用.
        private const float TITLE_FADE_TIME			= 0.25f;
        private const float TITLE_WAIT_TIME			= 0.25f;
        private const float TITLE_MOVE_TIME			= 0.25f;
        private const float MENU_WAIT_TIME			= 0.5f;
        /// <summary>
        /// LOAD_WAIT_TIME and CLOSE_WAIT_TIME are the pauses counted down in Menu phases 301 and
        /// 401 before the screen fades and the sequence changes.
        /// </summary>
        private const float LOAD_WAIT_TIME			= 0.1f;
        private const float CLOSE_WAIT_TIME			= 0.1f;
        /// <summary>
        /// Home positions of the two background NPCs. UpdateNpc walks Emil back to EMIL_X and
        /// EMIL_Y, and Fizz back to x 0 and FIZZ_Y, after each trip.
        /// </summary>
        private const int EMIL_X = 150;
        private const int EMIL_Y = 80;
        private const int FIZZ_X = 0;
        private const int FIZZ_Y = -58;

        /// <summary>
        /// Duration of the m_Itpl run that fades the cursor frame when the quit question opens, and
        /// that brings it back when the question closes.
        /// </summary>
        private const float CONFIRM_FADE_TIME		= 0.1f;

        // カーソルフレーム矩形.
        private const float DETAIL_INFO_POS_X_1		= 604.0f;
        private const float DETAIL_INFO_POS_Y_1		= 184.0f;
        /// <summary>
        /// Position 1 above places the player-status indicator. Position 2 places the detail panel,
        /// whose text lines UpdateInfo lays out from its own start point of 602, 284.
        /// </summary>
        private const float DETAIL_INFO_POS_X_2		= 594.0f;
        private const float DETAIL_INFO_POS_Y_2		= 276.0f;

        /// <summary>
        /// The detail panel has a fixed width, and UpdateInfo computes its height from the number
        /// of visible rows. The alpha value is shared by that panel and the indicator's panel.
        /// </summary>
        private const float DETAIL_PANEL_W		= 358.0f;
        private const float DETAIL_PANEL_ALPHA		= 0.8f;


        /*
         * メンバ変数.
         */
        // 状態.
        private State m_State = State.Invalid;
        /// <summary>
        /// Starts as Invalid, so the first ChangeCursor call from OnLoad never hits the same-cursor
        /// early return.
        /// </summary>
        private CursorId m_Cursor = CursorId.Invalid;
        /// <summary>
        /// Step number inside the current state's routine. Each routine gives the values its own
        /// meaning, and ChangeState resets the step to 0.
        /// </summary>
        private int m_Phase = 0;
        /// <summary>
        /// Counts up or down depending on the phase. ChangeState sets it back to zero.
        /// </summary>
        private float m_Timer = 0.0f;
        private float m_AlphaAngle = 0.0f;

        /// <summary>
        /// Index into m_StageData for the highlighted stage button, or -1 while the cursor is on
        /// the bottom row. UpdateInfo uses it to decide whether to fill or hide the detail panel.
        /// </summary>
        private int m_FileIndex = -1;

        // スプライトデータ.
        private CDispObject[] m_DispObj = null;
        private CCursorFrame m_CursorFrame = null;
        /// <summary>
        /// OnUpdate sets the cursor frame's alpha to 1 minus this value, and the confirmation
        /// routine drives it to fade the cursor frame while the quit question is shown.
        /// </summary>
        private CInterpolate m_Itpl = new CInterpolate();

        // インディケータ.
        private CIndicator_PlayerStatus m_Indicator_PlayerStatus = null;

        /// <summary>
        /// Consecutive taps inside touch box 07. Ten in a row toggle the FPS display flag, and a
        /// tap anywhere else resets the count.
        /// </summary>
        private int m_DispFpsCount = 0;
        /// <summary>
        /// Seconds that the SL button has been held without release. Once the time passes 10, it
        /// toggles the same FPS flag.
        /// </summary>
        private float m_DispFpsTimer = 0.0f;

        // 遷移情報.
        private SequenceId m_NextSequence = SequenceId.Invalid;

        // 背景NPC.
        private CObject_Npc m_NpcEmil = null;
        /// <summary>
        /// Both NPCs are created in load phase 200. Their phase and timer are stored on the objects
        /// themselves and are advanced by UpdateNpc.
        /// </summary>
        private CObject_Npc m_NpcFizz = null;

        /// <summary>
        /// Effect attached to Emil through SetRideObject. It is started only from Emil's phase 206.
        /// </summary>
        private CObject_Effect m_Effect = null;

        // 装備データ.
        private StageData[] m_StageData = new StageData[3];

        /*
            * カーソルボタン.
            */
        private class BtnAssign {
            public const int Item1 = (int)CursorId.Item1 + 25;
            public const int Item2 = (int)CursorId.Item2 + 25;
            public const int Item3 = (int)CursorId.Item3 + 25;
            public const int Credit = (int)CursorId.Credit + 25;
            public const int Config = (int)CursorId.Config + 25;
            public const int HowToPlay = (int)CursorId.HowToPlay + 25;
            public const int DispFps = HowToPlay + 1;
        }


        /*
         * メソッド.
         */
        // コンストラクタ.
        public CTask_EventSelect()
        {
            // 装備データ設定.
            m_StageData = new StageData[3];
            // Each slot gets its own StageData before the presets below are written, so every
            // slot's stone and skill arrays already exist.
            int i;
            for (i = 0; i < m_StageData.Length; i++) {
                m_StageData[i] = new StageData();
            }

            // ステージ１
            int index = 0;
            StageData d = m_StageData[index];
            // Each preset fills stone slots in order through the post-incremented s. Slots that
            // are not reached keep ItemId.Invalid, and SetupEquip turns them into empty items.
            // m_SkillId is indexed by ActionGrade's integer value, so the slot order here must
            // follow that enum's numbering.
            int s = 0;
            d.m_StageId = StageId.S1A4;
            d.m_MapId = MapId.S1A4P1;
            d.m_DiffType = DifficultyType.Normal;
            d.m_ItemId_Weapon = ItemId.Globe_02_UC;
            d.m_StoneData[s].m_ItemId = ItemId.Stone_HpRecoveryA;
            d.m_StoneData[s++].m_Param = 0.0f;  // HP回復

            d.m_StoneData[s].m_ItemId = ItemId.Stone_SkillBoostA_G1;
            d.m_StoneData[s++].m_Param = 0.5f;
            d.m_ExpendItemId = ExpendItemId.Herb;
            d.m_SkillId[0] = SkillId.MagicRay_Lv1;
            d.m_SkillId[1] = SkillId.FlameLance_Lv1;
            d.m_SkillId[2] = SkillId.IceWall_Lv1;
            d.m_SkillId[3] = SkillId.Lightning_Lv2;
            // index moves on after each preset, so the next block writes the next array slot. The
            // array index matches CursorId.Item1 to Item3.
            index++;
            // ステージ２.
            d = m_StageData[index];
            // The second and third presets fill four stone slots each, and the first fills two.
            // UpdateInfo lists only the first four slots.
            s = 0;
            d.m_StageId = StageId.S2A4;
            d.m_MapId = MapId.S2A4P1;
            d.m_DiffType = DifficultyType.Normal;
            d.m_ItemId_Weapon = ItemId.Globe_05_C;
            d.m_StoneData[s].m_ItemId = ItemId.Stone_MpPlus;
            d.m_StoneData[s++].m_Param = 0.9f;
            d.m_StoneData[s].m_ItemId = ItemId.Stone_HpRecoveryA;
            d.m_StoneData[s++].m_Param = 0.25f; // HP回復

            d.m_StoneData[s].m_ItemId = ItemId.Stone_SkillBoostA_G1;
            d.m_StoneData[s++].m_Param = 0.75f;

            d.m_StoneData[s].m_ItemId = ItemId.Stone_SkillBoostA_G1;
            d.m_StoneData[s++].m_Param = 0.75f;

            d.m_ExpendItemId = ExpendItemId.Potion;
            d.m_SkillId[0] = SkillId.IceNeedle_Lv2;
            d.m_SkillId[1] = SkillId.DiamondDust_Lv2;
            d.m_SkillId[2] = SkillId.Explode_Lv2;
            d.m_SkillId[3] = SkillId.GravityField_Lv2;
            index++;
            // ステージ３
            d = m_StageData[index];
            s = 0;
            d.m_StageId = StageId.S3A6;
            d.m_MapId = MapId.S3A6P1;
            d.m_DiffType = DifficultyType.Normal;
            d.m_ItemId_Weapon = ItemId.Globe_05_UC;
            d.m_StoneData[s].m_ItemId = ItemId.Stone_HpRecoveryA;
            d.m_StoneData[s++].m_Param = 0.25f; // HP回復
            d.m_StoneData[s].m_ItemId = ItemId.Stone_MpRecoveryA;
            d.m_StoneData[s++].m_Param = 0.75f; // MP回復
            d.m_StoneData[s].m_ItemId = ItemId.Stone_MpBoost;
            d.m_StoneData[s++].m_Param = 0.5f;
            d.m_StoneData[s].m_ItemId = ItemId.Stone_AddIntA;
            d.m_StoneData[s++].m_Param = 1.0f;  // 賢さ
            d.m_ExpendItemId = ExpendItemId.Carrot;
            d.m_SkillId[0] = SkillId.FireBall_Lv2;
            d.m_SkillId[1] = SkillId.ThunderBlade_Lv2;
            d.m_SkillId[2] = SkillId.IceWall_Lv3;
            d.m_SkillId[3] = SkillId.BurstBomb_Lv3;
            index++;
        }

        // 初期化.
        public override void OnInit()
        {
            // After the base init, LoadStart begins the load that OnLoad then walks through
            // m_LoadPhase.
            base.OnInit();
            LoadStart();
        }

        // 終了.
        public override void OnExit()
        {
            // Display objects are released first, then the NPCs and the effect. Their references
            // are set to null, and the null checks in UpdateNpc and OnRender rely on that.
            ExitSprite();

            if (m_NpcEmil != null) {
                m_NpcEmil.OnExit();
                m_NpcEmil = null;
            }
            if (m_NpcFizz != null) {
                m_NpcFizz.OnExit();
                m_NpcFizz = null;
            }
            if (m_Effect != null) {
                // The effect is aborted before its OnExit, so a running effect is stopped before
                // it is torn down.
                m_Effect.AbortEffect();
                m_Effect.OnExit();
                m_Effect = null;
            }

            CSpriteMan sman = CSpriteMan.GetInstance();
            // Sprite lists and textures registered under ResourceCategory.Sequence, including the
            // title logo and its list from OnLoad, are released by category rather than one by
            // one.
            sman.DeleteSpriteListFromResCtg((int)ResourceCategory.Sequence);

            CTextureMan tman = CTextureMan.GetInstance();
            tman.DeleteTextureFromResCtg((int)ResourceCategory.Sequence);

            CSoundMan smng = CSoundMan.GetInstance();
            // BGM is stopped and unloaded only when none is playing. This mirrors OnLoad, which
            // loads and starts music only when none is playing, so a track that is still playing
            // is left as it is.
            if (!smng.IsPlayingBgmAll()) {
                smng.StopBgmAll(0.0f);
                smng.UnloadBgmAll();
            }

            base.OnExit();
        }

        // ロード.
        public override void OnLoad()
        {
            // Does one step per call while loading. A step that must wait simply leaves
            // m_LoadPhase unchanged and is retried on the next call.
            if (!IsLoading()) {
                return;
            }

            base.OnLoad();

            CTextureMan tman = CTextureMan.GetInstance();
            CConfigData cfg = CConfigData.GetInstance();

            switch (m_LoadPhase) {
            case 0:
                    {
                        // The logo file is chosen by the configured language id. Phase 100 builds
                        // the same path again to look up the texture handle, so the two strings
                        // must stay identical.
                        string path = "Graphics/Title/logo_title_" + cfg.GetLanguageId().ToString();
                        tman.CreateTextureFromFileName(
                            (int)ResourceCategory.Sequence,
                            path);
                        CSoundMan smng = CSoundMan.GetInstance();
                        // Music is loaded only when nothing is playing, so returning from a
                        // sequence that kept its music going does not reload it.
                        if (!smng.IsPlayingBgmAll()) {
                            smng.LoadBgm(BgmId.Town_3);
                        }
                        m_LoadPhase = 100; 
                    }
                    break;
            case 100:
                // Waits until every pending texture and the BGM report ready before it asks for
                // the logo's texture handle.
                if (tman.IsReadyAll() && CSoundMan.GetInstance().IsReadyBgm()) {
                    string path = "Graphics/Title/logo_title_" + cfg.GetLanguageId().ToString();

                    CSpriteMan sman = CSpriteMan.GetInstance();
                    // Creates the Main_Title_Low sprite list on the logo texture. InitSprite's
                    // title logo sprite draws from this list, so it must exist before phase 200.
                    sman.CreateSpriteList(
                            (int)ResourceCategory.Sequence,
                            SpriteListId.Main_Title_Low,
                            CCameraMan.Type.Main,
                            CSpriteList.Type.Normal,
                            tman.GetTexHandleFromFileName(path),
                            8);
                    m_LoadPhase = 200;
                }
                break;
            case 200:
                    {
                        // The previous sequence is read here so the cursor can be placed on the
                        // button that led away from this screen.
                        SequenceId seq_prev = CSequenceMan.GetInstance().GetSequenceId_Prev();

                        CSoundMan smng = CSoundMan.GetInstance();
                        if (!smng.IsPlayingBgmAll()) {
                            // Starts the BGM loaded in phase 0, but only if nothing is already
                            // playing, so continuing music is not restarted.
                            smng.PlayBgm(0, 1.0f, true);
                        }

                        // 仮想コントローラの設定.
                        SetupVirtualPad();

                        // スプライト初期化.
                        InitSprite();

                        // SetupVirtualPad and InitSprite must run before ChangeCursor and
                        // ChangeState below, because those move the cursor frame, fill the detail
                        // text and enable the touch boxes.
                        CScreenFilter filter = CScreenFilter.GetInstance();
                        // The low-layer filter is cleared, and the whole-screen filter starts
                        // fully opaque and fades out over TITLE_FADE_TIME to reveal the menu.
                        filter.SetAlpha(CScreenFilter.Type.Low, 0.0f);
                        filter.SetAlpha(CScreenFilter.Type.All, 1.0f);
                        filter.StartFadeOut_Time(
                                    CScreenFilter.Type.All,
                                    TITLE_FADE_TIME);

                        CSystem.GetInstance().SetBackGoundColor(0.0f, 0.0f, 0.0f);  // 黒で初期化

                        // Both NPCs get the same setup: init, start, placement at the home
                        // position, SubID 0 and AbortEvent. From then on UpdateNpc drives their
                        // movement.
                        m_NpcEmil = new CObject_Npc();
                        m_NpcEmil.SetObjectId(ObjectId.NPC_EMIL);
                        m_NpcEmil.OnInit();
                        m_NpcEmil.OnStart();
                        m_NpcEmil.SetPos(EMIL_X, EMIL_Y);
                        m_NpcEmil.SetSubID(0);   // カメラに移っているNPCと違うタイプの人を設定
                        m_NpcEmil.AbortEvent();
                        m_NpcFizz = new CObject_Npc();
                        m_NpcFizz.SetObjectId(ObjectId.NPC_FIZZ);
                        m_NpcFizz.OnInit();
                        m_NpcFizz.OnStart();
                        m_NpcFizz.SetPos(FIZZ_X, FIZZ_Y);
                        m_NpcFizz.SetSubID(0);   // カメラに移っているNPCと違うタイプの人を設定
                        m_NpcFizz.AbortEvent();

                        // Emilにお花をつける.
                        m_Effect = new CObject_Effect();
                        m_Effect.SetObjectId(ObjectId.EFFECT_COMMON);
                        m_Effect.SetSubID(82);
                        m_Effect.OnInit();
                        // The effect is offset 64 along the third axis and rides on Emil, so it
                        // follows Emil's moves. It is started later from Emil's phase 206.
                        m_Effect.SetPosOffset(0, 0, 64);
                        m_Effect.SetRideObject(m_NpcEmil);

                        // 外部から戻ってきた場合は進行に合わせたカーソル位置.
                        CursorId cursor = CursorId.Invalid;
                        // Returning from Credit, Config or HowToPlay highlights the button that
                        // led there. Any other previous sequence starts on the first stage.
                        switch (seq_prev) {
                        case SequenceId.Credit:
                            cursor = CursorId.Credit;
                            break;
                        case SequenceId.Config:
                            cursor = CursorId.Config;
                            break;
                        case SequenceId.HowToPlay:
                            cursor = CursorId.HowToPlay;
                            break;
                        default:
                            cursor = CursorId.Item1;
                            break;
                        }
                        // With bNow set to true, the frame is placed at once and no cursor sound
                        // plays. Because m_Cursor starts as Invalid, this call always goes
                        // through, and it also fills the detail panel for the starting cursor.
                        ChangeCursor(cursor,true);

                        // 状態遷移.
                        ChangeState(State.Menu);

                        // Phase 300 calls LoadEnd on the next call, which finishes the load.
                        m_LoadPhase = 300;
                    }
                    break;
            case 300:
                LoadEnd();
                break;
            }
        }

        // 更新.
        public override void OnUpdate()
        {
            // Relies on load phase 200 having run, because the cursor frame and the indicator are
            // used here without null checks.
            base.OnUpdate();

            // カーソルは常時動かす.
            m_CursorFrame.SetAlpha(1.0f - m_Itpl.GetValue());
            // The alpha set just above uses m_Itpl's value from the previous frame, because
            // m_Itpl.OnUpdate runs further down. A value of 0 leaves the cursor opaque, and a
            // value of 1 hides it.
            m_CursorFrame.OnUpdate();
            // インディケータの更新.
            m_Indicator_PlayerStatus.OnUpdate();

            // フェードなど.
            m_Itpl.OnUpdate();

            // Only Menu and ConfirmQuit have a routine here, and any other State value does
            // nothing. The background NPCs and the effect keep updating in every state.
            switch (m_State) {
            case State.Menu:
                UpdateState_Menu();
                break;
            case State.ConfirmQuit:
                UpdateState_Confirm();
                break;
            }

            // 背景NPC.
            UpdateNpc(m_NpcEmil);
            UpdateNpc(m_NpcFizz);

            if (m_Effect != null) {
                m_Effect.OnUpdatePre();
                m_Effect.OnUpdatePost();
            }
        }

        // 描画.
        public override void OnRender()
        {
            base.OnRender();

            // Draws every display object in DispObjId order, then the cursor frame, the indicator,
            // the NPCs and the effect.
            for (int i = 0; i < (int)DispObjId.Num; i++) {
                m_DispObj[i].OnRender();
            }

            m_CursorFrame.OnRender();
            // インディケータの描画.
            m_Indicator_PlayerStatus.OnRender();

            if (m_NpcEmil != null) {
                m_NpcEmil.OnRender();
            }
            if (m_NpcFizz != null) {
                m_NpcFizz.OnRender();
            }

            if (m_Effect != null) {
                m_Effect.OnRender();
            }
        }

        // 仮想コントローラの設定.
        private void SetupVirtualPad()
        {
            CVirtualPad vpad = CVirtualPad.GetInstance();
            // Clears all earlier boxes so that only this screen's seven boxes respond. Boxes 01 to
            // 03 and 04 to 06 repeat the panel rectangles from InitSprite exactly, so a touch hits
            // whichever panel is drawn at that spot.
            vpad.ClearButtonDataAll();
            vpad.SetButtonData_Box(
                BtnId.Common_01,
                MENU_A_X,
                MENU_A_Y,
                MENU_A_W,
                MENU_A_H);
            vpad.SetButtonData_Box(
                BtnId.Common_02,
                MENU_A_X,
                MENU_A_Y + MENU_A_INTERVAL_Y,
                MENU_A_W,
                MENU_A_H);
            vpad.SetButtonData_Box(
                BtnId.Common_03,
                MENU_A_X,
                MENU_A_Y + MENU_A_INTERVAL_Y * 2.0f,
                MENU_A_W,
                MENU_A_H);
            vpad.SetButtonData_Box(
                BtnId.Common_04,
                MENU_B_X,
                MENU_B_Y,
                MENU_B_W,
                MENU_B_H);
            vpad.SetButtonData_Box(
                BtnId.Common_05,
                MENU_B_X + MENU_B_INTERVAL_X,
                MENU_B_Y,
                MENU_B_W,
                MENU_B_H);
            vpad.SetButtonData_Box(
                BtnId.Common_06,
                MENU_B_X + MENU_B_INTERVAL_X * 2.0f,
                MENU_B_Y,
                MENU_B_W,
                MENU_B_H);
            // Box 07 is a 64-pixel square near the top-left corner with no panel drawn over it.
            // UpdateState_Menu counts taps on it for the FPS toggle.
            vpad.SetButtonData_Box(
                BtnId.Common_07,
                8,
                8,
                64,
                64);

            // Turns off the debug outlines. Whether each box responds is set separately in
            // ChangeState.
            vpad.SetDebugDrawFlagAll(false);
        }

        // スプライト初期化.
        private void InitSprite()
        {
            // Every slot is constructed first so later calls can index any DispObjId. Each slot is
            // then set up as a panel, a sprite or a font text.
            m_DispObj = new CDispObject[(int)DispObjId.Num];
            for (int i = 0; i < m_DispObj.Length; i++) {
                m_DispObj[i] = new CDispObject();
            }

            // インフォメーション領域.
            m_DispObj[(int)DispObjId.Panel_Btn_Info].OnInit_Panel(
                   SpriteListId.System_Interface_High_1,
                   PanelType.CommonPanelA,
                   0.0f,
                   0.0f,
                   0.0f,
                   0.0f);

            // ボタン表示.
            m_DispObj[(int)DispObjId.Panel_Btn_Item1].OnInit_Panel(
                SpriteListId.System_Interface_High_1,
                PanelType.CommonPanelB,
                MENU_A_X,
                MENU_A_Y,
                MENU_A_W,
                MENU_A_H);
            // Stage panels use the MENU_A layout with the same row formula as the touch boxes and
            // the cursor frame.
            m_DispObj[(int)DispObjId.Panel_Btn_Item2].OnInit_Panel(
                SpriteListId.System_Interface_High_1,
                PanelType.CommonPanelB,
                MENU_A_X,
                MENU_A_Y + MENU_A_INTERVAL_Y,
                MENU_A_W,
                MENU_A_H);
            m_DispObj[(int)DispObjId.Panel_Btn_Item3].OnInit_Panel(
                SpriteListId.System_Interface_High_1,
                PanelType.CommonPanelB,
                MENU_A_X,
                MENU_A_Y + MENU_A_INTERVAL_Y * 2.0f,
                MENU_A_W,
                MENU_A_H);
            m_DispObj[(int)DispObjId.Panel_Btn_Credit].OnInit_Panel(
                SpriteListId.System_Interface_High_1,
                PanelType.CommonPanelB,
                MENU_B_X,
                MENU_B_Y,
                MENU_B_W,
                MENU_B_H);
            m_DispObj[(int)DispObjId.Panel_Btn_Config].OnInit_Panel(
                SpriteListId.System_Interface_High_1,
                PanelType.CommonPanelB,
                MENU_B_X + MENU_B_INTERVAL_X,
                MENU_B_Y,
                MENU_B_W,
                MENU_B_H);
            m_DispObj[(int)DispObjId.Panel_Btn_HowToPlay].OnInit_Panel(
                SpriteListId.System_Interface_High_1,
                PanelType.CommonPanelB,
                MENU_B_X + MENU_B_INTERVAL_X * 2.0f,
                MENU_B_Y,
                MENU_B_W,
                MENU_B_H);

            // スプライト領域.
            for (int i = 0; i < m_StageData.Length; i++) {
                // Underline for stage row i at x 44 and y 32 + 132 * i + 108, which is 140, 272
                // and 404 for the three rows, with a size of 192 by 8.
                m_DispObj[(int)DispObjId.Panel_Line_Item1 + i].OnInit_Panel(
                    SpriteListId.System_Interface_High_1,
                    PanelType.TitleBgLine,
                        32.0f + 12.0f,
                        32.0f + MENU_A_INTERVAL_Y * i + 104.0f + 4.0f,
                    192,
                        8
                    );
            }

            // 詳細情報.
            m_DispObj[(int)DispObjId.Panel_Detail].OnInit_Panel(
                SpriteListId.System_Interface_High_1,
                PanelType.CommonPanelA,
                DETAIL_INFO_POS_X_2,
                DETAIL_INFO_POS_Y_2,
                0.0f,
                0.0f);
            // The detail panel is created with zero size at position 2. UpdateInfo sets its size
            // once it knows how many rows to show.
            m_DispObj[(int)DispObjId.Panel_Detail].SetAlpha(DETAIL_PANEL_ALPHA);

            Vector4 box = Work.Vector4.work1;
            box.x = 0.0f;
            box.y = 0.0f;
            box.z = 0.0f;
            box.w = MENU_A_H;

            m_DispObj[(int)DispObjId.Spr_Bg].OnInit_Sprite(
                SpriteListId.SystemBg,
                SpriteDataId.CommonBg);

            // The title logo draws from the Main_Title_Low list that load phase 100 created on the
            // language-specific texture.
            m_DispObj[(int)DispObjId.Spr_Logo_Title].OnInit_Sprite(
                    SpriteListId.Main_Title_Low,
                    SpriteDataId.Title_Logo_Title);
            m_DispObj[(int)DispObjId.Spr_Logo_Title].SetScale(0.5f);  //224 * 0.5f = 112
            m_DispObj[(int)DispObjId.Spr_Logo_Title].SetPos(540, -56);

            // Stage images sit at x 168 and step 132 in y (40, 172, 304), the same step as
            // MENU_A_INTERVAL_Y.
            m_DispObj[(int)DispObjId.Spr_Btn_Item1].OnInit_Sprite(
                   SpriteListId.System_Interface_High_1,
                   SpriteDataId.StageSelect_Image_S1,
                   168.0f,
                   40.0f);
            m_DispObj[(int)DispObjId.Spr_Btn_Item2].OnInit_Sprite(
                   SpriteListId.System_Interface_High_1,
                   SpriteDataId.StageSelect_Image_S2,
                   168.0f,
                   172.0f);
            m_DispObj[(int)DispObjId.Spr_Btn_Item3].OnInit_Sprite(
                   SpriteListId.System_Interface_High_1,
                   SpriteDataId.StageSelect_Image_S3,
                   168.0f,
                   304.0f);

            // Bottom-row labels step 180 in x (117, 297, 477), the same step as MENU_B_INTERVAL_X.
            m_DispObj[(int)DispObjId.Spr_Btn_Credit].OnInit_Sprite(
                    SpriteListId.System_Interface_High_1,
                    SpriteDataId.Title_Menu_Credit,
                    117.0f,
                    480.0f);
            m_DispObj[(int)DispObjId.Spr_Btn_Config].OnInit_Sprite(
                    SpriteListId.System_Interface_High_1,
                    SpriteDataId.Title_Menu_Config,
                    297.0f,
                    480.0f);
            m_DispObj[(int)DispObjId.Spr_Btn_HowToPlay].OnInit_Sprite(
                    SpriteListId.System_Interface_High_1,
                    SpriteDataId.Title_Menu_HowToPlay,
                    477.0f,
                    480.0f);

            for (int i = 0; i < m_StageData.Length; i++) {
                // For each stage row, the time label, the rank label and the rank sprite are
                // created at the origin with a placeholder rank. They are then offset into the
                // row, and the rank sprite is replaced further down from play data.
                m_DispObj[(int)DispObjId.Spr_TimeText_Itemd1 + i].OnInit_Sprite(
                    SpriteListId.System_Interface_High_1,
                    SpriteDataId.Result_Item_ClearTime,
                    0,
                    0);
                m_DispObj[(int)DispObjId.Spr_RankText_Itemd1 + i].OnInit_Sprite(
                    SpriteListId.System_Interface_High_1,
                    SpriteDataId.Result_Item_Rank,
                    0,
                    0);
                m_DispObj[(int)DispObjId.Spr_Rank_Itemd1 + i].OnInit_Sprite(
                    SpriteListId.System_Interface_High_1,
                    SpriteDataId.Result_Rank_C,
                    0,
                    0);

                // The row baseline is 32 + 132 * i + 104. The labels sit 2 pixels above it and the
                // rank sprite 4 pixels above it, so the first row uses 134 and 132.
                m_DispObj[(int)DispObjId.Spr_TimeText_Itemd1 + i].SetPosOffset(
                    (64.0f + 8.0f), 32.0f + MENU_A_INTERVAL_Y*i + 104.0f - 2.0f);
                m_DispObj[(int)DispObjId.Spr_RankText_Itemd1 + i].SetPosOffset(
                    180.0f, 32.0f + MENU_A_INTERVAL_Y*i + 104.0f - 2.0f);
                m_DispObj[(int)DispObjId.Spr_Rank_Itemd1 + i].SetPosOffset(
                    220.0f, 32.0f + MENU_A_INTERVAL_Y*i + 104.0f - 4.0f);

                // All three row items are drawn at half scale.
                m_DispObj[(int)DispObjId.Spr_TimeText_Itemd1 + i].SetScale(0.5f);
                m_DispObj[(int)DispObjId.Spr_RankText_Itemd1 + i].SetScale(0.5f);
                m_DispObj[(int)DispObjId.Spr_Rank_Itemd1 + i].SetScale(0.5f);
            }

            // バージョン.
			float sizew = 0;
            float sizeh = 0;

            // The version label gains an extra component when the FPS display flag is on. The text
            // is set only here, so toggling the flag in the menu shows in the label only after the
            // screen is built again.
            bool dispFps = CConfigData.GetInstance().IsDispFps();
            string strPrm = "Demo";
            string strVer = dispFps ? "Ver 1.1.4.0" : "Ver 1.1.4";
            string str = strPrm + " " + strVer;
            CFont font = CFontMan.GetInstance().GetFont(1);
            // The text is measured with font 1 at scale 1.0. The width both right-aligns the label
            // and sizes its panel.
            float totalW = font.GetStringSizeW(1.0f,str,false);
            float totalH = font.GetHeight();

            // Right-aligned against 944 and bottom-aligned against 524, so x and y are those
            // limits minus the text size.
            float x = 944 - totalW;
            float y = 524-totalH;
            m_DispObj[(int)DispObjId.Font_Version].OnInit_Font(
                SpriteListId.System_Font24_High_1,
                FontType.S22,
                false,
                x,
                y,
                false,
                false,
                false);
            m_DispObj[(int)DispObjId.Font_Version].SetText(str);

            // Only one line is laid out, so sizew ends up as the text width and sizeh as the font
            // height.
            sizew = Mathf.Max(sizew, totalW);
            sizeh += totalH;

            float padding = 16;
            float panelW = sizew + padding;
            float panelH = sizeh + padding;

            // The panel reaches 8 pixels past the text on each side. For a text 200 pixels wide, x
            // is 744, panelW is 216 and panelx is 736, so the panel spans 736 to 952. The vertical
            // extent works the same way.
            float panelx = (944 - (panelW - 8));
            float panely = (524 - (panelH - 8));

            // The info panel that was created earlier with zero size gets its final rectangle and
            // alpha here, now that the text size is known.
            m_DispObj[(int)DispObjId.Panel_Btn_Info].SetPos(panelx, panely);
            m_DispObj[(int)DispObjId.Panel_Btn_Info].SetSize(panelW, panelH);
            m_DispObj[(int)DispObjId.Panel_Btn_Info].SetAlpha(0.9f);

            // ステージ情報.
            for (int i = 0; i < m_StageData.Length; i++) {
                m_DispObj[(int)DispObjId.Font_Time_Item1 + i].OnInit_Font(
                        SpriteListId.System_Font24_High_1,
                        FontType.S22,
                        false,
                        0.0f,
                        0.0f,
                        false,
                        false,
                        false);
                // Time text for row i goes at offset x 96 and y 32 + 132 * i + 94, which is 8
                // pixels above the time label's line.
                m_DispObj[(int)DispObjId.Font_Time_Item1 + i].SetPosOffset(
                        96.0f, 32.0f + MENU_A_INTERVAL_Y*i + 104.0f - 2.0f -8.0f);
            }

			// Stage name labels start at 56, 64 and move down by MENU_A_INTERVAL_Y for each stage,
			// so they track the stage buttons.
			float infoX = 56.0f;
			float infoY = 64.0f;
            m_DispObj[(int)DispObjId.Font_Info_Item1].OnInit_Font(
                       SpriteListId.System_Font24_High_1,
                       FontType.S22,
                       false,
                       infoX,
                       infoY,
                       false,
                       false,
                       false);
            m_DispObj[(int)DispObjId.Font_Info_Item1].SetText("　近所の森$（かんたん）");
            infoY += MENU_A_INTERVAL_Y;
            m_DispObj[(int)DispObjId.Font_Info_Item2].OnInit_Font(
                       SpriteListId.System_Font24_High_1,
                       FontType.S22,
                       false,
                       infoX,
                       infoY,
                       false,
                       false,
                       false);
            m_DispObj[(int)DispObjId.Font_Info_Item2].SetText(" 埃っぽい洞窟$（むずかしい）");
            infoY += MENU_A_INTERVAL_Y;
            m_DispObj[(int)DispObjId.Font_Info_Item3].OnInit_Font(
                       SpriteListId.System_Font24_High_1,
                       FontType.S22,
                       false,
                       infoX,
                       infoY,
                       false,
                       false,
                       false);
            m_DispObj[(int)DispObjId.Font_Info_Item3].SetText("　灼熱地帯$（げきムズ）");

            // Fills each stage row from saved play data for that preset's stage and difficulty.
            CPlayData play = CPlayData.GetInstance();
            for (int i = 0; i < m_StageData.Length; i++) {
                StageData d = m_StageData[i];

                // show is always true here, so every branch guarded by it runs and all row items
                // end up visible.
                bool show = true;
                bool clr = play.IsClearedStage(d.m_StageId, d.m_DiffType);

                CDispObject obj = m_DispObj[(int)DispObjId.Font_Time_Item1 + i];
                obj.SetVisible(show);
                if (clr) {
                    // The record is treated as whole seconds and split into minutes and seconds.
                    // For example, t = 125 gives min 2 and sec 5, formatted as a two-wide minute,
                    // a colon and a zero-padded second, which shows as " 2:05".
                    int t = play.GetRecordTime(d.m_StageId, d.m_DiffType);
                    int sec = t % 60;
                    int min = t / 60;

                    obj.SetText(string.Format("{0,2}:{1,2}", min, sec.ToString("D2")));
                }
                else {
                    if (show) {
                        // A stage that was never cleared on this difficulty shows dashes in place
                        // of a time.
                        obj.SetText("--:--");
                    }
                }

                obj = m_DispObj[(int)DispObjId.Spr_Rank_Itemd1 + i];
                obj.SetVisible(show);
                if (show) {
                    // Each rank nudges the sprite's position by its own amount, and B and C share
                    // the same value. Any rank outside these five keeps its current position.
                    ResultRank rank = play.GetResultRank(d.m_StageId, d.m_DiffType);
                    switch (rank) {
                    case ResultRank.RankS:
                        obj.SetPos(0,0);
                        break;
                    case ResultRank.RankA:
                        obj.SetPos(0,2);
                        break;                    
                    case ResultRank.RankB:
                        obj.SetPos(0,3);
                        break;
                    case ResultRank.RankC:
                        obj.SetPos(0,3);
                        break;
                    case ResultRank.RankD:
                        obj.SetPos(0,4);
                        break;
                    }

                    // Ranks other than D pick a sprite by offsetting Result_Rank_S by the rank's
                    // integer value, so those sprite ids must follow ResultRank's order. D uses
                    // the no-bonus sprite instead and sets the underlying sprite's scale to 0.5
                    // directly.
                    if (rank != ResultRank.RankD) {
                        obj.SetSpriteDataId(SpriteDataId.Result_Rank_S + (int)rank);
                    }
                    else {
                        obj.SetSpriteDataId(SpriteDataId.Result_No_Bnonus);
                        obj.GetSprite().SetScale(0.5f,0.5f);
                    }
                }

                // Visibility is set for all four row items together, which repeats the earlier
                // calls for the time text and the rank sprite.
                m_DispObj[(int)DispObjId.Font_Time_Item1 + i].SetVisible(show);
                m_DispObj[(int)DispObjId.Spr_TimeText_Itemd1 + i].SetVisible(show);
                m_DispObj[(int)DispObjId.Spr_RankText_Itemd1 + i].SetVisible(show);
                m_DispObj[(int)DispObjId.Spr_Rank_Itemd1 + i].SetVisible(show);
            }

            // 詳細情報.
            for (int i = (int)DispObjId.Font_Weapon; i <= (int)DispObjId.Font_Magic4; i++) {
                // The weapon, stone and magic lines are contiguous in DispObjId, so one loop
                // creates them all. Their first stacking at 24-pixel steps is replaced by
                // UpdateInfo's offsets.
                m_DispObj[i].OnInit_Font(
                    SpriteListId.System_Font24_High_1,
                    FontType.S22,
                    false,
                    300,
                    100 + 24 * (i - (int)DispObjId.Font_Weapon),
                    false,
                    false,
                    false);
            }

            // カーソル.
            m_CursorFrame = new CCursorFrame();
            // The cursor frame uses its own sprite list. ChangeCursor moves and resizes it, and
            // OnUpdate sets its alpha on every frame.
            m_CursorFrame.OnInit(
                CCursorFrame.Type.Common,
                SpriteListId.System_Interface_High_2);

            // PlayerStatus.
            m_Indicator_PlayerStatus = new CIndicator_PlayerStatus();
            m_Indicator_PlayerStatus.OnInit();
            // The indicator sits at detail position 1 and is opened and filled at once. UpdateInfo
            // later hides it when the cursor moves to the bottom row.
            m_Indicator_PlayerStatus.SetPos(
                (float)DETAIL_INFO_POS_X_1,
                (float)DETAIL_INFO_POS_Y_1);
            m_Indicator_PlayerStatus.SetPanelAlpha((float)DETAIL_PANEL_ALPHA);
            m_Indicator_PlayerStatus.Open();
            m_Indicator_PlayerStatus.SetVisible(true);
            m_Indicator_PlayerStatus.UpdateInfo();
        }

        // スプライト終了.
        private void ExitSprite()
        {
            // Each part is checked and then set to null, so a second call, or a call before
            // InitSprite, releases nothing more.
            if (m_DispObj != null) {
                for (int i = 0; i < m_DispObj.Length; i++) {
                    m_DispObj[i].OnExit();
                    m_DispObj[i] = null;
                }
                m_DispObj = null;
            }

            if (m_CursorFrame != null) {
                m_CursorFrame.OnExit();
                m_CursorFrame = null;
            }

            if (m_Indicator_PlayerStatus != null) {
                m_Indicator_PlayerStatus.OnExit();
                m_Indicator_PlayerStatus = null;
            }
        }

        // 状態切り替え.
        private void ChangeState(State state)
        {
            // Touch boxes respond only in Menu, so touching a menu button while the quit question
            // is open has no effect.
            bool validPad = (state == State.Menu);
            CVirtualPad vpad = CVirtualPad.GetInstance();
            vpad.SetValidFlag(BtnId.Common_01, validPad);
            vpad.SetValidFlag(BtnId.Common_02, validPad);
            vpad.SetValidFlag(BtnId.Common_03, validPad);
            vpad.SetValidFlag(BtnId.Common_04, validPad);
            vpad.SetValidFlag(BtnId.Common_05, validPad);
            vpad.SetValidFlag(BtnId.Common_06, validPad);
            vpad.SetValidFlag(BtnId.Common_07, validPad);

            // 終了処理.
            switch (m_State) {
            // Leave actions run for the old m_State before it is overwritten. Leaving ConfirmQuit
            // resumes the cursor frame, and entering ConfirmQuit pauses it.
            case State.ConfirmQuit:
                m_CursorFrame.Pause(false, float.NaN);
               break;
            }

            // 状態遷移.
            m_State = state;
            // Every state routine starts at phase 0 with a zero timer.
            m_Phase = 0;
            m_Timer = 0.0f;

            // 開始処理.
            switch (m_State) {
            case State.ConfirmQuit:
                m_CursorFrame.Pause(true, float.NaN);
                break;
            }
        }

        // カーソル状態切り替え.
        private void ChangeCursor(CursorId cursor, bool bNow)
        {
            // Selecting the cursor that is already current does nothing: no sound, no frame
            // movement and no detail refresh.
            if (cursor == m_Cursor) {
                return;
            }

            m_Cursor = cursor;

            float x = 0.0f;
            float y = 0.0f;
            float w = 0.0f;
            float h = 0.0f;

            switch (cursor) {
            case CursorId.Item1:
            case CursorId.Item2:
            case CursorId.Item3:
                x = MENU_A_X;
                // The enum value is used as the row number. Item1 is 0, Item2 is 1 and Item3 is 2,
                // so Item3 lands at 32 + 132 * 2 = 296.
                y = MENU_A_Y + MENU_A_INTERVAL_Y * (int)cursor;
                w = MENU_A_W;
                h = MENU_A_H;
                break;
            case CursorId.Credit:
            case CursorId.Config:
            case CursorId.HowToPlay:
                // The column is counted from Credit. Config gives 4 - 3 = 1, so x = 32 + 180 =
                // 212.
                x = MENU_B_X + MENU_B_INTERVAL_X * ((int)cursor-(int)CursorId.Credit);
                y = MENU_B_Y;
                w = MENU_B_W;
                h = MENU_B_H;
                break;
            }

            // bNow passes straight through to both the position change and the size change,
            // matching the initial placement made from OnLoad.
            m_CursorFrame.StartChange_Pos(x, y, bNow);
            m_CursorFrame.StartChange_Size(w, h, bNow);

            // SE.
            if (bNow == false) {
                // Only moves made by the player play the cursor sound. The initial placement stays
                // silent.
                CSoundMan smng = CSoundMan.GetInstance();
                smng.PlaySe(SeId.Cursor_1, 1.0f);
            }

            // Stage buttons map to preset indices 0 to 2. Bottom-row buttons give -1, which makes
            // SetupEquip do nothing and makes UpdateInfo hide the detail parts.
            if((int)cursor >= 0 &&(int)cursor < 3)
                m_FileIndex =(int)cursor;
            else
                m_FileIndex = -1;

            UpdateInfo();
        }

        // 状態.Appear.
        private void UpdateState_Title()
        {
            switch (m_Phase) {
            // 初期化.
            case	0:
                m_Phase			= 100;
                m_AlphaAngle	= 0;
                break;
            // フェード終了待ち.
            case	100:
                if (CScreenFilter.GetInstance().IsEndAll()) {
                    m_Phase = 200;
                }
                break;
                // プレスAで開始.
            case	200:
                m_AlphaAngle += 2.0f;
                if (m_AlphaAngle >= 360.0f) {
                    m_AlphaAngle -= 360.0f;
                }

                if (
                    CTouch.GetInstance().IsTrigger() ||
                    CVirtualPad.GetInstance().IsTrigger(BtnId.Decide) ||
                    CVirtualPad.GetInstance().IsTrigger(BtnId.Cancel) ||
                    CVirtualPad.GetInstance().IsTrigger(BtnId.ST)
                ) {
                    CSoundMan.GetInstance().PlaySe(SeId.Title_Start, 1.0f);
                    m_Phase = 300;
                }
                break;
            // 少し待つ.
            case	300:
                m_Phase++;
                break;
            case	301:
                m_Timer += CSystem.GetInstance().GetFrameTime();
                if (m_Timer >= TITLE_WAIT_TIME) {
                    m_Phase = 400;
                }
                break;
            // 画面下に行ってフェードアウト.
            case	400:
                CScreenFilter.GetInstance().StartFade_Time(
                    CScreenFilter.Type.Low,
                    0.0f,
                    TITLE_MOVE_TIME,
                    0.5f,
                    0.0f);
                m_Phase++;
                break;
            case	401:
                if (CScreenFilter.GetInstance().IsEndAll()) {
                    m_Phase = 500;
                }
                break;
            case	500:
                ChangeState(State.Menu);
                break;
            }
        }

        // State.Menu.
        private void UpdateState_Menu()
        {
            // Phase 0 reads input on each frame. A command jumps to 300 for a stage or to 400 for
            // the other screens, and the phases from 300 to 500 then run the close-down one step
            // per call.
            switch (m_Phase) {
            // フェードアウト.
            case 300:
                // Used only for a stage start: it waits LOAD_WAIT_TIME and then rebuilds the play
                // data through ProcStartGame before the fade.
                m_Timer = LOAD_WAIT_TIME;
                m_Phase++;
                break;
            case 301:
                m_Timer -= CSystem.GetInstance().GetFrameTime();
                if (m_Timer <= 0.0f) {
                    // m_NextSequence is MainGame only when a stage button was chosen, so the other
                    // screens never reach ProcStartGame.
                    if(m_NextSequence == SequenceId.MainGame)
                        ProcStartGame();

                    m_Phase = 400;
                }
                break;
            // フェードイン.
            case 400:
                // This is where Credit, Config and HowToPlay enter the close-down, and where a
                // stage start continues after phase 301.
                m_Timer = CLOSE_WAIT_TIME;
                m_Phase++;
                break;
            case 401:
                m_Timer -= CSystem.GetInstance().GetFrameTime();
                if (m_Timer <= 0.0f) {
                    CScreenFilter filter = CScreenFilter.GetInstance();
                    // Fades the whole-screen filter back over the menu, in the reverse direction
                    // of the fade-out that load phase 200 started from full opacity.
                    filter.StartFadeIn_Time(
                        CScreenFilter.Type.All,
                        TITLE_FADE_TIME);

                    // ヘルプ以外はフェードアウトしていく.
                    if (m_NextSequence != SequenceId.HowToPlay) {
                        // Nothing is stopped when going to HowToPlay, so the music carries on into
                        // that screen. This pairs with the IsPlayingBgmAll checks in OnLoad and
                        // OnExit.
                        CSoundMan.GetInstance().StopAll(TITLE_FADE_TIME);
                    }

                    m_Phase++;
                }
                break;
            case 402:
                {
                    CScreenFilter filter = CScreenFilter.GetInstance();
                    if (filter.IsEndAll()) {
                        m_Phase = 500;
                    }
                }
                break;
            // シーケンス移行.
            case 500:
                // Hands the chosen sequence to the sequence manager and ends this task.
                CSequenceMan seq = CSequenceMan.GetInstance();
                seq.SetNextSequence(m_NextSequence);
                End();
                break;
                // 通常.
            case 0:
                {
                    // Touch input and pad input exclude each other. While a touch is held or has
                    // just been released, pad buttons are ignored for that frame.
                    CursorId newCursor = CursorId.Invalid;
                    bool command = false;
                    bool cancel = false;
                    CTouch touch = CTouch.GetInstance();
                    CVirtualPad vpad = CVirtualPad.GetInstance();

                    if (touch.IsOn() || touch.IsRelease()) {
                        // 決定ボタンを押しているか.
                        if (vpad.IsRelease(BtnId.Common_01)) {
                            // A release inside a touch box both moves the cursor there and issues
                            // the command, so a single tap selects a button.
                            newCursor = CursorId.Item1;
                            command = true;
                        }
                        else if (vpad.IsRelease(BtnId.Common_02)) {
                            newCursor = CursorId.Item2;
                            command = true;
                        }
                        else if (vpad.IsRelease(BtnId.Common_03)) {
                            newCursor = CursorId.Item3;
                            command = true;
                        }
                        else if (vpad.IsRelease(BtnId.Common_04)) {
                            newCursor = CursorId.Credit;
                            command = true;
                        }
                        else if (vpad.IsRelease(BtnId.Common_05)) {
                            newCursor = CursorId.Config;
                            command = true;
                        }
                        else if (vpad.IsRelease(BtnId.Common_06)) {
                            newCursor = CursorId.HowToPlay;
                            command = true;
                        }
                    }
                    else {
              
                        // キャンセル.
                        if (vpad.IsTrigger(BtnId.Cancel)) {
                            // Cancel takes priority over Decide and the direction keys, and the
                            // touch path never sets it.
                            cancel = true;
                        }
                        else {
                            // 決定ボタンを押しているか.
                            if (vpad.IsTrigger(BtnId.Decide)) {
                                command = true;
                            }
                            else if (vpad.IsOnRepeat(BtnId.DLU, BtnId.ALU)) {
                                // カーソル移動.
                                switch (m_Cursor) {
                                // Up from the top stage wraps to Config in the bottom row, and Up
                                // from any bottom button goes to Item3.
                                case CursorId.Item1:
                                    newCursor = CursorId.Config;
                                    break;
                                case CursorId.Item2:
                                    newCursor = CursorId.Item1;
                                    break;
                                case CursorId.Item3:
                                    newCursor = CursorId.Item2;
                                    break;
                                case CursorId.Credit:
                                    newCursor = CursorId.Item3;
                                    break;
                                case CursorId.Config:
                                    newCursor = CursorId.Item3;
                                    break;
                                case CursorId.HowToPlay:
                                    newCursor = CursorId.Item3;
                                    break;
                                }
                            }
                            else if (vpad.IsOnRepeat(BtnId.DLD, BtnId.ALD)) {
                                // カーソル移動.
                                switch (m_Cursor) {
                                // Down mirrors Up: Item3 goes to Config, and every bottom button
                                // returns to Item1.
                                case CursorId.Item1:
                                    newCursor = CursorId.Item2;
                                    break;
                                case CursorId.Item2:
                                    newCursor = CursorId.Item3;
                                    break;
                                case CursorId.Item3:
                                    newCursor = CursorId.Config;
                                    break;
                                case CursorId.Credit:
                                    newCursor = CursorId.Item1;
                                    break;
                                case CursorId.Config:
                                    newCursor = CursorId.Item1;
                                    break;
                                case CursorId.HowToPlay:
                                    newCursor = CursorId.Item1;
                                    break;
                                }
                            }
                            else if (vpad.IsOnRepeat(BtnId.DLL, BtnId.ALL)) {
                                // カーソル移動.
                                switch (m_Cursor) {
                                // Left and Right do nothing on the stage column, where Invalid
                                // means no move. On the bottom row they cycle through the three
                                // buttons and wrap around at each end.
                                case CursorId.Item1:
                                case CursorId.Item2:
                                case CursorId.Item3:
                                    newCursor = CursorId.Invalid;
                                    break;
                                case CursorId.Credit:
                                    newCursor = CursorId.HowToPlay;
                                    break;
                                case CursorId.Config:
                                    newCursor = CursorId.Credit;
                                    break;
                                case CursorId.HowToPlay:
                                    newCursor = CursorId.Config;
                                    break;
                                }
                            }
                            else if (vpad.IsOnRepeat(BtnId.DLR, BtnId.ALR)) {
                                // カーソル移動.
                                switch (m_Cursor) {
                                case CursorId.Item1:
                                case CursorId.Item2:
                                case CursorId.Item3:
                                    newCursor = CursorId.Invalid;
                                    break;
                                case CursorId.Credit:
                                    newCursor = CursorId.Config;
                                    break;
                                case CursorId.Config:
                                    newCursor = CursorId.HowToPlay;
                                    break;
                                case CursorId.HowToPlay:
                                    newCursor = CursorId.Credit;
                                    break;
                                }
                            }
                        }
                    }

                    // FPS表示切り替え.
                    bool bcmd_dispFps = false;
                    // Each new tap inside box 07 counts toward ten in a row, and a tap elsewhere
                    // resets the count. Holding SL for more than ten seconds is the other way to
                    // toggle the flag, and holding it also clears the tap count.
                    if (touch.IsTrigger()) {
                        if (vpad.IsTrigger(BtnId.Common_07)) {
                            m_DispFpsCount++;
                            if (m_DispFpsCount >= 10) {
                                m_DispFpsCount = 0;
                                bcmd_dispFps = true;
                            }
                            m_DispFpsTimer = 0.0f;
                        }
                        else {
                            m_DispFpsCount = 0;
                        }
                    }
                    if (vpad.IsOn(BtnId.SL)) {
                        m_DispFpsTimer += CSystem.GetInstance().GetFrameTime();
                        if (m_DispFpsTimer > 10.0f) {
                            m_DispFpsTimer = 0.0f;
                            bcmd_dispFps = true;
                        }
                        m_DispFpsCount = 0;
                    }
                    else {
                        m_DispFpsTimer = 0.0f;
                    }
                    // Flips the FPS display flag in CConfigData and plays a notice sound. The
                    // count or the timer that fired has already been reset above.
                    if (bcmd_dispFps) {
                        CConfigData.GetInstance().SetDispFpsFlag(
                              !CConfigData.GetInstance().IsDispFps());
                        CSoundMan.GetInstance().PlaySe(SeId.Notify_1, 1.0f);
                    }

                    // カーソル移動.
                    if (newCursor != CursorId.Invalid) {
                        // The cursor moves before the command is handled, because the switch below
                        // reads m_Cursor. This ensures that a touch command acts on the button
                        // that was touched.
                        ChangeCursor(newCursor, false);
                    }

                    // 決定ボタンを押していたら.
                    if (command) {
                        CSoundMan.GetInstance().PlaySe(SeId.Decide_1, 1.0f);
                    }


                    if (cancel) {
                        ChangeState(State.ConfirmQuit);
                    }
                    else if (command) {
                        // Stage buttons go to phase 300, which runs ProcStartGame. The other
                        // buttons skip it and go straight to the close-down at 400.
                        switch (m_Cursor) {
                        case CursorId.Item1:
                        case CursorId.Item2:
                        case CursorId.Item3:
                            m_NextSequence = SequenceId.MainGame;
                            m_Phase = 300;
                            break;
                        case CursorId.Credit:
                            m_NextSequence = SequenceId.Credit;
                            m_Phase = 400;
                            break;
                        case CursorId.Config:
                            m_NextSequence = SequenceId.Config;
                            m_Phase = 400;
                            break;
                        case CursorId.HowToPlay:
							m_NextSequence = SequenceId.HowToPlay;
							m_Phase = 400;
                            break;
                        }
                    }
                }
                break;
            }
        }

        // State.Confirm.
        private void UpdateState_Confirm()
        {
            // The phases run 0 and 1 to fade the cursor frame, then 100 to 102 for the question,
            // then either 300 to 302 to return to Menu or 400 to 402 to quit.
            switch (m_Phase) {
            // メッセージ表示.
            case 100:
                {
                    CMessageWindow mw = CMessageWindow.GetInstance();
                    // Yes/No question with No preselected, so an immediate Decide keeps the
                    // application running.
                    mw.SetYesNo(
                        CDBParam.GetText(TextId.ConfirmAppQuit),
                        CMessageWindow.CursorId.No);
                    mw.Open();
                    m_Phase++;
                }
                break;
            case 101:
                {
                    CMessageWindow mw = CMessageWindow.GetInstance();
                    // Waits until the window reports that it is waiting for the player, then
                    // watches for its close in phase 102.
                    if (mw.IsWait()) {
                        m_Phase++;
                    }
                }
                break;
            case 102:
                {
                    CMessageWindow mw = CMessageWindow.GetInstance();
                    if (mw.IsWaitClose()) {
                        CMessageWindow.Result result = mw.GetResult();
                        CMessageWindow.CursorId cursorId = mw.GetCursorId();
                        // Only Decide with Yes quits. Any other result or cursor returns to the
                        // menu.
                        if (result == CMessageWindow.Result.Decide &&
                            cursorId == CMessageWindow.CursorId.Yes) {
                            m_Phase = 400;
                        }
                        else {
                            m_Phase = 300;
                        }
                        // Close is requested only after the result and the cursor have been read.
                        mw.Close();
                    }
                }
                break;
            case 300:
                // Return path: runs m_Itpl over the same time with 0.0 as the last argument
                // instead of 1.0. Phase 302 then switches back to Menu, whose leave action resumes
                // the cursor frame.
                m_Itpl.Start(
                    CInterpolate.Type.Normal,
                    0.0f,
                    CONFIRM_FADE_TIME,
                    0.0f);
                m_Phase++;
                break;
            case 301:
                if (m_Itpl.IsEnd()) {
                    m_Phase++;
                }
                break;
            case 302:
                ChangeState(State.Menu);
                break;
            case 400:
                // Quit path: fades the whole screen over 0.2 seconds, waits until every filter has
                // finished, then calls Application.Quit.
                CScreenFilter.GetInstance().StartFadeIn_Time(
                    CScreenFilter.Type.All,
                    0.2f);
                m_Phase++;
                break;
            case 401:
                {
                    CScreenFilter scrnFil = CScreenFilter.GetInstance();
                    if (scrnFil.IsEndAll()) {
                        m_Phase++;
                    }
                    break;
                }
            case 402:
                Application.Quit();
                break;
            // 初期設定.
            case 0:
                // Starts m_Itpl with 1.0 as its last argument. OnUpdate turns the interpolated
                // value into the cursor frame's alpha as 1 minus the value, and phase 1 waits for
                // the run to end before the question opens.
                m_Itpl.Start(
                    CInterpolate.Type.Normal,
                    0.0f,
                    CONFIRM_FADE_TIME,
                    1.0f);
                m_Phase++;
                break;
            // フェード終了待ち.
            case 1:
                if (m_Itpl.IsEnd()) {
                    m_Phase = 100;
                }
                break;
            }
        }

        // 新規登録処理.
        private void ProcStartGame()
        {
            // Builds a new game for the chosen stage while keeping the player's records. Total
            // play time and each stage and difficulty's time and rank are copied out, the play
            // data is cleared and set up again, and the records are then written back with the
            // Force setters.
            CPlayData play = CPlayData.GetInstance();

            // 退避.
            uint backupTime_Total = 0;
            // These arrays are indexed [difficulty, stage], which matches the loops below.
            ushort[,] backupTime_Stage = new ushort[(int)DifficultyType.Num,(int)StageId.Num];
            ResultRank[,] backupRank_Stage = new ResultRank[(int)DifficultyType.Num,(int)StageId.Num];

            // ゲームプレイ前に退避.
            backupTime_Total = (uint)play.GetPlayTime_Total();
            for (int i = 0; i < (int)StageId.Num; i++) {
                for (int j = 0; j < (int)DifficultyType.Num; j++) {
                    backupTime_Stage[j,i] =
                            play.GetRecordTime((StageId)i, (DifficultyType)j);
                    backupRank_Stage[j,i] =
                            play.GetResultRank((StageId)i, (DifficultyType)j);
                }
            }

            // クリア.
            play.Clear();

            // 初期化.
            play.SetupNewGame();
            play.SetNewGameFlag(false);
            play.SetStageProgress(StageId.S3A7); // ３面ラスト直前にしておきたい
            play.SetMoney(0);

            // アイテム追加.
            CItemData itemData = CItemData.GetWork();
            // Adds stock for ExpendItemId values 0 to 6: two of value 0 and five of each of the
            // other six, 32 items in all. The shared work item is reused for each AddItem call.
            for (int i = 0; i < 7; i++) {
                int num = (i != 0) ? 5 : 2;
                for (int j = 0; j < num; j++) {
                    itemData.SetItemId(ItemUtility.GetItemIdFromExpendItemId((ExpendItemId)i));
                    play.AddItem(itemData);
                }
            }

            // m_Cursor is clamped into the range 0 to 2. This path runs only for the stage
            // buttons, whose values already fall in that range.
            int index = Utility.LIMIT_I((int)m_Cursor, 0, m_StageData.Length-1);
            SetupEquip(index);

            // 復帰.
            play.SetPlayTime_Total(backupTime_Total);
            // The records are restored after Clear, SetupNewGame and SetupEquip, so nothing those
            // calls do to times or ranks survives.
            for (int i = 0; i < (int)StageId.Num; i++) {
                for (int j = 0; j < (int)DifficultyType.Num; j++) {
                    play.SetRecordTimeForce(
                        (StageId)i,
                        (DifficultyType)j,
                        backupTime_Stage[j,i]);
                    play.SetResultRankForce(
                        (StageId)i,
                        (DifficultyType)j,
                        backupRank_Stage[j,i]);
                }
            }
        }

        private void SetupEquip(int idx)
        {
            // An index out of range, including -1 for the bottom row, leaves the play data
            // unchanged.
            if (idx < 0 || idx >= m_StageData.Length) {
                return;
            }

            CPlayData play = CPlayData.GetInstance();
            // The work item is shared, so it is cleared before each use to keep the previous
            // item's fields out.
            CItemData itemData = CItemData.GetWork();
            CPlayerStatusData psd = play.GetPlayerStatusData();

            // バックアップしておいたゲームデータの状態を展開.
            StageData stg = m_StageData[idx];
            play.SetStageId(stg.m_StageId);
            play.SetMapId(stg.m_MapId);
            play.SetDifficultyType(stg.m_DiffType);

            itemData.Clear();
            itemData.SetItemId(stg.m_ItemId_Weapon);
            psd.SetEquipGlobe(itemData);

            // All six stone slots are written. A slot holding ItemId.Invalid gets a cleared item,
            // which replaces whatever stone was equipped there.
            for (int i = 0; i < stg.m_StoneData.Length; i++) {
                StageData.StoneData stone = stg.m_StoneData[i];
                itemData.Clear();
                if (stone.m_ItemId != ItemId.Invalid) {
                    itemData.SetItemId(stone.m_ItemId);
                    itemData.SetStoneParam(stone.m_Param);
                }
                psd.SetEquipStone(i, itemData);
            }

            psd.EquipExpendItem(stg.m_ExpendItemId);

            // Each grade gets a fixed action type (Square, Cross, Triangle and Circle for G1 to
            // G4) and the preset's skill at the grade's integer index.
            ActionGrade grade = ActionGrade.G1;
            play.SetActionType(grade, ActionType.Square);
            play.SetSkillId(grade, stg.m_SkillId[(int)grade]);

            grade = ActionGrade.G2;
            play.SetActionType(grade, ActionType.Cross);
            play.SetSkillId(grade, stg.m_SkillId[(int)grade]);

            grade = ActionGrade.G3;
            play.SetActionType(grade, ActionType.Triangle);
            play.SetSkillId(grade, stg.m_SkillId[(int)grade]);

            grade = ActionGrade.G4;
            play.SetActionType(grade, ActionType.Circle);
            play.SetSkillId(grade, stg.m_SkillId[(int)grade]);
        }

        /// <summary>
        /// Called on every cursor change. For a stage button it writes that preset into the live
        /// play data through SetupEquip and reads it back for display, so moving the cursor already
        /// changes the current equipment. For the bottom row it only hides the detail parts.
        /// </summary>
        private void UpdateInfo()
        {
            CPlayData play = CPlayData.GetInstance();
            CPlayerStatusData psd = play.GetPlayerStatusData();
            play.CalcPlayerParam();
            play.ResetPlayerParam();

            SetupEquip(m_FileIndex);

            if(m_FileIndex != -1){
                // ステータス情報.
                m_Indicator_PlayerStatus.ResetPlayerStatusData();
                m_Indicator_PlayerStatus.UpdateInfo();
                m_Indicator_PlayerStatus.SetVisible(true);

                // Text starts at 602, 284, and each visible row advances o by 22 pixels.
                float x = 604-2;
                float y = 284;
                float o = 0;
                float yofs = 22;

                // 武器.
                m_DispObj[(int)DispObjId.Font_Weapon].SetText(
                    "武器　　：" + psd.GetEquipGlobe().GetItemName());
                m_DispObj[(int)DispObjId.Font_Weapon].SetPosOffset(x, y + o);
                m_DispObj[(int)DispObjId.Font_Weapon].SetVisible(true);
                o += yofs;

                // 魔石.
                for (int i = 0; i < 4; i++) {
                    // Only the first four stone slots are listed. Empty slots are hidden and do
                    // not take up a row.
                    int id = (int)DispObjId.Font_Stone1 + i;
                    CItemData stn = psd.GetEquipStone(i);
                    if (stn.IsValid()) {
                        m_DispObj[id].SetText(
                            "魔石　　：" + stn.GetItemName());
                        m_DispObj[id].SetPosOffset(x, y + o);
                        m_DispObj[id].SetVisible(true);
                        o += yofs;
                    }
                    else {
                        m_DispObj[id].SetVisible(false);
                    }
                }

                // 魔法.
                m_DispObj[(int)DispObjId.Font_Magic1].SetText(
                    "魔法Ｇ１：" + play.GetSkillDataFromActionGrade(ActionGrade.G1).m_Name);
                m_DispObj[(int)DispObjId.Font_Magic1].SetPosOffset(x, y + o);
                m_DispObj[(int)DispObjId.Font_Magic1].SetVisible(true);
                o += yofs;

                m_DispObj[(int)DispObjId.Font_Magic2].SetText(
                    "魔法Ｇ２：" + play.GetSkillDataFromActionGrade(ActionGrade.G2).m_Name);
                m_DispObj[(int)DispObjId.Font_Magic2].SetPosOffset(x, y + o);
                m_DispObj[(int)DispObjId.Font_Magic2].SetVisible(true);
                o += yofs;

                m_DispObj[(int)DispObjId.Font_Magic3].SetText(
                    "魔法Ｇ３：" + play.GetSkillDataFromActionGrade(ActionGrade.G3).m_Name);
                m_DispObj[(int)DispObjId.Font_Magic3].SetPosOffset(x, y + o);
                m_DispObj[(int)DispObjId.Font_Magic3].SetVisible(true);
                o += yofs;

                m_DispObj[(int)DispObjId.Font_Magic4].SetText(
                    "魔法Ｇ４：" + play.GetSkillDataFromActionGrade(ActionGrade.G4).m_Name);
                m_DispObj[(int)DispObjId.Font_Magic4].SetPosOffset(x, y + o);
                m_DispObj[(int)DispObjId.Font_Magic4].SetVisible(true);
                o += yofs;

                // 表示エリア.
                float w = DETAIL_PANEL_W;
                // The panel height is o plus 16, where o is the row count times 22. Stage 1 with
                // two stones has 7 rows, so o is 154 and h is 170. Stages 2 and 3 with four stones
                // have 9 rows, so h is 214.
                float h = o + 16;
                m_DispObj[(int)DispObjId.Panel_Detail].SetSize(w, h);
                m_DispObj[(int)DispObjId.Panel_Detail].SetVisible(true);
            }
            // 新規.
            else {
                m_Indicator_PlayerStatus.SetVisible(false);

                // 詳細情報.
                for (int i = (int)DispObjId.Panel_Detail; i <= (int)DispObjId.Font_Magic4; i++) {
                    // Panel_Detail through Font_Magic4 are contiguous in DispObjId, so this loop
                    // hides the panel and every one of its text lines.
                    m_DispObj[i].SetVisible(false);
                }
            }
        }

        // 背景NPC管理.
        private void UpdateNpc(CObject_Npc obj)
        {
            // Per-NPC state is stored on the object. Phase and timer are read here and written
            // back at the end, so both NPCs share this routine without any fields in this class.
            if (obj == null) {
                return;
            }

            bool bEmil = (obj.GetObjectId() == ObjectId.NPC_EMIL);
            int  phase = obj.GetPhase();
            float timer = obj.GetTimer();

            // The timer counts down by frame time and stops at 0. Phases test timer <= 0 to decide
            // when to move on.
            if (timer > 0) {
                timer -= CSystem.GetInstance().GetFrameTime();
                if (timer < 0) {
                    timer = 0;
                }
            }

            // Emil's routine: phases 0 and 400 turn to a random direction and wait, and phase 100
            // chooses between wandering (200) and stepping forward (300). Every branch ends back
            // at 100, directly or through 400.
            if (bEmil) {
                switch (phase) {
                // ふつう.
                case 0:
                    // The random integer is cast to CharaDir, so the range given to RAND_BS must
                    // fit the direction values.
                    obj.SetCharaDir((CharaDir)Utility.RAND_BS(0,4), true);
                    timer = Utility.RAND_F_BS(2.0f, 5.0f);
                    phase++;
                    break;
                case 1:
                    if (timer <= 0) {
                        phase = 100;
                    }
                    break;
                case 400:
                    obj.SetCharaDir((CharaDir)Utility.RAND_BS(0,4), true);
                    timer = Utility.RAND_F_BS(2.0f, 2.0f);
                    phase++;
                    break;
                case 401:
                    if (timer <= 0) {
                        phase = 100;
                    }
                    break;
                // メイン.
                case 100:
                    phase = Utility.RAND_BS(0, 2) != 0 ? 300 : 200;
                    break;
                // うろうろ.
                case 200:
                    {
                        Vector3 emilPos = obj.GetPos();
                        // Moves to a random x and then, in phase 202, back to EMIL_X. Movement
                        // phases wait for the character's state to return to Idle before going on.
                        obj.StartEvent_MoveTime(Utility.RAND_F_BS(100.0f, -100.0f), emilPos.y, emilPos.z, 0.3f, CharaDir.Invalid);
                        phase++;
                    }
                    break;
                case 201:
                    if (obj.GetState() == CObject_Character.State.Idle) {
                        timer = Utility.RAND_F_BS(1.0f, 2.0f);
                        phase++;
                    }
                    break;
                case 202:
                    if (timer <= 0) {
                        Vector3 emilPos = obj.GetPos();
                        obj.StartEvent_MoveTime(EMIL_X, emilPos.y, emilPos.z, 0.4f, CharaDir.Invalid);
                        phase++;
                    }
                    break;
                case 203:
                    if (obj.GetState() == CObject_Character.State.Idle) {
                        timer = Utility.RAND_F_BS(1.0f, 1.0f);
                        phase++;
                    }
                    break;
                case 204:
                    if (timer <= 0) {
                        phase = Utility.RAND_BS(0, 3) != 0 ? 100 : phase + 1;
                    }
                    break;
                // 退屈行動.
                case 205:
                    // Idle action: face down, wait 2 seconds, then start the effect that rides on
                    // Emil.
                    timer = 2.0f;
                    obj.SetCharaDir(CharaDir.Down, true);
                    phase++;
                    break;
                case 206:
                    if (timer <= 0.0f) {
                        timer = Utility.RAND_F_BS(4.0f, 1.0f);
                        m_Effect.OnStart();
                        phase++;
                    }
                    break;
                case 207:
                    if (timer <= 0.0f) {
                        phase = 100;
                    }
                    break;
                // 前に出る.
                case 300:
                    {
                        Vector3 emilPos = obj.GetPos();
                        // Steps forward to y 150, may walk to x 120 and back facing down (phases
                        // 310 to 314), and then returns to EMIL_Y in phase 320.
                        obj.StartEvent_MoveTime(emilPos.x, 150.0f, emilPos.z, 0.4f, CharaDir.Invalid);
                        phase++;
                    }
                    break;
                case 301:
                    if (obj.GetState() == CObject_Character.State.Idle) {
                        timer = Utility.RAND_F_BS(1.0f, 1.0f);
                        phase++;
                    }
                    break;
                case 302:
                    if (timer <= 0) {
                        phase = Utility.RAND_BS(0, 3) != 0 ? 320 : 310;
                    }
                    break;
                // 左右に歩く.
                case 310:
                    {
                        Vector3 emilPos = obj.GetPos();
                        obj.StartEvent_MoveTime(120.0f, emilPos.y, emilPos.z, 0.8f, CharaDir.Down);
                        phase++;
                    }
                    break;
                case 311:
                    if (obj.GetState() == CObject_Character.State.Idle) {
                        timer = 0.5f;
                        phase++;
                    }
                    break;
                case 312:
                    if (timer <= 0) {
                        Vector3 emilPos = obj.GetPos();
                        obj.StartEvent_MoveTime(EMIL_X, emilPos.y, emilPos.z, 0.8f, CharaDir.Down);
                        phase++;
                    }
                    break;
                case 313:
                    if (obj.GetState() == CObject_Character.State.Idle) {
                        timer = Utility.RAND_F_BS(1.0f, 1.0f);
                        phase++;
                    }
                    break;
                case 314:
                    if (timer <= 0) {
                        phase = 320;
                    }
                    break;
                // 元の位置に戻る.
                case 320:
                    {
                        Vector3 emilPos = obj.GetPos();
                        obj.StartEvent_MoveTime(emilPos.x, EMIL_Y, emilPos.z, 0.3f, CharaDir.Invalid);
                        phase++;
                    }
                    break;
                case 321:
                    if (obj.GetState() == CObject_Character.State.Idle) {
                        timer = Utility.RAND_F_BS(1.0f, 1.0f);
                        phase++;
                    }
                    break;
                case 322:
                    if (timer <= 0) {
                        phase = Utility.RAND_BS(0, 3) != 0 ? 400 : 100;
                    }
                    break;
                }
            }
            else {
                // Fizz's routine waits, then chooses a sideways trip (200) or a trip upward (300).
                // Both trips end back at phase 0, which starts another wait.
                switch (phase) {
                // ふつう.
                case 0:
                    timer = Utility.RAND_F_BS(10.0f, 10.0f);
                    phase++;
                    break;
                case 1:
                    if (timer <= 0) {
                        phase = 100;
                    }
                    break;
                // メイン.
                case 100:
                    phase = Utility.RAND_BS(0, 4) != 0 ? 300 : 200;
                    break;
                // 左右に移動.
                case 200:
                    {
                        Vector3 fizzPos = obj.GetPos();
                        if (Utility.RAND_BS(0, 3) == 0) {
                            // The sideways trip goes to a random negative or positive x, faces up
                            // while waiting, returns to x 0 and then faces down.
                            obj.StartEvent_MoveTime(-(float)Utility.RAND_F_MM(192.0f, 240.0f), fizzPos.y, fizzPos.z, 0.3f, CharaDir.Invalid);
                        }
                        else {
                            obj.StartEvent_MoveTime(+(float)Utility.RAND_F_MM(64.0f, 240.0f), fizzPos.y, fizzPos.z, 0.3f, CharaDir.Invalid);
                        }
                        phase++;
                    }
                    break;
                case 201:
                    if (obj.GetState() == CObject_Character.State.Idle) {
                        obj.SetCharaDir(CharaDir.Up, true);
                        timer = Utility.RAND_F_BS(2.0f, 3.0f);
                        phase++;
                    }
                    break;
                case 202:
                    if (timer <= 0) {
                        Vector3 fizzPos = obj.GetPos();
                        obj.StartEvent_MoveTime(0, fizzPos.y, fizzPos.z, 0.3f, CharaDir.Invalid);
                        phase++;
                    }
                    break;
                case 203:
                    if (obj.GetState() == CObject_Character.State.Idle) {
                        obj.SetCharaDir(CharaDir.Down, true);
                        timer = Utility.RAND_F_BS(5.0f, 5.0f);
                        phase++;
                    }
                    break;
                case 204:
                    if (timer <= 0) {
                        phase = 0;
                    }
                    break;
                // 上に移動.
                case 300:
                    {
                        Vector3 fizzPos = obj.GetPos();
                        // The upward trip goes to 256 above FIZZ_Y, which is -314, waits there,
                        // and then returns to FIZZ_Y.
                        obj.StartEvent_MoveTime(fizzPos.x, FIZZ_Y-256, fizzPos.z, 0.35f, CharaDir.Invalid);
                        phase++;
                    }
                    break;
                case 301:
                    if (obj.GetState() == CObject_Character.State.Idle) {
                        timer = Utility.RAND_F_BS(10.0f, 10.0f);
                        phase++;
                    }
                    break;
                case 302:
                    if (timer <= 0) {
                        {
                            Vector3 fizzPos = obj.GetPos();
                            obj.StartEvent_MoveTime(fizzPos.x, FIZZ_Y, fizzPos.z, 0.35f, CharaDir.Invalid);
                        }
                        phase++;
                    }
                    break;
                case 303:
                    if (obj.GetState() == CObject_Character.State.Idle) {
                        timer = Utility.RAND_F_BS(5.0f, 5.0f);
                        phase++;
                    }
                    break;
                case 304:
                    if (timer <= 0) {
                        phase = 0;
                    }
                    break;
                }
            }

            // Phase and timer are stored back so that the next call continues from where this one
            // stopped.
            obj.SetPhase(phase);
            obj.SetTimer(timer);

            if (obj != null) {
                obj.OnUpdatePost();
                obj.OnUpdatePre();
            }
        }

        /// <summary>
        /// Equipment preset for one stage button: the target stage, map and difficulty, a weapon,
        /// up to six stones with one parameter each, one consumable and one skill per action grade.
        /// </summary>
        private class StageData
        {
            public class StoneData
            {
                /// <summary>
                /// Invalid marks an empty slot, which SetupEquip turns into a cleared item.
                /// </summary>
                public ItemId m_ItemId = ItemId.Invalid;
                public float m_Param;
            }

            public StageId m_StageId = StageId.Invalid;
            public MapId m_MapId = MapId.Invalid;
            public DifficultyType m_DiffType = DifficultyType.Invalid;
            public ItemId m_ItemId_Weapon = ItemId.Invalid;
            public StoneData[] m_StoneData;
            public ExpendItemId m_ExpendItemId = ExpendItemId.Invalid;
            public SkillId[] m_SkillId;

            public StageData()
            {
                m_StoneData = new StoneData[6];
                for (int i = 0; i < m_StoneData.Length; i++) {
                    m_StoneData[i] = new StoneData();
                }

                // Sized by ActionGrade.Num and indexed by each grade's integer value in
                // SetupEquip.
                m_SkillId = new SkillId[(int)ActionGrade.Num];
            }
        }

        // カーソル位置.
        private enum CursorId {
            Invalid = -1,

            /// <summary>
            /// Item1 to HowToPlay have the values 0 to 5. ChangeCursor uses these numbers directly
            /// for row and column arithmetic and for m_FileIndex.
            /// </summary>
            Item1,
            Item2,
            Item3,
            Credit,
            Config,
            HowToPlay,

            Yes,
            No,

            Num,
        }

        // スプライト.
        private enum DispObjId {
            Invalid = -1,

            /// <summary>
            /// Slots come in contiguous groups, and several loops rely on that. The per-row items
            /// are reached as the Item1 entry plus i, and the ranges Font_Weapon to Font_Magic4 and
            /// Panel_Detail to Font_Magic4 are set up or hidden as blocks.
            /// </summary>
            Spr_Bg = 0,
            Spr_Logo_Title,
            Panel_Btn_Info,
            Font_Version,

            Panel_Btn_Item1,
            Panel_Btn_Item2,
            Panel_Btn_Item3,
            Panel_Btn_Credit,
            Panel_Btn_Config,
            Panel_Btn_HowToPlay,

            Spr_Btn_Item1,
            Spr_Btn_Item2,
            Spr_Btn_Item3,
            Spr_Btn_Credit,
            Spr_Btn_Config,
            Spr_Btn_HowToPlay,

            Font_Info_Item1,
            Font_Info_Item2,
            Font_Info_Item3,

            Panel_Line_Item1,
            Panel_Line_Item2,
            Panel_Line_Item3,

            Font_Time_Item1,
            Font_Time_Item2,
            Font_Time_Item3,

            Spr_Rank_Itemd1,
            Spr_Rank_Itemd2,
            Spr_Rank_Itemd3,
            Spr_TimeText_Itemd1,
            Spr_TimeText_Itemd2,
            Spr_TimeText_Itemd3,
            Spr_RankText_Itemd1,
            Spr_RankText_Itemd2,
            Spr_RankText_Itemd3,

            
            Panel_Detail,   // 決定した場所.

            Font_Weapon,
            Font_Stone1,
            Font_Stone2,
            Font_Stone3,
            Font_Stone4,
            Font_Magic1,
            Font_Magic2,
            Font_Magic3,
            Font_Magic4,

            Num,

            // バックグラウンド描画.
            LayerLow_Begin = Spr_Logo_Title,
            LayerLow_End   = Spr_Btn_Config,
            // フォアグラウンド描画.
            LayerHigh_Begin = Panel_Detail,
            LayerHigh_End   = Font_Magic4,

            // 範囲外.
            Tail = Num,
        }

        // 状態.
        private enum State {
            /// <summary>
            /// Stays Invalid until load phase 200 switches to Menu.
            /// </summary>
            Invalid = -1,

            Menu,       // 入場後のメインメニュー.
            ConfirmQuit,

            Num,
        }
    }
}
