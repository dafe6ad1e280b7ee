// -------------------------------------------
// CSpriteList.cs
//
// スプライトリストクラス
//
// -------------------------------------------
using System.Collections.Generic ;
using UnityEngine ;

namespace Telvefen.Lib
{

//==========================================================================================================
//==========================================================================================================
// CSpriteList
//==========================================================================================================
//==========================================================================================================
public class CSpriteList
{

	//==========================================================================================================
	// 種類
	//==========================================================================================================
	public enum Type
	{
		/// <summary>
		/// Invalid and Num pick no shader in Setup, so the Material gets a null shader.
		/// </summary>
		Invalid	= -1,
		Normal	= 0,
		NoAlpha,
		Color,
		Add,
		ColorAdd,
		GameRenderTexture,			// ゲーム画面がレンダリングされたテクスチャを表示するため、仕方なく分けてる

		/// <summary>
		/// Count of the usable kinds, not a kind itself.
		/// </summary>
		Num
	}

	/// <summary>
	/// Stored by OnInit and returned by GetSpriteListId.
	/// </summary>
	protected SpriteListId m_SprListId = SpriteListId.Invalid ;
	/// <summary>
	/// Looked up by OnInit; Setup reads its viewport rect, so it must not be null there.
	/// </summary>
	protected Camera m_Camera ;
	protected Type m_Type = Type.Invalid ;

	protected CTexture m_Tex ;					// テクスチャ
	/// <summary>
	/// -1 when the Texture2D overload of OnInit is used.
	/// </summary>
	protected int m_hTex = -1 ;					// 担当しているテクスチャのハンドル
	/// <summary>
	/// Bound to the material's _MainTex in Setup; null if the handle lookup found no texture.
	/// </summary>
	protected Texture2D m_Tex2D ;

	// スクリーン内含まれる矩形
	protected CBox m_ScreenBox = new CBox() ;

	//==========================================================================================================
	// 以下はRender関連のパラメータ
	//==========================================================================================================
	protected int	m_SpriteNum ;			// スプライト数
	/// <summary>
	/// Four vertices per sprite slot.
	/// </summary>
	protected int	m_VertexNum ;			// 頂点数（+除外用のData
	/// <summary>
	/// Equal to m_VertexNum, because the mesh uses quad topology with four indices per sprite.
	/// </summary>
	protected int	m_IndexNum ;			// 次数

	protected Material m_Material ;	// マテリアル情報
	protected Mesh m_Mesh ;				// メッシュ情報

	/// <summary>
	/// Used only in Setup to build the initial mesh, and dropped again in OnExit.
	/// </summary>
	protected List<Vector3> m_BufPos ;
	protected List<Color> m_BufColor ;
	protected List<Vector2> m_BufTexCrd ;
	protected int[] m_BufIndex ;

	/// <summary>
	/// Copies read back from the mesh after Setup. The Add methods write here, and the mesh sees
	/// the changes only when OnRender assigns these arrays back.
	/// </summary>
	protected Vector3[] m_WorkPos ;
	protected Color[] m_WorkColor ;
	protected Vector2[] m_WorkTexCrd ;
	protected int[] m_WorkIndices ;

	// 未使用頂点用のデータ
	protected static Vector3 m_DummyPos = new Vector3( 0.0f, 0.0f, -5000.0f ) ;
	/// <summary>
	/// Setup fills every vertex slot with this white colour, a zero UV and the far-z dummy position
	/// above.
	/// </summary>
	protected static Color m_DummyColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f ) ;
	protected static Vector2 m_DummyTexCrd = new Vector2( 0.0f, 0.0f ) ;

	/// <summary>
	/// Built in Setup with z = m_PosZ and y scaled by -1; SetPosOffset writes only its translation
	/// x and y.
	/// </summary>
	protected Matrix4x4 m_Matrix = Matrix4x4.identity ;				// 描画位置行列

	// 描画するスプライト数
	protected int	m_RenderSprNum ;
	/// <summary>
	/// Sprite count as it was before OnRender padded m_RenderSprNum up to capacity;
	/// GetRenderSpriteNum returns it.
	/// </summary>
	protected int m_RenderSprNumSave ;

