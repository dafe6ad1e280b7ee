/*
 * Runs one message box as a per-frame state machine. Callers set it up (text, size, face, wait
 * times, yes/no) and then call Open. OnUpdate then grows the frame width-first and then height,
 * reveals characters over time, and waits for input or a timeout before closing itself or parking
 * in WaitClose. OnRender reads the same fade values and counters to draw the frame, face, partly
 * revealed text, skip icon and yes/no buttons. Wait-time and text-offset settings are consumed on
 * entering Open. Entering End wipes most setup, so each message must be configured again before
 * its next Open.
 */
using System;
using UnityEngine;

namespace Telvefen
{
	public class CMessageWindow
	{
		public enum CursorId
		{
			Invalid = -1,

			Yes = 0,
			No,

			Num
		}

		// デフォルト値.
		public const float DEFAULT_X = 200.0f;
		public const float DEFAULT_Y = 384.0f;
		public const float DEFAULT_W = 560.0f;
		public const float DEFAULT_H = 116.0f;
		public const float DEFAULT_TEXT_SPEED = 0.03f;

		// YesNo.
		private const float YES_NO_X = 312.0f;
		private const float YES_NO_Y = 256.0f;
		private const float YES_NO_W = 160.0f;
		private const float YES_NO_H = 120.0f;
		/// <summary>
		/// Step between the two buttons: the No box sits at 312 + 176 = 488, the literal used for
		/// the No panel, its touch box and the No cursor.
		/// </summary>
		private const float YES_NO_INTERVAL_X = 176.0f;

		// デフォルトウェイト時間(Min/Max).
		private const float DEFAULT_WAIT_TIME_MIN = 0.5f;
		/// <summary>
		/// Installed by Open unless SetWaitTime ran first: input is accepted after 0.5 s and the
		/// message advances by itself after 5 s.
		/// </summary>
		private const float DEFAULT_WAIT_TIME_MAX = 5.0f;

		// 空白.
		private const float BLANK_W = 8.0f;
		private const float BLANK_H = 8.0f;

		public enum DispObjId
		{
			Invalid = -1,

			Spr_Bg = 0,		// メッセージウィンドウ背景.

			Panel_Main,		// メッセージウィンドウ.
			Panel_Face,		// 顔アイコン枠.
			Panel_Alert,	// メッセージウィンドウ(SystemAlert).
			Panel_Btn_Yes,	// ボタン(Yes).
			Panel_Btn_No,	// ボタン(No).

			Spr_Face,		// 顔アイコン.

			Spr_Btn_Yes,	// ボタン文字(Yes).
			Spr_Btn_No,		// ボタン文字(No).

			Anim_SkipIcon,	// 通常スキップアイコン.
			Anim_SkipIconAlert,	// 通常スキップアイコン(SystemAlert).

			Font_Main,		// フォント.
			Font_Alert,		// フォント(SystemAlert).

			Num
		}

		public enum Result
		{
			Invalid = -1,

			Decide = 0,
			Cancel,

			Num
		}

		public enum State
		{
			Invalid = -1,

			End = 0,
			Open,
			Close,
			Wait,
			SelectYesNo,
			WaitClose,

			Num
		}

		// スタティックメンバ.
		private static CMessageWindow s_Instance = null;
		/// <summary>
		/// Only a starting value: Vector2 is a struct, so SetInfo works on a copy and this static
		/// stays zero.
		/// </summary>
		private static Vector2 s_Work_Size1 = new Vector2();

		/// <summary>
		/// Step within the current Open or Close animation; ChangeState resets it to 0 on every
		/// transition.
		/// </summary>
		private int m_Phase = 0;

		private Telvefen.Lib.CDispObject[] m_DispObj = null;
		private CCursorFrame m_CursorFrame;

		private CMessageWindow.State m_State = State.Invalid;

		private Vector2 m_Pos = new Vector2();
		/// <summary>
		/// Added to m_Pos for the frame, face and skip icon. SetInfo sets x to minus half the width
		/// when centring, so m_Pos.x becomes the frame's centre.
		/// </summary>
		private Vector2 m_PosOffset = new Vector2();
		/// <summary>
		/// Text position relative to m_Pos alone, without m_PosOffset. It is kept at Open only if
		/// SetTextOffset was called beforehand; otherwise Open picks a default.
		/// </summary>
		private Vector2 m_PosOffsetText = new Vector2();
		private Vector2 m_Size = new Vector2();

		/// <summary>
		/// Current animated frame width and height; the frame is drawn only while both are above
		/// zero.
		/// </summary>
		private Telvefen.Lib.CFade m_FadeSizeW = new Telvefen.Lib.CFade();
		private Telvefen.Lib.CFade m_FadeSizeH = new Telvefen.Lib.CFade();
		/// <summary>
		/// One alpha shared by the text, face, face frame and skip icon.
		/// </summary>
		private Telvefen.Lib.CFade m_FadeTextAlpha = new Telvefen.Lib.CFade();
		/// <summary>
		/// Alpha for the dimming layer, both buttons and the cursor frame.
		/// </summary>
		private Telvefen.Lib.CFade m_FadeYesNo = new Telvefen.Lib.CFade();

		/// <summary>
		/// Durations of the width and height animations, set to 0.05 s by SetSize; the yes/no fade
		/// lasts their sum.
		/// </summary>
		private float m_FadeTimeW = 0.0f;
		private float m_FadeTimeH = 0.0f;

		/// <summary>
		/// Seconds since the last state change; Wait compares it with the min and max wait times.
		/// </summary>
		private float m_WaitTimer = 0.0f;
		private float m_WaitTimeMin = 0.0f;
		/// <summary>
		/// A negative min means Wait never advances on time or input; a negative max means no
		/// timeout.
		/// </summary>
		private float m_WaitTimeMax = 0.0f;

