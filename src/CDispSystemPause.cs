/*
 * Shows the pause overlay, which is a translucent black rectangle over the whole application area
 * with a pause label on top. OnInit takes both sprites from the sprite manager's system-pause list
 * and registers this object as the static instance. OnRender draws them only while the system
 * reports the game paused. OnExit destroys the sprites and clears the instance. OnRender uses both
 * sprites without a null check, so it needs OnInit to have run first.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{
	public class CDispSystemPause
	{

		// =================================================
		// define
		//

		// =================================================
		// public
		//

		public CSpriteSimple m_SprBg;
		public CSpriteSimple m_SprText;

		// =================================================
		// private
		//
		
		private static CDispSystemPause s_Instance = null;

		// =================================================
		// function
		//

		public CDispSystemPause()
		{
		}
		
		public void OnInit()
		{
			s_Instance = this;

			CSpriteMan spr_man = CSpriteMan.GetInstance();

			Vector2 pos = CSystem.GetInstance().GetBasePos(ResolutionType.Application);
			Vector2 resolution = CSystem.GetInstance().GetResolution(ResolutionType.Application);

			// The background is sized to the application resolution at its base position, so it
			// covers the whole play area.
			m_SprBg = spr_man.GetUsableSimpleFromSpriteListId(SpriteListId.System_SystemPause);
			m_SprBg.SetFromSpriteDataId(SpriteDataId.System_Black);
			m_SprBg.SetPos(pos);
			m_SprBg.SetSize(resolution);
			m_SprBg.SetColor( 0, 0, 0, 160 );

			m_SprText = spr_man.GetUsableSimpleFromSpriteListId(SpriteListId.System_SystemPause);
			m_SprText.SetFromSpriteDataId(SpriteDataId.System_Pause);
			// The label uses fixed coordinates; it is not placed from the base position or the
			// resolution.
			m_SprText.SetPos( 480, 270 );
		}

		public void OnExit()
		{
			if( m_SprBg != null ){
				m_SprBg.OnDestroy();
				m_SprBg = null;
			}

			if( m_SprText != null ){
				m_SprText.OnDestroy();
				m_SprText = null;
			}

			s_Instance = null;
		}

		public void OnUpdate()
		{
		}

		public void OnRender()
		{
			// Both sprites stay allocated while the game runs, but nothing is drawn unless the
			// pause flag is set.
			if( CSystem.GetInstance().IsGamePause() == false ){
				return;
			}

			m_SprBg.OnRender();
			m_SprText.OnRender();
		}

		public static CDispSystemPause GetInstance()
		{
			return s_Instance;
		}
		
	}

}