	/// <summary>
	/// Write cursors into the work arrays, four per sprite; the colour cursor only moves while
	/// m_WorkColor exists.
	/// </summary>
	protected int m_OffsetPos ;
	protected int m_OffsetColor ;
	protected int m_OffsetTexCrd ;

	/// <summary>
	/// Used only as the z translation of m_Matrix, since every vertex is written with z 0.
	/// </summary>
	protected float m_PosZ ;		// 描画深度値
	protected bool m_bRender = true ;		// 描画フラグ

	//==========================================================================================================
	// コンストラクタ
	//==========================================================================================================
	public	CSpriteList()
	{
	}

	//==========================================================================================================
	// 初期化 : テクスチャを外部から設定
	//==========================================================================================================
	public	virtual	void	OnInit( SpriteListId slId, CCameraMan.Type cameraType, Type type, string filename, int numSpr, float z )
	{
		// All three overloads set the same fields and then call Setup, which builds the material
		// and mesh from m_Type, m_Camera and m_Tex2D.
		m_SprListId = slId ;
		m_Camera = CCameraMan.GetInstance().GetCamera( cameraType ) ;
		m_Type = type ;
		// Resolves the file name to a handle and then to the texture; a failed lookup leaves
		// m_Tex2D null.
		m_hTex = CTextureMan.GetInstance().GetTexHandleFromFileName( filename ) ;
		m_Tex = CTextureMan.GetInstance().GetTextureFromHandle( m_hTex ) ;
		m_Tex2D = ( m_Tex == null ) ? null : m_Tex.GetTexture2D() ;
		m_PosZ = z ;
		Setup( numSpr ) ;
	}

	public	virtual	void	OnInit( SpriteListId slId, CCameraMan.Type cameraType, Type type, int hTex, int numSpr, float z )
	{
		m_SprListId = slId ;
		m_Camera = CCameraMan.GetInstance().GetCamera( cameraType ) ;
		m_Type = type ;
		m_hTex = hTex ;
		m_Tex = CTextureMan.GetInstance().GetTextureFromHandle( m_hTex ) ;
		m_Tex2D = ( m_Tex == null ) ? null : m_Tex.GetTexture2D() ;
		m_PosZ = z ;
		Setup( numSpr ) ;
	}

	/// <summary>
	/// Binds a Texture2D directly, so no texture-manager handle is kept.
	/// </summary>
	public	virtual	void	OnInit( SpriteListId slId, CCameraMan.Type cameraType, Type type, Texture2D tex, int numSpr, float z )
	{
		m_SprListId = slId ;
		m_Camera = CCameraMan.GetInstance().GetCamera( cameraType ) ;
		m_Type = type ;
		m_hTex = -1 ;
		m_Tex = null ;
		m_Tex2D = tex ;
		m_PosZ = z ;
		Setup( numSpr ) ;
	}

	//==========================================================================================================
	// 終了
	//==========================================================================================================
	public	virtual	void	OnExit()
	{
		// The mesh is cleared, but the work arrays and counters stay. A later OnInit rebuilds
		// everything through Setup.
		m_Camera = null ;
		m_Material = null ;
		m_Mesh.Clear() ;
		m_Mesh = null ;
		m_BufPos = null ;
		m_BufColor = null ;
		m_BufTexCrd = null ;
		m_BufIndex = null ;
		m_Tex = null ;
		m_Tex2D = null ;
	}