		/// <summary>
		/// Set by SetWaitTime and SetTextOffset respectively, read and cleared when Open starts.
		/// </summary>
		private bool m_bSetWaitTime = false;
		private bool m_bSetPosOffset = false;

		/// <summary>
		/// Delay in seconds before each character, not a rate; 0 shows the whole text as soon as
		/// Wait begins.
		/// </summary>
		private float m_TextSpeed = 0.0f;
		private float m_TextTimer = 0.0f;
		private float m_TextWaitTime = 0.0f;
		/// <summary>
		/// Characters revealed so far; OnRender passes this count to the font so only that prefix
		/// is drawn.
		/// </summary>
		private int m_CharaCount = 0;
		private int m_CharaNum = 0;

		private bool m_bYesNo = false;
		private bool m_bEnableSkip = true;
		private bool m_bAutoClose = true;
		private bool m_bEnableHoldSkip = true;
		private bool m_bSystemAlert = false;

		private CMessageWindow.Result m_Result = CMessageWindow.Result.Invalid;
		private CMessageWindow.CursorId m_Cursor = CMessageWindow.CursorId.Invalid;

		private bool m_bVisible = true;

		// コンストラクタ.
		public CMessageWindow()
		{

		}

		//----------------------------------
		// 継承関数.
		//----------------------------------

		public void OnInit()
		{
			// GetInstance returns the window that ran OnInit most recently.
			s_Instance = this;
			m_State = State.End;

			// Every slot is filled here, so later lookups by DispObjId find an object until
			// OnExit.
			m_DispObj = new Telvefen.Lib.CDispObject[ (int)DispObjId.Num ];
			for ( int i = 0; i < m_DispObj.Length; i++ )
			{
				m_DispObj[ i ] = new Telvefen.Lib.CDispObject();
			}

			// パネル.
			m_DispObj[ (int)DispObjId.Panel_Main ].OnInit_Panel( SpriteListId.System_Interface_High_2, PanelType.MessageWindow );
			m_DispObj[ (int)DispObjId.Panel_Face ].OnInit_Panel( SpriteListId.System_Interface_High_2, PanelType.CommonPanelA );
			m_DispObj[ (int)DispObjId.Panel_Alert ].OnInit_Panel( SpriteListId.System_SystemAlert_Spr_1, PanelType.MessageWindow );
			m_DispObj[ (int)DispObjId.Panel_Btn_Yes ].OnInit_Panel( SpriteListId.System_Interface_High_2, PanelType.CommonPanelB, YES_NO_X, YES_NO_Y, YES_NO_W, YES_NO_H );
			// x 488 = YES_NO_X + YES_NO_INTERVAL_X, matching the No cursor position computed in
			// ChangeCursor.
			m_DispObj[ (int)DispObjId.Panel_Btn_No ].OnInit_Panel( SpriteListId.System_Interface_High_2, PanelType.CommonPanelB, 488.0f, YES_NO_Y, YES_NO_W, YES_NO_H );
			m_DispObj[ (int)DispObjId.Panel_Btn_Yes ].SetVisible( false );
			m_DispObj[ (int)DispObjId.Panel_Btn_No ].SetVisible( false );

			// 背景.
			Telvefen.Lib.CDispObject disp_obj = m_DispObj[ (int)DispObjId.Spr_Bg ];
			// Full-screen dimming layer behind the yes/no buttons. It starts transparent, and
			// OnRender drives its alpha from m_FadeYesNo.
			disp_obj.OnInit_Sprite( SpriteListId.System_Interface_High_2, SpriteDataId.System_White_Interface );
			disp_obj.SetSize( 962.0f, 542.0f );
			disp_obj.SetColor( Telvefen.Lib.Utility.RGBA( 0.0f, 0.0f, 0.0f, 128.0f ) );
			disp_obj.SetAlpha( 0.0f );

			// 顔アイコン.
			m_DispObj[ (int)DispObjId.Spr_Face ].OnInit_Sprite( SpriteListId.System_Interface_High_2, SpriteDataId.IconValue_01 );
			m_DispObj[ (int)DispObjId.Spr_Face ].SetVisible( false );

			// Yes/No.
			m_DispObj[ (int)DispObjId.Spr_Btn_Yes ].OnInit_Sprite( SpriteListId.System_Interface_High_2, SpriteDataId.Title_Menu_Yes, 392.0f, 316.0f );
			m_DispObj[ (int)DispObjId.Spr_Btn_No ].OnInit_Sprite( SpriteListId.System_Interface_High_2, SpriteDataId.Title_Menu_No, 568.0f, 316.0f );
			m_DispObj[ (int)DispObjId.Spr_Btn_Yes ].SetVisible( false );
			m_DispObj[ (int)DispObjId.Spr_Btn_No ].SetVisible( false );

			// アイコン.
			m_DispObj[ (int)DispObjId.Anim_SkipIcon ].OnInit_Animation( SpriteListId.System_Interface_High_2, AnimDataId.MsgWnd_SkipIcon );
			m_DispObj[ (int)DispObjId.Anim_SkipIconAlert ].OnInit_Animation( SpriteListId.System_SystemAlert_Spr_2, AnimDataId.MsgWnd_SkipIcon );

			// フォント.
			m_DispObj[ (int)DispObjId.Font_Main ].OnInit_Font( FontType.S22, true );
			// A separate alert font lets SystemAlert text be measured and drawn with its own
			// sprite list, which OnRender assigns.
			m_DispObj[ (int)DispObjId.Font_Alert ].OnInit_Font( FontType.S22, true );

			// The window starts collapsed to zero size with invisible text.
			m_FadeSizeW.SetValue1( 0.0f );
			m_FadeSizeH.SetValue1( 0.0f );
			m_FadeTextAlpha.SetValue1( 0.0f );
			m_FadeYesNo.SetValue1( 0.0f );

			// カーソル.
			m_CursorFrame = new CCursorFrame();
			m_CursorFrame.OnInit( CCursorFrame.Type.Common, SpriteListId.System_Interface_High_2 );
			// The cursor frame stays invisible until the yes/no fade raises its alpha.
			m_CursorFrame.SetAlpha( 0.0f );
		}

