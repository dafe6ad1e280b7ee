/*
 * Draws one background layer group from the baked map texture. OnUpdate advances the optional
 * scroll and sets the sprite list offset from the camera's top-left. OnRender adds one 128-pixel
 * sprite for each 4×4 block in which any of up to three layers has content, sampling that block's
 * 64-pixel slot. Looping layers wrap their offset at 32 pixels and draw a fixed 8×5 grid without
 * culling.
 */
using UnityEngine;
using Telvefen;
using Telvefen.Lib;

namespace Telvefen
{
public class CMapLayerGroup {

	CSpriteListBg   m_SprListBg;
	CBox m_Box = new CBox();
	bool m_bLoop = false;
	int m_ScrollValueX;
	int m_ScrollValueY;
	float m_PosShiftY;
	float m_PosShiftX;
	bool m_bEnableScroll = false;
	bool m_bInit = false;
	SpriteListId m_slId;
	CDBMapData m_db_map;
	CDBMapData.CLayerData m_ld;
	CMapData m_md;
	CMapTexData m_mtd;

	
	public void OnInit( SpriteListId slId, CDBMapData db_map, CDBMapData.CLayerData ld , CMapData md , CMapTexData mtd ) {
		// Scrolling turns on when either scroll value is non-zero; a scroll along one axis
		// only is enabled too.
		if (ld.m_ScrollValueX != 0 || ld.m_ScrollValueY != 0) {
			m_ScrollValueX = ld.m_ScrollValueX;
			m_ScrollValueY = ld.m_ScrollValueY;
			m_PosShiftX = 0;
			m_PosShiftY = 0;
			m_bEnableScroll = true;
		}
		m_bLoop = ld.m_bLoop;
		m_slId = slId;
		m_db_map = db_map;
		m_ld = ld;
		m_md = md;
		m_mtd = mtd;
		m_SprListBg = (CSpriteListBg)CSpriteMan.GetInstance().GetSpriteListFromSpriteListId( slId );
		m_bInit = true;
	}

	public void OnExit() {
		if( !m_bInit ){
			return;
		}
		m_bInit = false;
	}

	public void OnUpdate() {
		if (!m_bInit) {
			return;
		}

		if (m_bEnableScroll) {
			int w = 32;
			// Each frame adds one thirtieth of the scroll value, wrapping at 32. A value of 15
			// moves 0.5 pixels per frame and wraps every 64 frames.
			m_PosShiftX += m_ScrollValueX * ( 1.0f / 30.0f );
			while (m_PosShiftX >= w) m_PosShiftX -= w;

			m_PosShiftY += m_ScrollValueY * ( 1.0f / 30.0f );
			while (m_PosShiftY >= w) m_PosShiftY -= w;
		}

		Vector3 l_v3Pos = CGameCamera.GetPosLeftTop();
		int left = (int)(l_v3Pos.x + m_PosShiftX);
		int top =  (int)(l_v3Pos.y + m_PosShiftY);

		if( m_bLoop ){
			int w = 32;
			// The position modulo 32, plus 32. A left of 70 gives 6 + 32 = 38.
			int shiftX = w + left - left/w*w;
			int shiftY = w + top  - top/w*w;
			m_SprListBg.SetPosOffset( -shiftX, shiftY );
		} else {
			m_SprListBg.SetPosOffset( -left, top );
		}
	}

	public void OnRender() {
		if (!m_bInit) {
			return;
		}
		int layerDataIndex = 0;
		// The sprite list id picks which database layer entry to draw; any other id uses entry 0.
		switch (m_slId) {
		case SpriteListId.Sub_Map_Low_1:
			layerDataIndex = 0;
			break;
		case SpriteListId.Sub_Map_Low_2:
			layerDataIndex = 1;
			break;
		case SpriteListId.Sub_Map_High_1:
			layerDataIndex = 2;
			break;
		case SpriteListId.Sub_Map_High_2:
			layerDataIndex = 3;
			break;
		}
		// Indices into CMapData's layers; a negative value marks an unused layer.
		int numA = (int)m_db_map.m_LayerData[layerDataIndex].m_LayerType[0];
		int numB = (int)m_db_map.m_LayerData[layerDataIndex].m_LayerType[1];
		int numC = (int)m_db_map.m_LayerData[layerDataIndex].m_LayerType[2];
		// A 64-texel slot is one sixteenth of the 1024-texel texture.
		const float		ShiftU = 1.0f / 16.0f;
		CMapData.CHeader	head = m_md.GetHeader();

		float		scale = 2.0f;
		// Four 16-pixel chips scaled by 2 give 128.
		float		size = 16 * 4 * scale;

		// Blocks across and down are chips divided by 4, plus one.
		int			width = head.m_ChipNumW / 4 + 1;
		int			height = head.m_ChipNumH / 4 + 1;
		int loopCntW;
		int loopCntH;
		if( m_bLoop ){
			// 通常
			loopCntW = 8;
			loopCntH = 5;
		}else{
			loopCntW = width;
			loopCntH = height;
		}

		Vector3	posShift = CGameCamera.GetPosShift();
		for( int cntH = 0; cntH < loopCntH; cntH++ ){
			if( cntH > height ){
				continue;
			}
			for( int cntW = 0; cntW < loopCntW; cntW++ ){
				if (cntW >= width ) {
					continue;
				}

				// The bounds come from layer A's flag grid, and numA is checked for >= 0 before
				// it is used.
				if( numA >= 0 && cntH < m_md.m_LayerData[ numA ].m_bRender.GetLength( 0 ) && cntW < m_md.m_LayerData[ numA ].m_bRender.GetLength( 1 ) ){
					if( numA >= 0 && m_md.m_LayerData[ numA ].m_bRender[ cntH, cntW ] ||
						numB >= 0 && m_md.m_LayerData[ numB ].m_bRender[ cntH, cntW ] ||
						numC >= 0 && m_md.m_LayerData[ numC ].m_bRender[ cntH, cntW ] ) {
						// Block index times 64 matches the slot position the builder recorded when
						// chips are 16 pixels.
						CMapTexData.CTileData	td = m_mtd.GetTileDataFromPos( cntW * 64, cntH * 64 );

						if(td != null) {
							float	x = cntW * 64 * scale;
							float	y = cntH * 64 * scale;

							float	screenX = posShift.x + x;
							float	screenY = posShift.y + y;

							// Non-looping layers are culled to the screen, while looping layers
							// always add their sprites.
							if( m_bLoop || Collision.IsOnScreen( screenX, screenY, screenX + size, screenY + size ) == true ) {
								// Slot texel origin is converted to UV by dividing by the texture
								// size.
								float	u = td.m_TexU / 1024.0f;
								float	v = td.m_TexV / 1024.0f;
								m_SprListBg.AddSpriteRenderData( x, y, size, size, 1.0f, u, v, u + ShiftU, v + ShiftU );
							}
						}
					}
				}
			}
		}
	}
}
}