	//==========================================================================================================
	// 描画処理
	//==========================================================================================================
	public	virtual int	OnRender( bool bClearInfo )
	{
		// Saved before padding, so callers still see how many sprites were really added.
		m_RenderSprNumSave = m_RenderSprNum ;

		if( m_bRender == true )
		{
			// スプライト表示個数が有効数に達していない場合は、足りない分を埋め合わせする
			if( m_RenderSprNum > 0 )
			{
				// Unused slots get the far-z dummy position so they don't show. Only positions are
				// padded; colour and UV slots keep older values. Example: capacity 10 with 7 added
				// pads 12 positions, offsets 28 to 39.
				if( m_RenderSprNum < m_SpriteNum )
				{
					int num = m_SpriteNum - m_RenderSprNum ;
					for( int i = 0 ; i < num ; i++ )
					{
						m_WorkPos[m_OffsetPos++] = m_DummyPos ;
						m_WorkPos[m_OffsetPos++] = m_DummyPos ;
						m_WorkPos[m_OffsetPos++] = m_DummyPos ;
						m_WorkPos[m_OffsetPos++] = m_DummyPos ;
					}
					// Once this is at capacity, later Add calls are rejected until
					// ClearSpriteRenderList runs.
					m_RenderSprNum = m_SpriteNum ;	// 個数を戻す
				}

				// すべてワークに追加したので、もう一度メッシュ更新
				m_Mesh.vertices = m_WorkPos ;
				m_Mesh.colors = m_WorkColor ;
				m_Mesh.uv = m_WorkTexCrd ;
				
				// The vertices moved, so the bounds must be recomputed for culling.
				m_Mesh.RecalculateBounds() ;

				// No camera is passed, so Unity draws the mesh on layer 0 for every camera in this
				// frame.
				Graphics.DrawMesh(m_Mesh, m_Matrix, m_Material, 0) ;
			}
		}

		// 表示フラグを消去
		if( bClearInfo == true )
		{
			// Without clearing, a padded list stays at capacity, so every Add call is refused
			// until ClearSpriteRenderList runs.
			ClearSpriteRenderList() ;
		}

		return m_RenderSprNumSave ;
	}

	//==========================================================================================================
	// スプライト描画データを登録
	//==========================================================================================================
	public	void	AddSpriteRenderData( CVector3Array pos, Vector4 color, CVector2Array uv )
	{
		// A sprite beyond capacity is dropped without notice.
		if( m_RenderSprNum >= m_SpriteNum )
		{
			return ;
		}

		int idx_p = m_OffsetPos ;
		int idx_c = m_OffsetColor ;
		int idx_t = m_OffsetTexCrd ;

		// 座標
		m_WorkPos[idx_p].x = pos.vec[0].x ; m_WorkPos[idx_p].y = pos.vec[0].y ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = pos.vec[1].x ; m_WorkPos[idx_p].y = pos.vec[1].y ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = pos.vec[2].x ; m_WorkPos[idx_p].y = pos.vec[2].y ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = pos.vec[3].x ; m_WorkPos[idx_p].y = pos.vec[3].y ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;

		// Only x and y come from the input; z is forced to 0, and depth comes from m_Matrix.
		m_OffsetPos = idx_p ;

		// Null for NoAlpha and GameRenderTexture lists; then colours are skipped and the colour
		// cursor does not move.
		if( m_WorkColor != null )
		{
			// 色
			for( int i = 0 ; i < 4 ; i++ )
			{
				// The Vector4 maps x, y, z, w to r, g, b, a, the same for all four corners.
				m_WorkColor[idx_c].r = color.x ;
				m_WorkColor[idx_c].g = color.y ;
				m_WorkColor[idx_c].b = color.z ;
				m_WorkColor[idx_c].a = color.w ;
				idx_c++ ;
			}
			m_OffsetColor = idx_c ;
		}

		// テクスチャ座標
		m_WorkTexCrd[idx_t].x = uv.vec[0].x ; m_WorkTexCrd[idx_t].y = uv.vec[0].y ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = uv.vec[1].x ; m_WorkTexCrd[idx_t].y = uv.vec[1].y ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = uv.vec[2].x ; m_WorkTexCrd[idx_t].y = uv.vec[2].y ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = uv.vec[3].x ; m_WorkTexCrd[idx_t].y = uv.vec[3].y ;
		idx_t++ ;
		// UVs are copied as given, with no v flip, unlike the overloads that take a UV rectangle.
		m_OffsetTexCrd = idx_t ;

		m_RenderSprNum++ ;
	}

