using UnityEngine;

namespace Telvefen.Lib
{
	/// <summary>
	/// UIを構成する為の基底クラス
	/// </summary>
	public class CUiObjectBase
	{
		/// <summary>
		/// Base class for UI elements. Every virtual member is a no-op or plain accessor, so
		/// subclasses override only what they use.
		/// </summary>
		protected CUiObjectBase m_Parent;
		protected bool m_bInit;
		
		/// <summary>
		/// -1 until a real id is given. Managers look up children by this value.
		/// </summary>
		protected int m_ObjectId = -1;	// オブジェクトを判別する為のID
		
		protected Vector2 m_Pos = new Vector2();
		protected Vector2 m_PosOffset = new Vector2();
		protected float m_Alpha = 1.0f;
		protected Vector4 m_Color1 = new Vector4();
		protected Vector4 m_Color2 = new Vector4();
		protected bool m_bValid = true;
		
		//--------------------------------
		public CUiObjectBase( CUiObjectBase parent, int obj_id )
		{
			m_ObjectId = obj_id;
			m_Parent = parent;
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public virtual void OnInit()
		{
			// Colour channels use a 0-255 scale, not 0-1.
			m_Color1.x = 255.0f;
			m_Color1.y = 255.0f;
			m_Color1.z = 255.0f;
			m_Color1.w = 255.0f;
			m_Color2.x = 255.0f;
			m_Color2.y = 255.0f;
			m_Color2.z = 255.0f;
			m_Color2.w = 255.0f;
			
			// m_bInit gates update, render and exit in derived classes.
			m_bInit = true;
		}
		
		/// <summary>
		/// 終了処理
		/// </summary>
		public virtual void OnExit()
		{
			// Calling OnExit twice is harmless; the second call returns early.
			if( !m_bInit ) return;
			
			m_bInit = false;
		}
		/// <summary>
		/// 時間更新
		/// </summary>
		public virtual void OnUpdate()
		{}
		
		/// <summary>
		/// レンダリング
		/// </summary>
		public virtual void OnRender()
		{}
		
		/// <summary>
		/// カーソル基準の動作（１ずつ移動）
		/// </summary>
		/// <param name="dir_type">方向タイプ</param>
		/// <param name="bNow">If set to <c>true</c> b now.</param>
		/// <returns>そもそも&移動できる状態か</returns>
		public virtual bool StartAction_MoveCursor( int dir_type, bool bNow )
		{
			// The default refuses, which lets a parent try its next child.
			return false;
		}
		
		/// <summary>
		/// カーソル位置を任意に指定して移動させる
		/// </summary>
		/// <returns>そもそも&移動できる状態か</returns>
		/// <param name="bNow">If set to <c>true</c> b now.</param>
		public virtual bool StartAction_SetCursor( int cursor, bool bChild, bool bNow )
		{
			return false;
		}
		
		/// <summary>
		/// カーソル位置を指定位置で移動させる
		/// </summary>
		/// <returns>The action set cursor relative.</returns>
		/// <param name="index">Index.</param>
		/// <param name="bChild">If set to <c>true</c> b child.</param>
		/// <param name="bNow">If set to <c>true</c> b now.</param>
		public virtual bool StartAction_SetCursorRelative( int index, bool bChild, bool bNow )
		{
			return false;
		}
		
		/// <summary>
		/// オブジェクトID設定/取得
		/// </summary>
		public virtual void SetObjectId( int val ) { m_ObjectId = val; }
		public virtual int GetObjectId() { return m_ObjectId; }
		/// <summary>
		/// 座標設定/取得
		/// </summary>
		public virtual void SetPos( float x, float y ) { m_Pos.x = x; m_Pos.y = y; }
		public virtual Vector2 GetPos() { return m_Pos; }
		/// <summary>
		/// 座標オフセット設定/取得
		/// 座標とは別に座標を描画の時にずらして表示する
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
		public virtual void SetPosOffset( float x, float y ) { m_PosOffset.x = x; m_PosOffset.y = y; }
		public virtual Vector2 GetPosOffset() { return m_PosOffset; }
		/// <summary>
		/// アルファ設定/取得
		/// </summary>
		public virtual void SetAlpha( float alpha ) { m_Alpha = alpha; }
		public virtual float GetAlpha() { return m_Alpha; }
		/// <summary>
		/// 基本色設定/取得
		/// </summary>
		public virtual void SetColor1( Vector4 color ) { m_Color1.x = color.x; m_Color1.y = color.y; m_Color1.z = color.z; m_Color1.w = color.w; }
		public virtual Vector4 GetColor1() { return m_Color1; }
		/// <summary>
		/// 選択色設定/取得
		/// </summary>
		public virtual void SetColor2( Vector4 color ) { m_Color2.x = color.x; m_Color2.y = color.y; m_Color2.z = color.z; m_Color2.w = color.w; }
		public virtual Vector4 GetColor2() { return m_Color2; }
		/// <summary>
		/// 有効フラグ　設定/取得
		/// </summary>
		public virtual void SetValid( bool val ) { m_bValid = val; }
		public virtual bool IsValid() { return m_bValid; }
		
		/// <summary>
		/// UI表示ブレンド演出中かをチェック
		/// </summary>
		/// <returns>The busy U.</returns>
		/// <param name="bChild">If set to <c>true</c> b child.</param>
		public virtual bool IsBusyUI( bool bChild  )
		{
			return false;
		}
	}
}