		public void OnExit()
		{
			// Clears the static so GetInstance returns null after shutdown.
			s_Instance = null;

			for ( int i = 0; i < m_DispObj.Length; i++ )
			{
				if ( m_DispObj[ i ] != null )
				{
					m_DispObj[ i ].OnExit();
					m_DispObj[ i ] = null;
				}
			}
			m_DispObj = null;
		}

		public void OnUpdate()
		{
			// Nothing animates, reads input or advances while the window is ended.
			if ( IsEnd() == true )
			{
				return;
			}

			for ( int i = 0; i < m_DispObj.Length; i++ )
			{
				if ( m_DispObj[ i ] != null )
				{
					m_DispObj[ i ].OnUpdate();
				}
			}

			// Fades advance before the state handler runs, so IsEnd checks in the handlers see
			// this frame's progress.
			m_FadeSizeW.OnUpdate();
			m_FadeSizeH.OnUpdate();
			m_FadeTextAlpha.OnUpdate();
			m_FadeYesNo.OnUpdate();

			// Yes/No選択.
			if ( m_bYesNo == true )
			{
				// The cursor frame fades together with the buttons.
				m_CursorFrame.SetAlpha( m_FadeYesNo.GetValue( 0 ) );
				m_CursorFrame.OnUpdate();
			}

			// The WaitClose handler does nothing: the window stays shown until Close, Abort or
			// ChangeText moves it on.
			switch ( m_State )
			{
				case State.Open:		UpdateState_Open();			break;	// 開き中.
				case State.Close:		UpdateState_Close();		break;	// 閉じ中.
				case State.Wait:		UpdateState_Wait();			break;	// 文字表示中.
				case State.SelectYesNo:	UpdateState_SelectYesNo();	break;	// Yes/No選択中.
				case State.WaitClose:	UpdateState_CloseWait();	break;	// 閉じ待ち中.
			}
		}

		public void OnRender()
		{
			if ( m_bVisible == false )
			{
				return;
			}

			if ( IsEnd() == true )
			{
				return;
			}

			Telvefen.Lib.CAnimation skip_anim;
			Telvefen.Lib.CPanel panel_main;
			Telvefen.Lib.CFontObject font;
			// The alert variant swaps the panel, skip icon and font, and reassigns the font's
			// sprite list every frame.
			if ( m_bSystemAlert == false )
			{
				skip_anim = m_DispObj[ (int)DispObjId.Anim_SkipIcon ].GetAnimation();
				panel_main = m_DispObj[ (int)DispObjId.Panel_Main ].GetPanel();
				font = m_DispObj[ (int)DispObjId.Font_Main ].GetFont();
				font.SetSpriteListId( SpriteListId.System_Font24_High_2 );
			}
			else
			{
				skip_anim = m_DispObj[ (int)DispObjId.Anim_SkipIconAlert ].GetAnimation();
				panel_main = m_DispObj[ (int)DispObjId.Panel_Alert ].GetPanel();
				font = m_DispObj[ (int)DispObjId.Font_Alert ].GetFont();
				font.SetSpriteListId( SpriteListId.System_SystemAlert_Font24 );
			}

			// Yes/No.
			if ( m_bYesNo == true )
			{
				// The dimming layer and buttons are drawn before the message frame and text, so
				// those appear over them.
				float alpha = m_FadeYesNo.GetValue( 0 );
				m_DispObj[ (int)DispObjId.Spr_Bg ].SetAlpha( alpha );
				m_DispObj[ (int)DispObjId.Panel_Btn_Yes ].SetAlpha( alpha );
				m_DispObj[ (int)DispObjId.Panel_Btn_No ].SetAlpha( alpha );
				m_DispObj[ (int)DispObjId.Spr_Btn_Yes ].SetAlpha( alpha );
				m_DispObj[ (int)DispObjId.Spr_Btn_No ].SetAlpha( alpha );

				m_DispObj[ (int)DispObjId.Spr_Bg ].OnRender();
				m_DispObj[ (int)DispObjId.Panel_Btn_Yes ].OnRender();
				m_DispObj[ (int)DispObjId.Panel_Btn_No ].OnRender();
				m_DispObj[ (int)DispObjId.Spr_Btn_Yes ].OnRender();
				m_DispObj[ (int)DispObjId.Spr_Btn_No ].OnRender();
			}

			// メッセージ.
			if ( m_FadeSizeW.GetValue( 0 ) > 0.0f &&
				 m_FadeSizeH.GetValue( 0 ) > 0.0f )
			{
				float w = m_FadeSizeW.GetValue( 0 );
				float h = m_FadeSizeH.GetValue( 0 );

				// Keeps the growing frame centred in its target rect. Example: m_Size.x 316 with w
				// 100 gives x = left + (316 - 100) * 0.5 = left + 108.
				float x = ( m_Pos.x + m_PosOffset.x ) + ( ( m_Size.x - w ) * 0.5f );
				float y = ( m_Pos.y + m_PosOffset.y ) + ( ( m_Size.y - h ) * 0.5f );

				panel_main.SetPos( x, y );
				panel_main.SetSize( w, h );
				panel_main.OnRender();
			}

			// メッセージ枠.
			if ( m_DispObj[ (int)DispObjId.Spr_Face ].IsVisible() == true )
			{
				Telvefen.Lib.CPanel panel = m_DispObj[ (int)DispObjId.Panel_Face ].GetPanel();
				// The face frame is 104 square at +6, so it spans 6 to 110 from the frame's left
				// edge.
				panel.SetPos( ( m_Pos.x + m_PosOffset.x ) + 6.0f, ( m_Pos.y + m_PosOffset.y ) + 6.0f );
				panel.SetSize( 104.0f, 104.0f );
				panel.SetAlpha( m_FadeTextAlpha.GetValue( 0 ) );
				panel.OnRender();
			}

			// メッセージ.
			if ( m_FadeTextAlpha.GetValue( 0 ) > 0.0f )
			{
				// Text ignores m_PosOffset. Only the first m_CharaCount characters are drawn.
				float x = m_Pos.x + m_PosOffsetText.x;
				float y = m_Pos.y + m_PosOffsetText.y;
				float a = m_FadeTextAlpha.GetValue( 0 );
				font.SetPos( x, y );
				font.SetAlpha( a );
				font.OnRender( m_CharaCount );
			}

			// メッセージ枠.
			if ( m_FadeTextAlpha.GetValue( 0 ) > 0.0f )
			{
				Telvefen.Lib.CSpriteSimple face = m_DispObj[ (int)DispObjId.Spr_Face ].GetSprite();
				face.SetPos( ( m_Pos.x + m_PosOffset.x ) + 10.0f, ( m_Pos.y + m_PosOffset.y ) + 10.0f );
				face.SetAlpha( m_FadeTextAlpha.GetValue( 0 ) );
				face.OnRender();
			}

			// 次表示可能状態.
			if ( IsEnableSkip( true ) == true )
			{
				skip_anim.SetPos( ( m_Pos.x + m_PosOffset.x ) + m_Size.x + 4.0f, ( m_Pos.y + m_PosOffset.y ) + m_Size.y - 24.0f, 0.0f );
				skip_anim.SetAlpha( m_FadeTextAlpha.GetValue( 0 ) );
				skip_anim.OnRender();
			}

			// Rendered in every state; its alpha stays 0 outside yes/no, so it is not seen then.
			m_CursorFrame.OnRender();
		}