	/// <summary>
	/// Takes the corner positions plus one colour and a UV rectangle, which is laid out in the same
	/// corner order as the rectangle overloads below.
	/// </summary>
	public	void	AddSpriteRenderData( CVector3Array pos, 
										 float r, float g, float b, float a,
										 float u0, float v0, float u1, float v1 )
	{
		if( m_RenderSprNum >= m_SpriteNum )
		{
			return ;
		}

		int idx_p = m_OffsetPos ;
		int idx_c = m_OffsetColor ;
		int idx_t = m_OffsetTexCrd ;

		// 座標
		m_WorkPos[idx_p].x = pos.vec[0].x ; m_WorkPos[idx_p].y = pos.vec[0].y ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = pos.vec[1].x ; m_WorkPos[idx_p].y = pos.vec[1].y ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = pos.vec[2].x ; m_WorkPos[idx_p].y = pos.vec[2].y ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = pos.vec[3].x ; m_WorkPos[idx_p].y = pos.vec[3].y ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_OffsetPos = idx_p ;


		if( m_WorkColor != null )
		{
			// 色
			for( int i = 0 ; i < 4 ; i++ )
			{
				m_WorkColor[idx_c].r = r ;
				m_WorkColor[idx_c].g = g ;
				m_WorkColor[idx_c].b = b ;
				m_WorkColor[idx_c].a = a ;
				idx_c++ ;
			}
			m_OffsetColor = idx_c ;
		}

		// テクスチャ座標
		m_WorkTexCrd[idx_t].x = u0 ; m_WorkTexCrd[idx_t].y = 1.0f-v0 ;
		idx_t++ ;
		// The v flip (1 - v) is applied to each corner. Example: v0 = 0 and v1 = 0.25 give y
		// values 1 and 0.75.
		m_WorkTexCrd[idx_t].x = u0 ; m_WorkTexCrd[idx_t].y = 1.0f-v1 ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = u1 ; m_WorkTexCrd[idx_t].y = 1.0f-v0 ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = u1 ; m_WorkTexCrd[idx_t].y = 1.0f-v1 ;
		idx_t++ ;
		m_OffsetTexCrd = idx_t ;

		m_RenderSprNum++ ;
	}

	/// <summary>
	/// Corners go (x,y), (x,y+h), (x+w,y), (x+w,y+h). Example: x=10, y=20, w=32, h=16 gives
	/// (10,20), (10,36), (42,20), (42,36); Setup's index order 0,1,3,2 walks around them.
	/// </summary>
	public	void	AddSpriteRenderData( float x, float y, float w, float h, float a,
										 float u0, float v0, float u1, float v1 )
	{
		if( m_RenderSprNum >= m_SpriteNum )
		{
			return ;
		}

		int idx_p = m_OffsetPos ;
		int idx_c = m_OffsetColor ;
		int idx_t = m_OffsetTexCrd ;

		// 座標
		float px0 = x ;
		float py0 = y ;
		float px1 = x+w ;
		float py1 = y+h ;
		m_WorkPos[idx_p].x = px0 ; m_WorkPos[idx_p].y = py0 ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = px0 ; m_WorkPos[idx_p].y = py1 ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = px1 ; m_WorkPos[idx_p].y = py0 ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = px1 ; m_WorkPos[idx_p].y = py1 ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_OffsetPos = idx_p ;

		if( m_WorkColor != null )
		{
			// 色
			m_WorkColor[idx_c].a = a ;
			idx_c++ ;
			m_WorkColor[idx_c].a = a ;
			idx_c++ ;
			m_WorkColor[idx_c].a = a ;
			idx_c++ ;
			m_WorkColor[idx_c].a = a ;
			idx_c++ ;
			m_OffsetColor = idx_c ;
		}

		// テクスチャ座標
		m_WorkTexCrd[idx_t].x = u0 ; m_WorkTexCrd[idx_t].y = 1.0f-v0 ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = u0 ; m_WorkTexCrd[idx_t].y = 1.0f-v1 ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = u1 ; m_WorkTexCrd[idx_t].y = 1.0f-v0 ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = u1 ; m_WorkTexCrd[idx_t].y = 1.0f-v1 ;
		idx_t++ ;
		m_OffsetTexCrd = idx_t ;

		m_RenderSprNum++ ;
	}

