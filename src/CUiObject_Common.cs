/*
 * Draws one row of an item, skill or unequip list, and reports which item the row stands for. A
 * caller sets the row kind with SetType, sets data with SetItemData or SetSkillId, then calls
 * Reset. OnInit only creates the display objects and does not run Setup. Reset hides every display
 * object and then runs Setup, which shows only the pieces that this kind of row uses. Setup takes
 * free text slots from a pool of seven parameter fonts in the order it fills them. OnUpdate pushes
 * position, color and alpha each frame and makes the new-item icon blink.
 */
using UnityEngine;
using System;

using Telvefen.Lib;

namespace Telvefen
{
	public class CUiObject_Common : Telvefen.Lib.CUiObjectBase
	{
		public const int			LIST_ITEM_W = 400;
		public const int			LIST_ITEM_H = 84;

		/// <summary>
		/// Offset added to an expendable item index to get its ItemId in GetItemData.
		/// </summary>
		private const int			ITEMID_EXPEND_TOP = 103;

		/// <summary>
		/// Row kind. It picks the frame, which fields are shown, whether a price appears and how
		/// GetItemData finds the item.
		/// </summary>
		public enum Type
		{
			Invalid = -1,

			Have_Globe = 0,
			Have_Stone,
			Have_Expend,
			Skill,
			Buy_Globe,
			Buy_Stone,
			Buy_Expend,
			Buy_Grimoire,
			Sell_Globe,
			Sell_Stone,
			Sell_Expend,
			Unequip,

			Num
		};

		/// <summary>
		/// Slots in m_DispObj, in draw order. Font_Param1 to Font_Param7 form the pool that
		/// GetUsableFontDispObject hands out.
		/// </summary>
		private enum DispObjId
		{
			Invalid = -1,

			Panel_Common = 0,
			Panel_Unequip,
			Spr_Bg,
			Spr_Icon,
			Spr_SpIcon,
			Spr_Lv,
			Spr_HaveNum,
			Spr_NewIcon,
			Spr_EquipIcon,
			Font_Name,
			Font_Param1,
			Font_Param2,
			Font_Param3,
			Font_Param4,
			Font_Param5,
			Font_Param6,
			Font_Param7,

			Num
		};

		private CDispObject[] m_DispObj;
		private bool			m_bVisibleHaveNum;

		// ----- private data -----
		private Type	m_Type = Type.Invalid;
		/// <summary>
		/// The row's own item instance. SetItemData copies into it. GetItemData may refill it and
		/// returns this same object, not a copy.
		/// </summary>
		private	CItemData	m_ItemData = new CItemData();
		private SkillId	m_SkillId = SkillId.Invalid;

		// ----- public method ----- 

		public CUiObject_Common( CUiObjectBase parent, int idx ) : base( parent, idx )
		{
		}

		/// <summary>
		/// Both frame panels are sized to the whole row. Setup shows at most one frame, chosen by
		/// type.
		/// </summary>
		public override void OnInit()
		{
			base.OnInit();

			m_DispObj = new CDispObject[(int)DispObjId.Num];
			for( int i = 0; i < m_DispObj.Length; i++ )
			{
				m_DispObj[i] = new CDispObject();
			}
			
			m_DispObj[(int)DispObjId.Panel_Common].OnInit_Panel( SpriteListId.Main_Interface_1, PanelType.CommonItemPanel, 0, 0, LIST_ITEM_W, LIST_ITEM_H );
			m_DispObj[(int)DispObjId.Panel_Unequip].OnInit_Panel( SpriteListId.Main_Interface_1, PanelType.CommonButtonA, 0, 0, LIST_ITEM_W, LIST_ITEM_H );

			m_DispObj[(int)DispObjId.Spr_Bg].OnInit_Sprite( SpriteListId.Main_Interface_1, SpriteDataId.ItemPanel_Panel_Weapon, 0, 0 );
			m_DispObj[(int)DispObjId.Spr_Icon].OnInit_Sprite( SpriteListId.Main_Interface_1, SpriteDataId.ItemIcon_Expend_Herb, 0, 0 );
			m_DispObj[(int)DispObjId.Spr_SpIcon].OnInit_Sprite( SpriteListId.Main_Interface_1, SpriteDataId.ItemPanel_SpIcon, 0, 0 );
			m_DispObj[(int)DispObjId.Spr_Lv].OnInit_Sprite( SpriteListId.Main_Interface_1, SpriteDataId.IconValue_01, 0, 0 );
			m_DispObj[(int)DispObjId.Spr_HaveNum].OnInit_Sprite( SpriteListId.Main_Interface_1, SpriteDataId.Value_L_White_0, 0, 0 );
			m_DispObj[(int)DispObjId.Spr_NewIcon].OnInit_Sprite( SpriteListId.Main_Interface_1, SpriteDataId.SysScr_NewIcon, 0, 0 );
			m_DispObj[(int)DispObjId.Spr_EquipIcon].OnInit_Sprite( SpriteListId.Main_Interface_1, SpriteDataId.SysScr_EquipIcon, 0, 0 );

			m_DispObj[(int)DispObjId.Font_Name].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
			m_DispObj[(int)DispObjId.Font_Param1].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
			m_DispObj[(int)DispObjId.Font_Param2].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
			m_DispObj[(int)DispObjId.Font_Param3].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
			m_DispObj[(int)DispObjId.Font_Param4].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
			m_DispObj[(int)DispObjId.Font_Param5].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
			m_DispObj[(int)DispObjId.Font_Param6].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
			m_DispObj[(int)DispObjId.Font_Param7].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
		}

