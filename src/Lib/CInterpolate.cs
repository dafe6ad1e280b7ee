/*
 * Moves one float from a begin value to an end value over a fixed time, measured in CSystem frame
 * time, either linearly or with constant acceleration from rest. Start sets everything up, and
 * OnUpdate advances one frame after an optional delay. End snaps to the end value once the timer
 * reaches the time.
 */
using UnityEngine;

namespace Telvefen.Lib
{
  public class CInterpolate
  {
    public enum Type
    {
      Invalid = -1,
      Normal,
      Accelerate,
      
      Num,
    }

    #region Params
    private CInterpolate.Type m_Type = CInterpolate.Type.Invalid;
    private float m_Time;
    private float m_Timer;
    private float m_DelayTimer;
    private float m_Value;
    private float m_ValueBegin;
    private float m_ValueEnd;
    private float m_ValueDelta;
    private float m_Acc;
    private bool m_bRun;
    #endregion

    #region Functions
    public CInterpolate(){}

    public void OnUpdate(){
      if(!m_bRun) return;

      // The delay is not clamped, and the frame that uses it up does not advance m_Timer.
      if (m_DelayTimer > 0.0f) {
        m_DelayTimer -= CSystem.GetInstance().GetFrameTime();
      } else {
        m_Timer += CSystem.GetInstance().GetFrameTime();
        if (m_Timer >= m_Time) {
          End();
        } else {

          switch(m_Type){
            case Type.Normal: {
                float rate = m_Timer / m_Time;
                m_Value = m_ValueBegin + m_ValueDelta * rate;
              }break;
            case Type.Accelerate: {
                // With m_Acc = 2Δ/T² the value reaches begin + Δ at t = T; for 0 to 10 over 2 s,
                // m_Acc is 5 and t = 1 gives 2.5.
                m_Value = m_ValueBegin + m_Acc * (m_Timer * m_Timer) * 0.5f; 
              }break;
          }
        }
      }
    }

    public void Start(CInterpolate.Type type, float delay, float time, float val_begin, float val_end)
    {
      m_Type = type;
      m_Time = time;
      m_Timer = 0.0f;
      m_DelayTimer = delay;
      m_Value = val_begin;
      m_ValueBegin = val_begin;
      m_ValueEnd = val_end;
      m_ValueDelta = m_ValueEnd - m_ValueBegin;

      if(m_Type == Type.Accelerate) {
        m_Acc = (m_ValueDelta * 2.0f) / (m_Time * m_Time);
      }else m_Acc = 0.0f;

      m_bRun = true;
      // A zero time ends at once, with the end value and no delay, so no per-frame division by
      // zero happens.
      if(time == 0.0) End();
    }

    public void Start(CInterpolate.Type type, float delay, float time, float val_end){
      // Begins from the current value, so a new move picks up where an earlier or aborted one
      // stopped.
      Start(type, delay, time, m_Value, val_end);
    }

    public void End(){
      m_Value   = m_ValueEnd;
      m_Timer   = m_Time;
      m_DelayTimer = 0.0f;
      m_bRun    = false;
    }
    public void Abort(){
      m_bRun = false;
    }
    public void    SetValue(float val){ m_Value = val; }
    public float   GetValue(){ return m_Value; }
    public float   GetTimer(){ return m_Timer; }
    public bool    IsDelayWait(){ return m_bRun && (m_DelayTimer > 0); }
    public bool    IsBusy(){ return m_bRun; }
    public bool    IsEnd(){ return !(m_bRun); }

    #endregion
  }
}