	/// <summary>
	/// Same rectangle layout as above, but it writes full rgba to every corner.
	/// </summary>
	public	void	AddSpriteRenderData( float x, float y, float w, float h, float r, float g, float b, float a,
										 float u0, float v0, float u1, float v1 )
	{
		if( m_RenderSprNum >= m_SpriteNum )
		{
			return ;
		}

		int idx_p = m_OffsetPos ;
		int idx_c = m_OffsetColor ;
		int idx_t = m_OffsetTexCrd ;

		// 座標
		float px0 = x ;
		float py0 = y ;
		float px1 = x+w ;
		float py1 = y+h ;
		m_WorkPos[idx_p].x = px0 ; m_WorkPos[idx_p].y = py0 ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = px0 ; m_WorkPos[idx_p].y = py1 ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = px1 ; m_WorkPos[idx_p].y = py0 ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_WorkPos[idx_p].x = px1 ; m_WorkPos[idx_p].y = py1 ; m_WorkPos[idx_p].z = 0.0f ;
		idx_p++ ;
		m_OffsetPos = idx_p ;

		if( m_WorkColor != null )
		{
			// 色
			for( int i = 0 ; i < 4 ; i++ )
			{
				m_WorkColor[idx_c].r = r ;
				m_WorkColor[idx_c].g = g ;
				m_WorkColor[idx_c].b = b ;
				m_WorkColor[idx_c].a = a ;
				idx_c++ ;
			}
			m_OffsetColor = idx_c ;
		}

		// テクスチャ座標
		m_WorkTexCrd[idx_t].x = u0 ; m_WorkTexCrd[idx_t].y = 1.0f-v0 ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = u0 ; m_WorkTexCrd[idx_t].y = 1.0f-v1 ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = u1 ; m_WorkTexCrd[idx_t].y = 1.0f-v0 ;
		idx_t++ ;
		m_WorkTexCrd[idx_t].x = u1 ; m_WorkTexCrd[idx_t].y = 1.0f-v1 ;
		idx_t++ ;
		m_OffsetTexCrd = idx_t ;

		m_RenderSprNum++ ;
	}

	//==========================================================================================================
	// スプライト描画データを複数追加
	// posOffsetは毎回同じものをセットしないと駄目
	// テキスト描画用　ちょっと汚い部分アリ
	//==========================================================================================================
	public	void	AddSpriteRenderData( CVector3Array pos, CVector2Array uv, float[] alpha, Vector3 posOffset, Color baseColor, int spr_num )
	{
		// All or nothing: with capacity 100, 95 used and spr_num 6, none of the six is added.
		if( (m_RenderSprNum+spr_num) > m_SpriteNum )
		{
			return ;
		}

		int idx_p = m_OffsetPos ;
		int idx_c = m_OffsetColor ;
		int idx_t = m_OffsetTexCrd ;

		// The source arrays are read from index 0, so pos, uv and alpha must each hold 4 * spr_num
		// entries.
		int base_p = 0 ;

		// 座標
		for( int j = 0 ; j < spr_num ; j++ )
		{
			for( int i = 0 ; i < 4 ; i++ )
			{
				m_WorkPos[idx_p].x = posOffset.x + pos.vec[base_p].x ; 
				// The combined z is subtracted from y. Example: offset (100,50,10) and vertex
				// (4,8,2) give x 104 and y 58 - 12 = 46.
				m_WorkPos[idx_p].y = posOffset.y + pos.vec[base_p].y - (posOffset.z + pos.vec[base_p].z) ; 
				m_WorkPos[idx_p].z = 0.0f ;
				idx_p++ ;
				base_p++ ;
			}
		}
		m_OffsetPos = idx_p ;

		if( m_WorkColor != null )
		{
			// 色
			int base_a = 0 ;
			for( int j = 0 ; j < spr_num ; j++ )
			{
				for( int i = 0 ; i < 4 ; i++ )
				{
					m_WorkColor[idx_c].r = baseColor.r ;
					m_WorkColor[idx_c].g = baseColor.g ;
					m_WorkColor[idx_c].b = baseColor.b ;
					// Alpha is per vertex and scales baseColor.a; rgb is the same for every
					// vertex.
					m_WorkColor[idx_c].a = baseColor.a * alpha[base_a] ;
					idx_c++ ;
					base_a++ ;
				}
			}
			m_OffsetColor = idx_c ;
		}

		// テクスチャ座標
		int base_t = 0 ;
		for( int j = 0 ; j < spr_num ; j++ )
		{
			for( int i = 0 ; i < 4 ; i++ )
			{
				// UVs are copied unflipped, like the CVector2Array single-sprite overload.
				m_WorkTexCrd[idx_t].x = uv.vec[base_t].x ; 
				m_WorkTexCrd[idx_t].y = uv.vec[base_t].y ;
				idx_t++ ;
				base_t++ ;
			}
		}
		m_OffsetTexCrd = idx_t ;

		m_RenderSprNum += spr_num ;
	}

