/*
 * Drives a vertically scrolling item list. It builds a Telvefen.Lib.CUiMan list manager, a fixed
 * pool of CUiObject_Common rows and a cursor frame, then fills the manager with rows taken from
 * player data or shop lineup tables, depending on the chosen list type. OnInit must run before any
 * other method, because all of them use the objects it creates, and OnExit releases them again.
 * SetItemList picks the type and puts the cursor at the top, and ResetItemList refills and sorts
 * the rows. OnUpdate and OnRender run each frame, and the cursor frame follows the manager's
 * cursor.
 */
using UnityEngine;

namespace Telvefen{
	//UIリスト　サポート用
	public class CUIItemList
	{
		//カーソルのインデックス
		public enum CursorId
		{
			Invalid = -1,
			
			/// <summary>
			/// Only List1 is used in this class, as the row the cursor jumps to in SetItemList.
			/// </summary>
			List1 = 0,
			List2,
			List3,
			List4,
			List5,
			
			Num
		}
		
		//リストの種類
		public enum Type
		{
			Invalid = -1,
			
			/// <summary>
			/// Each value picks one branch of ResetItemList. Have_ and Sell_ lists are built from
			/// the player's items, and Buy_ lists are built from the shop lineup tables.
			/// </summary>
			Have_Globe = 0,		//所持オーブ
			Have_Stone,			//所持ストーン
			Have_Expend,		//所持消費アイテム
			Have_Skill,			//所持スキル
			Buy_Globe,			//購入可能オーブ
			Buy_Stone,			//購入可能ストーン
			Buy_Expend,			//購入可能消費アイテム
			Buy_Grimoire,		//購入可能グリモワール
			Sell_Globe,			//売却可能オーブ
			Sell_Stone,			//売却可能ストーン
			Sell_Expend,		//売却可能消費アイテム
			
			Num
		}
		//状態
		private enum State
		{
			Invalid = -1,
			
			End = 0,			//動作終了
			Open,				//表示フェイズ
			Close,				//消去フェイズ
			Wait,				//停止中
			
			Num
		}

		public const int LIST_X					= 212;		//リストX座標
		public const int LIST_Y					= 90;		//リストY座標
		public const int LIST_ITEM_W			= 400;		//リスト項目幅
		public const int LIST_ITEM_H			= 84;		//リスト項目高
		/// <summary>
		/// The interval is 5 pixels larger than LIST_ITEM_H, which leaves a gap between the
		/// 84-pixel rows.
		/// </summary>
		public const int LIST_ITEM_INTERVAL_Y	= 89;		//リスト項目縦間隔
		public const int LIST_ITEM_NUM			= 5;		//リスト項目数
		/// <summary>
		/// Pool size. ResetItemList takes rows from the pool by item, skill or counter index, so
		/// every list must fit in 101 slots.
		/// </summary>
		public const int UI_OBJ_NUM				= 101;		//UI要素の最大数
		
		//内部変数
		Telvefen.Lib.CUiMan			m_UiMan;
		//UI要素
		CUiObject_Common[]		m_UiObj;

		/// <summary>
		/// Stays Invalid until SetItemList is called. With Invalid, ResetItemList matches no case
		/// and the list stays empty.
		/// </summary>
		Type					m_Type = Type.Invalid;			//リストの種類
		State					m_State = State.Invalid;		//現在の状態	
		/// <summary>
		/// Kept in step with the manager's validity and colour by SetActive.
		/// </summary>
		bool					m_bActive = true;				//切り替え可能かどうか

		CCursorFrame			m_CursorFrame;					//カーソル枠

		/// <summary>
		/// Written on every ResetItemList. Only the Have_Stone branch reads it, to put an Unequip
		/// row first.
		/// </summary>
		bool					m_bEnableUnequip;				//装備をはずす行を表示するかどうか

		public CUIItemList()
		{
		}

