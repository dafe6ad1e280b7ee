/*
 * Builds a new CPanel for a given PanelType, with its layout type and sprite ids. Each case calls
 * OnInit with a layout type, the panel type and the sprite list id. It then passes nine sprite
 * data ids to SetSpriteFromSpriteDataId in rows: upper, centre and lower, each running left,
 * centre, right. Positions a layout does not use are filled with SpriteDataId.Invalid. A panel
 * type with no case gets a panel that was never initialised.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
	public class GraphicsUtility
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

		// =================================================
		// function
		//
		
		public GraphicsUtility()
		{
		}
		
		/// <summary>
		/// Returns a new panel on every call; slId selects the sprite list that OnInit is given.
		/// </summary>
		public static CPanel CreatePanel( PanelType panelType, SpriteListId slId )
		{
			CPanel panel = new CPanel();

			// A panel type not matched below falls through, and the panel is returned without
			// OnInit.
			switch( panelType ){
			case PanelType.CommonPanelA:
				// Panel9 uses all nine positions, corners, edges and centre, in the row order UL,
				// UC, UR, CL, CC, CR, DL, DC, DR.
				panel.OnInit( CPanel.Type.Panel9, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.CommonPanel_A_UL   , SpriteDataId.CommonPanel_A_UC   , SpriteDataId.CommonPanel_A_UR   ,
				                                 SpriteDataId.CommonPanel_A_CL   , SpriteDataId.CommonPanel_A_CC   , SpriteDataId.CommonPanel_A_CR   ,
				                                 SpriteDataId.CommonPanel_A_DL   , SpriteDataId.CommonPanel_A_DC   , SpriteDataId.CommonPanel_A_DR   );
				break;
			case PanelType.CommonPanelB:
				// Same nine-part layout as panel A, using the B sprites.
				panel.OnInit( CPanel.Type.Panel9, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.CommonPanel_B_UL   , SpriteDataId.CommonPanel_B_UC   , SpriteDataId.CommonPanel_B_UR   ,
				                                 SpriteDataId.CommonPanel_B_CL   , SpriteDataId.CommonPanel_B_CC   , SpriteDataId.CommonPanel_B_CR   ,
				                                 SpriteDataId.CommonPanel_B_DL   , SpriteDataId.CommonPanel_B_DC   , SpriteDataId.CommonPanel_B_DR   );
				break;
			case PanelType.MessageWindow:
				// The message window uses the same nine-part layout with its own sprites.
				panel.OnInit( CPanel.Type.Panel9, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.MessageWindow_UL   , SpriteDataId.MessageWindow_UC   , SpriteDataId.MessageWindow_UR   ,
				                                 SpriteDataId.MessageWindow_CL   , SpriteDataId.MessageWindow_CC   , SpriteDataId.MessageWindow_CR   ,
				                                 SpriteDataId.MessageWindow_DL   , SpriteDataId.MessageWindow_DC   , SpriteDataId.MessageWindow_DR   );
				break;
			case PanelType.CommonButtonA:
				// Button A is built like the common panels, with its own nine sprites.
				panel.OnInit( CPanel.Type.Panel9, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.CommonButton_A_UL   , SpriteDataId.CommonButton_A_UC   , SpriteDataId.CommonButton_A_UR   ,
				                                 SpriteDataId.CommonButton_A_CL   , SpriteDataId.CommonButton_A_CC   , SpriteDataId.CommonButton_A_CR   ,
				                                 SpriteDataId.CommonButton_A_DL   , SpriteDataId.CommonButton_A_DC   , SpriteDataId.CommonButton_A_DR   );
				break;
			case PanelType.CommonButtonB:
				// Button B differs from button A only in its sprite set.
				panel.OnInit( CPanel.Type.Panel9, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.CommonButton_B_UL   , SpriteDataId.CommonButton_B_UC   , SpriteDataId.CommonButton_B_UR   ,
				                                 SpriteDataId.CommonButton_B_CL   , SpriteDataId.CommonButton_B_CC   , SpriteDataId.CommonButton_B_CR   ,
				                                 SpriteDataId.CommonButton_B_DL   , SpriteDataId.CommonButton_B_DC   , SpriteDataId.CommonButton_B_DR   );
				break;
			case PanelType.CursorFrame:
				// Panel8 takes the eight border pieces; the centre position is Invalid, so the
				// frame has an empty middle.
				panel.OnInit( CPanel.Type.Panel8, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.CursorFrame_UL   , SpriteDataId.CursorFrame_UC   , SpriteDataId.CursorFrame_UR   ,
				                                 SpriteDataId.CursorFrame_CL   , /* ダミー */ SpriteDataId.Invalid  , SpriteDataId.CursorFrame_CR   ,
				                                 SpriteDataId.CursorFrame_DL   , SpriteDataId.CursorFrame_DC   , SpriteDataId.CursorFrame_DR   );
				break;
			case PanelType.CommonItemPanel:
				// Panel3H reads only the first row: left, centre and right. The other six
				// positions are Invalid.
				panel.OnInit( CPanel.Type.Panel3H, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.CommonItemPanel_L   , SpriteDataId.CommonItemPanel_C   , SpriteDataId.CommonItemPanel_R   ,
				                                 /* ダミー */ SpriteDataId.Invalid  , /* ダミー */ SpriteDataId.Invalid  , /* ダミー */ SpriteDataId.Invalid  ,
				                                 /* ダミー */ SpriteDataId.Invalid  , /* ダミー */ SpriteDataId.Invalid  , /* ダミー */ SpriteDataId.Invalid  );
				break;
			case PanelType.CategoryPanel_Weapon:
				// The weapon category panel uses the full nine-part layout.
				panel.OnInit( CPanel.Type.Panel9, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.CategoryPanel_Weapon_UL   , SpriteDataId.CategoryPanel_Weapon_UC   , SpriteDataId.CategoryPanel_Weapon_UR   ,
				                                 SpriteDataId.CategoryPanel_Weapon_CL   , SpriteDataId.CategoryPanel_Weapon_CC   , SpriteDataId.CategoryPanel_Weapon_CR   ,
				                                 SpriteDataId.CategoryPanel_Weapon_DL   , SpriteDataId.CategoryPanel_Weapon_DC   , SpriteDataId.CategoryPanel_Weapon_DR   );
				break;
			case PanelType.CategoryPanel_Stone:
				// The stone category panel uses the full nine-part layout.
				panel.OnInit( CPanel.Type.Panel9, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.CategoryPanel_Stone_UL   , SpriteDataId.CategoryPanel_Stone_UC   , SpriteDataId.CategoryPanel_Stone_UR   ,
				                                 SpriteDataId.CategoryPanel_Stone_CL   , SpriteDataId.CategoryPanel_Stone_CC   , SpriteDataId.CategoryPanel_Stone_CR   ,
				                                 SpriteDataId.CategoryPanel_Stone_DL   , SpriteDataId.CategoryPanel_Stone_DC   , SpriteDataId.CategoryPanel_Stone_DR   );
				break;
			case PanelType.CategoryPanel_Expend:
				// Panel3V reads the first column. The sprites named L, C and R go into the upper,
				// centre and lower left positions, and the rest are Invalid.
				panel.OnInit( CPanel.Type.Panel3V, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.CategoryPanel_Expend_L   , /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid   ,
				                                 SpriteDataId.CategoryPanel_Expend_C   , /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid   ,
				                                 SpriteDataId.CategoryPanel_Expend_R   , /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid   );
				break;
			case PanelType.CategoryPanel_Skill:
				// The skill category panel uses the full nine-part layout.
				panel.OnInit( CPanel.Type.Panel9, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.CategoryPanel_Skill_UL   , SpriteDataId.CategoryPanel_Skill_UC   , SpriteDataId.CategoryPanel_Skill_UR   ,
				                                 SpriteDataId.CategoryPanel_Skill_CL   , SpriteDataId.CategoryPanel_Skill_CC   , SpriteDataId.CategoryPanel_Skill_CR   ,
				                                 SpriteDataId.CategoryPanel_Skill_DL   , SpriteDataId.CategoryPanel_Skill_DC   , SpriteDataId.CategoryPanel_Skill_DR   );
				break;
			case PanelType.ItemGetWindow:
				// The item-get window is a three-part horizontal strip, like the item panel.
				panel.OnInit( CPanel.Type.Panel3H, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.ItemGetWindow_L   , SpriteDataId.ItemGetWindow_C   , SpriteDataId.ItemGetWindow_R   ,
				                                 /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid   ,
				                                 /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid  );
				break;
			case PanelType.TitleBgLine:
				// The same line sprite fills all three pieces of the horizontal strip.
				panel.OnInit( CPanel.Type.Panel3H, panelType, slId );
				panel.SetSpriteFromSpriteDataId( SpriteDataId.TitleBgLine   , SpriteDataId.TitleBgLine   , SpriteDataId.TitleBgLine   ,
				                                 /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid   ,
				                                 /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid   , /* ダミー */ SpriteDataId.Invalid   );
				break;
			}

			// The caller receives the panel either way and owns it from here.
			return panel;
		}

	}
	
}