	//==========================================================================================================
	// スプライト描画データを複数追加
	// posOffsetは毎回同じものをセットしないと駄目
	// 3D禁止
	//==========================================================================================================
	public	void	AddRenderData_Polygon( CVector3Array pos, CVector2Array uv, float[] alpha, Vector3 posOffset, Color baseColor, int tri_num )
	{
		// Each triangle takes one sprite slot; its third vertex is repeated as the quad's fourth
		// vertex. The comment above says not to mix it with 3D.
		if( (m_RenderSprNum+tri_num) > m_SpriteNum )
		{
			return ;
		}

		int idx_p = m_OffsetPos ;
		int idx_c = m_OffsetColor ;
		int idx_t = m_OffsetTexCrd ;

		// The sources are packed three entries per triangle while the output takes four per slot.
		// Example: tri_num 2 reads entries 0 to 5 and writes 8 vertices.
		int base_p = 0 ;

		// 座標
		for( int j = 0 ; j < tri_num ; j++ )
		{
			for( int i = 0 ; i < 3 ; i++ )
			{
				m_WorkPos[idx_p].x = posOffset.x + pos.vec[base_p].x ; 
				m_WorkPos[idx_p].y = posOffset.y + pos.vec[base_p].y - (posOffset.z + pos.vec[base_p].z) ; 
				m_WorkPos[idx_p].z = 0.0f ;
				idx_p++ ;
				base_p++ ;
			}
			// Because Setup indexes each quad as 0,1,3,2, making vertex 3 equal to vertex 2
			// collapses the quad to the triangle 0,1,2.
			m_WorkPos[idx_p] = m_WorkPos[idx_p-1] ;
			idx_p++ ;
		}
		m_OffsetPos = idx_p ;

		if( m_WorkColor != null )
		{
			// 色
			int base_a = 0 ;
			for( int j = 0 ; j < tri_num ; j++ )
			{
				for( int i = 0 ; i < 3 ; i++ )
				{
					m_WorkColor[idx_c].r = baseColor.r ;
					m_WorkColor[idx_c].g = baseColor.g ;
					m_WorkColor[idx_c].b = baseColor.b ;
					m_WorkColor[idx_c].a = baseColor.a * alpha[base_a] ;
					idx_c++ ;
					base_a++ ;
				}
				// The colour of the repeated vertex is copied too, so the slot stays aligned with
				// the position layout.
				m_WorkColor[idx_c] = m_WorkColor[idx_c-1] ;
				idx_c++ ;
			}
			m_OffsetColor = idx_c ;
		}

		// テクスチャ座標
		int base_t = 0 ;
		for( int j = 0 ; j < tri_num ; j++ )
		{
			for( int i = 0 ; i < 3 ; i++ )
			{
				m_WorkTexCrd[idx_t].x = uv.vec[base_t].x ; 
				m_WorkTexCrd[idx_t].y = uv.vec[base_t].y ;
				idx_t++ ;
				base_t++ ;
			}
			// The repeated vertex's UV is copied, so each slot keeps four UV entries.
			m_WorkTexCrd[idx_t] = m_WorkTexCrd[idx_t-1] ;
			idx_t++ ;
		}
		m_OffsetTexCrd = idx_t ;

		m_RenderSprNum += tri_num ;
	}

