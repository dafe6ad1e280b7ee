/*
 * Manages a fixed pool of CTexture slots where a handle is simply the slot index; the pool is
 * created in OnInit and reached through a static instance. Textures loaded by file name are
 * shared: a second request for a ready file bumps its reference count and returns the same handle.
 * Each delete lowers the count, and the slot is released when the count reaches zero. Free slots
 * are those in the NoLoad state, found by a first-fit scan. OnInit must run before any other
 * instance method, because the slot array is only allocated there.
 */
using UnityEngine;

namespace Telvefen.Lib
{
    /// <summary>
    /// テクスチャ管理クラス
    /// </summary>
	public class CTextureMan
	{
		/********************************
		* 定数
		********************************/
		public static int TEX_NUM = 32;// テクスチャの数
		
		
		/********************************
		* 初期化・削除
		********************************/
		/// <summary>
		/// 初期化
		/// </summary>
		public void OnInit()
		{
			// A second OnInit is ignored, so existing slots and their textures survive.
			if( m_bInit == true ){
				return;
			}
			
			//バッファ
			m_TexList = new CTexture[TEX_NUM];
			for( int i = 0; i < m_TexList.Length; ++i ){
				m_TexList[i] = new CTexture();
			}
			
			m_bInit = true;
		}

		/// <summary>
		/// 開放
		/// </summary>
		public void OnExit()
		{
			if( m_bInit == false ){
				return;
			}
			
			// Every slot is released but the array stays allocated; calling OnInit afterwards
			// builds fresh slots.
			for( int i = 0; i < m_TexList.Length; ++i ){
				m_TexList[i].Release();
			}
			
			m_bInit = false;
		}
		
		
		/********************************
		* 更新 
		********************************/
		/// <summary>
		/// 更新処理
		/// </summary>
		public void OnUpdate()
		{
			if( m_bInit == false ){
				return;
			}
			
			for( int i = 0; i < m_TexList.Length; ++i ){
				m_TexList[i].OnUpdate();
			}
		}
		
		
		/********************************
		* 生成・削除・参照カウント
		********************************/
		/// <summary>
		/// ファイル名からテクスチャ生成
		/// </summary>
		/// <returns>ハンドル</returns>
		/// <param name='ctg'>リソースカテゴリ</param>
		/// <param name='filename'>テクスチャのファイル名</param>
		public int CreateTextureFromFileName( int ctg, string filename )
		{
			// The lookup matches only Ready slots, so a file whose load failed is tried again in a
			// new slot.
			int hTex = GetTexHandleFromFileName( filename );
			
			//新規
			if( hTex == -1 ){
				// Returns -1 when all TEX_NUM slots are in use, and that -1 is passed back as the
				// handle.
				hTex = GetUsableTextureHandle();
				if( hTex != -1 ){
					// If the file is missing, Create returns the slot to NoLoad but this handle is
					// still returned, so callers tell success from failure with IsReady(hTex).
					m_TexList[hTex].Create( ctg, filename );
				}
			}
			else {
				// The existing slot is shared, and the ctg of this second request is not recorded.
				m_TexList[hTex].IncRefCount();
			}
			
			return hTex;
		}
		
		/// <summary>
		/// テクスチャの削除
		/// </summary>
		/// <param name='hTex'>ハンドル</param>
		public void DeleteTexture( int hTex )
		{
			// hTex must be a real slot index, since -1 would index outside the array. Ready slots
			// lose one reference and are released at zero, while slots in any other state are
			// released at once. After two creates of the same file, the first delete leaves the
			// count at 1 and the texture loaded.
			if( m_TexList[hTex].IsReady() == true ){
				m_TexList[hTex].DecRefCount();
				if( m_TexList[hTex].GetRefCount() <= 0 ){
					m_TexList[hTex].Release();
				}
			}
			else {
				m_TexList[hTex].Release();
			}
		}
		
		/// <summary>
		/// テクスチャ削除
		/// </summary>
		/// <param name='ctg'>リソースカテゴリ</param>
		public void DeleteTextureFromResCtg( int ctg )
		{
			for( int i = 0; i < m_TexList.Length; ++i ){
				// Each matching slot loses only one reference per call, so a texture requested
				// twice in the same category stays loaded after one call.
				if( m_TexList[i].IsUsed() && (m_TexList[i].GetResCtg() == ctg) ){
					if( m_TexList[i].IsReady() == true ){
						m_TexList[i].DecRefCount();
						if( m_TexList[i].GetRefCount() <= 0 ){
							m_TexList[i].Release();
						}
					}
					else {
						m_TexList[i].Release();
					}
				}
			}
		}

		/********************************
		* ファイル名・ハンドル・テクスチャ取得
		********************************/
		/// <summary>
		/// ファイル名からテクスチャのハンドル取得
		/// </summary>
		/// <returns>ハンドル</returns>
		/// <param name='filename'>テクスチャのファイル名</param>
		public int GetTexHandleFromFileName( string filename )
		{
			int find = -1;
			
			for( int i = 0; i < m_TexList.Length; ++i ){
				// Compares names by string equality, and the first Ready match wins.
				if( m_TexList[i].IsReady() && (m_TexList[i].GetFileName() == filename) ){
					find = i;
					break;
				}
			}
			
			return find;
		}
		