		//----------------------------------
		// 関数.
		//----------------------------------

		// 開く.
		public void Open()
		{
			ChangeState( State.Open );
		}

		// 閉じる.
		public void Close()
		{
			ChangeState( State.Close );
		}

		// 中断.
		public void Abort()
		{
			// Skips the closing animation: End runs Clear at once, discarding text and setup.
			ChangeState( State.End );
		}

		// 内容変更.
		public void ChangeText( string text )
		{
			// Re-entering Wait restarts the reveal from 0 (unless speed is 0) and zeroes
			// m_WaitTimer. From WaitClose this chains a new page without reopening.
			SetText( text );
			ChangeState( State.Wait );
		}

		public static CMessageWindow GetInstance()
		{
			return s_Instance;
		}

		// 情報設定.
		public void SetInfo( float x, float y, string str, bool bCenteringW )
		{
			// Vector2 is a struct, so this is a local copy filled by ref below.
			Vector2 size = s_Work_Size1;
			Telvefen.Lib.CFontObject font = m_DispObj[ (int)((m_bSystemAlert == false) ? DispObjId.Font_Main : DispObjId.Font_Alert) ].GetFont();
			// Measures with whichever font is active, so m_bSystemAlert must already be set before
			// this call.
			font.GetStringSize( ref size, 1.0f, 0.0f, str );

			// マージン追加.
			size.x += 16.0f;
			size.y += 16.0f;
			SetSize( size.x, size.y );
			SetPos( x, y );

			if ( bCenteringW == true )
			{
				// Example: text measured 300 wide gives size.x 316 and offset -158, centring the
				// frame on x.
				m_PosOffset.x = -size.x * 0.5f;
			}
			else
			{
				m_PosOffset.x = 0.0f;
			}
			m_PosOffset.y = 0.0f;

			// 文字位置初期化.
			if ( bCenteringW == true )
			{
				// When not centred, the text offset is left as it is, so Open supplies its
				// default.
				SetTextOffset( 0.0f, 8.0f );
			}

			// 文字情報.
			SetCenteringW( bCenteringW );
			SetText( str );
		}

		// アラート設定.
		public void SetAlert( float x, float y, string str )
		{
			// Alerts show no face, centre their text and ignore a held touch or button, so holding
			// cannot dismiss them.
			SetFace( SpriteDataId.Invalid );

			// 情報設定.
			SetInfo( x, y, str, true );
			SetEnableHoldSkipFlag( false );
		}
		public void SetAlert( string str )
		{
			SetAlert( 480.0f, 270.0f, str );
		}

		// システム用アラート設定.
		public void SetSystemAlert( string str )
		{
			// Set before SetInfo so measuring, centring and SetText all use the alert font.
			m_bSystemAlert = true;

			SetFace( SpriteDataId.Invalid );

			// 情報設定.
			SetInfo( 480.0f, 270.0f, str, true );

			// ウェイト時間.
			SetWaitTime( 1.0f, -1.0f );

			SetEnableHoldSkipFlag( false );
			SetAutoCloseFlag( false );
		}

		// 位置設定.
		public void SetPos( float x, float y )
		{
			m_Pos.x = x;
			m_Pos.y = y;
		}

		// テキストのオフセット位置設定.
		public void SetTextOffset( float x, float y )
		{
			m_PosOffsetText.x = x;
			m_PosOffsetText.y = y;
			// Read at the next Open; without this flag Open overwrites the offset.
			m_bSetPosOffset = true;
		}