		public override void OnExit()
		{
			if( m_DispObj != null )
			{
				for( int i = 0; i < m_DispObj.Length; i++ )
				{
					if( m_DispObj[i] != null )
					{
						m_DispObj[i].OnExit();
						m_DispObj[i] = null;
					}
				}

				m_DispObj = null;
			}

			base.OnExit();
		}

		public override void OnUpdate()
		{
			if( m_Alpha == 0 )
			{
				return;
			}
			
			float x = m_Pos.x+m_PosOffset.x;
			float y = m_Pos.y+m_PosOffset.y;
			for( int i = 0; i < m_DispObj.Length; i++ )
			{
				if( m_DispObj[i] != null )
				{
					// The new-item icon gets the row alpha multiplied by a blink factor. Every
					// other object uses the row alpha unchanged.
					float	alpha = m_Alpha;
					// ------------
					if( i == (int)DispObjId.Spr_NewIcon )
					{
						float	timeNow = CSystem.GetInstance().GetTimeNow();
						// Reduces the time to its position within a two second cycle, using whole
						// seconds rounded down to an even number. For example, 5.2 gives timeI 4
						// and a remainder of 1.2.
						int		timeI = ((int)timeNow/2)*2;
								timeNow -= timeI;
						// Triangle wave: it rises from 0 to 1 over the first second and falls back
						// over the second. Tripling and clamping keeps it at 1 for most of the
						// cycle. For example, 1.2 gives 0.8 and then 1, while 0.1 gives 0.3, so
						// the icon only fades near the turn of each cycle.
						float	alpha2 = (timeNow > 1.0f) ? 1.0f-(timeNow-1.0f) : timeNow;
								alpha2 = Mathf.Clamp( alpha2*3.0f, 0.0f, 1.0f );
						alpha *= alpha2;
					}
					// ------------
					m_DispObj[i].SetPos( x, y );
					// m_Color1 is applied to every object each frame. This overrides any color set
					// on a child elsewhere.
					m_DispObj[i].SetColor( m_Color1 );
					m_DispObj[i].SetAlpha( alpha );
				}
			}
		}

		public override void OnRender()
		{
			if( m_Alpha == 0 )
			{
				return;
			}

			for( int i = 0; i < m_DispObj.Length; i++ )
			{
				if( m_DispObj[i] != null )
				{
					m_DispObj[i].OnRender();
				}
			}
		}

		// 種類設定
		public void	SetType( Type type )
		{
			m_Type = type;
		}
		public Type GetType()
		{
			return m_Type;
		}

		// データ設定
		public void SetItemData( CItemData itemdata )
		{
			// Copies the data in, so later changes to the caller's object do not affect the row.
			// For Have and Sell rows, GetItemData later reloads this field from player data.
			m_ItemData.Copy( itemdata );
		}

		public void	SetSkillId( SkillId skill_id )
		{
			m_SkillId = skill_id;
		}
		
		public void	SetVisibleHaveNumFlag( bool bVisibleHaveNum )
		{
			m_bVisibleHaveNum = bVisibleHaveNum;
		}

