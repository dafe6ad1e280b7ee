/*
 * Interpolates one, two or three floats together. A CInterpolate runs from 0 to 1 as shared
 * progress, and each component is mapped as begin + delta * progress. The TypeId given to the
 * constructor fixes the component count and array sizes. Start_Float* sets begin, end and delta
 * for each component and starts the progress driver; OnUpdate advances it and recomputes the
 * components, and End snaps both. The Accelerate type gives every component the same eased curve,
 * since the curve lives in the single driver.
 */
using UnityEngine;

namespace Telvefen.Lib
{
  public class CInterpolatePlural
  {
    #region Params
    private CInterpolate         m_Itpl;
    private int                  m_Num;
    private TypeId               m_TypeId = TypeId.Invalid;
    private float[]              m_Value;
    private float[]              m_ValueBegin;
    private float[]              m_ValueEnd;
    private float[]              m_ValueDelta;
    #endregion

    #region Functions
    public CInterpolatePlural(TypeId type_id) {
      m_Itpl = new CInterpolate();
      
      m_TypeId = type_id;
      switch (m_TypeId){
      // Other type ids leave m_Num at 0, so all arrays are empty and any value access is out of
      // range.
      case TypeId.F32:   m_Num = 1; break;
      case TypeId.Vector2: m_Num = 2; break;
      case TypeId.Vector3: m_Num = 3; break;
      default: break;
      }

      m_Value       = new float[m_Num];
      m_ValueBegin  = new float[m_Num];
      m_ValueEnd    = new float[m_Num];
      m_ValueDelta  = new float[m_Num];
    }

    /// <summary>
    /// These scratch vectors are shared by every instance. Vector2 and Vector3 are structs, so
    /// callers get copies and later calls do not change them.
    /// </summary>
    private static Vector2 m_WorkVector2 = new Vector2();
    private static Vector3 m_WorkVector3 = new Vector3();
    /// <summary>
    /// Zeros the component arrays but leaves the driver as it is.
    /// </summary>
    public void OnInit(){
      for(int i = 0; i < m_Num; i++)
      {
        m_Value[i]      = 0.0f;
        m_ValueBegin[i] = 0.0f;
        m_ValueEnd[i]   = 0.0f;
        m_ValueDelta[i] = 0.0f;
      }
    }
    
    public void OnUpdate(){
      // The call in which the driver finishes still runs the loop with progress 1, so values land
      // on begin + delta; after that, calls return before touching values.
      if(m_Itpl.IsEnd() == true) return;
      m_Itpl.OnUpdate();
      float rate = m_Itpl.GetValue();
      for(int i = 0; i < m_Num; i++)
      {
        // With begin 10, end 30 and progress 0.25, the value is 10 + 20 × 0.25 = 15.
        m_Value[i] = m_ValueBegin[i] + m_ValueDelta[i] * rate;
      }
    }
    public void Start_Float1(CInterpolate.Type type, float delay, float time, float val_begin, float val_end){
      // The driver's own time-zero check ends it, but that End runs before these arrays are set,
      // so the check below snaps the components too.
      m_Itpl.Start(type, delay, time, 0.0f, 1.0f);
      m_Value[0]      = val_begin;
      m_ValueBegin[0] = val_begin;
      m_ValueEnd[0]   = val_end;
      m_ValueDelta[0] = val_end - val_begin;
      if(time == 0.0f) End();
    }
    public void Start_Float1(CInterpolate.Type type, float delay, float time, float val_end){
      // Starts from the current component value, so it continues from a finished, aborted or
      // half-done move.
      Start_Float1(type, delay, time, m_Value[0], val_end);
    }

    /// <summary>
    /// Writes indices 0 and 1, so the instance needs at least two components.
    /// </summary>
    public void Start_Float2(CInterpolate.Type type, float delay, float time, float val_begin1, float val_begin2, float val_end1, float val_end2){
      m_Itpl.Start(type, delay, time, 0.0f, 1.0f);
      m_Value[0]      = val_begin1;
      m_Value[1]      = val_begin2;
      m_ValueBegin[0] = val_begin1;
      m_ValueBegin[1] = val_begin2;
      m_ValueEnd[0]   = val_end1;
      m_ValueEnd[1]   = val_end2;
      for(int i = 0; i < m_Num; i++)
      {
        m_ValueDelta[i] = m_ValueEnd[i] - m_ValueBegin[i];
      }
      if(time == 0.0f) End();
    }
    public void Start_Float2(CInterpolate.Type type, float delay, float time, float val_end1, float val_end2){
      Start_Float2(type, delay, time, m_Value[0], m_Value[1], val_end1, val_end2);
    }

    /// <summary>
    /// Needs a three-component instance.
    /// </summary>
    public void Start_Float3(CInterpolate.Type type, float delay, float time, float val_begin1, float val_begin2, float val_begin3, float val_end1, float val_end2, float val_end3){
      m_Itpl.Start(type, delay, time, 0.0f, 1.0f);
      m_Value[0]      = val_begin1;
      m_Value[1]      = val_begin2;
      m_Value[2]      = val_begin3;
      m_ValueBegin[0] = val_begin1;
      m_ValueBegin[1] = val_begin2;
      m_ValueBegin[2] = val_begin3;
      m_ValueEnd[0]   = val_end1;
      m_ValueEnd[1]   = val_end2;
      m_ValueEnd[2]   = val_end3;
      for(int i = 0; i < m_Num; i++)
      {
        m_ValueDelta[i] = m_ValueEnd[i] - m_ValueBegin[i];
      }
      if(time == 0.0f) End();
    }
    public void Start_Float3(CInterpolate.Type type, float delay, float time, float val_end1, float val_end2, float val_end3){
      Start_Float3(type, delay, time, m_Value[0], m_Value[1], m_Value[2], val_end1, val_end2, val_end3);
    }
    public void End(){
      m_Itpl.End();
      for(int i=0; i<m_Num; i++){
        m_Value[i] = m_ValueEnd[i];
      }
    }
    /// <summary>
    /// Stops the driver only; components stay at their last computed values.
    /// </summary>
    public void Abort(){
      m_Itpl.Abort();
    }
    public float GetValue(int idx){ return m_Value[idx]; }
    public float GetValue_Float1(){ return m_Value[0]; }
    public Vector2 GetValue_Vector2(){ m_WorkVector2.x = m_Value[0]; m_WorkVector2.y = m_Value[1]; return m_WorkVector2; }
    public Vector3 GetValue_Vector3(){ m_WorkVector3.x = m_Value[0]; m_WorkVector3.y = m_Value[1]; m_WorkVector3.z = m_Value[2]; return m_WorkVector3; }
    public float GetTimer(){ return m_Itpl.GetTimer(); }
    public bool IsBusy(){ return m_Itpl.IsBusy(); }
    public bool IsEnd(){ return m_Itpl.IsEnd(); }
    #endregion
  }
}