		// サイズ設定.
		public void SetSize( float w, float h )
		{
			m_Size.x = w;
			m_Size.y = h;

			// 変化時間.
			m_FadeTimeW = 0.05f;
			m_FadeTimeH = 0.05f;
		}

		// 文字設定.
		public void SetText( string str )
		{
			Telvefen.Lib.CFontObject font = m_DispObj[ (int)((m_bSystemAlert == false) ? DispObjId.Font_Main : DispObjId.Font_Alert) ].GetFont();
			font.SetText( str );
			// The reveal limit is the font's character count for the string, not the string
			// length.
			m_CharaNum = font.GetFont().GetCharaNum( str );
		}

		// 顔設定.
		public void SetFace( SpriteDataId sd_id )
		{
			// Invalid hides the face, and Open then starts the text at x 8 instead of 116.
			bool visible = ( sd_id != SpriteDataId.Invalid );
			Telvefen.Lib.CSpriteSimple face = m_DispObj[ (int)DispObjId.Spr_Face ].GetSprite();
			if ( visible == true )
			{
				face.SetFromSpriteDataId( sd_id );
			}
			face.SetVisible( visible );
		}

		// Yes/No確認設定.
		public void SetYesNo( string text, CursorId cursor, bool bAutoClose = false )
		{
			// Resetting m_Cursor stops ChangeCursor below from returning early, so the initial
			// cursor is always placed.
			m_Result = Result.Invalid;
			m_Cursor = CursorId.Invalid;

			m_bYesNo = true;

			// メッセージ表示設定.
			SetAlert( 480.0f, 142.0f, text );
			// Also stops Open from installing the 0.5/5 s defaults; Open then moves to SelectYesNo
			// rather than Wait.
			SetWaitTime( -1.0f, -1.0f );
			SetAutoCloseFlag( bAutoClose );
			SetEnableSkip( false );

			m_DispObj[ (int)DispObjId.Spr_Bg ].SetVisible( true );
			m_DispObj[ (int)DispObjId.Panel_Btn_Yes ].SetVisible( true );
			m_DispObj[ (int)DispObjId.Panel_Btn_No ].SetVisible( true );
			m_DispObj[ (int)DispObjId.Spr_Btn_Yes ].SetVisible( true );
			m_DispObj[ (int)DispObjId.Spr_Btn_No ].SetVisible( true );

			// デフォルトポジション.
			ChangeCursor( cursor, true );
		}

		// テキスト速度設定.
		public void SetTextSpeed( float speed )
		{
			// A smaller value reveals faster. Example: 0.03 becomes 0.015 for en, twice as fast;
			// jp and other languages keep the value.
			switch ( CConfigData.GetInstance().GetLanguageId() )
			{
				case Telvefen.Lib.LanguageId.jp:speed *= 1.0f;	break;
				case Telvefen.Lib.LanguageId.en:speed *= 0.5f;	break;
			}

			m_TextSpeed = speed;
		}

		// 中央合わせ設定.
		public void SetCenteringW( bool bFlag )
		{
			Telvefen.Lib.CFontObject font = m_DispObj[ (int)((m_bSystemAlert == false) ? DispObjId.Font_Main : DispObjId.Font_Alert) ].GetFont();
			font.SetCenteringW( bFlag );
		}

		// スキップ設定.
		public void SetEnableSkip( bool bFlag )
		{
			m_bEnableSkip = bFlag;
		}

		// 自動で閉じるかフラグ設定.
		public void SetAutoCloseFlag( bool bFlag )
		{
			m_bAutoClose = bFlag;
		}

		// 非タッチスキップフラグ設定.
		// ※タッチ押しっぱなしでスキップ.
		public void SetEnableHoldSkipFlag( bool bFlag )
		{
			m_bEnableHoldSkip = bFlag;
		}

		// ウェイト時間設定.
		public void SetWaitTime( float min, float max = -1.0f )
		{
			// Must be called before Open, which otherwise replaces both values with the defaults.
			m_WaitTimeMin = min;
			m_WaitTimeMax = max;
			m_bSetWaitTime = true;
		}

		// 表示フラグ設定.
		public void SetVisible( bool bVisible )
		{
			m_bVisible = bVisible;
		}

		//----------------------------------
		// 取得関数.
		//----------------------------------

		// 動作終了かどうか.
		public bool IsEnd()
		{
			return ( m_State == State.End );
		}

		// 文字表示完了待ちかどうか.
		public bool IsWait()
		{
			// A pending yes/no choice also counts as waiting.
			return ( m_State == State.Wait ||
					 m_State == State.SelectYesNo );
		}

		// 閉じるのを待っているかどうか.
		public bool IsWaitClose()
		{
			return ( m_State == State.WaitClose );
		}

		// 結果取得.
		public Result GetResult()
		{
			// Invalid until a choice is made in SelectYesNo; SetYesNo resets it.
			return m_Result;
		}

		// カーソルID取得.
		public CursorId GetCursorId()
		{
			return m_Cursor;
		}

		//----------------------------------
		// 便利関数.
		//----------------------------------

