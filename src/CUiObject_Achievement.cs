/*
 * Builds one 520 by 80 row of an achievement list from the achievement table and the player's
 * saved progress. The constructor stores the achievement id. OnInit creates the six display
 * objects and then runs Setup. Setup fills the icon, name, description, reward line and progress
 * text. Each frame OnUpdate moves the display objects to the row position with the row alpha, and
 * OnRender draws them; both do nothing while alpha is zero. Reset reruns Setup so the row reflects
 * a changed achievement state or reward.
 */
using UnityEngine;

using Telvefen.Lib;

namespace Telvefen
{
	public class CUiObject_Achievement : Telvefen.Lib.CUiObjectBase
	{
		public const int			LIST_ITEM_W = 520;
		public const int			LIST_ITEM_H = 80;

		/// <summary>
		/// Indices into m_DispObj. OnRender draws in ascending index order, so Panel_Bg is drawn
		/// first and later entries draw over it. Num sizes the array.
		/// </summary>
		private enum DispObjId
		{
			Invalid = -1,

			Panel_Bg = 0,
			Spr_Icon,
			Font_Name,
			Font_Info,
			Font_RewardString,
			Font_Param,

			Num
		};

		private CDispObject[] m_DispObj;

		// -----

		private AchievementId m_AchievementId = AchievementId.Invalid;
		/// <summary>
		/// A single instance owned by the row. Setup copies the reward into it each time it runs,
		/// so the object returned by GetRewardItemData changes in place after a Reset.
		/// </summary>
		private	CItemData	m_RewardItemData = new CItemData();

		// ----- public method ----- 

		public CUiObject_Achievement( CUiObjectBase parent, int idx, AchievementId achievementId ) : base( parent, idx )
		{
			m_AchievementId = achievementId;
		}

		/// <summary>
		/// Every display object is created before Setup runs, because Setup looks each one up by
		/// index and configures it.
		/// </summary>
		public override void OnInit()
		{
			base.OnInit();

			m_DispObj = new CDispObject[(int)DispObjId.Num];
			for( int i = 0; i < m_DispObj.Length; i++ )
			{
				m_DispObj[i] = new CDispObject();
			}

			m_DispObj[(int)DispObjId.Panel_Bg].OnInit_Panel( SpriteListId.Main_Interface_1, PanelType.CommonButtonA, 0, 0, LIST_ITEM_W, LIST_ITEM_H );

			m_DispObj[(int)DispObjId.Spr_Icon].OnInit_Sprite( SpriteListId.Main_Interface_1, SpriteDataId.ItemIcon_Expend_Herb, 0, 0 );

			m_DispObj[(int)DispObjId.Font_Name].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
			m_DispObj[(int)DispObjId.Font_Info].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
			m_DispObj[(int)DispObjId.Font_RewardString].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );
			m_DispObj[(int)DispObjId.Font_Param].OnInit_Font( SpriteListId.Main_Font24_1, FontType.S22, true, 0, 0, false, false, false );

			Setup();
		}

		/// <summary>
		/// Releases each display object before the base class exits and drops the array.
		/// </summary>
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
			
