using UnityEngine;

namespace Telvefen.Lib
{
    /// <summary>
    /// テクスチャ管理クラス
    /// </summary>
	public class CTexture
	{
		/********************************
		* 列挙定義
		********************************/
		/// <summary>
		/// 状態
		/// </summary>
		public enum State
		{
			/// <summary>
			/// Each pool slot counts as in use in every state except NoLoad, so a slot in LoadWait
			/// or ReleaseWait is not handed out again.
			/// </summary>
			Invalid = -1,
			NoLoad = 0,		//読み込まれていない
			LoadWait,		//読み込み待ち
			Ready,			//読み込み完了
			ReleaseWait,	//開放待ち
			
			Num
		};
		
		
		/********************************
		* コンストラクタ
		********************************/
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CTexture()
		{
		}

		/********************************
		* テクスチャ操作関数
		********************************/
		/// <summary>
		/// テクスチャの生成
		/// </summary>
		/// <param name='ctg'>リソースカテゴリ</param>
		/// <param name='filename'>テクスチャのファイル名</param>
		public void Create( int ctg, string filename )
		{
			// The state goes to LoadWait while loading; Resources.Load finishes synchronously, so
			// it is Ready before the method returns.
			m_State = State.LoadWait;
			// The ctg argument is stored so GetResCtg reports it for textures made here.
			m_ResCtg = ctg;
			
			//テクスチャ読み込み
			m_Tex = (Texture2D)Resources.Load( filename, typeof(Texture2D) );
			
			m_FileName = filename;
			// Resources.Load returns null when the asset is missing; the slot then goes back
			// to NoLoad.
			if( m_Tex == null )
			{
				m_ResCtg = -1;
				m_State = State.NoLoad;
				return;
			}
			m_Size.x = m_Tex.width;
			m_Size.y = m_Tex.height;
			// The creator holds the first reference; each later lookup by file name adds one
			// through IncRefCount.
			m_RefCount = 1;
			m_State = State.Ready;
		}
		
		/// <summary>
		/// テクスチャの生成
		/// </summary>
		/// <param name='w'>幅</param>
		/// <param name='h'>高さ</param>
		/// <param name='bMipmap'>ミップマップの有無</param>
		/// <param name='format'>テクスチャのフォーマット</param>
		/// <param name='filter'>テクスチャのフィルター</param>
		public void Create( int w, int h, bool bMipmap, TextureFormat format, FilterMode filter )
		{
			m_State = State.LoadWait;
			m_ResCtg = -1;
			
			//テクスチャ生成
			m_Tex = new Texture2D( w, h, format, false );
			m_Tex.filterMode = filter;
			
			// A null file name keeps this texture from being matched by file name lookups, so it
			// is never shared.
			m_FileName = null;
			m_Size.x = w;
			m_Size.y = h;
			m_RefCount = 1;
			m_State = State.Ready;
		}
		
		/// <summary>
		/// テクスチャの解放
		/// </summary>
		public void Release()
		{
			// A texture created by size is destroyed here. The Texture2D reference and file name
			// are kept, but lookups match only Ready slots, so a released slot is not found again.
			if( m_FileName == null && m_Tex != null )
			{
				Object.Destroy( m_Tex );
			}
			m_Size.x = 0;
			m_Size.y = 0;
			m_RefCount = 0;
			m_ResCtg = -1;
			m_State = State.NoLoad;
		}
		
		
		/********************************
		* 更新関数
		********************************/
		/// <summary>
		/// 更新処理
		/// </summary>
		public void OnUpdate()
		{
		}
		
		/// <summary>
		/// 参照カウントを増やす
		/// </summary>
		public void IncRefCount()
		{
			m_RefCount ++;
		}
		
		/// <summary>
		/// 参照カウントを減らす
		/// </summary>
		public void DecRefCount()
		{
			// Nothing stops the count going below zero; the pool releases the slot once it reaches
			// zero or less.
			m_RefCount --;
		}
		
		/********************************
		* 取得関数
		********************************/
		/// <summary>
		/// 参照カウントを取得
		/// </summary>
		public int GetRefCount()
		{
			return m_RefCount;
		}
		
		/// <summary>
		/// ファイル名取得
		/// </summary>
		public string GetFileName()
		{
			return m_FileName;
		}
		
		/// <summary>
		/// Unity用のテクスチャ取得
		/// </summary>
		public Texture2D GetTexture2D()
		{
			return m_Tex;
		}
		
		/// <summary>
		/// サイズ取得
		/// </summary>
		public Vector2 GetSize()
		{
			return m_Size;
		}
		
		/********************************
		* 状態取得関数
		********************************/
		/// <summary>
		/// 利用中かどうか
		/// </summary>
		public bool IsUsed()
		{
			return (m_State != State.NoLoad);
		}
		
		/// <summary>
		/// 利用できるかどうか
		/// </summary>
		public bool IsReady()
		{
			return (m_State == State.Ready);
		}
		
		/// <summary>
		/// 状態取得
		/// </summary>
		public State GetState()
		{
			return m_State;
		}
		
		/// <summary>
		/// リソースカテゴリを取得
		/// </summary>
		/// <returns>リソースカテゴリ</returns>
		public int GetResCtg()
		{
			return m_ResCtg;
		}
		
		
		/********************************
		* メンバ変数
		********************************/
		private State m_State;// 状態

		private Texture2D m_Tex;// Unity用のテクスチャ
		private string m_FileName;// ファイル名
		private int m_RefCount;// 参照カウント
		private int m_ResCtg = -1;// リソースカテゴリ
		private Vector2 m_Size = new Vector2(0, 0);// サイズ
	}
}
