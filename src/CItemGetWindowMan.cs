//--------------------------------------------------------------------------------------
// GuidanceGaugeItemGetWindowMan.cs
// アイテムゲット時のウィンドウの管理
//--------------------------------------------------------------------------------------

//--------------------------------------------------------------------------------------
// Include
//--------------------------------------------------------------------------------------
using UnityEngine;
using Telvefen;
using Telvefen.Lib;

namespace Telvefen {
	//--------------------------------------------------------------------------------------
	// CItemGetWindowMan
	//--------------------------------------------------------------------------------------
	public class CItemGetWindowMan {
		/// <summary>
		/// LIST_NUM sets the size of both the pool and the render list, so at most five windows are
		/// shown at once.
		/// </summary>
		public const int LIST_NUM = 5;

		/// <summary>
		/// m_List_Stock owns the windows. m_List_Render holds references to the shown windows,
		/// newest at index 0. AdjustList packs the null slots toward the end.
		/// </summary>
		private CItemGetWindow[] m_List_Stock = null;
		private CItemGetWindow[] m_List_Render = null;
		/// <summary>
		/// OnInit sets this and OnExit clears it, so GetInstance returns null outside that span.
		/// </summary>
		private static CItemGetWindowMan s_Instance = null;

		//初期化
		public CItemGetWindowMan() {
		}
		public void OnInit() {
			s_Instance = this;

			//在庫
			m_List_Stock = new CItemGetWindow[LIST_NUM];
			for (int i = 0; i < m_List_Stock.Length; i++) {
				m_List_Stock[i] = new CItemGetWindow();
				m_List_Stock[i].OnInit();
			}

			//描画用配列
			m_List_Render = new CItemGetWindow[LIST_NUM];
			for (int i = 0; i < m_List_Render.Length; i++) {
				m_List_Render[i] = null;
			}
		}
		public void OnExit() {
			s_Instance = null;

			if (m_List_Render != null) {
				for (int i = 0; i < m_List_Render.Length; i++) {
					m_List_Render[i] = null;
				}
				m_List_Render = null;
			}

			if (m_List_Stock != null) {
				for (int i = 0; i < m_List_Stock.Length; i++) {
					// Only the stock windows get OnExit. The render list only refers to those same
					// windows.
					m_List_Stock[i].OnExit();
					m_List_Stock[i] = null;
				}
				m_List_Stock = null;
			}
		}
		//更新
		public void OnUpdate() {
			//各要素更新
			for (int i = m_List_Render.Length, j = 0; j < i; j++) {
				// Each shown window is updated here. AdjustList runs afterwards so that windows
				// which reached End this frame give up their slot before the next Open.
				if (m_List_Render[j] != null) {
					m_List_Render[j].OnUpdate();
				}
			}
			//終了したものを使用可能にする
			AdjustList();
		}
		//描画
		public void OnRender() {
			// IsEnd is true when no render slot holds a window that is still running, so drawing
			// is skipped.
			if (IsEnd()) {
				return;
			}

			for (int i = 0; i < m_List_Render.Length; i++) {
				if (m_List_Render[i] != null) {
					m_List_Render[i].OnRender();
				}
			}
		}
		public void Open(string str) {
			CItemGetWindow	target = null;
			target = GetUsableItemGetWindow();
			// No window is free in the pool. Every running window is in the render list, so the
			// list is full. The last (oldest, lowest) entry is aborted, the list is compacted, and
			// the lookup is tried again.
			if (target == null) {
				m_List_Render[m_List_Render.Length - 1].Abort();
				AdjustList();
				target = GetUsableItemGetWindow();
			}
			//開始可能な隙間が最後にあれば
			bool b = (m_List_Render[m_List_Render.Length - 1] == null);
			if (b) {
				//今生成されているウィンドウを下にズらす
				for (int i = 0; i < m_List_Render.Length; i++) {
					if (m_List_Render[i] != null) {
						// Every shown window first slides one more interval down, because Move
						// raises its own m_Index.
						m_List_Render[i].Move();
					}
				}
				//配列を前にズらす
				for (int i = m_List_Render.Length - 1; i > 0; i--) {
					// Copying runs from back to front, so each entry is moved before the entry in
					// front of it overwrites its slot.
					m_List_Render[i] = m_List_Render[i-1];
				}
				//最初(上)に開始
				m_List_Render[0] = target;
			} else {
				// The window is dropped without being opened, so it stays in End and in the pool.
				target = null;
			}

			if (target != null) {
				target.Open(str);
			}
		}
		//インスタンス取得
		public static CItemGetWindowMan GetInstance() {
			return s_Instance;
		}
		//終了判定
		public bool IsEnd() {
			for (int i = 0; i < m_List_Render.Length; i++) {
				if (m_List_Render[i] != null && !m_List_Render[i].IsEnd()) {
					return false;
				}
			}
			return true;
		}


		//終了したものの後を前にズらす
		private void AdjustList() {
			// For each ended entry, the later entries shift forward and the last slot is set to
			// null. For example, [A(ended), B, C, null, null] becomes [B, C, null, null, null].
			// This only reorders references; on screen, each window keeps the offset set by its
			// own Move calls.
			for (int i = m_List_Render.Length, j = 0; j < i; j++) {
				if (m_List_Render[j] != null && m_List_Render[j].IsEnd()) {
					for (int k = j; k < (i - 1); k++) {
						m_List_Render[k] = m_List_Render[k+1];
					}
					m_List_Render[i-1] = null;
				}
			}
		}
		//使用可能なウィンドウを取得
		private CItemGetWindow GetUsableItemGetWindow() {
			// This returns the first window in stock order whose state is End, or null when all
			// five are busy.
			for (int i = 0; i < m_List_Stock.Length; i++) {
				if (m_List_Stock[i].IsEnd()) {
					return m_List_Stock[i];
				}
			}
			return null;
		}
	};
}
