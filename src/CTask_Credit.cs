/*
 * Runs the credits screen as a task. OnInit starts loading, and OnLoad then steps through load
 * phases: it loads the credits BGM, waits until textures and sound are ready, builds the
 * background, title, section panels and text labels, starts the music and the screen fade, and
 * enters Idle. In Idle, OnUpdate waits for Decide, Cancel or a touch release, then moves to End.
 * End fades the screen, fades sound and, once the fade finishes, requests the EventSelect
 * sequence. OnRender draws the objects built by InitSprite, and OnExit releases them and stops and
 * unloads all BGM.
 */
namespace Telvefen
{
    using UnityEngine;
    using Telvefen.Lib;

    public class CTask_Credit : CTaskBase
    {
        /// <summary>
        /// Size of the label pool. InitSprite fills 35 labels (4+2+7+3+3+7+9 across the seven
        /// sections). The other slots stay invisible, and SetFont returns 0 for any label past the
        /// pool's end.
        /// </summary>
        const int FONT_OBJ_NUM = 48;

        /// <summary>
        /// Sub-step inside the current state. Only End reads it, and ChangeState resets it to 0.
        /// </summary>
        int            m_Phase;
        /// <summary>
        /// While this is positive in Idle, input is ignored and it counts down by frame time.
        /// </summary>
        float          m_Timer;
        /// <summary>
        /// Starts as Invalid, which neither OnUpdate case matches, so nothing happens until load
        /// phase 300 sets Idle.
        /// </summary>
        State          m_State = State.Invalid;
        /// <summary>
        /// Null until InitSprite runs in load phase 200. OnRender reads both arrays without a null
        /// check, so it relies on loading having reached that phase.
        /// </summary>
        CDispObject[]  m_DispObj;
        CFontObject[]  m_Font;

        // Constructor
        public CTask_Credit()
        {
        }

        public override void OnInit()
        {
            base.OnInit();
            // Starts the loading state; OnLoad then does its work only while IsLoading reports
            // true.
            LoadStart();
        }

        public override void OnExit()
        {
            // ExitSprite copes with null arrays, so exiting before InitSprite ran is handled.
            ExitSprite();
           
            CSoundMan soundMan = CSoundMan.GetInstance();
            // A zero fade time stops sound at once, before the BGM data is unloaded.
            soundMan.StopAll(0.0f);
            soundMan.UnloadBgmAll();

            base.OnExit();
        }