		/// <summary>
		/// ファイル名からテクスチャ取得
		/// </summary>
		/// <returns>テクスチャ</returns>
		/// <param name='filename'>ファイル名</param>
		public CTexture GetTextureFromFileName( string filename )
		{
			int hTex = GetTexHandleFromFileName(filename);
			return GetTextureFromHandle( hTex );
		}
		
		/// <summary>
		/// ハンドルからテクスチャ取得
		/// </summary>
		/// <returns>テクスチャ</returns>
		/// <param name='hTex'>ハンドル</param>
		public CTexture GetTextureFromHandle( int hTex )
		{
			// Only -1 is treated as no texture; other out-of-range handles are not checked.
			if( hTex == -1 ){
				return null;
			}
			
			return m_TexList[hTex];
		}
		
		
		/********************************
		* テクスチャ設定
		********************************/
		/// <summary>
		/// テクスチャ設定
		/// </summary>
		/// <param name='hTex'>ハンドル</param>
		public void SetTexture( int hTex )
		{
			if( hTex != -1 ){
				// Caches the Texture2D the slot holds at this moment; later changes to that slot
				// are not reflected here.
				m_CurrentTex = GetTextureFromHandle(hTex).GetTexture2D();
			}
			else {
				m_CurrentTex = null;
			}
			m_hCurrentTex = hTex;
		}
		
		/// <summary>
		/// テクスチャ設定
		/// </summary>
		/// <param name='tex'>テクスチャ</param>
		public void SetTexture( Texture2D tex )
		{
			m_CurrentTex = tex;
			// A texture set directly has no slot, so the handle is reset to -1.
			m_hCurrentTex = -1;
		}
		
		/********************************
		* キャスト
		********************************/
		/// <summary>
		/// テクスチャが利用可能かどうか
		/// </summary>
		/// <returns>真偽</returns>
		/// <param name='hTex'>ハンドル</param>
		public bool IsReady( int hTex )
		{
			return m_TexList[hTex].IsReady();
		}
		
		/// <summary>
		/// 全てのテクスチャが利用可能かどうか
		/// </summary>
		/// <returns>真偽</returns>
		public bool IsReadyAll()
		{
			bool isReady = true;
			
			for( int i = 0; i < m_TexList.Length; ++i ){
				// Returns false as soon as one slot is used but not Ready; an empty pool gives
				// true.
				if( m_TexList[i].IsUsed() && !m_TexList[i].IsReady() ){
					isReady = false;
					break;
				}
			}
			
			return isReady;
		}
		
		/// <summary>
		/// 利用中のテクスチャ数取得
		/// </summary>
		/// <returns>テクスチャ数</returns>
		/// <param name='ctg'>リソースカテゴリ</param>
		public int GetUsedTextureNum( int ctg )
		{
			int num = 0;
			
			for( int i = 0; i < m_TexList.Length; ++i ){
				if( m_TexList[i].IsUsed() && (m_TexList[i].GetResCtg()==ctg) ){
					num++;
				}
			}
			
			return num;
		}
		
		/// <summary>
		/// 利用できるテクスチャ数取得
		/// </summary>
		/// <returns>テクスチャ数</returns>
		/// <param name='ctg'>リソースカテゴリ</param>
		public int GetReadyTextureNum( int ctg )
		{
			int num = 0;
			
			for( int i = 0; i < m_TexList.Length; ++i ){
				// The IsUsed check adds nothing beyond IsReady, because a Ready slot is never
				// NoLoad.
				if( m_TexList[i].IsUsed() && m_TexList[i].IsReady() && (m_TexList[i].GetResCtg()==ctg) ){
					num++;
				}
			}
			
			return num;
		}
		
		
		/********************************
		* インスタンス生成・削除
		********************************/
		/// <summary>
		/// インスタンス生成
		/// </summary>
		public static void CreateInstance()
		{
			// Replaces any earlier instance without calling OnExit on it.
			s_Instance = new CTextureMan();
		}
		
		/// <summary>
		/// インスタンス削除
		/// </summary>
		public static void DeleteInstance()
		{
			s_Instance = null;
		}
		
		/********************************
		* インスタンス取得・キャスト
		********************************/
		/// <summary>
		/// インスタンスが存在しているかキャスト
		/// </summary>
		/// <returns>真偽</returns>
		public static bool IsExistInstance()
		{
			return (s_Instance != null);
		}
		
		/// <summary>
		/// インスタンス取得
		/// </summary>
		/// <returns>CTextureMan</returns>
		public static CTextureMan GetInstance()
		{
			return s_Instance;
		}
		
		
		/********************************
		* ローカル関数
		********************************/
		/// <summary>
		/// 利用できるテクスチャハンドルを取得
		/// </summary>
		/// <returns>ハンドル</returns>
		int GetUsableTextureHandle()
		{
			int usable = -1;
			// First-fit: the lowest-numbered NoLoad slot is taken, including slots released
			// earlier.
			for( int i = 0; i < m_TexList.Length; ++i ){
				if( m_TexList[i].IsUsed() == false ){
					usable = i;
					break;
				}
			}
			
			return usable;
		}
		
		
		/********************************
		* メンバ変数
		********************************/
		//初期化されているか
		private bool m_bInit;
		//テクスチャ
		private CTexture[] m_TexList;

		//現在設定されているテクスチャ
		private int m_hCurrentTex = -1;
		private Texture2D m_CurrentTex;
		
		
		/********************************
		* メンバ変数（静的）
		********************************/
		//インスタンス
		private static CTextureMan s_Instance;
	}
}
