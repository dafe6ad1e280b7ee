/*
 * Runs first after start-up, with the screen covered and a black background. OnLoad finishes
 * loading at once through LoadEnd. OnUpdate then loads or creates the config, the common file and
 * save slots 0 to 2, one step per frame. It restores the remembered slot index, requests Signature
 * and ends. Each step is held back while a system alert is shown, so the player dismisses every
 * error before the next file is processed.
 */
using System;
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
    public class CTask_Boot : CTaskBase
    {
        public const float SIGNATURE_FADE_TIME = 0.25f;

        public const float WAIT_TIME_SIGNATURE_MIN = 0.5f;
        public const float WAIT_TIME_SIGNATURE_MAX = 2f;

        private enum DispObjId
        {
            Invalid = -1,

            Spr_Logo_Publisher = 0,

            Num
        }

        private enum State
        {
            Invalid = -1,

            Load = 0,
            CreateSaveData,
            End,

            Num
        }

        /// <summary>
        /// Invalid until OnInit moves to Load.
        /// </summary>
        private State m_State = State.Invalid;
        /// <summary>
        /// The slot index read from the common file, kept while the slot loads change the current
        /// index.
        /// </summary>
        private int m_SaveDataIndex;
        private int m_Phase;

        public CTask_Boot()
        {
        }

        public override void OnInit()
        {
            base.OnInit();
            // Both filters start fully opaque so the load steps run behind a covered screen.
            CScreenFilter.GetInstance().SetAlpha(CScreenFilter.Type.Low, 1f);
            CScreenFilter.GetInstance().SetAlpha(CScreenFilter.Type.All, 1f);
            CSystem.GetInstance().SetBackGoundColor(0f, 0f, 0f);

            ChangeState(State.Load);
        }

        public override void OnExit()
        {
            base.OnExit();

            CDispNowLoading dispNowLoading = CDispNowLoading.GetInstance();

            // The loading display is hidden when Boot exits, after being shown from CSequenceMan's
            // Init.
            if (dispNowLoading != null)
            {
                dispNowLoading.SetVisible(false);
            }
        }

        public override void OnLoad()
        {
            LoadEnd();
        }

        public override void OnUpdate()
        {
            CSequenceMan sm = CSequenceMan.GetInstance();

            // While an alert is displayed no phase advances.
            if (sm.IsSystemAlert() == false)
            {
                CSaveData.Result resultSave;
                CPlayData pd = CPlayData.GetInstance();
                CSaveData sd = CSaveData.GetInstance();
                CGameData gd = CGameData.GetInstance();

                switch (m_State)
                {
                default:
                {
                } break;

                case State.Load:
                {
                    switch (m_Phase)
                    {
                    default:
                    {
                    } break;

                    case 0:
                    {
                        // Config is reset first, so a failed load leaves defaults in place.
                        CConfigData.GetInstance().Reset();
                        resultSave = sd.LoadConfig();

                        if (resultSave == CSaveData.Result.Success)
                        {
                        }
                        else if (resultSave == CSaveData.Result.FileNotFound)
                        {
                            resultSave = sd.SaveConfig();

                            if (resultSave!=CSaveData.Result.Success)
                            {
                                sm.StartSystemAlert(CDBParam.GetText(TextId.SaveError_WantFreeCapacity), resultSave);
                            }
                        }
                        else
                        {
                            sm.StartSystemAlert(CDBParam.GetText(TextId.LoadError_ConfigReset), resultSave);
                        }

                        m_Phase++;
                    } break;

                    case 1:
                    {
                        // Index 0 is set before reading the common file, and a successful read
                        // replaces it with the index stored there.
                        m_SaveDataIndex = 0;
                        gd.SetSaveDataIndex(m_SaveDataIndex);

                        resultSave = sd.LoadFileCommon();

                        if (resultSave==CSaveData.Result.Success)
                        {
                            m_SaveDataIndex = gd.GetSaveDataIndex();
                        }
                        else if (resultSave == CSaveData.Result.FileNotFound)
                        {
                            resultSave = sd.SaveFileCommon();

                            if (resultSave != CSaveData.Result.Success)
                            {
                                sm.StartSystemAlert(CDBParam.GetText(TextId.SaveError_WantFreeCapacity), resultSave);
                            }
                        }
                        else
                        {
                            sm.StartSystemAlert(CDBParam.GetText(TextId.LoadError_ConfigReset), resultSave);
                        }

                        m_Phase++;
                    } break;

                    case 2:
                    case 3:
                    case 4:
                    {
                        // Phases 2, 3 and 4 map to slots 0, 1 and 2.
                        gd.SetSaveDataIndex(m_Phase - 2);

                        resultSave = sd.LoadFile();

                        if (resultSave == CSaveData.Result.Success)
                        {
                            // After a slot loads into play data, its summary is copied into game
                            // data.
                            gd.SetSaveDataInfoFromPlayData();
                        }
                        else if (resultSave == CSaveData.Result.FileNotFound)
                        {
                            // A missing slot is filled with new-game play data and written at
                            // once.
                            pd.SetupNewGame();

                            sd.SaveFile(true);
                            // The outcome comes from GetResult after SaveFile.
                            resultSave = sd.GetResult();

                            if (resultSave != CSaveData.Result.Success)
                            {
                                sm.StartSystemAlert(CDBParam.GetText(TextId.SaveError_WantFreeCapacity), resultSave);
                            }
                        }
                        else
                        {
                            sm.StartSystemAlert(CDBParam.GetText(TextId.LoadError_), resultSave);
                        }

                        // The phase advances even after an error, so a bad slot does not stop the
                        // boot.
                        m_Phase++;
                    } break;

                    case 5:
                    {
                        // Restores the index chosen in the common file, because the slot loop left
                        // it at 2.
                        gd.SetSaveDataIndex(m_SaveDataIndex);
                        ChangeState(State.End);
                    } break;
                    }
                } break;

                case State.End:
                {
                    // Signature follows once Boot has ended.
                    sm.SetNextSequence(SequenceId.Signature);
                    End();
                } break;
                }
            }
        }

        public override void OnRender()
        {
        }

        private void ChangeState(State state)
        {
            m_State = state;
            m_Phase = 0;
        }
    }
}
