/*
 * Loads a map layout from a database file. Set 0 is a header holding chip counts and chip pixel
 * sizes. Each later set fills layer slot (set − 1) with a chip grid and a coarser per-block flag
 * grid. CMapBuilder and CMapLayerGroup read the header and layers through the getters after
 * OnInit.
 */
using Telvefen;
using Telvefen.Lib;

namespace Telvefen
{

public class CMapData
{
	public class CHeader
	{
		public float		m_Version;
		public short		m_ChipNumW;
		public short		m_ChipNumH;
		public short		m_ChipSizeW;
		public short		m_ChipSizeH;
	}

	public class CLayerData
	{
		public MapTileType[ ,]		m_MapTileType;
		public bool[ ,]		m_bRender;
	}

	public CHeader		m_Header;
	public CLayerData[]	m_LayerData;

	public bool			m_bInit;

	public CMapData()
	{
	}

	public void OnInit( string filename )
	{
		if( m_bInit ){
			OnExit();
		}

		int		i;
		int		recordNum = 0;
		int		dataSize = 0;
		int		databaseNum = 0;
		byte[]	imageBuffer = null;
		CDatabase	cdb = null;

		// 010Mapファイルから今後使うデータを読みだす		
		cdb = new CDatabase();
		cdb.Open( filename );
		imageBuffer = cdb.GetImage();
		databaseNum = cdb.GetDatabaseNum();

		m_Header = new CHeader();
		// There are nine layer slots, and database set cntD maps to slot cntD − 1.
		m_LayerData = new CLayerData[ 9 ];

		for( i = 0; i < m_LayerData.Length; i++){
			m_LayerData[ i ] = new CLayerData();
		}

		for( int cntD = 0; cntD < databaseNum; cntD++ ){
			recordNum = cdb.GetRecordNum( cntD );
			// Reading for each set starts at that set's image offset.
			dataSize = cdb.GetImageOffset( cntD );

			// ヘッダー文か
			if( cntD == 0 ){
				// マップレイヤーに使用する情報を取得
				m_Header.m_Version = Utility.BytesToF32( imageBuffer, dataSize );
				// The header is a 32-bit float version followed by four 16-bit values: chips
				// across, chips down, chip width and chip height.
				dataSize += 4;
				m_Header.m_ChipNumW = Utility.BytesToS16( imageBuffer, dataSize );
				dataSize += 2;
				m_Header.m_ChipNumH = Utility.BytesToS16( imageBuffer, dataSize );
				dataSize += 2;
				m_Header.m_ChipSizeW = Utility.BytesToS16( imageBuffer, dataSize );
				dataSize += 2;
				m_Header.m_ChipSizeH = Utility.BytesToS16( imageBuffer, dataSize );
				dataSize += 2;
			}else{
				// レイヤー配置データにアクセス
				CLayerData	ld = m_LayerData[ cntD-1 ];

				if( recordNum > 0 ){
					// レイヤー配置データを作る
					ld.m_MapTileType = new MapTileType[ m_Header.m_ChipNumH, m_Header.m_ChipNumW ];
					for( int cntH = 0; cntH < m_Header.m_ChipNumH; cntH++ ){
						for (int cntW = 0; cntW < m_Header.m_ChipNumW; cntW++) {
							// Chips are stored row by row at 2 bytes each, and one is subtracted.
							// A stored 0 becomes −1, which the builder treats as empty, and a
							// stored n becomes tile n − 1.
							ld.m_MapTileType[ cntH, cntW ] = (MapTileType)( Utility.BytesToS16( imageBuffer, dataSize ) - 1 );
							dataSize += 2;
						}
					}

					int	rs = 4;
					// Ceiling division into 4-chip blocks, so 10 chips give 3 blocks.
					int	sizeW = ( m_Header.m_ChipNumW + (rs-1) ) / rs;
					int	sizeH = ( m_Header.m_ChipNumH + (rs-1) ) / rs;

					ld.m_bRender = new bool[ sizeH, sizeW ];
					for( int cntH = 0; cntH < sizeH; cntH++ ){
						for( int cntW = 0; cntW < sizeW; cntW++ ){
							ld.m_bRender[ cntH, cntW ] = false;
						}
					}

					// A block is flagged when any chip in it is not Invalid; renderers use the
					// flag to skip empty blocks.
					for( int cntH = 0; cntH < m_Header.m_ChipNumH; cntH++ ){
						int	idxH = cntH / rs;
						for( int cntW = 0; cntW < m_Header.m_ChipNumW; cntW++ ){
							int		idxW = cntW / rs;
							if( ld.m_MapTileType[ cntH, cntW ] != MapTileType.Invalid ){
								ld.m_bRender[ idxH, idxW ] = true;
							}
						}
					}
				} else {
					// An empty set leaves the layer's grids null, and the builder skips layers
					// with a null chip grid.
					ld.m_MapTileType = null;
					ld.m_bRender = null;
				}
			}
		}

		cdb.Close();

		m_bInit = true;
	}

	public void OnExit()
	{
		if( !m_bInit )
			return;

		m_Header = null;
		for( int i = 0; i < m_LayerData.Length; i++){
			m_LayerData[ i ].m_MapTileType = null;
			m_LayerData[ i ] = null;
		}

		m_bInit = false;
	}

	public CHeader GetHeader()
	{
		return m_Header;
	}

	public CLayerData[] GetLayerData()
	{
		return m_LayerData;
	}
};
}
