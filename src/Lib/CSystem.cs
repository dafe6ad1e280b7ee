/*
 * Holds process-wide engine state in one statically created instance: per-frame timing, the
 * current camera and its background color, application and device resolution boxes, pause flags
 * and the last exception text. UpdateTime sets the frame time that CFade and CInterpolate read in
 * their updates, so it must run before them each frame for those steps to use the current frame.
 * Resolutions are stored with SetResolution for each ResolutionType. UpdateResolutionInfo then
 * derives the adjusted boxes and sets the device camera's orthographic size from them.
 */
using UnityEngine;

namespace Telvefen.Lib
{
  public sealed class CSystem
  {
    #region Params
    /// <summary>
    /// The instance is created when the class is first used, so GetInstance returns it from the
    /// first call on.
    /// </summary>
    private static CSystem s_Instance = new CSystem();
    private CEntryPointBase m_EntryPoint;
    private Camera m_CurrentCamera;
    private Color m_BackGroundColor = new Color(0.2f, 0.3f, 0.5f);
    private float m_Fps = 60.0f;
    private float m_FrameTime = 1.0f/60.0f;
    private float m_TimeNow;
    private float m_TimePrev;
    private float m_FrameTimeRate = 1.0f;
    private float m_TimeConvertRate = 1.0f;
    
    private float m_AvgTimer = 0.0f;
    private float m_FrameTimeAvg = 1.0f/60.0f;
    private float m_FrameTimeAvgWork = 1.0f/60.0f;
    
    private float m_FpsAvg = 60.0f;
    private float m_FpsAvgWork = 60.0f;
    
    private ResolutionData[] m_ResolutionData;
    private bool m_bFullScreen;
    private bool m_bApplicationPause;
    private bool m_bGamePause;
    private string m_LastExceptionText = "None";
    #endregion
    #region Functions
    public CSystem(){
      // One entry for each slot addressed by (int)ResolutionType; each entry holds its own vectors
      // and CBox, filled by SetResolutionData.
      m_ResolutionData = new ResolutionData[4];
      for(int i=0; i < m_ResolutionData.Length; i++){
        m_ResolutionData[i] = new ResolutionData();
      }
    }

    public void SetEntryPoint(CEntryPoint ep){ m_EntryPoint = ep; }
    public CEntryPointBase GetEntryPoint(){ return m_EntryPoint; }
    public int GetRenderBufferIndex_Update(){ return 0; }
    public int GetRenderBufferIndex_Render(){ return 0; }
    public void SetCurrentCamera(Camera camera){
      m_CurrentCamera = camera;
      m_CurrentCamera.backgroundColor = m_BackGroundColor;
    }
    public Camera GetCurrentCamera(){ return m_CurrentCamera; }
    /// <summary>
    /// Channels are given on a 0 to 255 scale and stored divided by 255; alpha is left as it was. A
    /// camera set later gets the color in SetCurrentCamera.
    /// </summary>
    public void SetBackGoundColor(float r, float g, float b){
      m_BackGroundColor.r = r / 255.0f;
      m_BackGroundColor.g = g / 255.0f;
      m_BackGroundColor.b = b / 255.0f;
      if(m_CurrentCamera != null){
        m_CurrentCamera.backgroundColor = m_BackGroundColor;
      }
    }
    public void UpdateTime(){
      // m_TimeNow starts at 0, so the first call's frame time is the whole time since startup.
      float time_now = Time.realtimeSinceStartup;
      m_TimePrev = m_TimeNow;
      m_TimeNow = time_now;
      m_FrameTime = m_TimeNow - m_TimePrev;
      // Frame time as a multiple of a 60 Hz frame: at 30 fps it is 2.0 and m_TimeConvertRate is
      // 1.0. Utility.LIMIT_F is given the bounds 0.25 and 2.0.
      float frame_time_rate = m_FrameTime / (1.0f/60.0f);
      
      // Simplifies to 1 / frame time.
      m_Fps = 60.0f * ((1.0f/60.0f) / m_FrameTime);
      frame_time_rate = Utility.LIMIT_F(frame_time_rate,
                                        0.25f,
                                        2.0f);
      m_FrameTimeRate   = frame_time_rate;
      m_TimeConvertRate = frame_time_rate * 0.5f;
      
      //平均
      m_FpsAvgWork       = (m_Fps + m_FpsAvgWork) * 0.5f;
      m_FrameTimeAvgWork = (m_FrameTime + m_FrameTimeAvgWork) * 0.5f;
      // The work values are running averages that weight the newest frame by half. They are copied
      // to the published averages once accumulated frame time reaches one second, and resetting
      // the timer to zero drops the overshoot.
      m_AvgTimer += m_FrameTime;
      
      if(m_AvgTimer >= 1.0f)
      {
        m_FpsAvg       = m_FpsAvgWork;
        m_FrameTimeAvg = m_FrameTimeAvgWork;
        m_AvgTimer = 0.0f;
      }
    }
    public float GetTimeNow(){return m_TimeNow;}
    public float GetFps(){ return m_Fps; }
    public float GetFpsAvg() { return m_FpsAvg; }
    public float GetFrameTimeAvg() { return m_FrameTimeAvg; }
    public float GetFrameTimeRate(){ return m_FrameTimeRate; }
    public float GetFrameTime(){ return m_FrameTime; }
    public float GetTimeConvertRate(){ return m_TimeConvertRate; }
    