		/// <summary>
		/// Hiding first is required. Setup only turns objects on, and the parameter font pool
		/// treats hidden slots as free, so without Unset the text left over from a previous setup
		/// would fill the pool.
		/// </summary>
		public void Reset()
		{
			// すべて非表示
			Unset();

			// 設定反映
			Setup();
		}

		// 選択時に帰ってくるID
		public CItemData GetItemData()
		{
			// Setup calls this too. For Have and Sell rows the item is looked up again from
			// current player data each call, so the result follows the player's inventory.
			CPlayData	pd = CPlayData.GetInstance();

			CItemData	data = null;

			switch( m_Type )
			{
				case Type.Have_Globe:
				case Type.Sell_Globe:
					CItemList	iglobe = pd.GetItemList( ItemType.GLOBE );
					// m_ObjectId, the row index given to the constructor, is used as the index
					// into the player's globe list.
					m_ItemData.Copy( iglobe.GetItemDataFromIndex( m_ObjectId ) );
					data = m_ItemData;
					break;

				case Type.Have_Stone:
				case Type.Sell_Stone:
					CItemList istone = pd.GetItemList( ItemType.STONE );
					m_ItemData.Copy( istone.GetItemDataFromIndex( m_ObjectId ) );
					data = m_ItemData;
					break;

				case Type.Have_Expend:
				case Type.Sell_Expend:
					// Expendable rows build the item from the row index alone. For example,
					// m_ObjectId 2 gives ItemId 103 + 2 = 105, with every other field cleared.
					ExpendItemId	eitemid = (ExpendItemId)(m_ObjectId);
					ItemId itemid = (ItemId)(ITEMID_EXPEND_TOP + (int)eitemid);
					m_ItemData.Clear();
					m_ItemData.SetItemId( itemid );
					data = m_ItemData;
					break;

				// Buy and Unequip rows return whatever SetItemData stored. Skill and Invalid rows
				// reach no case and return null.
				case Type.Buy_Globe:
				case Type.Buy_Stone:
				case Type.Buy_Expend:
				case Type.Buy_Grimoire:
					data = m_ItemData;
					break;

				case Type.Unequip:
					data = m_ItemData;
					break;
			}

			return data;
		}

		public SkillId	GetSkillId()
		{
			return m_SkillId;
		}

		// ----- private method ----- 

