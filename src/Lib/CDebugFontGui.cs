using UnityEngine;

namespace Telvefen.Lib{
	/// <summary>
	/// デバッグ用フォント<br />
	/// ※フォントが見つからない時に補助的に描画するためのバカフォント。
	/// </summary>
	public class CDebugFontGui{
		public const float FONT_H = 20.0f;						// フォントの高さ

		private static CDebugFontGui	s_Instance =		new CDebugFontGui();		// インスタンス

		private Rect				m_Rect =			new Rect();					// 描画位置
		private Color				m_Color =			new Color();				// 現在設定中の色
		private float				m_Alpha =			1.0f;						// 現在設定中の透過率
		/// <summary>
		/// Style and state are shared and refreshed on every DrawText call.
		/// </summary>
		private GUIStyle			m_GuiStyle =		new GUIStyle();				// GUIスタイル
		private GUIStyleState		m_GuiStypeState =	new GUIStyleState();		// GUIスタイル状態

		/// <summary>
		/// 初期化<br />
		/// この中でCDebugFontGuiを初期化する
		/// </summary>
		public void OnInit(){
			m_Rect.x = 0.0f;
			m_Rect.y = 0.0f;
			m_Rect.width = 1.0f;
			m_Rect.height = 1.0f;
			m_Color.r = 1.0f;
			m_Color.g = 1.0f;
			m_Color.b = 1.0f;
			m_Color.a = 1.0f;
			m_Alpha = 1.0f;
			// The style has to use the shared state, or the textColor set in DrawText would not
			// take effect.
			m_GuiStyle.normal = m_GuiStypeState;
		}
		/// <summary>
		/// 終了<br />
		/// この中ではCDebugFontGuiの終了処理をする
		/// </summary>
		public void OnExit(){
		}
		/// <summary>
		/// 描画<br />
		/// 毎フレームの描画処理<br />
		/// ※描画はDrawTextが呼ばれた時に直接表示する感じにしないと
		///   他のテキストとの親子関係が整理できない。
		/// </summary>
		public void OnRender(){
		}


		/// <summary>
		/// 文字列を直接描画する
		/// </summary>
		/// <param name="x">描画位置X[Pixel]</param>
		/// <param name="y">描画位置Y[Pixel]</param>
		/// <param name="r">赤[0.0-1.0]</param>
		/// <param name="g">緑[0.0-1.0]</param>
		/// <param name="b">青[0.0-1.0]</param>
		/// <param name="a">透過[0.0-1.0]</param>
		/// <param name="alpha">透過[0.0-1.0]</param>
		/// <param name="str">描画する文字列</param>
		public void DrawText( float x, float y, float r, float g, float b, float a, float alpha, string str ){
			// This changes the stored colour too, so later AddText calls reuse it. The alpha
			// argument is not applied to the drawn text.
			SetColor( r, g, b, a );
			m_Rect.x = x;
			m_Rect.y = y;
			m_GuiStyle.normal.textColor = m_Color;
			m_Rect.x = x;
			m_Rect.y = y;
			// GUI.Label only works inside Unity's OnGUI, so DrawText must be called from there.
			// The rect set in OnInit is 1x1, and the style's clipping decides whether text still
			// shows.
			GUI.Label( m_Rect, str, m_GuiStyle );
		}
		// 描画位置を指定<br />
		// (0,0)が画面左上座標
		public void SetPos( float x, float y ){
			m_Rect.x = x;
			m_Rect.y = y;
		}
		// 描画位置を相対移動<br />
		// +=するだけ
		public void MovePos( float move_x, float move_y ){
			m_Rect.x += move_x;
			m_Rect.y += move_y;
		}
		/// <summary>
		/// 描画色を指定<br />
		/// 0.0～1.0の範囲
		/// </summary>
		/// <param name="r"></param>
		/// <param name="g"></param>
		/// <param name="b"></param>
		/// <param name="a"></param>
		public void SetColor( float r, float g, float b, float a ){
			m_Color.r = r;
			m_Color.g = g;
			m_Color.b = b;
			m_Color.a = a;
		}
		/// <summary>
		/// 描画色を指定<br />
		/// 0-255の範囲
		/// </summary>
		/// <param name="r"></param>
		/// <param name="g"></param>
		/// <param name="b"></param>
		/// <param name="a"></param>
		public void SetColor256( float r, float g, float b, float a ){
			m_Color.r = r / 255.0f;
			m_Color.g = g / 255.0f;
			m_Color.b = b / 255.0f;
			m_Color.a = a / 255.0f;
		}
		/// <summary>
		/// 描画透過率を指定<br />
		/// 0.0～1.0
		/// </summary>
		/// <param name="alpha"></param>
		public void SetAlpha( float alpha ){
			m_Alpha = alpha;
		}
		/// <summary>
		/// 設定済みの色パラメータで描画
		/// </summary>
		/// <param name="text">描画する文字列</param>
		public void AddText( string text ){
			DrawText( m_Rect.x, m_Rect.y, m_Color.r, m_Color.g, m_Color.b, m_Color.a, m_Alpha, text ); 
			// Moves down 20 pixels per call, so several lines can be written one after another.
			m_Rect.y += FONT_H;
		}
		/// <summary>
		/// 指定された位置に設定済みの色パラメータで描画を登録
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="text"></param>
		public void AddText( float x, float y, string text ){
			SetPos( x, y );
			AddText( text );
		}
		/// <summary>
		/// 指定された透過率に設定済みの色パラメータで描画を登録
		/// </summary>
		/// <param name="alpha"></param>
		/// <param name="text"></param>
		public void AddText( float alpha, string text ){
			SetAlpha( alpha );
			AddText( text );
		}
		/// <summary>
		/// 指定された色で描画を登録
		/// </summary>
		/// <param name="r"></param>
		/// <param name="g"></param>
		/// <param name="b"></param>
		/// <param name="a"></param>
		/// <param name="alpha"></param>
		/// <param name="text"></param>
		public void AddText( float r, float g, float b, float a, float alpha, string text ){
			SetColor( r, g, b, a );
			SetAlpha( alpha );
			AddText( text );
		}
		/// <summary>
		/// 指定された色で描画を登録
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="r"></param>
		/// <param name="g"></param>
		/// <param name="b"></param>
		/// <param name="a"></param>
		/// <param name="alpha"></param>
		/// <param name="text"></param>
		public void AddText( float x, float y, float r, float g, float b, float a, float alpha, string text ){
			SetPos( x, y );
			SetColor( r, g, b, a );
			SetAlpha( alpha );
			AddText( text );
		}
		
		/// <summary>
		/// インスタンスの有無
		/// </summary>
		/// <returns></returns>
		public static bool IsExistInstance(){ return ( s_Instance != null ); }
		/// <summary>
		/// インスタンスを返す
		/// </summary>
		/// <returns></returns>
		public static CDebugFontGui GetInstance(){ return s_Instance; }
	}
}