    public void SetResolution(ResolutionType type, int w, int h){
      SetResolutionData(type, 0, 0, w, h);
    }
    public void SetResolutionData(ResolutionType type, float x, float y, float w, float h){
      // ResolutionData is a class and its vectors are fields, so these writes change the stored
      // entry in place. The screen box copies the position and size.
      ResolutionData base_data = m_ResolutionData[(int)type];
      base_data.m_BasePos.x = x;
      base_data.m_BasePos.y = y;
      base_data.m_Resolution.x = w;
      base_data.m_Resolution.y = h;
      base_data.m_ScreenBox.x = base_data.m_BasePos.x;
      base_data.m_ScreenBox.y = base_data.m_BasePos.y;
      base_data.m_ScreenBox.w = base_data.m_Resolution.x;
      base_data.m_ScreenBox.h = base_data.m_Resolution.y;
    }
    public void UpdateResolutionInfo(){
      ResolutionData app_data = m_ResolutionData[(int)ResolutionType.Application];
      ResolutionData dev_data = m_ResolutionData[(int)ResolutionType.Device];
      bool bCamEffect = false;

      // Builds ApplicationAdjust, the application area widened or heightened to the device's
      // aspect and centered by a negative offset. The device resolution must already be set, since
      // its ratio is read here. App 960×540 on a 1024×768 device: rate 1.333, cy 720, h −90,
      // giving (0, −90, 960, 720).
      if(app_data.m_Resolution.x != 0.0f || app_data.m_Resolution.y != 0.0f){
        float w = 0.0f;
        float h = 0.0f;
        float cx = app_data.m_Resolution.x;
        float cy = app_data.m_Resolution.y;

        //アプリ解像度と端末解像度の比率を調整する
        float src_ratio = app_data.m_Resolution.x / app_data.m_Resolution.y;
        float dst_ratio = dev_data.m_Resolution.x / dev_data.m_Resolution.y;
        if(src_ratio != dst_ratio){
          if(src_ratio > dst_ratio) {
            float rate = src_ratio / dst_ratio;
            cy = app_data.m_Resolution.y * rate;
            h = (app_data.m_Resolution.y - cy) * 0.5f;
          }else if(src_ratio < dst_ratio) {
            float rate = dst_ratio / src_ratio;
            cx = app_data.m_Resolution.x * rate;
            w = (app_data.m_Resolution.x - cx) * 0.5f;
          }
        }

        SetResolutionData(ResolutionType.ApplicationAdjust, w, h, cx, cy);

        bCamEffect = true;
      }

      if(dev_data.m_Resolution.x != 0.0f || dev_data.m_Resolution.y != 0.0f){
        float w = 0.0f;
        float h = 0.0f;
        float cx = dev_data.m_Resolution.x;
        float cy = dev_data.m_Resolution.y;
        float src_ratio = (app_data.m_Resolution.y > 0.0f)? app_data.m_Resolution.x / app_data.m_Resolution.y : 0.0f;
        float dst_ratio = (dev_data.m_Resolution.y > 0.0f)? dev_data.m_Resolution.x / dev_data.m_Resolution.y : 0.0f;

        // Builds DeviceAdjust, the largest application-shaped box inside the device, centered. App
        // 960×540 on 2400×1080 gives cx 1920 and w 240, with bars at the sides; on 1024×768 it
        // gives cy 576 and h 96, with bars at top and bottom. If either ratio is 0, DeviceAdjust
        // keeps its old contents.
        if(src_ratio != 0.0f && dst_ratio != 0.0f){
          if(src_ratio != dst_ratio){
            if(src_ratio < dst_ratio) { //アプリ解像度よりデバイスが横長
              //横長解像度なので,横幅を基準にアスペクト比を出して中央に配置
              float ratio = src_ratio;
              cx = dev_data.m_Resolution.y * ratio;
              w = (dev_data.m_Resolution.x - cx) * 0.5f;
            }else if(src_ratio > dst_ratio){
              //縦長の解像度なので,縦幅を基準にアスペクト比を調整して中央に配置
              float ratio = app_data.m_Resolution.y / app_data.m_Resolution.x;
              cy = dev_data.m_Resolution.x * ratio;
              h = (dev_data.m_Resolution.y - cy) * 0.5f;
            }
          }
          SetResolutionData(ResolutionType.DeviceAdjust, w, h, cx, cy);

          bCamEffect = true;
        }
      }

      if(bCamEffect) {
        // The camera is looked up by the object name Camera_Device each time this runs.
        Camera cam = GameObject.Find("Camera_Device").GetComponent<Camera>();
        // Orthographic size is half the view height in world units. It stays 270 unless the device
        // is taller than the application, where it grows by src/dst, for example 270 × 1.333 = 360
        // for 16:9 content on 4:3.
        float size = 270.0f;

        float src_ratio = (app_data.m_Resolution.y > 0.0f)? app_data.m_Resolution.x / app_data.m_Resolution.y : 0.0f;
        float dst_ratio = (dev_data.m_Resolution.y > 0.0f)? dev_data.m_Resolution.x / dev_data.m_Resolution.y : 0.0f;

        if(src_ratio != 0.0f && dst_ratio != 0.0f){
          if(src_ratio != dst_ratio){
            if(src_ratio < dst_ratio) { //アプリ解像度よりデバイスが横長
              size = 270.0f;
            }else if(src_ratio > dst_ratio){
              float ratio = src_ratio / dst_ratio;
              size = 270.0f * ratio;
            }
          }

        }
        cam.orthographicSize = size;
      }
    }
    /// <summary>
    /// Vector2 is a struct, so callers get a copy of the stored size.
    /// </summary>
    public Vector2 GetResolution(ResolutionType type){
      ResolutionData data = m_ResolutionData[(int)type];
      return data.m_Resolution;
    }
    public CBox GetScreenBox(ResolutionType type=ResolutionType.Application){
      ResolutionData data = m_ResolutionData[(int)type];
      return data.m_ScreenBox;
    }
    public Vector2 GetBasePos(ResolutionType type=ResolutionType.Application){
      ResolutionData data = m_ResolutionData[(int)type];
      return data.m_BasePos;
    }
    public void SetFullScreen(bool bFlag){ m_bFullScreen = bFlag; }
    public bool IsFullScreen() { return m_bFullScreen; }
    public void SetApplicationPauseFlag(bool bFlag){ m_bApplicationPause = bFlag; }
    public bool IsApplicationPause(){ return m_bApplicationPause; }
    public void SetGamePauseFlag(bool bFlag){ m_bGamePause = bFlag; }
    public bool IsGamePause(){ return m_bGamePause; }
    /// <summary>
    /// CFile passes the stack trace of each IO exception it catches here, replacing the previous
    /// text.
    /// </summary>
    public void SetExceptionText(string text){
      m_LastExceptionText = text;
    }
    public string GetLastExceptionText(){return m_LastExceptionText;}
    public static void GC(){System.GC.Collect();}
    public static bool IsExistInstance() { return s_Instance != null; }
    public static CSystem GetInstance() { return s_Instance; }
    #endregion
    #region ClassDefine
    /// <summary>
    /// Each entry holds a base position, a size and a CBox mirroring both.
    /// </summary>
    private class ResolutionData{
      public Vector2 m_Resolution = new Vector2();
      public CBox    m_ScreenBox = new CBox();
      public Vector2 m_BasePos = new Vector2();
      public ResolutionData(){}
    }
    #endregion
  }
}
