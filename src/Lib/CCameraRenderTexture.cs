/*
 * Copies what a camera renders into a Texture2D on request. CreateTexture sizes a new texture to
 * the camera's target render texture, which Awake reads. SetTexture stores the texture, enables
 * the camera and sets the state to waiting. OnPostRender then reads pixels according to the mode
 * from SetMode, and does nothing until a mode is set.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen.Lib
{
	public class CCameraRenderTexture : MonoBehaviour
	{
		public enum State
		{
			Invalid = -1,
			Idle,
			Wait,
			Rendering,

			Num
		}

		public enum Mode
		{
			Invalid = -1,
			Once,
			Always,

			Num
		}

		private Camera				m_Camera;
		private RenderTexture		m_RenderTexture;
		/// <summary>
		/// Starts as Idle, the enum's zero value, until SetTexture sets Wait.
		/// </summary>
		private State				m_State;
		private Mode				m_Mode = Mode.Invalid;

		private Texture2D			m_Tex;

		//コンストラクタ
		public CCameraRenderTexture()
		{
		}

		void Awake()
		{
			m_Camera = GetComponent<Camera>();
			m_RenderTexture = m_Camera.targetTexture;
		}

		void Update()
		{
		}

		void OnPreRender()
		{
		}

		void OnPostRender()
		{
			if( m_Mode == Mode.Invalid ) return;

			//************************
			//呼び出し
			bool	bRead = false;
			bool	bAfterProcess = false;
			switch( m_Mode )
			{
				case Mode.Once:
					// In Once mode, the first post-render after SetTexture only moves Wait to
					// Rendering, the next one reads the pixels, and then the camera is turned off;
					// Idle just turns it off.
					switch( m_State )
					{
						case State.Idle:
							bAfterProcess = true;
							break;
						case State.Wait:
							m_State = State.Rendering;
							break;
						case State.Rendering:
							bRead = true;
							bAfterProcess = true;
							break;
					}
					break;
				case Mode.Always:
					bRead = true;
					break;
			}
			//************************

			//バッファを参照
			if( bRead && m_Tex != null )
			{
				// ReadPixels copies from the active render target at the origin, and Apply uploads
				// the result.
				m_Tex.ReadPixels( new Rect( 0, 0, m_Tex.width, m_Tex.height ), 0, 0 );
				m_Tex.Apply();
			}

			//目標TypeがOnce場合に、以下のフラグを有効化
			if( bAfterProcess == true )
			{
				GetComponent<Camera>().enabled = false;
				m_State = State.Idle;
				m_Tex = null;
			}
		}

		public	void	SetMode( Mode mode )
		{
			m_Mode = mode;
		}

		//テクスチャを作成して返す（呼び出し元で破棄してくだされ）
		public	Texture2D	CreateTexture()
		{
			return new Texture2D( m_RenderTexture.width, m_RenderTexture.height, TextureFormat.ARGB32, false );
		}

		//テクスチャを設定（Onceの指定であればキャプチャの後、カメラは非アクティブ化する）
		public	void	SetTexture( Texture2D tex, bool bClear )
		{
			m_State = State.Wait;
			m_Tex = tex;

			GetComponent<Camera>().enabled = true;

			m_Camera.clearFlags = (!bClear) ? CameraClearFlags.Nothing : CameraClearFlags.SolidColor;
		}

		//現在の状態を取得する
		public	State	GetState()
		{
			return m_State;
		}

	}//end class
}//end namespace