        public override void OnLoad()
        {
            // Once LoadEnd has been called in phase 300, every later call returns here.
            if (!IsLoading())
            {
                return;
            }
            base.OnLoad();

            switch (m_LoadPhase)
            {
                case 0:
                    // Phases advance 0 to 100 to 200 to 300. Each call handles one phase, so one
                    // phase runs per frame at most.
                    CSoundMan.GetInstance().LoadBgm(BgmId.Credit);

                    m_LoadPhase = 100;
                    break;

                case 100:
                    // Polled on every call; loading stays in phase 100 until both managers are
                    // ready.
                    if (CTextureMan.GetInstance().IsReadyAll() &&
                        CSoundMan.GetInstance().IsReadyBgm())
                    {
                        m_LoadPhase = 200;
                    }
                    break;

                case 200:
                    SetupVirtualPad();
                    InitSprite();

                    m_LoadPhase = 300;
                    break;

                case 300:
                    // Waits until GetLoadTime reports at least 0.1 before the screen is revealed.
                    if (GetLoadTime() >= 0.1f)
                    {
                        // Music starts on the same call that begins revealing the screen.
                        CSoundMan.GetInstance().PlayBgm(0, 1.0f, true);

                        CScreenFilter screenFilter = CScreenFilter.GetInstance();
                        screenFilter.SetAlpha(CScreenFilter.Type.Low, 0.0f);
                        // The full-screen filter is set opaque first, so the fade-out begins from
                        // a covered screen and reveals the credits.
                        screenFilter.SetAlpha(CScreenFilter.Type.All, 1.0f);
                        screenFilter.StartFadeOut_Time(CScreenFilter.Type.All, 0.1f, 0.2f);

                        CSystem.GetInstance().SetBackGoundColor(0.0f, 0.0f, 0.0f);

                        // The state is set before LoadEnd, so the first OnUpdate after loading
                        // already finds Idle.
                        ChangeState(State.Idle);
                        LoadEnd();
                    }
                    break;
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            switch (m_State)
            {
                case State.Idle:
                    // Countdown example: with a timer of 0.03 and frames of 0.016, it goes to
                    // 0.014, then to -0.002, which is clamped to 0. Input is checked from the next
                    // frame on.
                    if (m_Timer > 0.0f)
                    {
                        float t = CSystem.GetInstance().GetFrameTime();
                        m_Timer -= t;
                        if (m_Timer < 0.0f)
                        {
                            m_Timer = 0.0f;
                        }
                    }
                    else
                    {
                        // Any one of the three releases is enough to leave the screen.
                        if (CVirtualPad.GetInstance().IsRelease(BtnId.Decide, false) ||
                            CVirtualPad.GetInstance().IsRelease(BtnId.Cancel, false) ||
                            CTouch.GetInstance().IsRelease())
                        {
                            ChangeState(State.End);
                        }
                    }
                    break;

                case State.End:
                    switch (m_Phase)
                    {
                        case 0:
                            {
                                // Screen and sound fade together over 0.2. Incrementing the phase
                                // keeps this from starting again on the next frame.
                                CScreenFilter.GetInstance().StartFadeIn_Time(CScreenFilter.Type.All, 0.2f);
                                CSoundMan.GetInstance().StopAll(0.2f);

                                m_Phase++;
                            }
                            break;

                        case 1:
                            // The sequence change waits until every screen filter has finished its
                            // fade.
                            if (CScreenFilter.GetInstance().IsEndAll())
                            {
                                CSequenceMan seqMan = CSequenceMan.GetInstance();
                                seqMan.SetNextSequence(SequenceId.EventSelect, 0);
                                End();
                            }
                            break;
                    }
                    break;
            }
        }

        public override void OnRender()
        {
            base.OnRender();

            // Display objects are drawn before the labels, so the text lands on top of the
            // background and panels.
            for (int i = 0; i < m_DispObj.Length; i++)
            {
                m_DispObj[i].OnRender();
            }

            for (int i = 0; i < m_Font.Length; i++)
            {
                m_Font[i].OnRender(-1);
            }
        }

        /// <summary>
        /// Resetting the phase makes every state begin at its case 0.
        /// </summary>
        void ChangeState(State state)
        {
            m_State = state;
            m_Phase = 0;
        }

        void SetupVirtualPad()
        {
            CVirtualPad v = CVirtualPad.GetInstance();
            v.ClearButtonDataAll();
            v.SetDebugDrawFlagAll(false);
        }

        void InitSprite()
        {
            // One slot per DispObjId entry before Num, and the enum order sets the draw order.
            m_DispObj = new CDispObject[(int)DispObjId.Num];
            for (int i = 0; i < m_DispObj.Length; i++)
            {
                m_DispObj[i] = new CDispObject();
            }

            m_DispObj[(int)DispObjId.Spr_Bg].OnInit_Sprite(SpriteListId.SystemBg, SpriteDataId.CommonBg, 0.0f, 0.0f);
            // Tints the common background sprite.
            m_DispObj[(int)DispObjId.Spr_Bg].GetSprite().SetColor(64, 96, 192, 255);

            m_DispObj[(int)DispObjId.Spr_Title].OnInit_Sprite(SpriteListId.Main_Interface_1, SpriteDataId.Credit_Title, 480.0f, 56.0f);

            // Each panel sits 6 left of and 16 above its section's title text. For example,
            // Main1's text starts at (100, 100), so its panel is at (94, 116).
            m_DispObj[(int)DispObjId.Panel_Main1].OnInit_Panel(SpriteListId.Main_Interface_1, PanelType.TitleBgLine, 94.0f, 116.0f);
            m_DispObj[(int)DispObjId.Panel_Main2].OnInit_Panel(SpriteListId.Main_Interface_1, PanelType.TitleBgLine, 94.0f, 214.0f);
            m_DispObj[(int)DispObjId.Panel_Icon].OnInit_Panel(SpriteListId.Main_Interface_1, PanelType.TitleBgLine, 94.0f, 286.0f);
            m_DispObj[(int)DispObjId.Panel_Font].OnInit_Panel(SpriteListId.Main_Interface_1, PanelType.TitleBgLine, 94.0f, 446.0f);
            m_DispObj[(int)DispObjId.Panel_Map].OnInit_Panel(SpriteListId.Main_Interface_1, PanelType.TitleBgLine, 494.0f, 116.0f);
            m_DispObj[(int)DispObjId.Panel_Bgm].OnInit_Panel(SpriteListId.Main_Interface_1, PanelType.TitleBgLine, 494.0f, 192.0f);
            m_DispObj[(int)DispObjId.Panel_Se].OnInit_Panel(SpriteListId.Main_Interface_1, PanelType.TitleBgLine, 494.0f, 352.0f);

            // Font
            m_Font = new CFontObject[FONT_OBJ_NUM];
            // Labels start hidden, because SetFont treats a hidden label as free.
            for (int i = 0; i < m_Font.Length; i++)
            {
                m_Font[i] = new CFontObject();
                m_Font[i].OnInit(FontType.S22);
                m_Font[i].SetSpriteListId(SpriteListId.Main_Font24_1);
                m_Font[i].SetProportionalFlag(true);
                m_Font[i].SetVisible(false);
            }

            float x = 100;
            float y = 100;
            // Layout rule: titles sit at x, names are indented by 22 and URLs by 44. y advances 24
            // after a title and 20 after each other line. Only the title's width is kept in w.
            float w = SetFont(x, y, true, CDBParam.GetText(TextId.Credit_Main1_Title)); y += 24;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Main1_Name_1)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Main1_Url_1)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Main1_Url_2)); y += 20;
            // The panel width is the title width plus 12, which leaves 6 on each side. A 150-wide
            // title gives a 162-wide panel from 94 to 256.
            m_DispObj[(int)DispObjId.Panel_Main1].SetSize(w + 12, 8);

            // Each section restarts at a fixed y instead of continuing from the previous one, so
            // section positions don't shift when a section changes length.
            y = 198;
            w = SetFont(x, y, true, CDBParam.GetText(TextId.Credit_Main2_Title)); y += 24;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Main2_Name_1)); y += 20;
            m_DispObj[(int)DispObjId.Panel_Main2].SetSize(w + 12, 8);

            y = 270;
            w = SetFont(x, y, true, CDBParam.GetText(TextId.Credit_Icon_Title)); y += 24;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Icon_Name_1)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Icon_Url_1)); y += 20;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Icon_Name_2)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Icon_Url_2)); y += 20;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Icon_Name_3)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Icon_Url_3)); y += 20;
            m_DispObj[(int)DispObjId.Panel_Icon].SetSize(w + 12, 8);

            y = 430;
            w = SetFont(x, y, true, CDBParam.GetText(TextId.Credit_Font_Title)); y += 24;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Font_Name_1)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Font_Url_1)); y += 20;
            m_DispObj[(int)DispObjId.Panel_Font].SetSize(w + 12, 8);

            // Second column. The panels for this column are placed at x 494.
            x = 500;
            y = 100;
            w = SetFont(x, y, true, CDBParam.GetText(TextId.Credit_Map_Title)); y += 24;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Map_Name_1)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Map_Url_1)); y += 20;
            m_DispObj[(int)DispObjId.Panel_Map].SetSize(w + 12, 8);

            y = 176;
            w = SetFont(x, y, true, CDBParam.GetText(TextId.Credit_Bgm_Title)); y += 24;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Bgm_Name_1)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Bgm_Url_1)); y += 20;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Bgm_Name_2)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Bgm_Url_2)); y += 20;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Bgm_Name_3)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Bgm_Url_3)); y += 20;
            m_DispObj[(int)DispObjId.Panel_Bgm].SetSize(w + 12, 8);

            y = 336;
            w = SetFont(x, y, true, CDBParam.GetText(TextId.Credit_Se_Title)); y += 24;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Se_Name_1)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Se_Url_1)); y += 20;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Se_Name_2)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Se_Url_2)); y += 20;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Se_Name_3)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Se_Url_3)); y += 20;
            SetFont(x + 22, y, true, CDBParam.GetText(TextId.Credit_Se_Name_4)); y += 20;
            SetFont(x + 44, y, false, CDBParam.GetText(TextId.Credit_Se_Url_4)); y += 20;
            m_DispObj[(int)DispObjId.Panel_Se].SetSize(w + 12, 8);
        }

        void ExitSprite()
        {
            // Each object is exited before its reference is dropped. The null checks allow
            // repeated or early calls.
            if (m_DispObj != null)
            {
                for (int i = 0; i < m_DispObj.Length; i++)
                {
                    m_DispObj[i].OnExit();
                    m_DispObj[i] = null;
                }
                m_DispObj = null;
            }

            if (m_Font != null)
            {
                for (int i = 0; i < m_Font.Length; i++)
                {
                    m_Font[i].OnExit();
                    m_Font[i] = null;
                }
                m_Font = null;
            }
        }

        /// <summary>
        /// Takes the first invisible label, places it, colors it, fills it with text and makes it
        /// visible, then returns the text width. Visibility is the only occupancy mark, so hiding a
        /// label frees it for reuse. When every label is visible, it returns 0.
        /// </summary>
        private float SetFont(float x, float y, bool bMain, string text)
        {
            for (int i = 0; i < m_Font.Length; i++)
            {
                if (m_Font[i].IsVisible())
                {
                    continue;
                }

                m_Font[i].SetPos(x, y);
                // Titles and names use white, and URL lines use light white.
                m_Font[i].SetColor((bMain) ? LibDef.COLOR_WHITE : LibDef.COLOR_LIGHT_WHITE);
                m_Font[i].SetText(text);
                m_Font[i].SetVisible(true);

                return m_Font[i].GetStringSizeW();
            }

            return 0.0f;
        }

        enum State
        {
            Invalid = -1,
            Idle = 0,
            End,
            Num,
        }

        /// <summary>
        /// Values index m_DispObj, and Num sets the array size. Spr_Bg comes first, so it is drawn
        /// first.
        /// </summary>
        enum DispObjId
        {
            Invalid = -1,

            Spr_Bg = 0,

            Spr_Title,

            Panel_Main1,
            Panel_Main2,

            Panel_Map,
            Panel_Icon,
            Panel_Font,
            Panel_Bgm,
            Panel_Se,

            Num,
        };

        class BtnAssign
        {
            public const int Return = 21;
        }
    }
}
