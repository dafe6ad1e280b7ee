/*
 * Bakes up to three map layers into a render texture in batches. StartMapBuild counts the
 * non-empty chips, sets the map camera's clear color, takes the camera's render-texture component
 * and creates a sprite list. OnUpdate then cycles from Start to Rendering. Setup queues up to 512
 * chips beyond those already drawn, the camera renders once, and the drawn count advances until
 * every chip is drawn and the state becomes End. Each 4×4 block of chips goes into a 64-pixel slot
 * handed out by CMapTexData. OnInit must come first, or OnUpdate does nothing.
 */
using UnityEngine;
using Telvefen;
using Telvefen.Lib;

namespace Telvefen
{
public class CMapBuilder
{
	private enum State
	{
		Invalid = -1,
		Idle = 0,
		Start,
		Rendering,
		End,
		Num
	}

	/// <summary>
	/// Batch size, and also the capacity given to the sprite list.
	/// </summary>
	private const int				RENDER_SPR_NUM		= 512;
	private const float				RENDER_POS_SHIFT_X	= 4000.0f;
	private const float				RENDER_POS_SHIFT_Y	= 0.0f;
	private const float				TEX_SIZE			= 1024.0f;

	/// <summary>
	/// Starts at End, so IsEnd is true before any build begins.
	/// </summary>
	private State					m_State				= State.End;
	private int						m_TotalSprNum;
	private int						m_RenderSprNum;
	private CMapData				m_MapData;
	private CMapTexData				m_MapTexData;
	private CCameraRenderTexture	m_CameraRT			= null;
	private Texture2D				m_Tex				= null;

	private CSpriteList				m_SprList			= null;

	/// <summary>
	/// Up to three layers to bake; Invalid entries are skipped everywhere.
	/// </summary>
	private MapLayerType[]			m_MapLayerType		= new MapLayerType[3];

	private Color					m_BackGroundColor	= new Color( 0.0f, 0.0f, 0.0f, 1.0f ); 	// 背景色

	private bool					m_bInit				= false;

	public CMapBuilder()
	{
	}

	public void OnInit()
	{
		m_bInit = true;
	}

	public void OnExit()
	{
		if( !m_bInit ){
			return;
		}
		m_MapData = null;
		m_CameraRT = null;
		m_Tex = null;
		if( m_SprList != null ){
			m_SprList.OnExit();
			m_SprList = null;
		}

		m_bInit = false;
	}

	public void OnUpdate()
	{
		if( !m_bInit ){
			return;
		}

		bool	bRender = false;

		switch( m_State ){
		case State.Idle:
		break;

		case State.Start:

			// マップの内容をテクスチャに描画する下準備
			Setup();

			// カメラセットアップ
			m_CameraRT.SetTexture( m_Tex, m_RenderSprNum == 0 );

			m_State = State.Rendering;

			bRender = true;
			break;

		// The batch count is added only after the camera returns to Idle, so a batch is never skipped
		// while it is still being drawn.
		case State.Rendering:

			// 描画が完了するのを待つ
			if( m_CameraRT.GetState() != CCameraRenderTexture.State.Idle ){
				bRender = true;
				break;
			}

			// Counts the batch only after the camera is idle. For 1200 chips the batches are 512,
			// 512 and 176, and the state becomes End after the third.
			m_RenderSprNum += m_SprList.GetSpriteNum();

			if( m_RenderSprNum < m_TotalSprNum ){
				m_State = State.Start;
			} else {
				m_State = State.End;
			}
		break;

		case State.End:
		break;
		}

		// The queued sprites are submitted while a batch is being set up or drawn, and no longer
		// once the build has ended.
		if( bRender && m_State != State.End ){
			m_SprList.OnRender( false );
		}
	}

	// マップ描画準備
	// CDBGameの中で呼ぶことで010Mapと置き換える
	public bool StartMapBuild( CDBMapData db_md, CMapData md, CMapTexData mtd, int hTex, MapLayerType layer )
	{
		return StartMapBuild( db_md, md, mtd, hTex, layer, MapLayerType.Invalid, MapLayerType.Invalid );
	}

	public bool StartMapBuild( CDBMapData db_md, CMapData md, CMapTexData mtd, int hTex, MapLayerType layer_1, MapLayerType layer_2, MapLayerType layer_3 )
	{
		// If all three layers are Invalid, it returns false and leaves the state unchanged.
		if( layer_1 == MapLayerType.Invalid && layer_2 == MapLayerType.Invalid && layer_3 == MapLayerType.Invalid ){
			return false;
		}

		// info
		m_MapData = md;
		m_MapTexData = mtd;
		m_RenderSprNum = 0;
		m_TotalSprNum = 0;

		// レイヤーを保存
		m_MapLayerType[ 0 ] = layer_1;
		m_MapLayerType[ 1 ] = layer_2;
		m_MapLayerType[ 2 ] = layer_3;

		CMapData.CHeader	head = md.GetHeader();

		// 背景色を設定
		m_BackGroundColor.r = db_md.m_ClearColorR / 255.0f;
		m_BackGroundColor.g = db_md.m_ClearColorG / 255.0f;
		m_BackGroundColor.b = db_md.m_ClearColorB / 255.0f;
		// Alpha is 0, so the cleared background is transparent.
		m_BackGroundColor.a = 0.0f;

		Camera	mainCamera = CCameraMan.GetInstance().GetCamera(CCameraMan.Type.Map);
		mainCamera.backgroundColor = m_BackGroundColor;

		// 描画予定のスプライト数を計算
		{
			// レイヤー数分ループ
			for( int cntL = 0; cntL < m_MapLayerType.Length; cntL++ ){
				MapLayerType	layer = m_MapLayerType[ cntL ];
				if( layer == MapLayerType.Invalid ){
					continue;
				}

				CMapData.CLayerData	ld = md.GetLayerData()[ (int)layer ];
				if( ld.m_MapTileType == null ){
					continue;
				}

				int	numL = 0;
				for( int cntH = 0; cntH < head.m_ChipNumH; cntH++ ){
					for( int cntW = 0; cntW < head.m_ChipNumW; cntW++ ){
						MapTileType	chip = ld.m_MapTileType[ cntH, cntW ];
						// A negative chip means empty. This count must skip exactly the chips that
						// Setup skips, or the batch total would never match.
						if( (int)chip > -1 ){
							numL++;
						}
					}
				}
				m_TotalSprNum += numL;
			}
		}

		// テクスチャに描画するためのカメラを作成
		Camera			camera = CCameraMan.GetInstance().GetCamera(CCameraMan.Type.Map);
		m_CameraRT = (CCameraRenderTexture)camera.GetComponent<MonoBehaviour>();
		m_CameraRT.SetMode( CCameraRenderTexture.Mode.Once );

		// 描画先テクスチャ作成
		m_Tex = m_CameraRT.CreateTexture();
		( (Texture2D)m_Tex ).filterMode = FilterMode.Point;

		// 描画先スプライトマネージャ作成
		m_SprList = new CSpriteList();
		m_SprList.OnInit( SpriteListId.Etc_MapBuilder, CCameraMan.Type.Map, CSpriteList.Type.Normal, hTex, RENDER_SPR_NUM, 0.0f );

		m_State = State.Start;

		return true;
	}