		// クリア.
		private void Clear()
		{
			// Runs on entering End. It resets layout, text, reveal counters and the behaviour
			// flags, but leaves the wait times, the two "set" flags, m_Result, m_Cursor and
			// m_bVisible as they were.
			m_Pos.x = 0.0f;
			m_Pos.y = 0.0f;
			m_PosOffset.x = 0.0f;
			m_PosOffset.y = 0.0f;
			m_PosOffsetText.x = 0.0f;
			m_PosOffsetText.y = 0.0f;
			m_Size.x = 0.0f;
			m_Size.y = 0.0f;

			// フォント初期化.
			m_DispObj[ (int)DispObjId.Font_Main ].GetFont().Clear();
			m_DispObj[ (int)DispObjId.Font_Alert ].GetFont().Clear();

			m_DispObj[ (int)DispObjId.Spr_Face ].SetVisible( false );
			m_DispObj[ (int)DispObjId.Spr_Bg ].SetVisible( false );
			m_DispObj[ (int)DispObjId.Panel_Btn_Yes ].SetVisible( false );
			m_DispObj[ (int)DispObjId.Panel_Btn_No ].SetVisible( false );
			m_DispObj[ (int)DispObjId.Spr_Btn_Yes ].SetVisible( false );
			m_DispObj[ (int)DispObjId.Spr_Btn_No ].SetVisible( false );

			m_TextSpeed = 0.0f;
			m_TextTimer = 0.0f;
			m_TextWaitTime = 0.0f;
			m_CharaCount = 0;
			m_CharaNum = 0;

			m_bEnableSkip = true;
			m_bAutoClose = true;
			m_bEnableHoldSkip = true;
			m_bYesNo = false;
			m_bSystemAlert = false;
		}

		// 状態を変更.
		private void ChangeState( State state )
		{
			Telvefen.Lib.CVirtualPad vpad;

			// 終了.
			switch ( m_State )
			{
				// Yes/No選択.
				case State.SelectYesNo:
					// Leaving SelectYesNo removes the Yes/No touch boxes so later touches in those
					// areas no longer register.
					vpad = Telvefen.Lib.CVirtualPad.GetInstance();
					vpad.ClearButtonData( Telvefen.Lib.BtnId.Yes );
					vpad.ClearButtonData( Telvefen.Lib.BtnId.No );
					break;

				// 何もしない.
				case State.End:
				case State.Open:
				case State.Close:
				case State.Wait:
				case State.WaitClose:
					break;
			}

			// Every transition restarts the phase counter and the wait timer.
			m_State = state;
			m_Phase = 0;
			m_WaitTimer = 0.0f;

			// 開始.
			switch ( state )
			{
				// 終了.
				case State.End:
					Clear();
					break;

				// 開き始め.
				case State.Open:
					m_FadeSizeW.SetValue1( 0.0f );
					// Height starts at 12, so opening shows a thin strip widening before it grows
					// taller.
					m_FadeSizeH.SetValue1( 12.0f );
					m_FadeTextAlpha.SetValue1( 0.0f );

					// デフォルトのオフセット位置設定.
					if ( m_bSetPosOffset == false )
					{
						if ( m_DispObj[ (int)DispObjId.Spr_Face ].IsVisible() == true )
						{
							// 顔ありの文字開始.
							SetTextOffset( DEFAULT_H, 8.0f );
						}
						else
						{
							// 顔なしの文字開始.
							SetTextOffset( 8.0f, 8.0f );
						}
					}
					// Clearing the flag makes the next Open choose a default again unless
					// SetTextOffset is called again.
					m_bSetPosOffset = false;

					// デフォルトウェイト時間設定.
					if ( m_bSetWaitTime == false )
					{
						m_WaitTimeMin = DEFAULT_WAIT_TIME_MIN;
						m_WaitTimeMax = DEFAULT_WAIT_TIME_MAX;
					}
					m_bSetWaitTime = false;

					// 文字表示速度.
					SetTextWaitTime();

					// Open always makes the window visible again, undoing SetVisible(false).
					m_bVisible = true;
					break;

				// 閉じ始め.
				case State.Close:
					// Closing starts from full size and opaque text, even if the open animation
					// was not finished.
					m_FadeSizeW.SetValue1( m_Size.x );
					m_FadeSizeH.SetValue1( m_Size.y );
					m_FadeTextAlpha.SetValue1( 1.0f );
					break;

				// 表示中終了後.
				case State.Wait:
					// With speed 0 the whole text appears at once; otherwise the reveal starts
					// from nothing.
					if ( m_TextSpeed == 0.0f )
					{
						m_CharaCount = m_CharaNum;
					}
					else
					{
						m_CharaCount = 0;
					}
					break;

				// Yes/No.
				case State.SelectYesNo:
					vpad = Telvefen.Lib.CVirtualPad.GetInstance();
					vpad.ClearButtonData( Telvefen.Lib.BtnId.Yes );
					vpad.ClearButtonData( Telvefen.Lib.BtnId.No );
					// Touch boxes use the same rects as the button panels.
					vpad.SetButtonData_Box( Telvefen.Lib.BtnId.Yes, YES_NO_X, YES_NO_Y, YES_NO_W, YES_NO_H );
					vpad.SetButtonData_Box( Telvefen.Lib.BtnId.No, 488.0f, YES_NO_Y, YES_NO_W, YES_NO_H );
					break;

				// 待機中.
				case State.WaitClose:
					break;
			}
		}

		// 開き中.
		private void UpdateState_Open()
		{
			switch ( m_Phase )
			{
				// Yes/No.
				case 0:
					if ( m_bYesNo == true )
					{
						// Started together with the width animation and lasting both durations, so
						// it ends with the height growth.
						m_FadeYesNo.StartFade_Time1( m_FadeTimeW + m_FadeTimeH, 1.0f );
					}
					m_FadeSizeW.StartFade_Time1( m_FadeTimeW, m_Size.x );
					m_Phase++;
					break;

				// 横の終了待ち.
				case 1:
					if ( m_FadeSizeW.IsEnd() == true )
					{
						m_FadeSizeH.StartFade_Time1( m_FadeTimeH, m_Size.y );
						m_Phase++;
					}
					break;

				// 開き終了待ち.
				case 2:
					// Text starts fading in only when the frame is full height and the yes/no fade
					// is done.
					if ( m_FadeSizeH.IsEnd() == true &&
						 m_FadeYesNo.IsEnd() == true )
					{
						m_FadeTextAlpha.StartFade_Time1( 0.1f, 1.0f );
						m_Phase++;
					}
					break;

				// 文字表示終了待ち.
				case 3:
					if ( m_FadeTextAlpha.IsEnd() == true )
					{
						if ( m_bYesNo == true )
						{
							ChangeState( State.SelectYesNo );
						}
						else
						{
							ChangeState( State.Wait );
						}
					}
					break;
			}
		}

