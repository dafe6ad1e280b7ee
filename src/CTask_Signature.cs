/*
 * Shows a publisher logo splash and then hands control to the event selection sequence. OnLoad
 * steps through load phases: request the logo texture, wait until all textures are ready and build
 * a sprite list from it, create the display object and set the screen filters and background, then
 * finish loading; all resources use category 2 and are deleted in OnExit. Once the Signature state
 * is entered, OnUpdate runs a phase machine that fades the full-screen filter, holds the logo for
 * up to two seconds or until input after half a second, fades again, then sets the next sequence
 * and ends the task.
 */
namespace Telvefen
{
    using Telvefen.Lib;
    public class CTask_Signature : CTaskBase
    {
        public const float SIGNATURE_FADE_TIME = 0.25f;
        public const float WAIT_TIME_SIGNATURE_MIN = 0.5f;
        public const float WAIT_TIME_SIGNATURE_MAX = 2f;
        /// <summary>
        /// m_Phase is the sub-step inside the current state and m_Timer counts seconds during the
        /// hold; ChangeState resets both.
        /// </summary>
        private int m_Phase;
        private float m_Timer;
        private CDispObject[] m_DispObj;
        /// <summary>
        /// Stays Invalid until load phase 200, so OnUpdate does nothing while loading.
        /// </summary>
        private State m_State = State.Invalid;
        private enum State
        {
            Invalid = -1,
            Signature = 0,
            End = 1,
            Num = 2
        }
        private enum DispObjId
        {
            Invalid = -1,
            Spr_Logo_Publisher = 0,
            Num = 1
        }
        public CTask_Signature()
        {
        }
        public override void OnInit()
        {
            base.OnInit();
            this.LoadStart();
        }
        public override void OnExit()
        {
            this.ExitSprite();
            // ExitSprite runs first, then the sprite lists and textures of category 2 created in
            // OnLoad are deleted.
            CSpriteMan.GetInstance().DeleteSpriteListFromResCtg(2);
            CTextureMan.GetInstance().DeleteTextureFromResCtg(2);
            base.OnExit();
        }
        public override void OnLoad()
        {
            // Does nothing unless IsLoading reports true; OnInit calls LoadStart before any
            // OnLoad.
            if (!this.IsLoading())
            {
                return;
            }
            base.OnLoad();
            switch (this.m_LoadPhase)
            {
                case 0:
                    CTextureMan.GetInstance().CreateTextureFromFileName(2, "Graphics/Title/logo_publisher_01");
                    this.m_LoadPhase = 100;
                    return;
                // IsReadyAll waits on every texture, and the sprite list then looks up the handle
                // by the same file name, so both strings must match the one requested in phase 0.
                case 100:
                    if (CTextureMan.GetInstance().IsReadyAll())
                    {
                        CSpriteMan.GetInstance().CreateSpriteList(2, SpriteListId.Main_Publisher, CCameraMan.Type.Main, CSpriteList.Type.Normal, CTextureMan.GetInstance().GetTexHandleFromFileName("Graphics/Title/logo_publisher_01"), 8);
                        this.m_LoadPhase = 200;
                    }
                    break;
                case 200:
                    // The display object is created here; the filter setup puts the All filter at
                    // full alpha over a white background before the Signature state begins.
                    this.InitSprite();
                    CScreenFilter.GetInstance().SetAlpha(CScreenFilter.Type.Low, 0f);
                    CScreenFilter.GetInstance().SetAlpha(CScreenFilter.Type.All, 1f);
                    CSystem.GetInstance().SetBackGoundColor(255f, 255f, 255f);
                    this.ChangeState(State.Signature);
                    this.m_LoadPhase = 300;
                    return;
                case 300:
                    // LoadEnd comes one OnLoad call after the state change, as its own phase.
                    this.LoadEnd();
                    break;
                default:
                    return;
            }
        }
        public override void OnUpdate()
        {
            base.OnUpdate();
            // Only the Signature state has per-update work; End has no handler.
            State state = this.m_State;
            if (state != State.Signature)
            {
                return;
            }
            this.UpdateState_Signature();
        }
        public override void OnRender()
        {
            base.OnRender();
            for (int i = 0; i < this.m_DispObj.Length; i++)
            {
                this.m_DispObj[i].OnRender();
            }
        }
        private void DetupVirtualPad()
        {
            CVirtualPad.GetInstance().SetDebugDrawFlagAll(true);
        }
        private void InitSprite()
        {
            // Index 0 is the slot named by DispObjId.Spr_Logo_Publisher.
            this.m_DispObj = new CDispObject[1];
            for (int i = 0; i < this.m_DispObj.Length; i++)
            {
                this.m_DispObj[i] = new CDispObject();
            }
            this.m_DispObj[0].OnInit_Sprite(SpriteListId.Main_Publisher, SpriteDataId.Title_Logo_Publisher, 0f, 0f);
        }
        private void ExitSprite()
        {
            // The null check lets OnExit run even if loading never reached phase 200.
            if (this.m_DispObj != null)
            {
                for (int i = 0; i < this.m_DispObj.Length; i++)
                {
                    this.m_DispObj[i].OnExit();
                    this.m_DispObj[i] = null;
                }
                this.m_DispObj = null;
            }
        }
        private void ChangeState(State state)
        {
            this.m_State = state;
            this.m_Phase = 0;
            this.m_Timer = 0f;
        }
        private void UpdateState_Signature()
        {
            int phase = this.m_Phase;
            switch (phase)
            {
                // Phases count in hundreds per step, with the following +1 phase waiting for that
                // step's fade to finish.
                case 0:
                    this.m_Phase = 100;
                    return;
                case 1:
                    break;
                default:
                    switch (phase)
                    {
                        case 100:
                            // A 0.25-second fade-out of the All filter, which starts at alpha 1,
                            // after which phase 101 waits for IsEndAll.
                            CScreenFilter.GetInstance().StartFadeOut_Time(CScreenFilter.Type.All, 0.25f);
                            this.m_Phase++;
                            return;
                        case 101:
                            if (CScreenFilter.GetInstance().IsEndAll())
                            {
                                // The timer restarts so the hold is measured from the end of the
                                // fade.
                                this.m_Timer = 0f;
                                this.m_Phase = 200;
                                return;
                            }
                            break;
                        case 200:
                        {
                            float frameTime = CSystem.GetInstance().GetFrameTime();
                            this.m_Timer += frameTime;
                            // Auto-advance at 2 seconds; touch or the Decide, Cancel or ST buttons
                            // skip only once 0.5 seconds have passed, e.g. a tap at 0.3s is
                            // ignored and one at 0.8s advances.
                            if (this.m_Timer >= 2f)
                            {
                                this.m_Phase = 300;
                                return;
                            }
                            if (this.m_Timer >= 0.5f && (CTouch.GetInstance().IsTrigger() || CVirtualPad.GetInstance().IsTrigger(BtnId.Decide) || CVirtualPad.GetInstance().IsTrigger(BtnId.Cancel) || CVirtualPad.GetInstance().IsTrigger(BtnId.ST)))
                            {
                                this.m_Phase = 300;
                                return;
                            }
                            break;
                        }
                        case 300:
                            // A 0.25-second fade-in of the All filter before the handover, then
                            // phase 301 waits for IsEndAll.
                            CScreenFilter.GetInstance().StartFadeIn_Time(CScreenFilter.Type.All, 0.25f);
                            this.m_Phase++;
                            return;
                        case 301:
                            if (CScreenFilter.GetInstance().IsEndAll())
                            {
                                this.m_Phase = 400;
                                return;
                            }
                            break;
                        case 400:
                            // The next sequence is set before End so the handover is queued when
                            // this task finishes.
                            CSequenceMan.GetInstance().SetNextSequence(SequenceId.EventSelect, 0);
                            base.End();
                            return;
                        default:
                            return;
                    }
                    break;
            }
        }
    }
}
