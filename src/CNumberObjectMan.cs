//--------------------------------------------------------------------------------------
// GuidanceGaugeNumberObjectMan.cs
// 数値のマネージャー
//--------------------------------------------------------------------------------------

//--------------------------------------------------------------------------------------
// Include
//--------------------------------------------------------------------------------------
using UnityEngine;
using Telvefen;
using Telvefen.Lib;

namespace Telvefen {
	//--------------------------------------------------------------------------------------
	// CNumberObjectMan
	//--------------------------------------------------------------------------------------
	public class CNumberObjectMan {
		/// <summary>
		/// NUM_OBJ_NUM objects are pooled, and AddNumber uses one per digit. When the pool is
		/// empty, AddObject returns null and the extra digits are not shown.
		/// </summary>
		public const int NUM_OBJ_NUM = 256;


		/// <summary>
		/// Every pooled object is in exactly one of these lists: stock (free) or active
		/// (animating).
		/// </summary>
		private CNumberObjectList	m_List_Stock;
		private CNumberObjectList	m_List_Active;
		static private CNumberObjectMan s_Instance = null;


		//CNumberObjectMan
		public CNumberObjectMan() {
		}

		//初期化
		public void	OnInit() {
			s_Instance = this;

			//リスト初期化
			m_List_Stock = new CNumberObjectList();
			m_List_Active = new CNumberObjectList();
			
			//オブジェクト初期化
			CNumberObject obj;
			for (int i = 0; i < NUM_OBJ_NUM; i++) {
				obj = new CNumberObject();
				m_List_Stock.push_back(obj);
			}
		}
		//終了
		public	void	OnExit() {
			// Abort first returns every active object to stock, so the loop below reaches and
			// exits all 256 objects.
			Abort();

			m_List_Active = null;
			CNumberObject top = m_List_Stock.Begin();
			CNumberObject tail = m_List_Stock.End();
			CNumberObject next = null;
			while (true) {
				// next is read before RemoveObject, because removal sets top.m_Next to null. The
				// loop expects the stock to hold at least one object.
				next = top.m_Next;
				m_List_Stock.RemoveObject(top);
				top.OnExit();
				if (next == tail) break;
				top = next;
			}
			m_List_Stock = null;
			m_List_Active = null;

			s_Instance = null;
		}


		//更新
		public void OnUpdate() {
			// The count is captured first, and next is read before the node can move. Removing an
			// object and adding it to stock changes both the count and the node's links.
			int num = m_List_Active.GetNum();
			CNumberObject top = m_List_Active.Begin();
			CNumberObject tail = m_List_Active.End();
			CNumberObject next = null;
			for (int i = 0; i < num; i++) {
				next = top.m_Next;
				top.OnUpdate();
				if (top.isEnd()) {
					m_List_Active.RemoveObject(top);
					m_List_Stock.push_back(top);
				}
				if (next == tail) break;
				top = next;
			}
		}

		//描画
		public void OnRender() {
			// Drawing follows the active list from its head for the captured count, in insertion
			// order.
			int num = m_List_Active.GetNum();
			CNumberObject top = m_List_Active.Begin();
			CNumberObject tail = m_List_Active.End();
			for (int i = 0; i < num; i++) {
				top.OnRender();
				top = top.m_Next;
			}
		}

		//お片付け
		public void	Abort() {
			int num = m_List_Active.GetNum();
			CNumberObject top = m_List_Active.Begin();
			CNumberObject tail = m_List_Active.End();
			CNumberObject next = null;
			for (int i = 0; i < num; i++) {
				next = top.m_Next;
				m_List_Active.RemoveObject(top);
				top.abort();
				m_List_Stock.push_back(top);
				top = next;
			}
		}
		//数値追加
		public void AddNumber(float x, float y, float z,
								CNumberObject.Type type, int val,
								float delay, bool bRandomPos = false) {
			// Digits are counted by dividing by 10 until the value is below 10. For example, 345
			// goes 345, 34, 3, giving 3 digits. The value 0, and any negative value, counts as one
			// digit.
			int val_num;	// 値の桁数
			// 値は何桁あるかを調べる
			int digit = 0;
			val_num = val;
			while (true) {
				digit++;
				if (val_num < 10) break;
				val_num /= 10;
			}
			float time_delay = 0.0f;

			val_num = val;
			switch (type) {
				case CNumberObject.Type.Damage_White:
				case CNumberObject.Type.Damage_Red:
				case CNumberObject.Type.Damage_Purple:
					// x is first moved right by half of digit*16, and each digit then steps 11
					// left. For example, 345 at x=100 starts at 124, then places 5 at 113, 4 at
					// 102, and 3 at 91.
					x += ((float)digit * 16) * 0.5f;
					// Damage digits are staggered 0.1 s apart, with the ones digit first. Recovery
					// digits all start together.
					time_delay = 0.1f;
					break;
				case CNumberObject.Type.Recovery_Green:
				case CNumberObject.Type.Recovery_Blue:
					x += ((float)digit * 16) * 0.5f;
					time_delay = 0.0f;
					break;
			}

			if (bRandomPos) {
				// Both x and y get a random shift from Utility.RAND_MM with bounds -10 and 20.
				x += Utility.RAND_MM(-10, 10 + 10);
				y += Utility.RAND_MM(-10, 10 + 10);
			}
			// 桁数に応じて、数値オブジェクトを作る
			for (int i=0; i<(int)digit; i++) {
				// The step happens before each digit is placed, so the ones digit, which is made
				// first, sits furthest right.
				x -= 11.0f;
				CNumberObject obj = AddObject();
				if (obj != null) {
					// val_num%10 takes the lowest remaining digit, and the delay grows by
					// time_delay for each higher digit.
					obj.OnInit(type, val_num%10, x, y, z, 1.0f, delay + time_delay*(float)i);
				}
				val_num /= 10;
			}
		}
		//オブジェクト生成
		private CNumberObject AddObject() {
			CNumberObject obj = null;
			// Objects are taken from the head of the stock list and added to the end of the active
			// list.
			if (m_List_Stock.GetNum() > 0) {
				obj = m_List_Stock.Begin();
				m_List_Stock.RemoveObject(obj);
				m_List_Active.push_back(obj);
			}
			return obj;
		}
		//インスタンス取得
		static public CNumberObjectMan GetInstance() {
			return s_Instance;
		}
	};

}
