/*
 * Sets up a 960 by 540 black backdrop sprite at 0.8 alpha from the system-alert list and destroys
 * it on exit; its own update and render do nothing.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen {
	public class CDispSystemAlert {
		public CSpriteSimple	m_SprBg;
		
		public CDispSystemAlert() {
		}
		
		public void OnInit() {
			m_SprBg = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId(SpriteListId.System_SystemAlert_Bg);
			m_SprBg.SetFromSpriteDataId(SpriteDataId.System_Black);
			m_SprBg.SetPos(0.0f, 0.0f);
			m_SprBg.SetSize(960.0f, 540.0f);
			m_SprBg.SetAlpha(0.8f);
		}
		
		public void OnExit() {
			if (m_SprBg != null) {
				m_SprBg.OnDestroy();
				m_SprBg = null;
			}
		}
		
		public void OnUpdate() {
		}
		
		public void OnRender() {
		}
	}
}