		// 閉じ中.
		private void UpdateState_Close()
		{
			switch ( m_Phase )
			{
				// 折り始め.
				case 0:
					// Closing reverses opening: text fades out over 0.1 s, height shrinks to 12,
					// then width to 0.
					m_FadeTextAlpha.StartFade_Time1( 0.1f, 0.0f );
					m_Phase++;
					break;

				// 折り始め.
				case 1:
					if ( m_FadeTextAlpha.IsEnd() == true )
					{
						if ( m_bYesNo == true )
						{
							m_FadeYesNo.StartFade_Time1( m_FadeTimeW + m_FadeTimeH, 0.0f );
						}
						m_FadeSizeH.StartFade_Time1( m_FadeTimeH, 12.0f );
						m_Phase++;
					}
					break;

				// 横の終了待ち.
				case 2:
					if ( m_FadeSizeH.IsEnd() == true )
					{
						m_FadeSizeW.StartFade_Time1( m_FadeTimeW, 0.0f );
						m_Phase++;
					}
					break;

				// 横の終了待ち.
				case 3:
					// End (and Clear) runs only after the width and yes/no fades both finish.
					if ( m_FadeSizeW.IsEnd() == true &&
						 m_FadeYesNo.IsEnd() == true )
					{
						ChangeState( State.End );
					}
					break;
			}
		}

		// ウェイト中.
		private void UpdateState_Wait()
		{
			// The timer includes time spent revealing, so the min wait counts from entering Wait,
			// not from the last character.
			float frame_time = Telvefen.Lib.CSystem.GetInstance().GetFrameTime();
			m_WaitTimer += frame_time;

			// 文字表示.
			if ( m_CharaCount < m_CharaNum )
			{
				bool bSkip = false;
				// Skipping mid-reveal needs skip enabled and the min wait elapsed, but not all
				// characters shown.
				if ( IsEnableSkip( false ) == true )
				{
					if ( IsInput() == true )
					{
						bSkip = true;
					}
				}

				m_TextTimer += frame_time;
				// Each step zeroes the timer, so a frame reveals one character unless the next
				// delay is 0 or less. Example: a 0.05 s frame with a 0.03 s delay still reveals
				// one character, and the extra 0.02 s is dropped.
				while ( true )
				{
					// 表示完了したら抜け.
					if ( m_CharaCount >= m_CharaNum )
					{
						// Finishing the reveal goes through the skip block, which also zeroes the
						// timer.
						bSkip = true;
						break;
					}

					// 次文字ウェイト時間。
					if ( m_TextTimer < m_TextWaitTime )
					{
						break;
					}

					m_TextTimer = 0.0f;
					m_CharaCount++;
					SetTextWaitTime();
				}

				// スキップ処理.
				if ( bSkip == true )
				{
					m_CharaCount = m_CharaNum;
					m_TextTimer = 0.0f;
				}
			}
			else
			{
				// With a negative min, a fully shown message stays in Wait until ChangeText, Close
				// or Abort is called.
				if ( m_WaitTimeMin >= 0.0f )
				{
					if ( m_WaitTimer >= m_WaitTimeMin )
					{
						bool bSkip = false;
						if ( m_WaitTimeMax >= 0.0f )
						{
							// The timeout forces an advance even when skip is disabled.
							if ( m_WaitTimer >= m_WaitTimeMax )
							{
								bSkip = true;
							}
						}

						if ( IsEnableSkip( true ) == true )
						{
							if ( IsInput() == true )
							{
								bSkip = true;
							}
						}

						if ( bSkip == true )
						{
							if ( m_bAutoClose == true )
							{
								ChangeState( State.Close );
							}
							else
							{
								ChangeState( State.WaitClose );
							}
						}
					}
				}
			}
		}

