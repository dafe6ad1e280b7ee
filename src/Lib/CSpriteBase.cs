/*
 * Base for sprite objects: it holds a sprite list and visible and used flags. OnStart marks the
 * object visible and in use, and OnDestroy clears all three.
 */
using UnityEngine;

namespace Telvefen.Lib 
{ 
// sprite base
public class CSpriteBase {
	protected CSpriteList m_SprList;

	protected bool		m_bVisible;
	protected bool      m_bUse;

	/// <summary>
	/// Only visibility is set here, so IsUsed stays false until OnStart.
	/// </summary>
	public CSpriteBase()
    {
		m_bVisible = true;
    }

	// virtual functions for inherited class
	public virtual void OnStart()		// 開始処理
	{
		m_SprList   = null;
		m_bVisible = true;
		m_bUse = true;
	}

	public virtual void OnDestroy()		// 終了処理
	{
		m_SprList   = null;
		m_bVisible = false;
		m_bUse = false;
	}

	public void SetSpriteList(CSpriteList sl)
	{
		m_SprList = sl;
	}

	/// <summary>
	/// Looks up the list through the CSpriteMan singleton.
	/// </summary>
	public void SetSpriteList(SpriteListId sl_id)
	{
		m_SprList = CSpriteMan.GetInstance().GetSpriteListFromSpriteListId(sl_id);
	}

	public void SetVisible(bool bFlag)
	{
		m_bVisible = bFlag;
	}

	public bool IsVisible()
	{
		return (m_bVisible);
	}

	public bool IsUsed()
	{
		return (m_bUse);
	}
}

}