		/// <summary>
		/// Sets up the manager with 101 slots at (212, 90), an 89-pixel row interval and 5 visible
		/// rows 400 wide. It then creates the row pool and places a 400x84 cursor frame over row 0.
		/// </summary>
		public void OnInit()
		{
			//UiMan
			m_UiMan = new Telvefen.Lib.CUiMan(null);
			m_UiMan.OnInit(Telvefen.Lib.CUiMan.Type.Vertical);
			m_UiMan.CreateObjectList( UI_OBJ_NUM );
			m_UiMan.SetPos((float)LIST_X,(float)LIST_Y);
			m_UiMan.SetAlpha(1.0f);
			m_UiMan.SetItemParam( (float)LIST_ITEM_INTERVAL_Y, LIST_ITEM_NUM, LIST_ITEM_W, 445 );
			m_UiMan.SetFlickParam(0.9f,30.0f,8.0f);
			m_UiMan.SetValid(true);
			
			//生成
			m_UiObj = new CUiObject_Common[UI_OBJ_NUM];
			for(int i=0;i<m_UiObj.Length;i++)
			{
				// Each pooled row is bound to the manager and to its pool index. Every refill
				// reuses these rows rather than making new ones.
				m_UiObj[i] = new CUiObject_Common( m_UiMan, i );
				m_UiObj[i].OnInit();
			}
			
			//カーソル
			m_CursorFrame = new CCursorFrame();
			m_CursorFrame.OnInit(CCursorFrame.Type.Common, SpriteListId.Main_Interface_3 );
			m_CursorFrame.StartChange_Size((float)LIST_ITEM_W,
				(float)LIST_ITEM_H,
				true );
			m_CursorFrame.StartChange_Pos( (float)LIST_X, (float)LIST_Y, true );
			
			m_bActive = true;
		}
		
		/// <summary>
		/// Requires OnInit to have run, because m_UiObj is used without a null check. After this
		/// call, every other method would use null objects.
		/// </summary>
		public void OnExit()
		{
			//UIオブジェクト 削除
			for(int i=0;i<m_UiObj.Length;i++)
			{
				m_UiObj[i].OnExit();
				m_UiObj[i] = null;
			}
			m_UiObj = null;
			
			if(m_UiMan != null){
				m_UiMan.OnExit();
				m_UiMan = null;
			}
			if(m_CursorFrame != null){
				m_CursorFrame.OnExit();
				m_CursorFrame = null;
			}
		}
		
		public void OnUpdate()
		{
			// The manager updates first, so the frame's target position comes from this frame's
			// cursor before the frame animates.
			m_UiMan.OnUpdate();
			UpdateCursorFramePos();
			m_CursorFrame.OnUpdate();
		}
		
		public void OnRender()
		{
			m_UiMan.OnRender();
			m_CursorFrame.OnRender();
		}
		
		//アイテムリストの設定
		public void SetItemList(Type type,bool bUnequip)
		{
			m_Type = type;
			// The cursor is put on row 0 before the refill. ResetItemList itself leaves the cursor
			// where it was.
			m_UiMan.StartAction_SetCursor( (int)CursorId.List1,false,true );
			UpdateCursorFramePos();
			ResetItemList(bUnequip);
		}

