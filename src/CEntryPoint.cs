/*
 * Drives the game from the engine's frame messages. Start fixes the frame rate at 60 and a 960x540
 * window, then creates and initialises the sequence manager once. Update copies fullscreen state
 * and device resolution into CSystem when they change, lets F3 restore the default window, and
 * then updates and renders the sequence manager. Losing focus sets both the application pause and
 * the game pause.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
    public class CEntryPoint : CEntryPointBase
    {
        public CEntryPoint()
        {
        }

        private void Start()
        {
            Application.targetFrameRate = 60;
            Screen.SetResolution(960, 540, false, 60);

            // Only the first Start to run with no manager instance creates and initialises it, so
            // the whole setup in CSequenceMan.OnInit runs once.
            if (CSequenceMan.IsExistInstance() == false)
            {
                CSequenceMan.CreateInstance();
                CSequenceMan.GetInstance().OnInit();
                // Registered after OnInit, so code inside OnInit runs before CSystem knows this
                // entry point.
                CSystem.GetInstance().SetEntryPoint(this);
            }
        }

        private void Update()
        {
            if (CSystem.IsExistInstance() == true)
            {
                CSystem system = CSystem.GetInstance();
                bool bFullScreen = system.IsFullScreen();
                Vector2 rDevice = system.GetResolution(ResolutionType.Device);
                bool bFullScreenNow = Screen.fullScreen;
                float wDevice = (float)Screen.width;
                float hDevice = (float)Screen.height;

                // In fullscreen the monitor's current resolution is used instead of Screen.width
                // and height.
                if (bFullScreenNow == true)
                {
                    Resolution now = Screen.currentResolution;
                    wDevice = (float)now.width;
                    hDevice = (float)Screen.currentResolution.height;
                }

                // CSystem is touched only on a change: resizing the window from 960x540 to
                // 1280x720 updates it once, and unchanged frames skip it.
                if ((bFullScreen != bFullScreenNow) || (rDevice.x != wDevice) || (rDevice.y != hDevice))
                {
                    system.SetFullScreen(bFullScreenNow);
                    system.SetResolution(ResolutionType.Device, (int)wDevice, (int)hDevice);
                    system.UpdateResolutionInfo();
                }
            }

            if (Input.GetKeyDown(KeyCode.F3) == true)
            {
                Screen.SetResolution(960, 540, false, 60);
            }

            if (CSequenceMan.IsExistInstance() == true)
            {
                CSequenceMan man = CSequenceMan.GetInstance();

                // Update comes before render, so each frame draws the state it just computed.
                man.OnUpdate();
                man.OnRender();
            }
        }

        private void Awake()
        {
        }

        private void OnApplicationFocus(bool bFocus)
        {
            // bPause is the inverse of bFocus.
            bool bPause = (bFocus != false) ? false : true;

            CSystem.GetInstance().SetApplicationPauseFlag(bPause);
            // Regaining focus clears only the application pause; the game pause stays set until
            // CSequenceMan.OnUpdate sees Decide, Cancel or a touch.
            if (bPause != false)
            {
                CSystem.GetInstance().SetGamePauseFlag(true);
            }
        }
    }
}