		// Yes/No選択中.
		private void UpdateState_SelectYesNo()
		{
			// The question text is always fully shown while choosing.
			m_CharaCount = m_CharaNum;
			CursorId cursor = CursorId.Invalid;
			bool bDecide = false;
			bool bCancel = false;

			Telvefen.Lib.CTouch touch = Telvefen.Lib.CTouch.GetInstance();
			Telvefen.Lib.CVirtualPad vpad = Telvefen.Lib.CVirtualPad.GetInstance();

			// While a touch is on or just released, pad buttons are ignored this frame. Only a
			// release inside the Yes or No box counts; other touches do nothing.
			if ( touch.IsOn() == true || touch.IsRelease() == true )
			{
				if ( vpad.IsRelease( Telvefen.Lib.BtnId.Yes, false ) == true )
				{
					cursor = CursorId.Yes;
					bDecide = true;
				}
				else if ( vpad.IsRelease( Telvefen.Lib.BtnId.No, false ) == true )
				{
					cursor = CursorId.No;
					bDecide = true;
				}
			}
			else if ( vpad.IsTrigger( Telvefen.Lib.BtnId.Decide ) == true )
			{
				bDecide = true;
			}
			else if ( vpad.IsTrigger( Telvefen.Lib.BtnId.Cancel ) == true )
			{
				bCancel = true;
			}
			else if ( vpad.IsTrigger( Telvefen.Lib.BtnId.DLL, Telvefen.Lib.BtnId.ALL ) == true )
			{
				// Left picks Yes and right picks No, moving the cursor without deciding.
				cursor = CursorId.Yes;
			}
			else if ( vpad.IsTrigger( Telvefen.Lib.BtnId.DLR, Telvefen.Lib.BtnId.ALR ) == true )
			{
				cursor = CursorId.No;
			}

			// 次のカーソル位置に.
			if ( cursor != CursorId.Invalid )
			{
				ChangeCursor( cursor, false );
			}

			// 決定処理.
			if ( bDecide == true )
			{
				// Deciding on No becomes a Cancel, so Result.Decide means Yes. A decide with an
				// Invalid cursor stays a Decide.
				switch ( m_Cursor )
				{
					case CursorId.Yes:
						break;

					case CursorId.No:
						bDecide = false;
						bCancel = true;
						break;
				}
			}
			if( bDecide == true ||
				bCancel == true )
			{
				m_Result = bDecide ? Result.Decide : Result.Cancel;
				if ( m_bAutoClose == true )
				{
					ChangeState( State.Close );
				}
				else
				{
					ChangeState( State.WaitClose );
				}
			}

			// SE
			Telvefen.Lib.CSoundMan sound = Telvefen.Lib.CSoundMan.GetInstance();
			// A touch that also moves the cursor plays the cursor sound in ChangeCursor as well as
			// this one.
			if ( bDecide == true )
			{
				sound.PlaySe( SeId.Decide_1, 1.0f );
			}
			else if ( bCancel == true )
			{
				sound.PlaySe( SeId.Cancel_1, 1.0f );
			}
		}

		// 閉じるの待ち中.
		private void UpdateState_CloseWait()
		{

		}

		// カーソル変更.
		private void ChangeCursor( CursorId cursor, bool bNow )
		{
			// Re-selecting the current cursor does nothing and plays no sound.
			if ( cursor == m_Cursor )
			{
				return;
			}

			m_Cursor = cursor;

			float cursor_x = 0.0f;
			float cursor_y = 0.0f;
			float cursor_w = 0.0f;
			float cursor_h = 0.0f;
			switch ( cursor )
			{
				case CursorId.Yes:
				case CursorId.No:
					// Example: Yes (0) gives 312 and No (1) gives 312 + 176 = 488. Invalid leaves
					// the frame at zero position and size.
					cursor_x = YES_NO_X + ( YES_NO_INTERVAL_X * (int)cursor );
					cursor_y = YES_NO_Y;
					cursor_w = YES_NO_W;
					cursor_h = YES_NO_H;
					break;
			}

			m_CursorFrame.StartChange_Pos( cursor_x, cursor_y, bNow );
			m_CursorFrame.StartChange_Size( cursor_w, cursor_h, bNow );

			// Sound plays only for cursor moves made by the player, not for the initial placement.
			if ( bNow == false )
			{
				Telvefen.Lib.CSoundMan.GetInstance().PlaySe( SeId.Cursor_1, 1.0f );
			}
		}

		// スキップ入力.
		private bool IsInput()
		{
			// A fresh touch or a Decide or Cancel press always counts as input; repeats from a
			// held input count only while hold skip is enabled.
			if ( Telvefen.Lib.CTouch.GetInstance().IsTrigger() == true ||
				 Telvefen.Lib.CVirtualPad.GetInstance().IsTrigger( Telvefen.Lib.BtnId.Decide ) == true ||
				 Telvefen.Lib.CVirtualPad.GetInstance().IsTrigger( Telvefen.Lib.BtnId.Cancel ) == true )
			{
				return true;
			}

			// タッチ押しっぱなし.
			if ( m_bEnableHoldSkip == true )
			{
				if ( Telvefen.Lib.CTouch.GetInstance().IsOnRepeat() == true ||
					 Telvefen.Lib.CVirtualPad.GetInstance().IsOnRepeat( Telvefen.Lib.BtnId.Decide ) == true ||
					 Telvefen.Lib.CVirtualPad.GetInstance().IsOnRepeat( Telvefen.Lib.BtnId.Cancel ) == true )
				{
					return true;
				}
			}

			return false;
		}

		// 次表示可能か.
		private bool IsEnableSkip( bool bCheckCharaNum )
		{
			// All three checks must pass: skip enabled, all characters shown when requested, and
			// the min wait elapsed (skipped when min is negative).
			if ( m_bEnableSkip == false )
			{
				return false;
			}

			if ( bCheckCharaNum == true )
			{
				if ( m_CharaCount < m_CharaNum )
				{
					return false;
				}
			}

			if ( m_WaitTimeMin >= 0.0f )
			{
				if ( m_WaitTimer < m_WaitTimeMin )
				{
					return false;
				}
			}

			return true;
		}

		// 次文字表示速度.
		private void SetTextWaitTime()
		{
			// Past the last character there is no next delay to compute.
			if ( m_CharaCount >= m_CharaNum )
			{
				return;
			}

			Telvefen.Lib.CFontObject font = m_DispObj[ (int)((m_bSystemAlert == false) ? DispObjId.Font_Main : DispObjId.Font_Alert) ].GetFont();
			string str = font.GetText();
			Telvefen.Lib.CFont.FontDataType type = font.GetFont().GetFontDataTypeFromIndex( str, m_CharaCount );

			if ( type == Telvefen.Lib.CFont.FontDataType.Wait )
			{
				// Characters the font reports as Wait type hold for 0.25 s whatever the text
				// speed.
				m_TextWaitTime = 0.25f;
			}
			else
			{
				m_TextWaitTime = m_TextSpeed;
			}
		}
	}
}
