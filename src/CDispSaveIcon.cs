/*
 * Shows a pulsing save icon at (896, 64) while save data is busy or a save has been requested, and
 * keeps it for 0.8 s afterwards, fading out over the last 0.2 s.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen {
	public class CDispSaveIcon {
		const float	DISP_TIME = 0.8f;
		
		CSpriteSimple	m_Spr;
		float			m_Alpha;
		float			m_Angle;
		float			m_Timer;
		
		public CDispSaveIcon() {
		}
		
		public void OnInit() {
			m_Spr = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId(SpriteListId.System_NowLoading);
			m_Spr.SetFromSpriteDataId(SpriteDataId.System_SaveIcon);
			m_Spr.SetPos(896.0f, 64.0f);
		}
		
		public void OnExit() {
			if (m_Spr != null) {
				m_Spr.OnDestroy();
				m_Spr = null;
			}
		}
		
		public void OnUpdate() {
			if (CSaveData.GetInstance().IsBusy() || CSaveData.GetInstance().IsRequestSave()) {
				m_Timer = DISP_TIME;
			}
			
			if (m_Timer > 0.0f) {
				m_Angle += 5.0f;
				if (m_Angle >= 360.0f) m_Angle -= 360.0f;
				m_Alpha = 0.5f;
				// Alpha swings between 0.5 and 1 with |cos| of an angle that grows 5 degrees per
				// update; with 0.1 s left it is halved by the timer factor.
				m_Alpha += 0.5f*Mathf.Abs(Mathf.Cos(Utility.DegToRad(m_Angle)));
				m_Alpha *= Utility.LIMIT_F(m_Timer/0.2f, 0.0f, 1.0f);
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if (m_Timer <= 0.0f) m_Timer = 0.0f;
			} else {
				m_Alpha = 0;
				m_Angle = 0;
			}
		}
		
		public void OnRender() {
			if (m_Alpha == 0.0f) return;
			m_Spr.SetAlpha(m_Alpha);
			m_Spr.OnRender();
		}
	}
}