			// Display objects keep their own offsets set in Setup, so only the row origin is
			// passed down here.
			float x = m_Pos.x+m_PosOffset.x;
			float y = m_Pos.y+m_PosOffset.y;
			for( int i = 0; i < m_DispObj.Length; i++ )
			{
				if( m_DispObj[i] != null )
				{
					m_DispObj[i].SetPos( x, y );
					m_DispObj[i].SetAlpha( m_Alpha );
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

		public AchievementId	GetAchievementId()
		{
			return m_AchievementId;
		}

		public	CItemData	GetRewardItemData()
		{
			return	m_RewardItemData;
		}

		/// <summary>
		/// Reruns Setup without hiding anything first. Only the progress text is hidden explicitly,
		/// when it has nothing to show.
		/// </summary>
		public void Reset()
		{
			Setup();
		}

		// ----- private method ----- 

		private void Setup()
		{
			CPlayData pd = CPlayData.GetInstance();
			CDBAchievementDataEx adata = CDBParam.GetAchievementDataEx( m_AchievementId );
			AchievementState state = pd.GetAchievementState( m_AchievementId );

			// 報酬用のアイテムを取得しておく
			m_RewardItemData.Copy( ItemUtility.GetAchievementRewardItem( m_AchievementId ) );

			CDispObject	do_panel = GetDispObject( DispObjId.Panel_Bg );

			// 実績アイコン
			CDispObject	do_icon = GetDispObject( DispObjId.Spr_Icon );
			// The icon sprite comes from the achievement table entry and is drawn at double scale,
			// centred about 40 pixels into the row.
			do_icon.GetSprite().SetFromSpriteDataId( adata.m_SprDataId_Icon );
			do_icon.SetPosOffset( 40, 40 );
			do_icon.SetScale( 2.0f );

			// 実績名
			CDispObject	do_name = GetDispObject( DispObjId.Font_Name );
			do_name.GetFont().SetText( CDBParam.GetText( adata.m_TextId_Name ) );
			do_name.SetPosOffset( 76, 6 );

			// 実績紹介文
			CDispObject do_info = GetDispObject( DispObjId.Font_Info );
			do_info.GetFont().SetText( CDBParam.GetText( adata.m_TextId_Info ) );
			do_info.SetPosOffset( 76, 28 );

			// 報酬文字
			// 仕様変更により未取得でも報酬用のアイテム名を表示するようになった
			string	strReward = null;
			Color	colorReward = LibDef.COLOR_WHITE;
			// No default case: a state other than these three leaves the reward text null and
			// white.
			switch( state )
			{
				case AchievementState.Lock:
					// A locked row shows the reward item name too, inside the same reward format
					// string.
					strReward = string.Format( CDBParam.GetText( TextId.Achievement_RewardString ), m_RewardItemData.GetItemName() );
					colorReward = LibDef.COLOR_LIGHT_GRAY;
					break;
				case AchievementState.Unlock:
					strReward = string.Format( CDBParam.GetText( TextId.Achievement_RewardString ), m_RewardItemData.GetItemName() );
					colorReward = LibDef.COLOR_LIGHT_RED;
					break;
				// Once the reward is collected, the item name is replaced by a fixed text.
				case AchievementState.ReceivedReward:
					strReward = CDBParam.GetText( TextId.Achievement_ReceivedRewardItem );
					colorReward = LibDef.COLOR_WHITE;
					break;
			}
			CDispObject do_reward = GetDispObject( DispObjId.Font_RewardString );
			do_reward.GetFont().SetText( strReward );
			do_reward.SetPosOffset( 76, 50 );
			do_reward.SetColor( colorReward );

			// 達成度
			string	strParam = null;
			// A locked achievement shows a counter in white; every other state shows the achieved
			// text in light red.
			bool	bLockFlg = (state == AchievementState.Lock);
			Color	color = bLockFlg ? LibDef.COLOR_WHITE : LibDef.COLOR_LIGHT_RED;
			if( bLockFlg )
			{
				// For counted achievements the text is current count over the target held in
				// m_Param. For example, 37 enemies against a target of 100 gives "37/100".
				switch( m_AchievementId )
				{
					// m_ParamにClear条件の数値が入っている
					case AchievementId.MonsterSweeper1:
						strParam = string.Format( "{0}/{1}", pd.GetTotalEnemyDestroyCount(), adata.m_Param );
						break;
					case AchievementId.MonsterSweeper2:
						strParam = string.Format( "{0}/{1}", pd.GetTotalEnemyDestroyCount(), adata.m_Param );
						break;
					case AchievementId.TreasureHunter:
						strParam = string.Format( "{0}/{1}", pd.GetTotalTreasureBoxOpenCount(), adata.m_Param );
						break;
					case AchievementId.GrassMaster:
						strParam = string.Format( "{0}/{1}", pd.GetTotalHerbDropCount(), adata.m_Param );
						break;
					// These ids, and any id not listed, leave strParam null, so the progress text
					// is hidden below.
					case AchievementId.CriticalAttack:
						break;
					case AchievementId.Mottainai:
						break;
					case AchievementId.GoodJob:
						break;
				}
			}
			else
			{
				strParam = CDBParam.GetText( TextId.Achievement_Achieved );
			}
			CDispObject	do_param = GetDispObject( DispObjId.Font_Param );
			if( strParam != null )
			{
				// 右寄せ
				int halfW = (int)do_param.GetFont().GetStringSizeW( 1, strParam );
				// Right-aligns the text with an 8 pixel margin from the row's right edge. For
				// example, if the font reports 60 for the string, posX is 520 - 8 - 60 = 452.
				int posX = LIST_ITEM_W - 8 - halfW;
				do_param.GetFont().SetText( strParam );
				do_param.SetPosOffset( posX, 6 );
				do_param.SetColor( color );
				do_param.SetVisible( true );
			}
			else
			{
				do_param.SetVisible( false );
			}
		}

		/// <summary>
		/// Maps the enum to its array slot. It is only valid between OnInit and OnExit, while
		/// m_DispObj exists.
		/// </summary>
		private CDispObject GetDispObject( DispObjId do_id )
		{
			return m_DispObj[(int)do_id];
		}
	}
}
