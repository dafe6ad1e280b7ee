/*
 * Decides which event script to start when the main game sets up a map, loading it into the script
 * engine singleton. OnMainGameTask_StartEvent reads the current map from play data. First-visit
 * maps load their script only while the matching event variable allows booting, and then record
 * that variable as Booted. Boss maps load their script on every call. The other hooks return fixed
 * values (false, or State.Die), and OnChangeSequence does nothing.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
    /*
     * イベントブートチェッククラス.
     */
    public class EventBootCheck
    {

        public EventBootCheck()
        { }

        /*
         * 画面遷移を行う直前.
         */
        public static void OnChangeSequence(SequenceId seqIdNow, SequenceId seqIdNext)
        {
        }

        /*
         * メインゲームでのイベント起動判定.
         */
        public static bool OnMainGameTask_Setup()
        {
            bool ret = false;

            // No condition is checked, so setup always reports that no event starts.
            return ret;
        }

        /*
         * メインゲームでのマップごとのイベント起動.
         */
        public static bool OnMainGameTask_StartEvent()
        {
            // True means a script was loaded into the engine for this map.
            bool ret = false;

            CPlayData playData = CPlayData.GetInstance();
            // Non-null only after some CScriptEngine.OnInit. Any map below that loads a script
            // needs it.
            CScriptEngine engine = CScriptEngine.GetInstance();
            MapId mapId = playData.GetMapId();

            switch(mapId)
            {
            case MapId.S1A1P1:
            {
                // The variable is set to Booted right after loading, so the next check on this map
                // sees it as booted.
                if (playData.IsEnableBootEvent(EventVariableId.S1A1_First))
                {
                    engine.Load("DBEvent_S1A1_First");
                    playData.SetEventVariable(EventVariableId.S1A1_First, 
                                              EventVariableValue.Booted);
                    ret = true;
                }
            } break;

            case MapId.S1A4P3:
            {
                // Boss maps have no event-variable check and load their script every time this
                // runs.
                engine.Load("DBEvent_S1A4_Boss");
                ret = true;
            } break;

            case MapId.S2A1P1:
            {
                if (playData.IsEnableBootEvent(EventVariableId.S2A1_First))
                {
                    engine.Load("DBEvent_S2A1_First");
                    playData.SetEventVariable(EventVariableId.S2A1_First, 
                                              EventVariableValue.Booted);
                    ret = true;
                }
            } break;

            case MapId.S2A4P3:
            {
                engine.Load("DBEvent_S2A4_Boss");
                ret = true;
            } break;

            case MapId.S3A1P1:
            {
                if (playData.IsEnableBootEvent(EventVariableId.S3A1_First))
                {
                    engine.Load("DBEvent_S3A1_First");
                    playData.SetEventVariable(EventVariableId.S3A1_First, 
                                              EventVariableValue.Booted);
                    ret = true;
                }
            } break;

            case MapId.S3A5P4:
            {
                engine.Load("DBEvent_S3A5_Boss");
                ret = true;
            } break;

            case MapId.S3A6P4:
            {
                engine.Load("DBEvent_S3A6_Boss");
                ret = true;
            } break;

            case MapId.S3A7P4:
            {
                engine.Load("DBEvent_S3A7_Boss1");
                ret = true;
            } break;

            case MapId.S3A8P1:
            {
                if (playData.IsEnableBootEvent(EventVariableId.S3A8_First))
                {
                    engine.Load("DBEvent_S3A8_First");
                    playData.SetEventVariable(EventVariableId.S3A8_First, 
                                              EventVariableValue.Booted);
                    ret = true;
                }
            } break;

            case MapId.S3A8P5:
            {
                engine.Load("DBEvent_S3A8_Boss1");
                ret = true;
            } break;

            // Maps with no case start no event and return false.
            default:
            {} break;
            }

            return ret;
        }

        /*
         * ステージ結果表示で演出が発生するようなら, ゲームの状態情報を更新する.
         */
        public static bool SetEventVariable_MainGameTask_StageResult(StageId stage, StageId stageNext)
        {
            // Makes no change and always returns false, whatever the stages passed in.
            return false;
        }

        /*
         * ステージ結果表示で演出が発生するかのチェック.
         */
        public static bool CheckBoot_MainGameTask_StageResult()
        {
            // Always reports that no stage-result event starts.
            return false;
        }

        /*
         * 敵を倒した際に行動状態遷移を変更が必要な場合の処理.
         */
        public static CObject_Character.State CheckBoot_DefeatEnemy(ObjectId objId)
        {
            // Die is returned for every objId; the argument is not read.
            CObject_Character.State nextState = CObject_Character.State.Die;

            return nextState;
        }
    }
}