	//==========================================================================================================
	// スプライト描画データ消去
	//==========================================================================================================
	public	void	ClearSpriteRenderList()
	{
		// Only counters and cursors reset; old vertex data stays until overwritten or padded on
		// the next OnRender.
		m_RenderSprNum = 0 ;
		m_OffsetPos = 0 ;
		m_OffsetColor = 0 ;
		m_OffsetTexCrd = 0 ;
	}

    //==========================================================================================================
    // SpriteListIDのゲット
    //==========================================================================================================
    public SpriteListId GetSpriteListId()
    {
        return m_SprListId;
    }
    //==========================================================================================================
    // スプライト数の取得
    //==========================================================================================================

    public	int	GetSpriteNum()
	{
		return m_SpriteNum ;
	}

	//==========================================================================================================
	// 描画スプライト数の取得
	//==========================================================================================================
	public	int	GetRenderSpriteNum()
	{
		// This is the count saved at the last OnRender, not the live count being built now.
		return m_RenderSprNumSave ;
	}

	//==========================================================================================================
	// カメラのゲット
	//==========================================================================================================
	public	Camera	GetCamera()
	{
		return m_Camera ;
	}

	//==========================================================================================================
	// テクスチャのゲット（Unity Texture）
	//==========================================================================================================
	public	Texture2D	GetTexture2D()
	{
		return m_Tex2D ;
	}

	//==========================================================================================================
	// スクリーン内？
	//==========================================================================================================
	public	bool	IsOnScreen( float x0, float y0, float x1, float y1 )
	{
		// The box is copied in Setup from Camera.rect, which is in normalized viewport units, so
		// the caller's coordinates are compared against that rectangle.
		return Collision.IsOnScreen( m_ScreenBox, x0, y0, x1, y1 ) ;
	}

	//==========================================================================================================
	// 表示位置を動かす
	//==========================================================================================================
	public	void	SetPosOffset( float x, float y )
	{
		// Writes the translation column only; the y-flip scale stays, so a vertex's world y is
		// offset minus its own y.
		m_Matrix.m03 = x ;
		m_Matrix.m13 = y ;
	}

	/// <summary>
	/// A static work value shared by all lists; each call overwrites it before returning a copy of
	/// it.
	/// </summary>
	protected	static	Vector2 m_Work_Vec2 = Vector2.zero ;
	public	Vector2	GetPosOffset()
	{
		m_Work_Vec2.x = m_Matrix.m03 ;
		m_Work_Vec2.y = m_Matrix.m13 ;
		return m_Work_Vec2 ;
	}

	//==========================================================================================================
	// 描画フラグをセットする
	//==========================================================================================================
	public	void	SetRenderFlag( bool bRender )
	{
		m_bRender = bRender ;
	}

	//==========================================================================================================
	// 描画フラグを取得
	//==========================================================================================================
	public	bool	IsRender()
	{
		return m_bRender ;
	}

