/*
 * Keeps two counts per object: how many times other counters have referenced it, and how many
 * references it has made itself. Reference and Unreference change both sides at once, so calls
 * should pair up; Check does nothing.
 */
using UnityEngine;

namespace Telvefen.Lib
{
  public class CReferenceCounter
  {
    #region Params
    private int m_CountReference = 0;
    private int m_CountReferenced = 0;
    #endregion
    #region Functions
    public CReferenceCounter(){}
    public void Reference(CReferenceCounter rc){
      rc.IncRefeferenceCount();
      m_CountReferenced++;
    }
    public void Unreference(CReferenceCounter rc){
      rc.DecRefeferenceCount();
      m_CountReferenced--;
    }
    public void IncRefeferenceCount(){ m_CountReference ++; }
    public void DecRefeferenceCount(){ m_CountReference --; }
    public int GetReferenceCount(){ return m_CountReference; }
    public int GetReferencedCount(){ return m_CountReferenced; }
    public void Check(){}
    #endregion
  }
}
