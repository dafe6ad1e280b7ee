/*
 * Holds an inventory of up to 100 preallocated item slots, packed from the front, with m_Num
 * counting the used ones. AddItem copies the given item into slot m_Num and then reports the
 * pickup to the play data and the achievements. RemoveItemFromIndex clears a slot and calls
 * Cleanup, which shifts later entries forward to close the gap. Items are copied in, so the list
 * never holds the caller's object.
 */
using Telvefen.Lib;

namespace Telvefen
{
	public class CItemList
	{
		
		// =================================================
		// define
		//
		
		// =================================================
		// public
		//

		// =================================================
		// private
		//

		private CItemData[] m_List;
		private int m_Num;

		// =================================================
		// function
		//

		public CItemList()
		{
			// All slots are allocated once, so the capacity stays fixed and adding never
			// allocates.
			m_List = new CItemData[ 100 ];
			for( int i=0 ; i<m_List.Length ; i++ ){
				m_List[i] = new CItemData();
			}
			Clear();
		}

		// アイテムリストを初期化する
		public void Clear()
		{
			for( int i=0 ; i<m_List.Length ; i++ ){
				m_List[i].Clear();
			}
			m_Num = 0;
		}

		// アイテムを追加する
		public bool AddItem( CItemData itemdata )
		{
			// When the list is full it returns false before any flag or achievement event.
			if( m_Num >= m_List.Length ){
				return false;
			}
			
			// Copies the item rather than storing the reference, so the caller may reuse itemdata
			// afterwards.
			m_List[m_Num].Copy( itemdata );
			m_Num++;

			// フラグを立てる
			CPlayData.GetInstance().SetGetItemFlag( itemdata.GetItemId() );

			CAchievementUtility.OnEventAddItem( itemdata );

			return true;
		}

		// アイテムを削除する
		public bool RemoveItemFromIndex( int idx )
		{
			CItemData itemdata = GetItemDataFromIndex( idx );
			if( itemdata != null ){
				itemdata.Clear();
				// The count drops first; Cleanup then moves the following entries down so slots 0
				// to m_Num-1 stay filled.
				m_Num--;
				Cleanup();
				return true;
			}

			return false;
		}

		// インデックスを指定してアイテムデータを取得する
		public CItemData GetItemDataFromIndex( int idx )
		{
			// Only indices within the used range return an entry; others return null.
			if( idx < 0 || idx >= m_Num ){
				return null;
			}

			return m_List[idx];
		}
		
		// リストを詰める作業をする。クリーンナップして詰めたものはtrueを返す
		public bool Cleanup()
		{
			// クリーンナップ処理

			bool ret = false;
			// For each empty slot, every later slot is copied down one place and the last is
			// cleared. For example, [A, empty, B] becomes [A, B, empty].
			for( short i=0 ; i<m_List.Length-1 ; i++ ){
				if( m_List[i].GetItemId() == ItemId.Invalid ){
					for( short j=i ; j<m_List.Length-1 ; j++ ){
						m_List[j].Copy( m_List[j+1] );
					}
					m_List[m_List.Length-1].Clear();
					ret = true;
				}
			}
			return ret;
		}

		public void ResetNewFlagAll()
		{
			for( short i=0 ; i<m_List.Length-1 ; i++ ){
				if( m_List[i].GetItemId() != ItemId.Invalid ){
					m_List[i].SetNewFlag( false );
				}
			}
		}

		public int GetItemKindNum()
		{
			return m_Num;
		}

		public int GetItemKindNumMax()
		{
			return m_List.Length;
		}

	}
	
}