		//アイテムリスト再設定
		public void ResetItemList(bool bUnequip)
		{
			int itemNumMax;
			CUiObject_Common obj;
			CPlayData pd = CPlayData.GetInstance();

			m_bEnableUnequip = bUnequip;
			m_UiMan.ClearObjectList();

			switch( m_Type ){
			case Type.Have_Globe:		//所持オーブ
				itemNumMax = pd.GetItemKindNum(ItemType.GLOBE);
				for(int i=0;i<itemNumMax;i++){
					obj = m_UiObj[i];
					obj.SetType(CUiObject_Common.Type.Have_Globe);
					// The object id is the item kind index, and the pool slot matches it.
					obj.SetObjectId(i);
					obj.Reset();
					m_UiMan.AddObject(obj);
				}
				break;
			case Type.Have_Stone:		//所持ストーン
			{
				int itemNo = 0;
				// With bUnequip, slot 0 becomes the Unequip row with id -1, and stone rows move
				// down by one. For example, 3 stone kinds fill slots 1 to 3 with ids 0 to 2.
				if( bUnequip ){
					obj = m_UiObj[itemNo];
					obj.SetType(CUiObject_Common.Type.Unequip);
					obj.SetObjectId(-1);
					obj.Reset();
					m_UiMan.AddObject(obj);
					itemNo++;
				}
				itemNumMax = pd.GetItemKindNum(ItemType.STONE);
				for(int i=0;i<itemNumMax;i++){
					obj = m_UiObj[itemNo+i];
					obj.SetType(CUiObject_Common.Type.Have_Stone);
					obj.SetObjectId(i);
					obj.Reset();
					m_UiMan.AddObject(obj);
				}
				break;
			}
			case Type.Have_Expend:		//所持消費アイテム
				itemNumMax = pd.GetItemKindNum(ItemType.EXPEND);
				for(int i=0;i<itemNumMax;i++){
					//取得済みは表示
					if(pd.IsGetExpendItem((ExpendItemId)i)){
						obj = m_UiObj[i];
						obj.SetType( CUiObject_Common.Type.Have_Expend );
						obj.SetObjectId( i );
						obj.SetVisibleHaveNumFlag( true );		//所持数表示
						obj.Reset();
						m_UiMan.AddObject(obj);
					}
				}
				break;
			case Type.Have_Skill:		//所持スキル
				// Skill ids 0 to 47 are checked, and each skill acquired gets the pool slot equal
				// to its id.
				for(int i=0;i<48;i++){
					//取得済みスキルを表示
					if(pd.IsAcquiredSkill((SkillId)i)){
						obj = m_UiObj[i];
						obj.SetType(CUiObject_Common.Type.Skill);
						obj.SetObjectId(i);
						obj.SetSkillId((SkillId)i);
						obj.Reset();
						m_UiMan.AddObject(obj);
					}
				}
				break;
			case Type.Buy_Globe:		//購入可能オーブ
			{
				// objIdx counts the rows added, so shop rows fill pool slots 0, 1, 2 and so on
				// without gaps.
				int objIdx = 0;

				//ゲーム進行度
				var stagePrg = pd.GetStageProgress();
				short clearStageNum = pd.GetClearStageNum();
				
				CItemData cItemData = CItemData.GetWork();
				for(int i=0;i<32;i++){
					CDBShopData dbShop = CDBParam.GetShopData((ShopLineupId)i);
					
					//無効ならスキップ
					if(!dbShop.IsValidShopData()) continue;
					
					//オーブのアイテム情報を取得
					CDBShopData.ParamGlobe dbGlobe = dbShop.GetParamGlobe();
					for(int j=0;j<dbGlobe.m_ItemId.Length;j++){
						if(dbGlobe.m_ItemId[j] != ItemId.Invalid){
							// Each lineup owns a block of 11 serial numbers. Globes start at
							// offset 0, stones at 2, the expendable at 6 and grimoires at 7. For
							// example, lineup 3, globe 1 gives 3*11+0+1 = 34.
							int serialNo = i * 11 + j;
							
							//新規フラグ
							bool newFlag = pd.GetShopLineupItemNewFlag( serialNo );
							
							//リストに同じアイテムが存在するか
							bool bAdd = true;
							// cItemData is the shared work object from CItemData.GetWork(). It is
							// cleared and refilled for each candidate before the comparison and
							// before it is passed to SetItemData.
							cItemData.Clear();
							cItemData.SetItemId(dbGlobe.m_ItemId[j]);
							cItemData.SetSerialNo(serialNo);
							cItemData.SetNewFlag(newFlag);

							// The candidate is checked against every row already added. If IsEqual
							// matches any of them, the candidate is dropped and the earlier row
							// stays. Each candidate costs one pass over the list.
							for(int k=0;k<m_UiMan.GetObjectNum();k++){
								CUiObject_Common ctrl = (CUiObject_Common)m_UiMan.GetObjectFromIndex(k);
								CItemData cItemData2 = ctrl.GetItemData();
								if( CItemData.IsEqual( cItemData, cItemData2) ){
									bAdd = false;
									break;
								}
							}
							if(bAdd){
								obj = m_UiObj[objIdx];
								obj.SetType(CUiObject_Common.Type.Buy_Globe);
								obj.SetObjectId(objIdx);
								obj.SetItemData(cItemData);
								obj.Reset();
								m_UiMan.AddObject(obj);
								objIdx++;
							}
						}
					}
				}
				break;
			}
			case Type.Buy_Stone:		//購入可能ストーン
			{
				int objIdx = 0;
				CItemData cItemData = CItemData.GetWork();

				//ゲーム進行度
				var stagePrg = pd.GetStageProgress();
				short clearStageNum = pd.GetClearStageNum();
				
				for(int i=0;i<32;i++){
					CDBShopData dbShop = CDBParam.GetShopData((ShopLineupId)i);
					
					//無効ならスキップ
					if(!dbShop.IsValidShopData()) continue;
					
					//ストーンのアイテム情報を取得
					CDBShopData.ParamStone dbStone = dbShop.GetParamStone();
					for(int j=0;j<dbStone.m_ItemId.Length;j++){
						if(dbStone.m_ItemId[j] != ItemId.Invalid){
							// For example, lineup 2, stone 1 gives 2*11+2+1 = 25.
							int serialNo = i * 11 + 2 + j;
							
							//新規フラグ
							bool newFlag = pd.GetShopLineupItemNewFlag( serialNo );

							//リストに同じアイテムが存在するか
							bool bAdd = true;
							cItemData.Clear();
							cItemData.SetItemId(dbStone.m_ItemId[j]);
							// A stone also carries the rate stored at the same index j of the
							// lineup.
							cItemData.SetStoneParam(dbStone.m_Rate[j]);
							cItemData.SetSerialNo(serialNo);
							cItemData.SetNewFlag(newFlag);

							for(int k=0;k<m_UiMan.GetObjectNum();k++){
								CUiObject_Common ctrl = (CUiObject_Common)m_UiMan.GetObjectFromIndex(k);
								CItemData cItemData2 = ctrl.GetItemData();
								
								if( CItemData.IsEqual( cItemData, cItemData2) ){
									bAdd = false;
									break;
								}
							}
							if(bAdd){
								obj = m_UiObj[objIdx];
								obj.SetType(CUiObject_Common.Type.Buy_Stone);
								obj.SetObjectId(objIdx);
								obj.SetItemData(cItemData);
								obj.Reset();
								m_UiMan.AddObject(obj);
								objIdx++;
							}
						}
					}
				}
				break;
			}
			case Type.Buy_Expend:		//購入可能消費アイテム
			{
				int objIdx = 0;
				
				CItemData cItemData = CItemData.GetWork();
				
				//ゲーム進行度
				var stagePrg = pd.GetStageProgress();
				short clearStageNum = pd.GetClearStageNum();
				
				for(int i=0;i<32;i++){
					CDBShopData dbShop = CDBParam.GetShopData((ShopLineupId)i);

					//無効ならスキップ
					if(!dbShop.IsValidShopData()) continue;

					//消費アイテムの情報を取得
					ItemId itemId = dbShop.GetParamExpend();
					if(itemId != ItemId.Invalid){
						// A lineup has one expendable entry at offset 6, so lineup 4 gives 4*11+6
						// = 50.
						int serialNo = i * 11 + 6;
						
						//新規フラグ
						bool newFlag = pd.GetShopLineupItemNewFlag( serialNo );
						
						//リストに同じアイテムが存在するか
						bool bAdd = true;
						cItemData.Clear();
						cItemData.SetItemId(itemId);
						cItemData.SetSerialNo(serialNo);
						cItemData.SetNewFlag(newFlag);

						for(int k=0;k<m_UiMan.GetObjectNum();k++){
							CUiObject_Common ctrl = (CUiObject_Common)m_UiMan.GetObjectFromIndex(k);
							CItemData cItemData2 = ctrl.GetItemData();
							if( CItemData.IsEqual( cItemData, cItemData2) ){
								bAdd = false;
								break;
							}
						}
						if(bAdd){
							obj = m_UiObj[objIdx];
							obj.SetType(CUiObject_Common.Type.Buy_Expend);
							obj.SetObjectId(objIdx);
							obj.SetItemData(cItemData);
							obj.Reset();
							m_UiMan.AddObject(obj);
							objIdx++;
						}
					}
				}
				break;
			}
			case Type.Buy_Grimoire:		//購入可能グリモワール
			{
				int objIdx = 0;

				CItemData cItemData = CItemData.GetWork();
				
				//ゲーム進行度
				var stagePrg = pd.GetStageProgress();
				short clearStageNum = pd.GetClearStageNum();
				
				for(int i=0;i<32;i++){
					CDBShopData dbShop = CDBParam.GetShopData((ShopLineupId)i);
					
					//無効ならスキップ
					if(!dbShop.IsValidShopData()) continue;
					
					CDBShopData.ParamGrimoire dbGrimoire = dbShop.GetParamGrimoire();
					for(int j=0;j<dbGrimoire.m_ItemId.Length;j++){
						if(dbGrimoire.m_ItemId[j] != ItemId.Invalid){
							//スキルを取得済みならスキップ
							var skillId = CItemData.GetSkillIdFromItemId(dbGrimoire.m_ItemId[j]);
							// A grimoire whose skill the player already has is never offered.
							if(pd.IsAcquiredSkill(skillId))continue;
							
							// For example, lineup 1, grimoire 0 gives 1*11+7+0 = 18.
							int serialNo = i * 11 + 7 + j;
							
							//新規フラグ
							bool newFlag = pd.GetShopLineupItemNewFlag( serialNo );
							
							//リストに同じアイテムが存在するか
							bool bAdd = true;
							cItemData.Clear();
							cItemData.SetItemId(dbGrimoire.m_ItemId[j]);
							cItemData.SetSerialNo(serialNo);
							cItemData.SetNewFlag(newFlag);
							
							for(int k=0;k<m_UiMan.GetObjectNum();k++){
								CUiObject_Common ctrl = (CUiObject_Common)m_UiMan.GetObjectFromIndex(k);
								CItemData cItemData2 = ctrl.GetItemData();
								if( CItemData.IsEqual( cItemData, cItemData2) ){
									bAdd = false;
									break;
								}
							}
							if(bAdd){
								obj = m_UiObj[objIdx];
								obj.SetType(CUiObject_Common.Type.Buy_Grimoire);
								obj.SetObjectId(objIdx);
								obj.SetItemData(cItemData);
								obj.Reset();
								m_UiMan.AddObject(obj);
								objIdx++;
							}
						}
					}
				}
				break;
			}
			case Type.Sell_Globe:		//売却可能オーブ
				itemNumMax = pd.GetItemKindNum(ItemType.GLOBE);
				for(int i=0;i<itemNumMax;i++){
					obj = m_UiObj[i];
					// Same rows as Have_Globe, but tagged with the sell type.
					obj.SetType(CUiObject_Common.Type.Sell_Globe);
					obj.SetObjectId(i);
					obj.Reset();
					m_UiMan.AddObject(obj);
				}
				break;
			case Type.Sell_Stone:		//売却可能ストーン
				itemNumMax = pd.GetItemKindNum(ItemType.STONE);
				for(int i=0;i<itemNumMax;i++){
					obj = m_UiObj[i];
					obj.SetType(CUiObject_Common.Type.Sell_Stone);
					obj.SetObjectId(i);
					obj.Reset();
					m_UiMan.AddObject(obj);
				}
				break;
			case Type.Sell_Expend:		//売却可能消費アイテム
				itemNumMax = pd.GetItemKindNum(ItemType.EXPEND);
				for(int i=0;i<itemNumMax;i++){
					//売却可能消費アイテムは取得済みのもの
					if(pd.IsGetExpendItem((ExpendItemId)i)){
						obj = m_UiObj[i];
						obj.SetType(CUiObject_Common.Type.Sell_Expend);
						obj.SetObjectId(i);
						obj.SetVisibleHaveNumFlag(true);		//所持数表示
						obj.Reset();
						m_UiMan.AddObject(obj);
					}
				}
				break;
			}

			//リスト内を整列
			itemNumMax = m_UiMan.GetObjectNum();

			// Every pair i<j is compared, and the rows are swapped in place when they are out of
			// order. Item rows sort by item id, then by additional value. Skill rows sort by skill
			// id.
			for(int i=0;i<itemNumMax-1;i++){
				for(int j=i+1;j<itemNumMax;j++){
					CUiObject_Common ctrl1 = (CUiObject_Common)m_UiMan.GetObjectFromIndex(i);
					CUiObject_Common ctrl2 = (CUiObject_Common)m_UiMan.GetObjectFromIndex(j);

					// Rows of different types are never compared. The Unequip row at index 0
					// differs from every stone row, so it stays first.
					if(ctrl1.GetType() != ctrl2.GetType()) continue;

					bool bChange = false;
						
					switch( ctrl1.GetType() ){
						//情報がCItemData
					case CUiObject_Common.Type.Have_Globe:
					case CUiObject_Common.Type.Have_Stone:
					case CUiObject_Common.Type.Have_Expend:
					case CUiObject_Common.Type.Buy_Globe:
					case CUiObject_Common.Type.Buy_Stone:
					case CUiObject_Common.Type.Buy_Expend:
					case CUiObject_Common.Type.Buy_Grimoire:
					case CUiObject_Common.Type.Sell_Globe:
					case CUiObject_Common.Type.Sell_Stone:
					case CUiObject_Common.Type.Sell_Expend:
					{
						CItemData item1 = ctrl1.GetItemData();
						CItemData item2 = ctrl2.GetItemData();

						//アイテム番号
						if(item1.GetItemId() > item2.GetItemId()){
							bChange = true;
						}
						//アイテムタイプが同じ場合は追加値で並び替え
						else if(
							item1.GetItemId() == item2.GetItemId() &&
							item1.GetAdditionalValue() >= item2.GetAdditionalValue()){
							bChange = true;
						}
						break;
					}
					//スキル
					case CUiObject_Common.Type.Skill:
					{
						SkillId skill1 = ctrl1.GetSkillId();
						SkillId skill2 = ctrl2.GetSkillId();
						
						//スキル番号
						if(skill1 > skill2){
							bChange = true;
						}
						break;
					}
					case CUiObject_Common.Type.Unequip:
						//整列する必要無し
						break;
					}

					if(bChange){
						m_UiMan.Swap( i, j );
					}
				}
			}

			// Runs only after the rows are final, so it works on the sorted list and its count.
			m_UiMan.StartAction_AdjustOffset();
			
			// Lets the manager and the cursor frame show the new list straight away, without
			// waiting for the next frame.
			OnUpdate();
		}
		