	// マップの内容をテクスチャに描画する下準備
	public void Setup()
	{
		// cnt numbers every non-empty chip in the same order as the count. Chips below
		// m_RenderSprNum were drawn in earlier batches and are skipped, so each call resumes where
		// the last batch stopped.
		int	cnt = 0;
		int	sprCnt = 0;
		CMapData.CHeader	head = m_MapData.GetHeader();

		Texture2D	tex = m_SprList.GetTexture2D();
		float	texW = ( (Texture)tex ).width;
		float	texH = ( (Texture)tex ).height;
		float	texShiftU = head.m_ChipSizeW / texW;
		float	texShiftV = head.m_ChipSizeH / texH;

		// ビルドに使うスプライトフレームをクリア
		m_SprList.ClearSpriteRenderList();

		// レイヤー数分ループ
		for( int cntL = 0; cntL < m_MapLayerType.Length; cntL++ ){
			MapLayerType	layer = m_MapLayerType[ cntL ];
			if( layer == MapLayerType.Invalid ){
				continue;
			}

			CMapData.CLayerData	ld = m_MapData.GetLayerData()[ (int)layer ];
			if( ld.m_MapTileType == null ){
				continue;
			}

			int	cntT;	// tile count
			int	rs = 4;
			float	tileX;
			float	tileY;
			float	sprScreenX;	// スプライトのスクリーンX
			float	sprScreenY;	// スプライトのスクリーンY
			float	sprScreenW = 16;	// スプライトのスクリーン幅
			float	sprScreenH = 16;	// スプライトのスクリーン高さ
			float	sprTexU0;
			float	sprTexV0;
			float	sprTexU1;
			float	sprTexV1;
			MapTileType	chip;
			for( int cntH = 0; cntH < head.m_ChipNumH; cntH++ ){
				for( int cntW = 0; cntW < head.m_ChipNumW; cntW++ ){
					chip = ld.m_MapTileType[ cntH, cntW ];
					if( (int)chip <= -1 ){
						continue;
					}

					if( cnt >= m_RenderSprNum ){
						// レンダーテクスチャへの描画用矩形のテクスチャ上の位置を決める
						cntT = (int)chip ;
						// Integer division rounds the chip down to its 4×4 block. For example,
						// cntW 6 becomes 4, which becomes 64 pixels with 16-pixel chips.
						tileY = cntH / rs * rs;
						tileX = cntW / rs * rs;
						tileX *= head.m_ChipSizeW;
						tileY *= head.m_ChipSizeH;
						// The first chip seen in a block allocates that block's slot; later chips
						// in the same block find it.
						CMapTexData.CTileData	td = m_MapTexData.GetTileDataFromPos( tileX, tileY );
						if( td == null ){
							td = m_MapTexData.AddTileData( tileX, tileY );
						}

						// レンダーテクスチャへの描画設定
						sprScreenX = td.m_TexU + ( cntW % rs ) * 16 - RENDER_POS_SHIFT_X - 512.0f;
						sprScreenY = td.m_TexV + ( cntH % rs ) * 16;
						// The source sheet holds 32 chips per row, so chip 37 samples column 5,
						// row 1.
						sprTexU0 = ( cntT % 32 ) * head.m_ChipSizeW / texW;
						sprTexV0 = ( cntT / 32 ) * head.m_ChipSizeH / texH;
						sprTexU1 = sprTexU0 + texShiftU;
						sprTexV1 = sprTexV0 + texShiftV;

						// スプライトデータを保存
						m_SprList.AddSpriteRenderData( sprScreenX, sprScreenY, sprScreenW, sprScreenH, 1.0f,
						                               sprTexU0, sprTexV0, sprTexU1, sprTexV1 );

						sprCnt++;

						// Stops at the batch size so the sprite list is not overfilled; the next
						// Setup continues from the drawn count.
						if( sprCnt == RENDER_SPR_NUM ){
							return;
						}
					}

					cnt++;
				}
			}
		}
	}

	// 描画が完了しているか
	public bool IsEnd() {
		return m_State == State.End;
	}

	// 描画先テクスチャ取得
	public Texture2D GetTexture2D()
	{
		return m_Tex;
	}
};
}