		// セットアップ（見に行く）
		private void Setup()
		{
			// Sets one frame, then the fields for the type. Every parameter text is taken from the
			// font pool, so the order of the blocks below decides which slot each text uses.
			CDispObject do_frame;
			CDispObject	do_icon;
			CDispObject	do_name;
			CDispObject	do_param;

			CPlayData pd = CPlayData.GetInstance();

			// 専用パネル
			if( m_Type == Type.Have_Stone || m_Type == Type.Buy_Stone || m_Type == Type.Sell_Stone || m_Type == Type.Have_Expend || m_Type == Type.Buy_Expend || m_Type == Type.Buy_Grimoire || m_Type == Type.Sell_Expend )
			{
				// 専用ピンクパネル
				do_frame = GetDispObject( DispObjId.Panel_Common );
				// Stone, expendable and grimoire rows use the shared item panel. Unequip uses the
				// button panel. Globe and Skill rows fall to the sprite background.
				do_frame.SetVisible( true );
			}
			else if( m_Type == Type.Unequip )
			{
				// 専用ボタンパネル
				do_frame = GetDispObject( DispObjId.Panel_Unequip );
				do_frame.SetVisible( true );
			}
			else
			{
				// 通常
				SpriteDataId	spr_id = SpriteDataId.Invalid;
				// Invalid or unlisted types keep spr_id at Invalid for the background sprite.
				switch( m_Type )
				{
					case Type.Have_Globe:
					case Type.Buy_Globe:
					case Type.Sell_Globe:
						spr_id = SpriteDataId.ItemPanel_Panel_Weapon;
						break;
						
					case Type.Skill:
						spr_id = SpriteDataId.ItemPanel_Panel_Skill;
						break;
				}
				
				do_frame = GetDispObject( DispObjId.Spr_Bg );
				do_frame.GetSprite().SetFromSpriteDataId( spr_id );
				do_frame.SetPosOffset( 0, 0 );
				do_frame.SetVisible( true );
			}

			// 種類ごと
			switch( m_Type )
			{
				case Type.Have_Globe:
				case Type.Have_Stone:
				case Type.Have_Expend:
				case Type.Buy_Globe:
				case Type.Buy_Stone:
				case Type.Buy_Expend:
				case Type.Buy_Grimoire:
				case Type.Sell_Globe:
				case Type.Sell_Stone:
				case Type.Sell_Expend:
					// Reads the item through GetItemData, so Have and Sell rows show the current
					// inventory entry, not necessarily what SetItemData gave.
					CItemData		idata = GetItemData();
					CDBItemData		db = idata.GetDB();

					// If the item has no table entry, the row shows only its frame.
					if( db != null )
					{
						// アイテム名
						do_name = GetDispObject( DispObjId.Font_Name );
						do_name.GetFont().SetText( idata.GetItemName() );
						do_name.SetPosOffset( 80, 6 );
						do_name.SetVisible( true );

						// アイコン
						do_icon = GetDispObject( DispObjId.Spr_Icon );
						do_icon.GetSprite().SetFromSpriteDataId( db.m_SpriteDataId );
						do_icon.SetPosOffset( 42, 44 );
						do_icon.SetVisible( true );

						// 属性ごと
						if( m_Type == Type.Have_Globe || m_Type == Type.Buy_Globe || m_Type == Type.Sell_Globe )
						{
							// 攻撃力・スロット数
							do_param = GetUsableFontDispObject();
							// Numbers are padded to a fixed width and the slot is switched to
							// non-proportional after being taken from the pool. Pool slots come
							// back proportional, so this must follow the fetch. For example, an
							// attack of 7 becomes "  7".
							do_param.GetFont().SetText( string.Format( "{0,3}", idata.GetGlobeAttack() ) );
							do_param.SetPosOffset( 159, 31 );
							do_param.SetVisible( true );
							do_param.GetFont().SetProportionalFlag( false );

							do_param = GetUsableFontDispObject();
							do_param.GetFont().SetText( string.Format( "{0,1}", idata.GetGlobeStoneSlot() ) );
							do_param.SetPosOffset( 342, 31 );
							do_param.SetVisible( true );
							do_param.GetFont().SetProportionalFlag( false );

							// 技能確率
							for( int i = 0; i < (int)ActionGrade.Num; i++ )
							{
								do_param = GetUsableFontDispObject();
								do_param.GetFont().SetText( idata.GetGlobeSkillRate( (ActionGrade)i ).ToString( "F2" ) );
								// One rate per action grade, in columns 78 pixels apart starting
								// at 113. For example, grade 2 sits at x 269. Each uses two
								// decimals, such as 0.35 shown as "0.35".
								do_param.SetPosOffset( 113+78*i, 55 );
								do_param.SetVisible( true );
							}

							// 拡張ステータスアイコン
							CDBItemData.ParamGlobe	param_globe = db.GetParamGlobe();
							// The special status icon appears only for globes whose table entry
							// has a special status.
							if( param_globe.m_SpStatusId != SpStatusId.Invalid )
							{
								do_icon = GetDispObject( DispObjId.Spr_SpIcon );
								do_icon.SetPosOffset( 8+359, 3+27 );
								do_icon.SetVisible( true );
							}
						}

						// 価格
						if( m_Type == Type.Buy_Globe || m_Type == Type.Buy_Stone || m_Type == Type.Buy_Expend || m_Type == Type.Buy_Grimoire || m_Type == Type.Sell_Globe || m_Type == Type.Sell_Stone || m_Type == Type.Sell_Expend )
						{
							// The price comes from m_ItemData, which GetItemData has just
							// refreshed for Sell rows.
							int	price = m_ItemData.GetPrice();

							// 売却は10%
							if( m_Type == Type.Sell_Globe || m_Type == Type.Sell_Stone || m_Type == Type.Sell_Expend )
							{
								// Sell rows show a tenth of the price, truncated toward zero. For
								// example, 155 becomes 15.
								price = ( int )(price * 0.1f);
							}

							do_param = GetUsableFontDispObject();
							do_param.GetFont().SetText( string.Format( "{0,5}＄", price ) );
							do_param.SetPosOffset( 326, 6 );
							do_param.SetVisible( true );
							do_param.GetFont().SetProportionalFlag( false );
						}

						// Stone固有情報
						if( m_Type == Type.Have_Stone || m_Type == Type.Buy_Stone || m_Type == Type.Sell_Stone )
						{
							CDBItemData.ParamStone	param_stone = db.GetParamStone();
							string					spstatus_info = CDBParam.GetSpStatusInfo( param_stone.m_SpStatusId );

							do_param = GetUsableFontDispObject();
							// The special status description is used as a format string with the
							// stone's value as its single argument.
							do_param.GetFont().SetText( string.Format( spstatus_info, idata.GetStoneSpStatusValue() ) );
							do_param.SetPosOffset( 80, 31 );
							do_param.SetVisible( true );
						}

						// Expend固有情報
						if( m_Type == Type.Have_Expend || m_Type == Type.Buy_Expend || m_Type == Type.Sell_Expend )
						{
							CDBItemData.ParamExpend	param_expend = db.GetParamExpend();

							do_param = GetUsableFontDispObject();
							// The item's info text is a format string, given recovery HP and MP as
							// its first and second arguments.
							do_param.GetFont().SetText( string.Format( db.m_Info, param_expend.m_RecoveryHp, param_expend.m_RecoveryMp ) );
							do_param.SetPosOffset( 80, 31 );
							do_param.SetVisible( true );
						}

						// Grimoire固有情報
						if( m_Type == Type.Buy_Grimoire )
						{
							do_param = GetUsableFontDispObject();
							do_param.GetFont().SetText( db.m_Info );
							do_param.SetPosOffset( 80, 31 );
							do_param.SetVisible( true );
						}
						
						// 所持数
						if( m_Type == Type.Have_Expend || m_Type == Type.Buy_Expend || m_Type == Type.Sell_Expend )
						{
							ExpendItemId	expend_itemid = ItemUtility.GetExpendItemIdFromItemId( m_ItemData.GetItemId() );
							int				have_num = pd.GetExpendItemHaveNum( expend_itemid );

							do_icon = GetDispObject( DispObjId.Spr_HaveNum );
							// Picks the digit sprite by adding the count to the zero sprite, so
							// the digit sprite ids must be consecutive. For example, 3 owned
							// selects Value_L_White_0 + 3.
							do_icon.GetSprite().SetFromSpriteDataId( (SpriteDataId)((int)SpriteDataId.Value_L_White_0 + have_num) );
							do_icon.SetPosOffset( 8+63, 9+8 );
							do_icon.SetVisible( true );
						}

						// Lvアイコン
						if( m_Type == Type.Buy_Grimoire )
						{
							CDBItemData.ParamGrimoire	param_grimoire = db.GetParamGrimoire();

							do_icon = GetDispObject( DispObjId.Spr_Lv );
							// Level 1 maps to IconValue_01 and each level above it to the next
							// consecutive sprite.
							do_icon.GetSprite().SetFromSpriteDataId( (SpriteDataId)((int)SpriteDataId.IconValue_01 + param_grimoire.m_SkillLevel-1) );
							do_icon.SetPosOffset( 8+46, 3+49 );
							do_icon.SetVisible( true );
						}

						// NewIconチェック
						bool	bVisibleNewIcon = false;
						do_icon = GetDispObject( DispObjId.Spr_NewIcon );
						switch( m_Type )
						{
							case Type.Have_Globe:
							case Type.Have_Stone:
							case Type.Have_Expend:
							case Type.Buy_Globe:
							case Type.Buy_Stone:
							case Type.Buy_Expend:
							case Type.Buy_Grimoire:
							case Type.Sell_Globe:
							case Type.Sell_Stone:
							case Type.Sell_Expend:
								// Every item type listed here takes the flag from the item data.
								// The switch leaves the icon hidden for any other type.
								bVisibleNewIcon = m_ItemData.GetNewFlag();
								break;

							default:
								break;
						}
						do_icon.SetPosOffset( 8+0, 3+57 );
						do_icon.SetVisible( bVisibleNewIcon );

						// EquipIconチェック
						bool	bVisibleEquipIcon = false;
						do_icon = GetDispObject( DispObjId.Spr_EquipIcon );
						switch( m_Type )
						{
							case Type.Have_Expend:
							case Type.Buy_Expend:
							case Type.Sell_Expend:
								// The equipped mark is shown when the player's equipped expendable
								// converts to this row's ItemId.
								ExpendItemId	equip_eitemid = pd.GetPlayerStatusData().GetEquipExpendItem();
								ItemId			equip_itemid = ItemUtility.GetItemIdFromExpendItemId( equip_eitemid );
								bVisibleEquipIcon = (equip_itemid == idata.GetItemId() );
								break;

							default:
								break;
						}
						do_icon.SetPosOffset( 8+0, 9+0 );
						do_icon.SetVisible( bVisibleEquipIcon );
					}
					break;

				case Type.Skill:
					// A skill id missing from the table leaves only the frame visible.
					CDBSkillData	skill_data = CDBParam.GetSkillData( m_SkillId );
					CDBObjectData	objdata;

					if( skill_data != null )
					{
						objdata = CDBParam.GetObjectData( skill_data.m_ObjectId );

						// 技能名
						do_name = GetDispObject( DispObjId.Font_Name );
						do_name.GetFont().SetText( skill_data.m_Name );
						do_name.SetPosOffset( 80, 6 );
						do_name.SetVisible( true );

						// アイコン
						do_icon = GetDispObject( DispObjId.Spr_Icon );
						do_icon.GetSprite().SetFromSpriteDataId( skill_data.m_SpriteDataId );
						do_icon.SetPosOffset( 44, 44 );
						do_icon.SetVisible( true );
						
						// Lvアイコン
						do_icon = GetDispObject( DispObjId.Spr_Lv );
						do_icon.GetSprite().SetFromSpriteDataId( (SpriteDataId)((int)SpriteDataId.IconValue_01 + skill_data.m_Level-1) );
						do_icon.SetPosOffset( 8+46, 3+49 );
						do_icon.SetVisible( true );
						
						// 攻撃力
						do_param = GetUsableFontDispObject();
						// The shown attack is the sum of the main and sub attack of the skill's
						// object data.
						do_param.GetFont().SetText( string.Format( "{0,3}", objdata.m_Attack_Main+objdata.m_Attack_Sub ) );
						do_param.SetPosOffset( 159, 31 );
						do_param.SetVisible( true );
						do_param.GetFont().SetProportionalFlag( false );

						// 消費MP
						do_param = GetUsableFontDispObject();
						do_param.GetFont().SetText( string.Format( "{0,3}", skill_data.m_UseMP ) );
						do_param.SetPosOffset( 295, 31 );
						do_param.SetVisible( true );
						do_param.GetFont().SetProportionalFlag( false );

						// 技能紹介文
						do_param = GetUsableFontDispObject();
						do_param.GetFont().SetText( skill_data.m_Info1 );
						do_param.SetPosOffset( 80, 55 );
						do_param.SetVisible( true );
					}
					break;

				case Type.Unequip:
					do_name = GetDispObject( DispObjId.Font_Name );
					do_name.GetFont().SetText( CDBParam.GetText( TextId.UnequipStone ) );
					do_name.SetPosOffset( 128, 29 );
					do_name.SetVisible( true );
					break;
			}

			// 装備解除時はアイテム情報を破棄する
			if( m_Type == Type.Unequip )
			{
				// Runs after the fields are set, so GetItemData on an Unequip row returns a
				// cleared item.
				m_ItemData.Clear();
			}
		}

		// 消す（見に行く）
		private void Unset()
		{
			// Hides every slot, including both frames and all seven parameter fonts, so each one
			// is free for the next Setup.
			for( int i = 0; i < m_DispObj.Length; i++ )
			{
				m_DispObj[i].SetVisible( false );
			}
		}

		// 子供アクセス用
		private CDispObject GetDispObject( DispObjId do_id )
		{
			return m_DispObj[(int)do_id];
		}

		/// <summary>
		/// Returns the first hidden parameter font, switched to proportional spacing. It returns
		/// null when all seven slots are already visible in this setup.
		/// </summary>
		private CDispObject GetUsableFontDispObject()
		{
			// ProportionalFlagをセットしたものを返す
			for( int i = (int)DispObjId.Font_Param1; i <= (int)DispObjId.Font_Param7; i++ )
			{
				// Visibility is the only mark of a used slot, so a caller must make the returned
				// slot visible before asking for the next one, or it gets the same slot again.
				if( !m_DispObj[i].IsVisible() )
				{
					m_DispObj[i].GetFont().SetProportionalFlag( true );
					return m_DispObj[i];
				}
			}
			
			return null;
		}
	}
}