		//表示更新(データのリセットを行わず、表示要素の更新処理のみ行う)
		public void UpdateInfo()
		{
			//リストを全て走査
			int lstMax = m_UiMan.GetObjectNum();
			for(int i=0;i<lstMax;i++){
				CUiObject_Common obj = (CUiObject_Common)m_UiMan.GetObjectFromIndex(i);
				if(obj != null){
					obj.Reset();
				}
			}
		}
		
		//カーソル 可能なら移動開始
		public bool MoveCursor(int dirType/*CUiMan::MOVE_TYPE*/,bool bNow)
		{
			// Returns the manager's result, which tells whether the move could start.
			return m_UiMan.StartAction_MoveCursor(dirType,bNow);
		}
		public bool SetCursorRelative(int index, bool bNow)
		{
			// The false argument is passed the same way as in SetItemList's StartAction_SetCursor
			// call.
			return m_UiMan.StartAction_SetCursorRelative(index,false,bNow);
		}
		//現在選択中のアイテムへのアクセス
		public CUiObject_Common GetCurrentObject()
		{
			// The cursor is an index into the manager's list, so it maps straight to the selected
			// row.
			int selectIdx = m_UiMan.GetCursor();
			return (CUiObject_Common)m_UiMan.GetObjectFromIndex(selectIdx);
		}

