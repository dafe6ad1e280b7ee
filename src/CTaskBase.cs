/*
 * Base for the game's sequence tasks. It stops play-time counting for the duration of a load:
 * LoadStart turns every play-time flag off and LoadEnd turns them on again. Update and render are
 * empty so that each task overrides only what it needs.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
    public class CTaskBase : CTask
    {
        public CTaskBase()
        {
        }

        public override void OnInit()
        {
            base.OnInit();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void LoadStart()
        {
            base.LoadStart();
            // Cleared after the base call, so time spent loading never adds to play time.
            CPlayData.GetInstance().SetAddPlayTimeFlagAll(false);
        }

        public override void LoadEnd()
        {
            base.LoadEnd();
            CPlayData.GetInstance().SetAddPlayTimeFlagAll(true);
        }

        public override void OnUpdate()
        {

        }

        public override void OnRender()
        {

        }
    }
}
