/*
 * Plays a keyed animation on one CSpriteSimple taken from CSpriteMan. A fixed pool of key lists,
 * each bound to that sprite, is filled through CreateKeyList, then Start, End or Abort drive them
 * all together. OnUpdate ticks every key list, restarts them in the Loop category when looping is
 * on and all are finished, then updates the sprite. OnExit aborts the keys and destroys the
 * sprite.
 */
using UnityEngine;

namespace Telvefen.Lib
{
public class CSpriteEx {
	/// <summary>
	/// Pool size; CreateKeyList returns null once all 8 slots are set.
	/// </summary>
	public const int KEY_LIST_NUM = 8;

	private CSpriteSimple		m_Spr;

	private CSpriteExAnimKeyList[]	m_KeyList;

	private bool             m_bLoop;
	/// <summary>
	/// True only during the update in which a loop restart happened; cleared at the top of each
	/// OnUpdate.
	/// </summary>
	private bool             m_bNotifyLoop;
	private SpriteAnimCategory	m_PlayCategory      = SpriteAnimCategory.Invalid;

	public CSpriteEx()
	{
		m_KeyList = new CSpriteExAnimKeyList[KEY_LIST_NUM];
		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			m_KeyList[i] = new CSpriteExAnimKeyList();
		}
	}

	/// <summary>
	/// Must run before the parameter setters, which call m_Spr directly. Every key list shares the
	/// same sprite, and Abort leaves the category Invalid.
	/// </summary>
	public void OnInitFromSpriteListId(SpriteListId sl_id)
	{
		m_Spr = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId(sl_id);

		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			m_KeyList[i].OnInit(m_Spr);
		}

		Abort();
	}

	public void OnInitFromSpriteDataId(SpriteDataId sd_id)
	{
		CDBSpriteData data = CDBParam.GetSpriteData(sd_id);

		OnInitFromSpriteListId(data.m_SprListId);
		// Applied after the list init because m_Spr only exists once OnInitFromSpriteListId has
		// run.
		m_Spr.SetFromDBSpriteData(data);
	}

	public void OnExit()
	{
		// Keys are aborted while they still hold the sprite, before OnExit detaches them and the
		// sprite is destroyed.
		Abort();

		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			m_KeyList[i].OnExit();
		}

		if (m_Spr != null)
		{
			m_Spr.OnDestroy();
			m_Spr = null;
		}

		m_PlayCategory = SpriteAnimCategory.Invalid;
		m_bLoop = false;
	}

	public void OnUpdate()
	{
		if (null == m_Spr)
		{
			return;	// 使用してないなら無視
		}
		m_bNotifyLoop = false;

		// アニメーションキー更新
		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			m_KeyList[i].OnUpdate();
		}

		// ループチェック
		if (m_bLoop)
		{
			// End and Invalid are excluded, so an animation that was ended or aborted is not
			// restarted by looping.
			if (m_PlayCategory == SpriteAnimCategory.Begin || m_PlayCategory == SpriteAnimCategory.Loop)
			{
				if (IsEnd())
				{
					StartLoop();
				}
			}
		}

		// 表示スプライト制御
		m_Spr.OnUpdate();
	}

	public virtual void OnRender()
	{
		if (null == m_Spr)
		{
			return;	// 使用してないなら無視
		}

		// 描画
		m_Spr.OnRender();
	}

	/// <summary>
	/// SetLoop must be called before Start, because the loop flag is handed to each key list here.
	/// </summary>
	public void Start()
	{
		// 全アニメーションキーを開始する
		m_PlayCategory = SpriteAnimCategory.Begin;
		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			m_KeyList[i].SetLoopWait(m_bLoop);
			m_KeyList[i].Start(m_PlayCategory);

		}
	}

	public void End()
	{
		// 全アニメーションキーを終了する
		m_PlayCategory = SpriteAnimCategory.End;
		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			m_KeyList[i].End();

		}
	}

	public void Abort()
	{
		m_PlayCategory = SpriteAnimCategory.Invalid;
		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			m_KeyList[i].Abort();
		}
	}

	// parameter ==========================================================================

	public void SetPos(Vector3 pos)
	{
		m_Spr.SetPos(pos);
	}

	public void SetPos(float x, float y, float z)
	{
		m_Spr.SetPos(x, y, z);
	}

	public void SetPosOffset(Vector3 pos)
	{
		m_Spr.SetPosOffset(pos);
	}

	public void SetPosOffset(float x, float y, float z)
	{
		m_Spr.SetPosOffset(x, y, z);
	}

	public void SetScale(float scale)
	{
		m_Spr.SetScale(scale);
	}

	public void SetScale(float x, float y)
	{
		m_Spr.SetScale(x, y);
	}

	public void SetScaleBase(float scale)
	{
		m_Spr.SetScaleBase(scale);
	}

	public void SetScaleBase(float x, float y)
	{
		m_Spr.SetScaleBase(x, y);
	}

	public void SetRotate(float angle)
	{
		m_Spr.SetRotate(angle);
	}

	public void SetColor(Vector4 col)
	{
		m_Spr.SetColor(col);
	}

	public void SetAlpha(float alpha)
	{
		m_Spr.SetAlpha(alpha);
	}

	public void SetLoop(bool bLoop)
	{
		m_bLoop = bLoop;
	}
	// 状態 ===============================================================================

	public bool IsEnd(bool bCheckLoop = false)
	{
		// Reports finished only when no key list is busy; bCheckLoop is passed through to each
		// list's IsBusy.
		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			if (m_KeyList[i].IsBusy(bCheckLoop))
			{
				return (false);
			}
		}


		return (true);
	}

	public bool IsUsed()
	{
		return (m_Spr != null);
	}

	public CSpriteSimple GetSprite()
	{
		return (m_Spr);
	}

	public bool IsLoop()
	{
		return (m_bLoop);
	}

	public bool IsNotifyLoop()
	{
		return (m_bNotifyLoop);
	}

	// アニメーション作成 =================================================================

	// アニメーションキー作成
	public CSpriteExAnimKeyList CreateKeyList(SpriteAnimType type)
	{
		CSpriteExAnimKeyList list = null;

		// 空きを探す
		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			// Takes the first unset slot and calls BeginKey on it; callers must handle a null
			// return when the pool is full.
			if (!m_KeyList[i].IsSet())
			{
				list = m_KeyList[i];
				break;
			}
		}

		// 初期化してリストを返す
		if (list != null)
		{
			list.BeginKey(type);
		}

		return (list);
	}

	public void ClearKeyList()
	{
		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			// Clearing every slot lets CreateKeyList hand them out again.
			m_KeyList[i].Clear();
		}
	}

	// ループ開始
	private void StartLoop()
	{
		for (int i = 0; i < m_KeyList.Length; ++i)
		{
			m_KeyList[i].Start(SpriteAnimCategory.Loop);
		}

		m_bNotifyLoop = true;
	}
}

}