		//アイテムリストのカーソル位置取得
		public int GetCursor()
		{
			return m_UiMan.GetCursor();
		}
		//アイテムリストの前フレームのカーソル位置取得
		public int GetCursorPrev()
		{
			return m_UiMan.GetCursorPrev();
		}
		//アイテムリストのオフセット取得
		public int GetCursorOffset()
		{
			return m_UiMan.GetCursorOffset();
		}
		//アイテムリストの要素数取得
		public int GetObjectNum()
		{
			return m_UiMan.GetObjectNum();
		}
		
		//処理中?
		public bool IsBusyUI()
		{
			// Passes true to the manager's busy check.
			return m_UiMan.IsBusyUI(true);
		}
		
		//カーソル枠の表示設定
		public void SetVisibleCursorFrame(bool bFlag)
		{
			m_CursorFrame.SetVisible(bFlag);
		}
		public bool IsVisibleCursorFrame()
		{
			return m_CursorFrame.IsVisible();
		}
		
		//有効設定/取得
		public void SetActive(bool bFlag)
		{
			// Validity and colour are both delegated to the manager. Inactive lists are drawn in
			// ItemDef.COLOR_INVALID.
			m_bActive = bFlag;
			
			//制限や描画はリストに任せる
			m_UiMan.SetValid(m_bActive);
			m_UiMan.SetColor1(m_bActive ? ItemDef.COLOR_NORMAL : ItemDef.COLOR_INVALID);
		}
		//「装備はずす」欄を表示するかどうか
		public bool IsEnableUnequip()
		{
			return m_bEnableUnequip;
		}
		public bool IsActive()
		{
			return m_bActive;
		}
		
		//動作状態の切り替え
		private void ChangeState(State state)
		{
			m_State = state;
		}

		//カーソル枠の表示位置更新
		void UpdateCursorFramePos()
		{
			// Uses the row position relative to the top visible row, as a float so the frame can
			// sit between rows while scrolling. For example, cursor 7.0 and offset 4 give posY 3,
			// so y = 90 + 3*89 = 357.
			float posY = m_UiMan.GetCursorF() - m_UiMan.GetCursorOffset();
			m_CursorFrame.StartChange_Pos( (float)LIST_X,
					(float)LIST_Y + posY * (float)LIST_ITEM_INTERVAL_Y,
					true );
		}
	}
}
