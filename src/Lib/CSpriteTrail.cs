/*
 * Holds a strip of textured quads for trail drawing. Each quad is stored as four consecutive
 * entries in shared position, texture-coordinate and alpha arrays, so quad n occupies entries n*4
 * to n*4+3. Setters write those arrays by quad index. The shift methods move positions one step
 * toward the end of the strip so that new points can be written at the front. OnRender hands the
 * arrays, the offset, the base color and the used-quad count to the assigned sprite list. The
 * texture-coordinate setters read the texture from that sprite list, so the list must be set
 * before they run.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	/// <summary>
	/// CSpriteTrail：トレイル描画用のスプライト
	/// </summary>
	public class CSpriteTrail : CSpriteBase
	{
		/********************************
		* コンストラクタ
		********************************/
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name='spr_num'>スプライトに登録する矩形ポリゴンの数</param>
		public CSpriteTrail( int spr_num )
		{
			// Capacity is fixed here: every array below is sized for this many quads, and the used
			// count starts equal to it.
			m_SprNum = spr_num;
			m_UseSprNum = spr_num;
			
			// There are four vertices per quad, so 8 quads give 32 positions, 32 texture
			// coordinates and 32 alphas.
			m_Array_Pos = new CVector3Array(spr_num*4);
			m_Array_TexCrd = new CVector2Array(spr_num*4);
			m_Array_Alpha = new float[spr_num*4];
			
			// The offset starts at zero and the color at opaque white; OnStart writes the same
			// values again through the setters.
			m_PosOffset.x = 0.0f;
			m_PosOffset.y = 0.0f;
			m_PosOffset.z = 0.0f;
			m_BaseColor.r = 1.0f;
			m_BaseColor.g = 1.0f;
			m_BaseColor.b = 1.0f;
			m_BaseColor.a = 1.0f;
		}
		
		/********************************
		* オーバーライド関数
		********************************/
		/// <summary>
		/// スタート処理
		/// </summary>
		public override void OnStart()
		{
			base.OnStart();
			
			// Restores the constructor defaults, so a restarted sprite does not keep an earlier
			// offset or color.
			SetPosOffset( 0.0f, 0.0f, 0.0f );
			SetBaseColor( 1.0f, 1.0f, 1.0f, 1.0f );
		}
		
		/********************************
		* 更新処理
		********************************/
		/// <summary>
		/// 更新処理
		/// </summary>
		public void OnUpdate()
		{
		}
		
		/********************************
		* 描画処理
		********************************/
		/// <summary>
		/// 描画処理
		/// </summary>
		public void OnRender()
		{
			// 非表示
			if( m_bVisible == false ){
				return;
			}
			
			// CSpriteListが未設定
			if( m_SprList == null ){
				return;
			}
			
			// CSpriteListに積み込む
			if( m_SprList != null ){
				// Only m_UseSprNum is passed as the count, while the arrays keep their full
				// m_SprNum size.
				m_SprList.AddSpriteRenderData(
					m_Array_Pos,
					m_Array_TexCrd,
					m_Array_Alpha,
					m_PosOffset, m_BaseColor,
					m_UseSprNum
				);
			}
		}
		
		/********************************
		* 設定関数
		********************************/
		/// <summary>
		/// 座標4点を変更(3D）
		/// </summary>
		public void SetPos4( int spr_idx,
							 float x0, float y0, float z0,
							 float x1, float y1, float z1,
							 float x2, float y2, float z2,
							 float x3, float y3, float z3 )
		{
			// Both SetPos4 overloads write all four corners of one quad; the 2D form fixes z at 0.
			int idx = spr_idx*4;
			m_Array_Pos.vec[idx+0].Set( x0, y0, z0 );
			m_Array_Pos.vec[idx+1].Set( x1, y1, z1 );
			m_Array_Pos.vec[idx+2].Set( x2, y2, z2 );
			m_Array_Pos.vec[idx+3].Set( x3, y3, z3 );
		}
		
		/// <summary>
		/// 座標4点を変更(2D）
		/// </summary>
		public void SetPos4( int spr_idx,
							float x0, float y0,
							float x1, float y1,
							float x2, float y2,
							float x3, float y3 )
		{
			int idx = spr_idx*4;
			m_Array_Pos.vec[idx+0].Set( x0, y0, 0.0f );
			m_Array_Pos.vec[idx+1].Set( x1, y1, 0.0f );
			m_Array_Pos.vec[idx+2].Set( x2, y2, 0.0f );
			m_Array_Pos.vec[idx+3].Set( x3, y3, 0.0f );
		}
		
		/// <summary>
		/// 下の頂点2点を加工する座標2点に変更(3D）
		/// </summary>
		public void SetPos2( int spr_idx,
							 float x0, float y0, float z0,
							 float x1, float y1, float z1 )
		{
			// Rolls the strip edge. The current vertices 0 and 1 are first copied down into 2 and
			// 3, and then 0 and 1 take the new points, so the quad spans the previous point pair
			// and the new one. Writing the new points first would copy them into both edges and
			// collapse the quad to a line.
			int idx = spr_idx*4;
			m_Array_Pos.vec[idx+2].x = m_Array_Pos.vec[idx+0].x;
			m_Array_Pos.vec[idx+2].y = m_Array_Pos.vec[idx+0].y;
			m_Array_Pos.vec[idx+2].z = m_Array_Pos.vec[idx+0].z;
			
			m_Array_Pos.vec[idx+3].x = m_Array_Pos.vec[idx+1].x;
			m_Array_Pos.vec[idx+3].y = m_Array_Pos.vec[idx+1].y;
			m_Array_Pos.vec[idx+3].z = m_Array_Pos.vec[idx+1].z;
			
			m_Array_Pos.vec[idx+0].Set( x0, y0, z0 );
			m_Array_Pos.vec[idx+1].Set( x1, y1, z1 );
		}
		
		/// <summary>
		/// 下の頂点2点を加工する座標2点に変更(2D）
		/// </summary>
		public void SetPos2( int spr_idx,
							 float x0, float y0,
							 float x1, float y1 )
		{
			// Same roll as the 3D form, with the new points placed at z = 0; the copied points
			// keep their previous z.
			int idx = spr_idx*4;
			m_Array_Pos.vec[idx+2].x = m_Array_Pos.vec[idx+0].x;
			m_Array_Pos.vec[idx+2].y = m_Array_Pos.vec[idx+0].y;
			m_Array_Pos.vec[idx+2].z = m_Array_Pos.vec[idx+0].z;
			
			m_Array_Pos.vec[idx+3].x = m_Array_Pos.vec[idx+1].x;
			m_Array_Pos.vec[idx+3].y = m_Array_Pos.vec[idx+1].y;
			m_Array_Pos.vec[idx+3].z = m_Array_Pos.vec[idx+1].z;
			
			m_Array_Pos.vec[idx+0].Set( x0, y0, 0.0f );
			m_Array_Pos.vec[idx+1].Set( x1, y1, 0.0f );
		}
		
		/// <summary>
		/// 座標4点を全て変更（3D）
		/// </summary>
		public void SetPosAll( float x, float y, float z )
		{
			// Only the used quads are written, and every corner of each gets the same point,
			// collapsing each quad to zero area.
			for( int i = 0; i < m_UseSprNum; ++i ){
				int idx = i*4;
				for( int j = 0; j < 4; ++j ){
					m_Array_Pos.vec[idx+j].Set( x, y, z );
				}
			}
		}
		
		/// <summary>
		/// 座標4点を全て変更（3D）
		/// </summary>
		public void SetPosAll( Vector3 pos )
		{
			SetPosAll( pos.x, pos.y, pos.z );
		}
		
		/// <summary>
		/// 座標4点を全て変更（2D）
		/// </summary>
		public void SetPosAll( float x0, float y0,
							  float x1, float y1,
							  float x2, float y2,
							  float x3, float y3 )
		{
			for( int i = 0; i < m_UseSprNum; ++i ){
				int idx = i*4;
				// Every used quad gets the same four corners.
				m_Array_Pos.vec[idx+0].Set( x0, y0, 0.0f ); 
				m_Array_Pos.vec[idx+1].Set( x1, y1, 0.0f ); 
				m_Array_Pos.vec[idx+2].Set( x2, y2, 0.0f ); 
				m_Array_Pos.vec[idx+3].Set( x3, y3, 0.0f ); 
			}
		}
		
		/// <summary>
		/// 座標4点をコピー
		/// </summary>
		public void CopyPos( int spr_idx_dst, int spr_idx_src )
		{
			// Copies x, y and z of all four corners from one quad to another; both arguments are
			// quad indices, not vertex indices.
			int dst = spr_idx_dst*4;
			int src = spr_idx_src*4;
			for( int i = 0; i < 4; ++i ){
				m_Array_Pos.vec[dst+i].x = m_Array_Pos.vec[src+i].x;
				m_Array_Pos.vec[dst+i].y = m_Array_Pos.vec[src+i].y;
				m_Array_Pos.vec[dst+i].z = m_Array_Pos.vec[src+i].z;
			}
		}
		
		/// <summary>
		/// 座標4点を一つ進める
		/// </summary>
		public void ShiftPos4()
		{
			// Runs from the last used quad down to quad 1, so each copy reads a source that has
			// not yet been overwritten; quad 0 keeps its points for the caller to replace. With 3
			// quads, quad 2 takes quad 1 and then quad 1 takes quad 0.
			for( int i = (m_UseSprNum-1); i > 0; --i ){
				int dst = i*4;
				int src = (i-1)*4;
				for( int j = 0; j < 4; ++j ){
					m_Array_Pos.vec[dst+j].x = m_Array_Pos.vec[src+j].x;
					m_Array_Pos.vec[dst+j].y = m_Array_Pos.vec[src+j].y;
					m_Array_Pos.vec[dst+j].z = m_Array_Pos.vec[src+j].z;
				}
			}
		}
		
		/// <summary>
		/// 下の頂点2点を一つ進める
		/// </summary>
		public void ShiftPos2()
		{
			// Works on vertex pairs instead of quads: pair p is vertices p*2 and p*2+1, so there
			// are m_UseSprNum*2 pairs. Each pair takes the one before it, going from the end so
			// sources are read before being overwritten, and pair 0 is left as is. With 2 quads,
			// pairs 3, 2 and 1 take 2, 1 and 0. Quad 1's vertices 0-1 thus get quad 0's old 2-3,
			// and its 2-3 get its own old 0-1.
			for( int i = (m_UseSprNum*2-1); i > 0; --i ){
				int dst = i*2;
				int src = (i-1)*2;
				for( int j = 0; j < 2; ++j ){
					m_Array_Pos.vec[dst+j].x = m_Array_Pos.vec[src+j].x;
					m_Array_Pos.vec[dst+j].y = m_Array_Pos.vec[src+j].y;
					m_Array_Pos.vec[dst+j].z = m_Array_Pos.vec[src+j].z;
				}
			}
		}
		
		/// <summary>
		/// テクスチャ座標を変更
		/// </summary>
		public void SetTexCoordUVWH( int spr_idx, float u, float v, float w, float h )
		{
			// UV左下原点座標をテクスチャページの左上起点座標に変換
			float l = u;
			// Converts a pixel rectangle to normalized coordinates: u and u+w are divided by the
			// texture width, and the v values are flipped with 1 - v/height. For a 256x256
			// texture, u=64, v=0, w=64, h=32 give l=0.25, r=0.5, t=1.0 and b=0.875. Without a
			// texture, the raw pixel values are stored unchanged.
			float r = u+w;
			float t = v;
			float b = v+h;
			Texture2D tex = m_SprList.GetTexture2D();
			if( tex != null ){
				float tex_w = tex.width;
				float tex_h = tex.height;
				l = l/tex_w;
				r = r/tex_w;
				t = 1.0f - t/tex_h;
				b = 1.0f - b/tex_h;
			}
			
			int idx = spr_idx*4;
			// Vertices 0 and 1 take the t row and vertices 2 and 3 take the b row, each pair
			// ordered left then right.
			m_Array_TexCrd.vec[idx+0].Set( l, t );
			m_Array_TexCrd.vec[idx+1].Set( r, t );
			m_Array_TexCrd.vec[idx+2].Set( l, b );
			m_Array_TexCrd.vec[idx+3].Set( r, b );
		}
		
		/// <summary>
		/// テクスチャ座標をコピー
		/// </summary>
		public void CopyTexCoord( int spr_idx_dst, int spr_idx_src )
		{
			// Copies both components of the four texture coordinates from one quad to another.
			int dst = spr_idx_dst*4;
			int src = spr_idx_src*4;
			for( int i = 0; i < 4; ++i ){
				m_Array_TexCrd.vec[dst+i].x = m_Array_TexCrd.vec[src+i].x;
				m_Array_TexCrd.vec[dst+i].y = m_Array_TexCrd.vec[src+i].y;
			}
		}
		
		/// <summary>
		/// テクスチャ座標を全て変更
		/// </summary>
		public void SetTexCoordAllUVWH( float u, float v, float w, float h )
		{
			// UV左下原点座標をテクスチャページの左上起点座標に変換
			float l = u;
			// Same conversion as SetTexCoordUVWH, after which every used quad gets the same
			// rectangle.
			float r = u+w;
			float t = v;
			float b = v+h;
			Texture2D tex = m_SprList.GetTexture2D();
			if( tex != null ){
				float tex_w = tex.width;
				float tex_h = tex.height;
				l = l/tex_w;
				r = r/tex_w;
				t = 1.0f - t/tex_h;
				b = 1.0f - b/tex_h;
			}
			
			int i = 0;
			
			for( int j = 0; j < m_UseSprNum; ++j ){
				m_Array_TexCrd.vec[i+0].Set( l, t );
				m_Array_TexCrd.vec[i+1].Set( r, t );
				m_Array_TexCrd.vec[i+2].Set( l, b );
				m_Array_TexCrd.vec[i+3].Set( r, b );
				i += 4;
			}
		}
		
		/// <summary>
		/// テクスチャ座標を全て変更
		/// </summary>
		public void SetTexCoordAllUVWH( SpriteDataId sdid )
		{
			// The pixel rectangle comes from the sprite database entry for sdid instead of from
			// arguments; the conversion and fill match the float overload.
			CDBSpriteData sd = CDBParam.GetSpriteData( sdid );
			float l = sd.m_TexU;
			float r = sd.m_TexU + sd.m_TexW;
			float t = sd.m_TexV;
			float b = sd.m_TexV + sd.m_TexH;
			
			Texture2D tex = m_SprList.GetTexture2D();
			if( tex != null ){
				float tex_w = tex.width;
				float tex_h = tex.height;
				l = l/tex_w;
				r = r/tex_w;
				t = 1.0f - t/tex_h;
				b = 1.0f - b/tex_h;
			}
			
			int idx = 0;
			
			for( int i = 0; i < m_UseSprNum; ++i ){
				m_Array_TexCrd.vec[idx+0].Set( l, t );
				m_Array_TexCrd.vec[idx+1].Set( r, t );
				m_Array_TexCrd.vec[idx+2].Set( l, b );
				m_Array_TexCrd.vec[idx+3].Set( r, b );
				idx += 4;
			}
		}
		
		/// <summary>
		/// 透過度を変更
		/// </summary>
		public void SetAlpha( int spr_idx, float alpha )
		{
			// All four corners of one quad get the same alpha.
			int idx = spr_idx*4;
			
			for( int i = 0; i < 4; ++i ){
				m_Array_Alpha[idx+i] = alpha;
			}
		}
		
		/// <summary>
		/// 透過度を変更
		/// </summary>
		public void SetAlpha( int spr_idx, float alpha0, float alpha1 )
		{
			// Vertices 0 and 1 get alpha0 and vertices 2 and 3 get alpha1, so a quad can fade from
			// the edge SetPos2 writes toward the edge it rolls down.
			int idx = spr_idx*4;
			m_Array_Alpha[idx+0] = alpha0;
			m_Array_Alpha[idx+1] = alpha0;
			m_Array_Alpha[idx+2] = alpha1;
			m_Array_Alpha[idx+3] = alpha1;
		}
		
		/// <summary>
		/// 透過度を全て変更
		/// </summary>
		public void SetAlphaAll( float alpha )
		{
			// Unlike the other All setters, this runs over the whole array, so quads past
			// m_UseSprNum are written too.
			for( int i = 0; i < m_Array_Alpha.Length; ++i ){
				m_Array_Alpha[i] = alpha;
			}
		}
		
		/// <summary>
		/// オフセットを変更
		/// </summary>
		public void SetPosOffset( float x, float y, float z )
		{
			m_PosOffset.x = x;
			m_PosOffset.y = y;
			m_PosOffset.z = z;
		}
		
		/// <summary>
		/// オフセットを変更
		/// </summary>
		public void SetPosOffset( Vector3 posOffset )
		{
			SetPosOffset( posOffset.x, posOffset.y, posOffset.z );
		}
		
		/// <summary>
		/// 基本色を変更
		/// </summary>
		public void SetBaseColor( float r, float g, float b )
		{
			// Leaves the base alpha unchanged.
			m_BaseColor.r = r;
			m_BaseColor.g = g;
			m_BaseColor.b = b;
		}
		
		/// <summary>
		/// 基本色を変更
		/// </summary>
		public void SetBaseColor( float r, float g, float b, float a )
		{
			m_BaseColor.r = r;
			m_BaseColor.g = g;
			m_BaseColor.b = b;
			m_BaseColor.a = a;
		}
		
		/// <summary>
		/// 基本色の透過度を変更
		/// </summary>
		public void SetBaseAlpha( float a )
		{
			// Changes only the alpha of the base color, leaving r, g and b as they are.
			m_BaseColor.a = a;
		}
		
		/********************************
		* 取得関数
		********************************/
		/// <summary>
		/// スプライト数を取得
		/// </summary>
		public int GetSpriteNum()
		{
			// Returns the capacity given to the constructor; the arrays hold this many quads.
			return m_SprNum;
		}
		
		/// <summary>
		/// 使用数取得
		/// </summary>
		/// <returns>使用数</returns>
		public int GetUseSpriteNum()
		{
			return m_UseSprNum;
		}
		
		/// <summary>
		/// 使用数設定
		/// </summary>
		/// <param name='useSprNum'>使用数</param>
		public void SetUseSpriteNum( int useSprNum )
		{
			// Not checked against m_SprNum. The per-quad setters, the shifts and OnRender all use
			// this count as their loop bound, while the arrays only hold m_SprNum quads.
			m_UseSprNum = useSprNum;
		}
		
		
		/********************************
		* メンバ変数
		********************************/
		private int m_SprNum;			//!< 登録できる矩形ポリゴンの数
		/// <summary>
		/// Serves as the loop bound for the All setters and the shifts, and is the count passed to
		/// the sprite list.
		/// </summary>
		private int m_UseSprNum;		//!< 使用する矩形ポリゴンの数（描画時に見る）
		
		/// <summary>
		/// Holds four entries per quad.
		/// </summary>
		private CVector3Array m_Array_Pos;		//!< 座標配列
		private CVector2Array m_Array_TexCrd;	//!< テクスチャ座標配列
		private float[] m_Array_Alpha;			//!< 透過度の配列
		
		private Vector3 m_PosOffset;//!< 座標オフセット
		
		private Color m_BaseColor;//!< 色のベース
	}
}
