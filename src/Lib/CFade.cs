/*
 * Drives up to four float channels from their current values toward targets, one step per OnUpdate
 * call, in one of three modes: over a time span, over a frame count, or by a fixed fraction per
 * step until close enough. A StartFade_* call snapshots the current values, stores the targets,
 * picks the mode and sets m_bRun. OnUpdate then advances only the first m_UseNum channels, using
 * CSystem's frame time for the delay and for Time mode, and calls End once the mode's finish test
 * passes. SetValue* seeds the starting values before a start, and IsBusy and IsEnd report
 * progress.
 */
using UnityEngine;

namespace Telvefen.Lib
{
  public class CFade
  {
    public enum Type
    {
      Invalid = -1,
      Time = 0,
      Frame,
      Rate,

      Num,
    }
    /// <summary>
    /// VALUE_NUM sizes all three arrays; the four-channel start methods and SetValue4 write indices
    /// 0 to 3 directly, so they rely on it being at least 4.
    /// </summary>
    public const int VALUE_NUM = 4;

    #region Params
    private float[] m_Value = new float[VALUE_NUM];
    private float m_Time;
    private float m_TimeTarget;
    private int m_Frame;
    private int m_FrameTarget;
    private float m_Rate;
    private float m_ValueEnd;
    private float[] m_ValueBegin  = new float[VALUE_NUM];
    private float[] m_ValueTarget = new float[VALUE_NUM];
    private float m_Delay;
    /// <summary>
    /// Count of leading channels that OnUpdate moves; channels at or past it keep their value until
    /// End copies their target over them.
    /// </summary>
    private int m_UseNum;
    private CFade.Type m_Type = CFade.Type.Invalid;
    private bool m_bRun;
    #endregion

    #region Functions
    public CFade(){
      for(int i=0; i<VALUE_NUM; i++){
        m_Value[i]       = 0.0f;
        m_ValueBegin[i]  = 0.0f;
        m_ValueTarget[i] = 0.0f;
      }
    }
    public void OnUpdate(){
      if(!m_bRun) return;
      
      // The delay is counted down in seconds of frame time and clamped at zero. The update that
      // uses it up does not also move the values, so motion starts on the next call. Only the Time
      // starts set m_Delay; Frame and Rate starts leave it as it was.
      if(m_Delay > 0.0f){
        m_Delay -= CSystem.GetInstance().GetFrameTime();
        
        if(m_Delay <= 0.0f) m_Delay = 0.0f;
      }
      else {
        switch(m_Type){
          // Each value moves by the fraction frame time / remaining time of its remaining
          // distance, which is linear in time: from 0 to 1 over 1.0 s at 0.25 s frames, rate 0.25
          // gives 0.25, then 0.25/0.75 gives 0.5, and so on. When the frame time reaches the
          // remaining time, End snaps to the targets, which also covers a time of zero or less.
          case Type.Time: {
              float ft = CSystem.GetInstance().GetFrameTime();
              if(m_Time > ft){
                float rate = ft / m_Time;
                for(int i=0; i<m_UseNum; i++){
                  m_Value[i] += (m_ValueTarget[i] - m_Value[i]) * rate;
                }
                m_Time -= ft;
              }
              else End();
            }break;
          // The counter is bumped before the test, so with frame 4 the values reach 25%, 50% and
          // 75% of the way on the first three calls and End runs on the fourth. A frame count of 0
          // or 1 ends on the first call.
          case Type.Frame: {
              m_Frame ++;
              if(m_Frame < m_FrameTarget){
                float rate = (float)m_Frame / (float)m_FrameTarget;
                for(int i=0; i<m_UseNum; i++){
                  m_Value[i] = m_ValueBegin[i] + (m_ValueTarget[i] - m_ValueBegin[i]) * rate;
                }
              }
              else End();
            }break;
          // Each call closes m_Rate of the remaining gap and snaps a channel once it is within
          // m_ValueEnd. With rate 0.5, end 0.1 and 0 to 1, the value goes 0.5, 0.75, 0.875, then
          // 0.9375 snaps to 1. Channels already equal to their target count as finished, and End
          // runs only when every used channel is.
          case Type.Rate: {
              bool bEnd = true;
              for(int i=0; i<m_UseNum; i++){
                if(m_Value[i] != m_ValueTarget[i]){
                  m_Value[i] = m_Value[i] + (m_ValueTarget[i] - m_Value[i]) * m_Rate;
                  
                  if(Mathf.Abs(m_Value[i] - m_ValueTarget[i]) < m_ValueEnd){
                    m_Value[i] = m_ValueTarget[i];
                  }
                  else bEnd = false;
                }
              }
              if (bEnd) End();
            }break;
        }
      }
    }
    public void SetValue(int idx, float val){ m_Value[idx] = val; }
    public void SetValue1(float val0){SetValue4(val0, 0.0f, 0.0f, 0.0f);}
    public void SetValue2(float val0, float val1){SetValue4(val0, val1, 0.0f, 0.0f);}
    public void SetValue3(float val0, float val1, float val2){ SetValue4(val0, val1, val2, 0.0f); }
    public void SetValue4(float val0, float val1, float val2, float val3){
      m_Value[0] = val0;
      m_Value[1] = val1;
      m_Value[2] = val2;
      m_Value[3] = val3;
    }
    /// <summary>
    /// The index must be 0 to 3.
    /// </summary>
    public float GetValue(int idx = 0){return m_Value[idx];}
    /// <summary>
    /// Overloads with a count N take N targets and pad the rest with 0. They set m_UseNum after the
    /// four-channel call so it overrides the 4 that call stores. Versions without a delay pass 0.
    /// </summary>
    public void  StartFade_Time1(float time, float target0){
      StartFade_Time4(0.0f, time, target0,
                      0.0f, 0.0f, 0.0f);
      m_UseNum = 1;
    }
    public void StartFade_Time2(float time, float target0, float target1){
      StartFade_Time4(0.0f, time, target0,
                      target1, 0.0f, 0.0f);
      m_UseNum = 2;
    }
    public void StartFade_Time3(float time, float target0, float target1, float target2){
      StartFade_Time4(0.0f, time, target0,
                      target1, target2, 0.0f);
      m_UseNum = 3;
    }
    public void StartFade_Time4(float time, float target0, float target1, float target2, float target3){
      StartFade_Time4(0.0f, time, target0, target1, target2, target3);
    }

