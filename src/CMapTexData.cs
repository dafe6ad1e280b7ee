/*
 * Hands out 64-pixel slots of a 1024-pixel texture to map blocks. OnInit precomputes 256 slot
 * origins in row order. AddTileData gives the next unused slot the block's map position.
 * GetTileDataFromPos searches the assigned slots linearly for one whose 64-unit square contains
 * the point.
 */
using UnityEngine;
using Telvefen;

namespace Telvefen
{
public class CMapTexData {

	public class	CTileData
	{
		public float	m_PosX;
		public float	m_PosY;
		public float	m_TexU;
		public float	m_TexV;
	}

	CTileData[]		m_TileData = null;
	int				m_TileDataNum;
	bool			m_bInit = false;

	public CMapTexData(){
	}

	public void OnInit(){
		if( m_bInit ){
			OnExit();
		}

		int		tileNumH = 16;
		// 16 × 16 gives 256 slots; slot 17 has origin U 64, V 64.
		m_TileData = new CTileData[ tileNumH * tileNumH ];
		for( int cnt = 0; cnt < m_TileData.Length; cnt++ ){
			m_TileData[ cnt ] = new CTileData();
			m_TileData[ cnt ].m_TexU = ( cnt % tileNumH ) * 64;
			m_TileData[ cnt ].m_TexV = ( cnt / tileNumH ) * 64;
		}

		m_TileDataNum = 0;
		m_bInit = true;
	}

	public void OnExit(){
		if( !m_bInit ){
			return;
		}

		for( int cnt = 0; cnt < m_TileData.Length; cnt++ ){
			m_TileData[ cnt ] = null;
		}
		m_TileData = null;

		m_bInit = false;
	}

	public CTileData AddTileData( float x, float y )
	{
		// Slots are handed out in order and are not reused until OnInit runs again.
		CTileData	td = m_TileData[ m_TileDataNum ];

		td.m_PosX = x;
		td.m_PosY = y;

		m_TileDataNum++;

		return td;
	}

	public CTileData GetTileDataFromPos( float x, float y )
	{
		for( int cnt = 0; cnt < m_TileDataNum; cnt++ ){
			CTileData	td = m_TileData[ cnt ];
			// The range is half-open, so any point inside a block finds its slot, and the next
			// block's origin does not.
			if( x >= td.m_PosX && x < td.m_PosX + 64 && y >= td.m_PosY && y < td.m_PosY + 64 ){
				return td;
			}
		}
		return null;
	}
}
}