	//==========================================================================================================
	// セットアップ
	//==========================================================================================================
	protected	void	Setup( int num_spr )
	{
		m_SpriteNum = num_spr ;
		m_VertexNum = num_spr * 4 ;
		// Index count equals vertex count, because each quad uses exactly four indices.
		m_IndexNum = num_spr * 4 ;

		// スクリーン内矩形をセットしておく
		Rect rect = m_Camera.rect ;
		m_ScreenBox.x = rect.x ;
		m_ScreenBox.y = rect.y ;
		m_ScreenBox.w = rect.width ;
		m_ScreenBox.h = rect.height ;

		// マテリアル
		Shader shader = null ;
		// Normal, NoAlpha and Color share one shader, and Add and ColorAdd share an additive one.
		switch( m_Type )
		{
		case Type.Normal:
		case Type.NoAlpha:
		case Type.Color:
			shader = Shader.Find("Sprites/Default") ; break ;
		case Type.Add:
		case Type.ColorAdd:
			shader = Shader.Find("Particles/Additive") ; break ;
		case Type.GameRenderTexture:
			shader = Shader.Find("Standard") ; break ;
		}
		m_Material = new Material( shader ) ;

		m_Material.SetPass(0) ;
		m_Material.SetTexture( "_MainTex", m_Tex2D ) ;
		m_Material.SetTextureOffset( "_MainTex", Vector2.zero ) ;


		// The -1 y scale negates vertex y; m_PosZ becomes the z translation for every sprite in
		// this list.
		m_Matrix = Matrix4x4.TRS( new Vector3(0.0f, 0.0f, m_PosZ), Quaternion.identity, new Vector3(1.0f, -1.0f, 1.0f) ) ;

		// カラーをセットしない番地
		bool colorflg = false ;
		// Only Normal, Color, Add and ColorAdd get a colour buffer; for the others m_WorkColor
		// stays null and the Add methods skip colour.
		switch( m_Type )
		{
		case Type.NoAlpha:
		case Type.GameRenderTexture:
			break ;
		case Type.Normal:
		case Type.Color:
		case Type.Add:
		case Type.ColorAdd:
			colorflg = true ;
			break ;
		}
		
		// 描画用バッファの作成

		// バッファ形成
		m_BufPos = new List<Vector3>( m_VertexNum ) ;
		m_BufColor = (colorflg == false) ? null : new List<Color>( m_VertexNum ) ;
		m_BufTexCrd = new List<Vector2>( m_VertexNum ) ;
		m_BufIndex = new int[m_IndexNum] ;

		// データ

		for( int i = 0 ; i < m_VertexNum ; i++ )
		{
			// Every vertex starts at the dummy position, so an empty slot draws nothing visible.
			m_BufPos.Add( m_DummyPos ) ;
			if( m_BufColor != null )
			{
				m_BufColor.Add( m_DummyColor ) ;
			}
			m_BufTexCrd.Add( m_DummyTexCrd ) ;
		}

		for( int i = 0 ; i < m_SpriteNum ; i++ )
		{
			// i << 2 is i * 4. Example: sprite 2 gets indices 8, 9, 11, 10. The 0,1,3,2 order
			// walks around the corners the Add methods lay out.
			int idx = i << 2 ;
			int vtx = i << 2 ;
			m_BufIndex[idx+0] = vtx+0 ;
			m_BufIndex[idx+1] = vtx+1 ;
			m_BufIndex[idx+2] = vtx+3 ;
			m_BufIndex[idx+3] = vtx+2 ;
		}

		// メッシュ作成
		m_Mesh = new Mesh() ;
		m_Mesh.SetVertices( m_BufPos ) ;
		if( colorflg == true )
		{
			m_Mesh.SetColors( m_BufColor ) ;
		}
		m_Mesh.SetUVs( 0, m_BufTexCrd ) ;
		// Quad topology matches the four vertices per sprite; submesh 0 is the only one.
		m_Mesh.SetIndices( m_BufIndex, MeshTopology.Quads, 0 ) ;

		m_Mesh.RecalculateBounds() ;
		m_Mesh.RecalculateNormals() ;

		// 実際に書き込む実態を受け取る
		m_WorkPos = m_Mesh.vertices ;
		m_WorkColor = (colorflg == false) ? null : m_Mesh.colors ;
		m_WorkTexCrd = m_Mesh.uv ;
		m_WorkIndices = m_Mesh.GetIndices( 0 ) ;
	}
}


//==========================================================================================================
//==========================================================================================================
// CSpriteListBg
//==========================================================================================================
//==========================================================================================================
public class CSpriteListBg : CSpriteList
{

	//==========================================================================================================
	// コンストラクタ
	//==========================================================================================================
	public	CSpriteListBg()
	{
	}

}

} // namespace Telvefen.Lib

// EOF