    public void StartFade_Time1(float delay, float time, float target0){
      StartFade_Time4(delay, time, target0,
                      0.0f, 0.0f, 0.0f);
      m_UseNum = 1;
    }
    public void StartFade_Time2(float delay, float time, float target0, float target1){
      StartFade_Time4(delay, time, target0,
                      target1, 0.0f, 0.0f);
      m_UseNum = 2;
    }
    public void StartFade_Time3(float delay, float time, float target0, float target1, float target2){
      StartFade_Time4(delay, time, target0,
                      target1, target2, 0.0f);
      m_UseNum = 3;
    }
    public void StartFade_Time4(float delay, float time, float target0, float target1, float target2, float target3){
      for(int i=0; i<VALUE_NUM; i++){ m_ValueBegin[i] = m_Value[i]; }

      m_ValueTarget[0] = target0;
      m_ValueTarget[1] = target1;
      m_ValueTarget[2] = target2;
      m_ValueTarget[3] = target3;

      m_UseNum = 4;
      m_Type = CFade.Type.Time;
      m_Time = time;
      // m_TimeTarget keeps the full duration so End can restore m_Time to it, while m_Time counts
      // down.
      m_TimeTarget = time;
      m_Delay = delay;
      m_bRun = true;
    }

    public void StartFade_Frame1(int frame, float target0){
      StartFade_Frame4(frame, target0,
                      0.0f, 0.0f, 0.0f);
      m_UseNum = 1;
    }
    public void StartFade_Frame2(int frame, float target0, float target1){
      StartFade_Frame4(frame, target0, target1, 0.0f, 0.0f);
      m_UseNum = 2;
    }
    public void StartFade_Frame3(int frame, float target0, float target1, float target2){
      StartFade_Frame4(frame, target0, target1, target2, 0.0f);
      m_UseNum = 3;
    }
    public void StartFade_Frame4(int frame, float target0, float target1, float target2, float target3){
      // Frame mode interpolates from these snapshotted begin values, so the fade starts from
      // wherever the values are now, including a point an aborted fade left.
      for(int i=0; i<VALUE_NUM; i++){ m_ValueBegin[i] = m_Value[i]; }

      m_ValueTarget[0] = target0;
      m_ValueTarget[1] = target1;
      m_ValueTarget[2] = target2;
      m_ValueTarget[3] = target3;

      m_UseNum = 4;
      m_Type = CFade.Type.Frame;
      m_Frame = 0;
      m_FrameTarget = frame;
      m_bRun = true;
    }
    public void StartFade_Rate1(float rate, float value_end, float target0){
      StartFade_Rate4(rate, value_end, target0,
                      0.0f, 0.0f, 0.0f);
      m_UseNum = 1;
    }
    public void StartFade_Rate2(float rate, float value_end, float target0, float target1){
      StartFade_Rate4(rate, value_end, target0, target1, 0.0f, 0.0f);
      m_UseNum = 2;
    }
    public void StartFade_Rate3(float rate, float value_end, float target0, float target1, float target2){
      StartFade_Rate4(rate, value_end, target0, target1, target2, 0.0f);
      m_UseNum = 3;
    }
    public void StartFade_Rate4(float rate, float value_end, float target0, float target1, float target2, float target3){
      for(int i=0; i<VALUE_NUM; i++){ m_ValueBegin[i] = m_Value[i]; }

      m_ValueTarget[0] = target0;
      m_ValueTarget[1] = target1;
      m_ValueTarget[2] = target2;
      m_ValueTarget[3] = target3;

      m_UseNum = 4;
      m_Type = CFade.Type.Rate;
      m_Rate = rate;
      m_ValueEnd = value_end;
      m_bRun = true;
    }
    /// <summary>
    /// End copies all four targets, not just the used ones, so after a one-channel fade channels 1
    /// to 3 become the 0 padding the start stored. It also resets m_Time and m_Frame to their
    /// targets but leaves m_Delay.
    /// </summary>
    public void End(){
      for(int i=0; i<VALUE_NUM; i++){
        m_Value[i] = m_ValueTarget[i];
      }
      m_Time  = m_TimeTarget;
      m_Frame = m_FrameTarget;
      m_bRun = false;
    }
    /// <summary>
    /// Abort stops without snapping: values stay mid-fade, and the next start begins from them.
    /// </summary>
    public void Abort(){ m_bRun = false; }
    public bool IsEnd(){return !(m_bRun);}
    public bool IsBusy(){ return m_bRun; }
    /// <summary>
    /// True only while running and the start delay still has time left.
    /// </summary>
    public bool IsBusyDelay(){ return m_bRun && (m_Delay > 0.0f);}
    #endregion
  }
}
