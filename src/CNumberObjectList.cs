//--------------------------------------------------------------------------------------
// GuidanceGaugeNumberObjectList.cs
// 数値のリスト
//--------------------------------------------------------------------------------------

//--------------------------------------------------------------------------------------
// Include
//--------------------------------------------------------------------------------------
using UnityEngine;
using Telvefen;
using Telvefen.Lib;

namespace Telvefen {
	//--------------------------------------------------------------------------------------
	// CNumberObjectList
	//--------------------------------------------------------------------------------------
	public class CNumberObjectList {
		/// <summary>
		/// m_Top and m_Tail are sentinel nodes that never hold real data. Items sit between them,
		/// and an empty list has m_Top.m_Next == m_Tail.
		/// </summary>
		private CNumberObject	m_Top;
		private CNumberObject	m_Tail;
		private int				m_Num;


		//初期化/////////////////////////
		public CNumberObjectList() {
			m_Top = new CNumberObject();
			m_Tail = new CNumberObject();
			// Clear only relinks the two sentinels and zeroes the count. Any items that were
			// linked keep their old pointers.
			Clear();
		}
		//リストを空にする
		public void	Clear() {
			m_Top.m_Next = m_Tail;
			m_Top.m_Prev = null;
			m_Tail.m_Next = null;
			m_Tail.m_Prev = m_Top;
			m_Num = 0;
		}

		//リスト先頭のオブジェクトを取得
		public	CNumberObject	Begin() {
			// On an empty list this returns End(). Walking from Begin to End visits every item in
			// insertion order.
			return m_Top.m_Next;
		}
		//リスト末尾のオブジェクトを取得
		public	CNumberObject	RBegin() {
			return m_Tail.m_Prev;
		}
		//リストの終了をあらわすオブジェクトを取得
		public	CNumberObject	End() {
			return m_Tail;
		}
		//逆順リストの終了をあらわすオブジェクトを取得
		public	CNumberObject	REnd() {
			return m_Top;
		}

		//リストにオブジェクトを追加
		public void push_back(CNumberObject obj) {
			// The new item goes just before the tail sentinel. Its links are overwritten without
			// being unlinked first, so it must not be in another list.
			obj.m_Prev = m_Tail.m_Prev;
			obj.m_Next = m_Tail;
			m_Tail.m_Prev.m_Next = obj;
			m_Tail.m_Prev = obj;
			m_Num++;
		}
		//リストからオブジェクトを外す
		public	void	RemoveObject(CNumberObject obj) {
			// obj must currently be in this list, because the count drops no matter what. Its
			// links are set to null, so callers must read m_Next before calling this.
			obj.m_Next.m_Prev = obj.m_Prev;
			obj.m_Prev.m_Next = obj.m_Next;
			obj.m_Next = null;
			obj.m_Prev = null;
			m_Num--;
		}


		//リストに入っている要素数を返す
		public int GetNum() {
			return m_Num;
		}
	};
}
