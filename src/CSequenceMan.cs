/*
 * Runs the top-level game loop as a singleton task. OnInit sets up the camera, resolution, input,
 * sound and the data singletons. OnUpdate then steps a two-state machine: Init spreads the loading
 * of textures, sprite lists, fonts, overlays and sounds over frames and starts the Boot task, and
 * Idle swaps tasks, reports save errors and updates the overlays and the current task. Tasks ask
 * for the next sequence through SetNextSequence, and the change takes place once the current task
 * has ended. OnRender draws the layers in a fixed order, but only in Idle, and a system alert
 * shown in the message window blocks tasks that check IsSystemAlert.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
    public class CSequenceMan : CTask
    {
        public enum State
        {
            Invalid = -1,

            Init = 0,
            Idle,

            Num
        }

        /// <summary>
        /// Zero means the sequence changes on the first Idle frame after the task ends with a next
        /// sequence pending.
        /// </summary>
        public const float TASK_END_WAIT_TIME = 0f;

        /// <summary>
        /// Current sequence; the next two hold the one before it and the requested one, where
        /// Invalid means no request is pending.
        /// </summary>
        private SequenceId m_SequenceId = SequenceId.Invalid;
        private SequenceId m_SequenceId_Prev = SequenceId.Invalid;
        private SequenceId m_SequenceId_Next = SequenceId.Invalid;

        private CFontMan m_FontMan = new CFontMan();

        private CScreenFilter m_ScreenFilter = new CScreenFilter();
        private CDispResult m_DispResult = new CDispResult();
        private CMessageWindow m_MsgWnd = new CMessageWindow();
        private CScriptEngine m_ScriptEngine = new CScriptEngine();
        private CDispSaveIcon m_DispSaveIcon = new CDispSaveIcon();

        private State m_State;
        /// <summary>
        /// Sub-step inside m_State. Init uses the values 0, 100, ... 700, and ChangeState resets it
        /// to 0.
        /// </summary>
        private int m_Phase;

        private CTask m_Task;
        private int m_NextTaskInitParam;

        private CDispSystemPause m_DispSystemPause;
        private CDispSystemAlert m_DispSystemAlert;
        private CDispNowLoading m_DispNowLoading;

        /// <summary>
        /// Frame time added up since the current task ended, compared against TASK_END_WAIT_TIME,
        /// and reset by each sequence change.
        /// </summary>
        private float m_TaskEndWaitTimer;
        /// <summary>
        /// Set by StartSystemAlert and cleared in Idle once the message window has ended.
        /// </summary>
        private bool m_bDispSystemAlert;

        private static CSequenceMan s_Instance = null;

        public CSequenceMan()
        {
        }

        public override void OnInit()
        {
            CSystem sys = CSystem.GetInstance();
            // The scene must contain an object named Camera_Main that has a Camera component.
            Camera camera = GameObject.Find("Camera_Main").GetComponent<Camera>();

            sys.SetCurrentCamera(camera);
            sys.SetBackGoundColor(0f, 0f, 0f);

            Utility.OnInit();

            // The game is laid out for a fixed 960x540 application resolution, and the device
            // resolution is the actual screen size that CEntryPoint keeps in step later.
            sys.SetResolution(ResolutionType.Application, 960, 540);
            sys.SetResolution(ResolutionType.Device, (int)Screen.width, (int)Screen.height);
            sys.UpdateResolutionInfo();

            CTouch.GetInstance().OnInit();
            CVirtualPad.GetInstance().OnInit();

            CCameraMan.CreateInstance();
            CCameraMan.GetInstance().Setup();

            CTextureMan.CreateInstance();
            CTextureMan.GetInstance().OnInit();

            CSpriteMan.CreateInstance();
            CSpriteMan.GetInstance().OnInit();

            CSoundMan.GetInstance().OnInit(2, 48, 48);
            // The config and game data singletons exist before CSaveData loads the config and
            // common file into them.
            CConfigData.CreateInstance();
            CConfigData.GetInstance().OnInit();
            CGameData.CreateInstance();
            CGameData.GetInstance().OnInit();
            CSaveData.CreateInstance();
            CSaveData.GetInstance().LoadConfig();
            CSaveData.GetInstance().LoadFileCommon();
            CDBParam.OnInit();
            // Play data starts as a fresh new game, so it holds valid values before the Boot task
            // loads the save slots.
            CPlayData.CreateInstance();
            CPlayData.GetInstance().Clear();
            CPlayData.GetInstance().SetupNewGame();
        }

        public override void OnExit()
        {
        }

        public override void OnUpdate()
        {
            bool bUpdate = true;

            if (CSystem.IsExistInstance() == true)
            {
                CSystem sys = CSystem.GetInstance();

                // With the application paused nothing updates, not even input or the frame time.
                if (sys.IsApplicationPause() != false)
                {
                    bUpdate = false;
                }
                else
                {
                    CTouch tc = CTouch.GetInstance();
                    CVirtualPad pad = CVirtualPad.GetInstance();

                    tc.OnUpdate();
                    pad.OnUpdate();

                    CSoundMan.GetInstance().OnUpdate();

                    sys.UpdateTime();

                    // During a game pause, input, sound and time keep running but the state
                    // machine is skipped. A Decide, Cancel or touch trigger clears the pause, yet
                    // that frame is still skipped.
                    if (sys.IsGamePause() != false)
                    {
                        if ((pad.IsTrigger(BtnId.Decide) != false) || (pad.IsTrigger(BtnId.Cancel) != false) || (tc.IsTrigger() != false))
                        {
                            sys.SetGamePauseFlag(false);
                        }

                        bUpdate = false;
                    }
                }
            }

            if (bUpdate != false)
            {
                switch (m_State)
                {
                default:
                {
                } break;

                case State.Init:
                {
                    UpdateState_Init();
                } break;

                case State.Idle:
                {
                    UpdateState_Idle();
                } break;
                }
            }

            // Save data is processed even while paused, as soon as its instance exists.
            if (CSaveData.IsCreatedInstance() == true)
            {
                CSaveData.GetInstance().OnUpdate();
            }
        }

        public override void OnRender()
        {
            // Nothing is drawn during Init, while the overlays and sprite lists are still being
            // built.
            if (m_State != State.Idle)
            {
                return;
            }

            // Font sprites are reset each frame before any layer adds text.
            m_FontMan.ResetSprite();

            m_ScreenFilter.OnRender();

            m_DispResult.OnRender();

            if (m_Task.IsReady() != false)
            {
                m_Task.OnRender();
            }

            m_MsgWnd.OnRender();
            m_ScriptEngine.OnRender();

            CSpriteMan.GetInstance().OnRender();
            if (m_DispNowLoading != null)
            {
                m_DispNowLoading.OnRender();
            }

            m_DispSaveIcon.OnRender();
            
            CAchievementMan.GetInstance().OnRender();
            m_DispSystemPause.OnRender();

            if (m_bDispSystemAlert != false)
            {
                m_DispSystemAlert.OnRender();
            }

            CDebugFont df = CDebugFont.GetInstance();

            if (CConfigData.GetInstance().IsDispFps() != false)
            {
                // The FPS average is shown at (2, 0) with two decimals, for example 59.94.
                df.SetPos(2f + 0f, 0f + 0f);

                df.AddText(1f, string.Format("{0}", CSystem.GetInstance().GetFpsAvg().ToString("F2")));
            }
        }

        /// <summary>
        /// text is a format string whose {0} receives the error detail. An Exception from either
        /// save data or the last file operation takes priority and inserts the exception text.
        /// Otherwise a failed save result inserts its enum name, for example FileNotFound, and if
        /// save data reports Success the file result name is used.
        /// </summary>
        public void StartSystemAlert(string text, CSaveData.Result resSD)
        {
            string textAlert;
            CFile.Result resF = CFile.GetLastResult();

            if ((resSD == CSaveData.Result.Exception) || (resF == CFile.Result.Exception))
            {
                string strEx = CSystem.GetInstance().GetLastExceptionText();

                textAlert = string.Format(text, strEx);
            }
            else if (resSD != CSaveData.Result.Success)
            {
                textAlert = string.Format(text, resSD.ToString());
            }
            else
            {
                textAlert = string.Format(text, resF.ToString());
            }

            m_MsgWnd.SetSystemAlert(textAlert);
            m_MsgWnd.Open();

            // Tasks that check IsSystemAlert stop advancing until UpdateState_Idle clears this.
            m_bDispSystemAlert = true;
        }

        public bool IsSystemAlert() { return m_bDispSystemAlert; }

        /// <summary>
        /// Only records the request; UpdateState_Idle performs the change after the current task
        /// ends.
        /// </summary>
        public void SetNextSequence(SequenceId seq, int param = 0)
        {
            m_SequenceId_Next = seq;
            m_NextTaskInitParam = param;
        }

        public SequenceId GgetSequenceId() { return m_SequenceId; }

        public SequenceId GetSequenceId_Prev() { return m_SequenceId_Prev; }

        public SequenceId GetSequenceId_Next() { return m_SequenceId_Next; }

        /// <summary>
        /// Every state starts at phase 0.
        /// </summary>
        private void ChangeState(State state)
        {
            m_State = state;
            m_Phase = 0;
        }

        private void ChangeSequence()
        {
            // The old task exits before the new one is created.
            if (m_Task != null)
            {
                m_Task.OnExit();
                m_Task = null;
            }

            // A garbage collection runs only when leaving MainGame.
            if (m_SequenceId == SequenceId.MainGame)
            {
                CSystem.GC();
            }

            // EventBootCheck receives the old and new ids before the new task exists.
            EventBootCheck.OnChangeSequence(m_SequenceId, m_SequenceId_Next);

            switch (m_SequenceId_Next)
            {
            default:
            {
            } break;

            case SequenceId.Boot:
            {
                m_Task = new CTask_Boot();
            } break;

            case SequenceId.Signature:
            {
                m_Task = new CTask_Signature();
            } break;

            case SequenceId.MainGame:
            {
                m_Task = new CTask_MainGame();
            } break;

            case SequenceId.Config:
            {
                m_Task = new CTask_Config();
            } break;

            case SequenceId.Credit:
            {
                m_Task = new CTask_Credit();
            } break;

            case SequenceId.HowToPlay:
            {
                m_Task = new CTask_HowToPlay();
            } break;

            case SequenceId.EventSelect:
            {
                m_Task = new CTask_EventSelect();
            } break;
            }

            // The new task is initialised before the ids rotate, so during its OnInit
            // GgetSequenceId still returns the previous sequence.
            m_Task.OnInit();

            m_SequenceId_Prev = m_SequenceId;
            m_SequenceId = m_SequenceId_Next;
            // Clearing the request stops Idle from switching again on the next frame.
            m_SequenceId_Next = SequenceId.Invalid;

            m_TaskEndWaitTimer = 0f;
        }

        private void UpdateState_Init()
        {
            // Each loading step requests assets in one frame, and the following phase polls once
            // per frame until they are ready.
            switch (m_Phase)
            {
            default:
            {
            } break;

            case 0:
            {
                CTextureMan tm = CTextureMan.GetInstance();

                tm.CreateTextureFromFileName(0, "Graphics/System/system");
                tm.CreateTextureFromFileName(0, "Graphics/Font/font_16_01");

                m_Phase = 100;
            } break;

            case 100:
            {
                // Sprite lists and fonts need their textures, so they wait until every requested
                // texture is ready.
                if (CTextureMan.GetInstance().IsReadyAll() != false)
                {
                    CSpriteMan sm = CSpriteMan.GetInstance();

                    sm.CreateSpriteList(0, SpriteListId.System_ScreenFilter_Low, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/System/system", 4);
                    sm.CreateSpriteList(0, SpriteListId.System_ScreenFilter_All, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/System/system", 4);
                    sm.CreateSpriteList(0, SpriteListId.System_SystemPause, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/System/system", 8);
                    sm.CreateSpriteList(0, SpriteListId.System_NowLoading, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/System/system", 8);
                    sm.CreateSpriteList(0, SpriteListId.System_SystemAlert_Bg, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/System/system", 2);
                    sm.CreateSpriteList(0, SpriteListId.System_Font16, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/Font/font_16_01", 32);

                    m_FontMan.OnInit();
                    m_FontMan.AddFont(1, CDBParam.GetFontDataArray(FontType.S22), true);
                    m_FontMan.AddFont(0, CDBParam.GetFontDataArray(FontType.S16), false);

                    m_DispSystemPause = new CDispSystemPause();
                    m_DispSystemPause.OnInit();
                    m_DispSystemAlert = new CDispSystemAlert();
                    m_DispSystemAlert.OnInit();
                    m_DispNowLoading = new CDispNowLoading();
                    m_DispNowLoading.OnInit();
                    // The loading display starts visible, and CTask_Boot.OnExit hides it.
                    m_DispNowLoading.SetVisible(true);
                    m_DispSaveIcon = new CDispSaveIcon();
                    m_DispSaveIcon.OnInit();

                    CDebugFont.GetInstance().OnInit();

                    m_Phase = 200;
                }
            } break;

            case 200:
            {
                // The interface texture name ends with the configured language id, so each
                // language loads its own sheet.
                string strLang = "Graphics/Interface/interface_01_" + CConfigData.GetInstance().GetLanguageId();
                CTextureMan tm = CTextureMan.GetInstance();

                tm.CreateTextureFromFileName(0, "Graphics/Font/font_22_01");
                tm.CreateTextureFromFileName(0, "Graphics/Interface/SystemBg_01");
                tm.CreateTextureFromFileName(0, strLang);
                tm.CreateTextureFromFileName(0, "Graphics/Object/shadow_001");
                tm.CreateTextureFromFileName(0, "Graphics/Object/object_001");
                tm.CreateTextureFromFileName(0, "Graphics/Object/object_001_add");

                m_Phase = 300;
            } break;

            case 300:
            {
                if (CTextureMan.GetInstance().IsReadyAll() != false)
                {
                    // The same name as in phase 200, so these sprite lists use the texture loaded
                    // for the current language.
                    string strInterface = "Graphics/Interface/interface_01_" + CConfigData.GetInstance().GetLanguageId() + string.Empty;
                    CSpriteMan sm = CSpriteMan.GetInstance();

                    sm.CreateSpriteList(0, SpriteListId.Main_ObjectBg, CCameraMan.Type.Main, CSpriteList.Type.Normal, "Graphics/Object/object_001", 48);
                    sm.CreateSpriteList(0, SpriteListId.Main_Shadow, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/Object/shadow_001", 256);
                    sm.CreateSpriteList(0, SpriteListId.Main_ObjectLow, CCameraMan.Type.Main, CSpriteList.Type.Normal, "Graphics/Object/object_001", 256);
                    sm.CreateSpriteList(0, SpriteListId.Main_ObjectLowAdd, CCameraMan.Type.Main, CSpriteList.Type.ColorAdd, "Graphics/Object/object_001_add", 256);
                    sm.CreateSpriteList(0, SpriteListId.Main_Object, CCameraMan.Type.Main, CSpriteList.Type.Normal, "Graphics/Object/object_001", 758);
                    sm.CreateSpriteList(0, SpriteListId.Main_ObjectAdd, CCameraMan.Type.Main, CSpriteList.Type.ColorAdd, "Graphics/Object/object_001_add", 768);
                    sm.CreateSpriteList(0, SpriteListId.Main_ObjectHigh, CCameraMan.Type.Main, CSpriteList.Type.Normal, "Graphics/Object/object_001", 256);
                    sm.CreateSpriteList(0, SpriteListId.Main_ObjectHighAdd, CCameraMan.Type.Main, CSpriteList.Type.ColorAdd, "Graphics/Object/object_001_add", 256);
                    sm.CreateSpriteList(0, SpriteListId.Main_ObjectHigh2, CCameraMan.Type.Main, CSpriteList.Type.Normal, "Graphics/Object/object_001", 64);
                    sm.CreateSpriteList(0, SpriteListId.Main_ObjectHigh2Add, CCameraMan.Type.Main, CSpriteList.Type.ColorAdd, "Graphics/Object/object_001_add", 64);
                    sm.CreateSpriteList(0, SpriteListId.SystemBg, CCameraMan.Type.Main, CSpriteList.Type.Normal, "Graphics/Interface/SystemBg_01", 2);
                    sm.CreateSpriteList(0, SpriteListId.Main_Interface_1, CCameraMan.Type.Main, CSpriteList.Type.Color, strInterface, 384);
                    sm.CreateSpriteList(0, SpriteListId.Main_Font24_1, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/Font/font_22_01", 768);
                    sm.CreateSpriteList(0, SpriteListId.Main_Interface_2, CCameraMan.Type.Main, CSpriteList.Type.Color, strInterface, 192);
                    sm.CreateSpriteList(0, SpriteListId.Main_Font24_2, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/Font/font_22_01", 256);
                    sm.CreateSpriteList(0, SpriteListId.Main_Interface_3, CCameraMan.Type.Main, CSpriteList.Type.Color, strInterface, 256);
                    sm.CreateSpriteList(0, SpriteListId.Main_Font24_3, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/Font/font_22_01", 128);
                    sm.CreateSpriteList(0, SpriteListId.System_Interface_Low_1, CCameraMan.Type.Main, CSpriteList.Type.Color, strInterface, 192);
                    sm.CreateSpriteList(0, SpriteListId.System_Interface_Low_2, CCameraMan.Type.Main, CSpriteList.Type.Color, strInterface, 32);
                    sm.CreateSpriteList(0, SpriteListId.System_Interface_Low_3, CCameraMan.Type.Main, CSpriteList.Type.Color, strInterface, 32);
                    sm.CreateSpriteList(0, SpriteListId.System_Font24_Low, CCameraMan.Type.Main, CSpriteList.Type.Normal, "Graphics/Font/font_22_01", 384);
                    sm.CreateSpriteList(0, SpriteListId.System_Interface_High_1, CCameraMan.Type.Main, CSpriteList.Type.Color, strInterface, 128);
                    sm.CreateSpriteList(0, SpriteListId.System_Font24_High_1, CCameraMan.Type.Main, CSpriteList.Type.Normal, "Graphics/Font/font_22_01", 256);
                    sm.CreateSpriteList(0, SpriteListId.System_ObjectAdd_High_2, CCameraMan.Type.Main, CSpriteList.Type.ColorAdd, "Graphics/Object/object_001_add", 96);
                    sm.CreateSpriteList(0, SpriteListId.System_Interface_High_2, CCameraMan.Type.Main, CSpriteList.Type.Color, strInterface, 96);
                    sm.CreateSpriteList(0, SpriteListId.System_Font24_High_2, CCameraMan.Type.Main, CSpriteList.Type.Normal, "Graphics/Font/font_22_01", 256);
                    sm.CreateSpriteList(0, SpriteListId.System_SystemAlert_Spr_1, CCameraMan.Type.Main, CSpriteList.Type.Color, strInterface, 16);
                    sm.CreateSpriteList(0, SpriteListId.System_SystemAlert_Font24, CCameraMan.Type.Main, CSpriteList.Type.Color, "Graphics/Font/font_22_01", 128);
                    sm.CreateSpriteList(0, SpriteListId.System_SystemAlert_Spr_2, CCameraMan.Type.Main, CSpriteList.Type.Color, strInterface, 8);

                    m_Phase = 400;
                }
            } break;

            case 400:
            {
                CSoundMan sm = CSoundMan.GetInstance();

                sm.LoadSe(SeCategory.System);
                sm.LoadSe(SeCategory.Main);

                m_Phase = 500;
            } break;

            case 500:
            {
                // Sound effects must be ready before the first task starts.
                if (CSoundMan.GetInstance().IsReady() != false)
                {
                    m_Phase = 600;
                }
            } break;

            case 600:
            {
                m_ScreenFilter.OnInit();
                // The low filter starts fully opaque and fades out over 0.2.
                m_ScreenFilter.SetAlpha(CScreenFilter.Type.Low, 1f);
                m_ScreenFilter.StartFadeOut_Time(CScreenFilter.Type.Low, 0.2f);

                m_DispResult.OnInit();
                m_MsgWnd.OnInit();
                m_ScriptEngine.OnInit();

                PanelType panel = PanelType.MessageWindow;
                SpriteListId spriteWindow = SpriteListId.System_Interface_High_2;
                SpriteListId spriteCmdWindow = SpriteListId.System_Interface_High_2;
                FontType fontCmdWindow = FontType.S22;
                SpriteListId spriteCmdWindow2 = SpriteListId.System_Font24_High_2;

                CAchievementMan.CreateInstance();
                // Achievement windows draw into the High_2 interface and font lists, which all the
                // high-priority lists before them already share.
                CAchievementMan.GetInstance().OnInit(spriteWindow, spriteCmdWindow, spriteCmdWindow2, panel, fontCmdWindow);

                // Boot is started here directly, because Idle only changes sequence when a task
                // has ended.
                SetNextSequence(SequenceId.Boot);
                ChangeSequence();

                m_Phase = 700;
            } break;

            // Idle begins on the frame after Boot is created.
            case 700:
            {
                ChangeState(State.Idle);
            } break;
            }
        }

        private void UpdateState_Idle()
        {
            // A new task is switched in before the rest of Idle, so on the frame it is created it
            // also receives its first OnLoad or OnUpdate.
            if ((m_Task == null) || (m_Task.IsEnd() != false))
            {
                m_TaskEndWaitTimer += CSystem.GetInstance().GetFrameTime();

                if ((m_TaskEndWaitTimer >= TASK_END_WAIT_TIME) &&
                    (m_SequenceId_Next != SequenceId.Invalid))
                {
                    ChangeSequence();
                }
            }

            //Save
            {
                CSaveData sd = CSaveData.GetInstance();
                CSaveData.Result result = sd.GetResult();

                // Invalid means no save finished since the last reset; any other result except
                // Success shows an alert.
                if (result != CSaveData.Result.Invalid)
                {
                    if (result != CSaveData.Result.Success)
                    {
                        StartSystemAlert(CDBParam.GetText(TextId.SaveError_), result);
                    }

                    // Resetting makes each save result be reported once.
                    sd.ResetResult();
                }
            }

            CPlayData.GetInstance().AddPlayTime();

            CAchievementMan.GetInstance().OnUpdate();

            if (m_ScreenFilter != null)
            {
                m_ScreenFilter.OnUpdate();
            }

            if (m_DispResult != null)
            {
                m_DispResult.OnUpdate();
            }

            if (m_MsgWnd!=null)
            {
                m_MsgWnd.OnUpdate();

                // The alert closes in two steps: when the window waits to close it is told to
                // Close, and once it has ended the flag clears, which takes at least two frames.
                if (m_bDispSystemAlert != false)
                {
                    if (m_MsgWnd.IsWaitClose() != false)
                    {
                        m_MsgWnd.Close();
                    }
                    else if (m_MsgWnd.IsEnd() != false)
                    {
                        m_bDispSystemAlert = false;
                    }
                }
            }

            if (m_ScriptEngine!=null)
            {
                m_ScriptEngine.OnUpdate();
            }

            // A loading task gets OnLoad instead of OnUpdate, and an ended task gets neither.
            if (m_Task.IsLoading() != false)
            {
                m_Task.OnLoad();
            }
            else if (m_Task.IsEnd() == false)
            {
                m_Task.OnUpdate();
            }

            if (m_DispNowLoading!=null)
            {
                m_DispNowLoading.OnUpdate();
            }

            if (m_DispSaveIcon != null)
            {
                m_DispSaveIcon.OnUpdate();
            }

            if (m_DispSystemPause != null)
            {
                m_DispSystemPause.OnUpdate();
            }
        }

        /// <summary>
        /// Replaces any existing instance; CEntryPoint creates it only when none exists.
        /// </summary>
        public static void CreateInstance()
        {
            s_Instance = new CSequenceMan();
        }

        public static bool IsExistInstance() { return (s_Instance != null); }

        public static CSequenceMan GetInstance() { return s_Instance; }

    }
}
