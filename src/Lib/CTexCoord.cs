/*
 * Stores a texture rectangle as origin (u, v) and size (w, h), with corner-based access alongside.
 * SetUV with four values converts corners to a size, and u1 and v1 convert back. For example,
 * SetUV(0.25, 0.5, 0.75, 1) stores w and h of 0.5, and u1 reads 0.75.
 */
using UnityEngine;

namespace Telvefen.Lib
{
  public class CTexCoord
  {
    #region Params
    private float m_TexU;
    private float m_TexV;
    private float m_TexW;
    private float m_TexH;
    #endregion
    #region Functions
    public CTexCoord(){
      // Clear is virtual, so a subclass override runs here before that subclass's constructor
      // body.
      Clear();
    }
    public virtual void Clear(){
      Set(0, 0, 0, 0);
    }
    public virtual void Copy(CTexCoord src){
      m_TexU = src.m_TexU;
      m_TexV = src.m_TexV;
      m_TexW = src.m_TexW;
      m_TexH = src.m_TexH;
    }
    public virtual void Set(float u, float v, float w, float h){ SetUVWH(u, v, w, h);}
    public virtual void SetUVWH(float u, float v, float w, float h){
      m_TexU = u;
      m_TexV = v;
      m_TexW = w;
      m_TexH = h;
    }
    public virtual void SetUV(float u0, float v0, float u1, float v1){
      m_TexU = u0;
      m_TexV = v0;
      m_TexW = u1 - u0;
      m_TexH = v1 - v0;
    }
    /// <summary>
    /// Moves the origin and keeps the size, so u1 and v1 shift with it.
    /// </summary>
    public virtual void SetUV(float u, float v){
      m_TexU = u;
      m_TexV = v;
    }
    public virtual void SetSize(float w, float h){
      m_TexW = w;
      m_TexH = h;
    }
    public float u{ get{ return m_TexU; } }
    public float v{ get{ return m_TexV; } }
    public float w{ get{ return m_TexW; } }
    public float h{ get{ return m_TexH; } }
    public float u0{ get{ return m_TexU; } }
    public float v0{ get{ return m_TexV; } }
    public float u1{ get{ return m_TexU + m_TexW; } }
    public float v1{ get{ return m_TexV + m_TexH; } }
    #endregion
  }
}
