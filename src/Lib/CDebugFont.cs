using UnityEngine;

namespace Telvefen.Lib{
	/// <summary>
	/// デバッグ用フォント<br />
	/// <see cref="Telvefen.Lib.CFont"/>を利用したデバッグ用の簡単なフォント。
	/// </summary>
	public class CDebugFont{
		/// <summary>
		/// Created when the class loads, so IsExistInstance always returns true; OnInit must still
		/// run before drawing.
		/// </summary>
		private static CDebugFont	s_Instance =		new CDebugFont();			// インスタンス
		public const int			FONT_W =			8;							// フォントの幅
		public const int			FONT_H =			12;							// フォントの高さ

		
		private CFont				m_Font;											// 使用中の描画クラス

		private Vector2				m_Pos =				new Vector2();				// 現在位置

		private Vector4				m_Color =			new Vector4();				// 現在設定中の色
		private float				m_Alpha =			1.0f;						// 現在設定中の透過率

		private Vector4				m_WorkColor =		new Vector4();				// ワーク使用

		/// <summary>
		/// 初期化<br />
		/// この中でCDebugFontを初期化する
		/// </summary>
		public void OnInit(){
			// Uses font slot 0 of CFontMan, so that font has to be loaded before OnInit runs.
			m_Font = CFontMan.GetInstance().GetFont( 0 );
			m_Pos.x = 0.0f;
			m_Pos.y = 0.0f;
			// Colours here are on a 0-255 scale, not Unity's 0-1.
			m_Color.x = 255.0f;
			m_Color.y = 255.0f;
			m_Color.z = 255.0f;
			m_Color.w = 255.0f;
			m_WorkColor.x = 255.0f;
			m_WorkColor.y = 255.0f;
			m_WorkColor.z = 255.0f;
			m_WorkColor.w = 255.0f;
			m_Alpha = 1.0f;
		}
		/// <summary>
		/// 終了<br />
		/// この中ではCDebugFontの終了処理をする
		/// </summary>
		public void OnExit(){
			// Clearing the font makes SetDrawText a no-op until OnInit runs again.
			m_Font = null;
		}
		/// <summary>
		/// 描画<br />
		/// 毎フレームの描画処理
		/// </summary>
		public void OnRender(){
		}


		/// <summary>
		/// 直接フォント描画システムへ文字列の描画を登録<br />
		/// bufに入っている文字列のASCIIを描画する<br />
		/// r,g,b,aはリトルエンディアンの２５６階調色
		/// </summary>
		/// <param name="x">描画位置X[Pixel]</param>
		/// <param name="y">描画位置Y[Pixel]</param>
		/// <param name="nlAddY">改行した時に現在のY座標に足すオフセット[Pixel]</param>
		/// <param name="r">赤[0-255]</param>
		/// <param name="g">緑[0-255]</param>
		/// <param name="b">青[0-255]</param>
		/// <param name="a">透過[0-255]</param>
		/// <param name="alpha">透過[0.0-1.0]</param>
		/// <param name="str">描画する文字列</param>
		public void SetDrawText( float x, float y, float nlAddY, float r, float g, float b, float a, float alpha, string str ){
			// Silently skips drawing before OnInit or after OnExit.
			if( m_Font == null )    return;
			char[] chars = str.ToCharArray();
			// Always uses the System_Font16 sprite list at scale 1 whatever FONT_W and FONT_H say.
			m_Font.AddDrawText( SpriteListId.System_Font16, x, y, nlAddY, 1.0f, 1.0f, r, g, b, a, alpha, chars, false, false, false, -1, true );
		}
		/// <summary>
		/// 描画位置を指定<br />
		/// (0,0)が画面左上座標
		/// </summary>
		/// <param name="x">[Pixel]</param>
		/// <param name="y">[Pixel]</param>
		public void SetPos( float x, float y ){
			m_Pos.x = x;
			m_Pos.y = y;
		}
		/// <summary>
		/// 描画位置を相対移動<br />
		/// +=するだけ
		/// </summary>
		/// <param name="Move_x">[Pixel]</param>
		/// <param name="Move_y">[Pixel]</param>
		public void MovePos( float Move_x, float Move_y ){
			m_Pos.x += Move_x;
			m_Pos.y += Move_y;
		}
		/// <summary>
		/// 描画色を指定<br />
		/// 0-255の範囲
		/// </summary>
		/// <param name="r"></param>
		/// <param name="g"></param>
		/// <param name="b"></param>
		/// <param name="a"></param>
		public void SetColor( float r, float g, float b, float a ){
			m_Color.x = r;
			m_Color.y = g;
			m_Color.z = b;
			m_Color.w = a;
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
		/// 指定された色パラメータで描画を登録
		/// </summary>
		/// <param name="col">描画色</param>
		/// <param name="text">描画する文字列</param>
		public void AddText( Vector4 col, string text ){
			// Passes 0 for the newline offset and moves down one FONT_H (12 pixels) per call,
			// whatever the text holds.
			SetDrawText( m_Pos.x, m_Pos.y, 0, col.x, col.y, col.z, col.w, m_Alpha, text );
			m_Pos.y += FONT_H;
		}
		/// <summary>
		/// 設定済みの色パラメータで描画を登録
		/// </summary>
		/// <param name="text">描画する文字列</param>
		public void AddText( string text ){
			AddText( m_Color, text );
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
			// The alpha stays set for later AddText calls.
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
			// Uses a scratch colour, so the colour set by SetColor is kept for later calls; the
			// alpha is not kept.
			m_WorkColor.x = r;
			m_WorkColor.y = g;
			m_WorkColor.z = b;
			m_WorkColor.w = a;
			SetAlpha( alpha );
			AddText( m_WorkColor, text );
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
			AddText( r, g, b, a, alpha, text );
		}
		/// <summary>
		/// フォントの描画準備が出来ているかの判定
		/// </summary>
		/// <returns></returns>
		public bool IsReady(){ return !(m_Font == null); }

		
		/// <summary>
		/// インスタンスの有無
		/// </summary>
		/// <returns></returns>
		public static bool IsExistInstance(){ return ( s_Instance != null ); }
		/// <summary>
		/// インスタンスを返す
		/// </summary>
		/// <returns></returns>
		public static CDebugFont GetInstance(){ return s_Instance; }
	}
}
