/*
 * Shows a pop-up panel for each achievement unlocked, one at a time. RequestUnlock rejects ids
 * that are already unlocked or already queued, and pushes new ones onto the front of an array.
 * OnUpdate's state machine takes requests from the back, so they display in arrival order. Each
 * display goes Idle (start delay), Branch (mark unlocked, play a sound, lay out the panel), Open,
 * Wait and Close, then returns to Branch for the next request. OnInit must run before OnUpdate or
 * OnRender, and the single instance is reached through CreateInstance and GetInstance.
 */
using System;
using Telvefen;
using Telvefen.Lib;
using UnityEngine;
using Math = Telvefen.Lib.Math;

namespace Telvefen.Lib {

public class CAchievementMan {

	/// <summary>
	/// Seconds Idle waits after the latest request before the first panel opens. Each RequestUnlock
	/// resets this countdown, so a burst of requests starts 0.5 s after the last one.
	/// </summary>
	const float	BEGIN_WAIT_TIME = 0.5f;
	/// <summary>
	/// Seconds a fully opened panel stays up before it starts closing.
	/// </summary>
	const float WAIT_TIME = 2.0f;

	private State m_State = State.Invalid;
	private float m_Timer;
	private AchievementId m_AchievementId = AchievementId.Invalid;

	private CPanelEx m_Panel;
	private CDispObject m_Spr;
	private CDispObject m_FontName;
	private CDispObject m_FontText1;
	private CDispObject m_FontText2;

	/// <summary>
	/// Pending ids. Index 0 is the newest and index m_RequestUnlockNum - 1 the oldest; slots past
	/// the count hold Invalid.
	/// </summary>
	private AchievementId[] m_RequestUnlockArray;
	private int m_RequestUnlockNum;

	private static CAchievementMan s_Instance = null;

	// =======================
	// コンストラクタ
	public CAchievementMan() {

		// The queue starts with room for 7 requests. RequestUnlock grows the array when more
		// requests are pending than that.
		m_RequestUnlockArray = new AchievementId[ 7 ];
		for( int i = 0; i < m_RequestUnlockArray.Length; i++ ){
			m_RequestUnlockArray[ i ] = AchievementId.Invalid;
		}

		// アイドル状態に移行する
		ChangeState( State.Idle );
	}

	// =======================
	// 初期化と終了処理
	public void OnInit( SpriteListId slIdPanel, SpriteListId slIdSpr, SpriteListId slIdFont, PanelType panelType, FontType fontType ) {

		// パネル
		m_Panel = new CPanelEx();
		m_Panel.OnInit( panelType, slIdPanel, CPanelEx.ActionType.Bound );

		// アイコン画像
		m_Spr = new CDispObject();
		m_Spr.OnInit_Sprite( slIdSpr, SpriteDataId.Invalid, 0, 0 );

		// テキスト
		m_FontName = new CDispObject();
		m_FontName.OnInit_Font( slIdFont, fontType, true, 0, 0, true, true, false );

		m_FontText1 = new CDispObject();
		m_FontText1.OnInit_Font( slIdFont, fontType, true, 0, 0, true, true, false );
		m_FontText1.SetText( CDBParam.GetText( TextId.Achievement_DialogText_01 ) );

		m_FontText2 = new CDispObject();
		m_FontText2.OnInit_Font( slIdFont, fontType, true, 0, 0, true, true, false );
		m_FontText2.SetText( CDBParam.GetText( TextId.Achievement_DialogText_03 ) );
	}

	public void OnExit() {

	}

	public void OnUpdate() {
		m_Panel.OnUpdate();
		m_Spr.OnUpdate();
		m_FontName.OnUpdate();
		m_FontText1.OnUpdate();
		m_FontText2.OnUpdate();

		switch( m_State ) {
			case State.Idle: {
					// The timer is clamped to 0, so the move to Branch happens on the following
					// frame, not this one.
					if( m_Timer > 0 ) {
						m_Timer -= CSystem.GetInstance().GetFrameTime();
						m_Timer = Mathf.Max( m_Timer, 0 );
					}else if( m_RequestUnlockNum > 0 ) {
						// リクエストがあるなら立ち上げを始める
						ChangeState( State.Branch );
					}
					break;
				}
			case State.Branch: {
					if( m_RequestUnlockNum > 0 ) {
						// 要求があった実績表示をセットアップ
						m_AchievementId = m_RequestUnlockArray[ m_RequestUnlockNum - 1 ];
						Setup( m_AchievementId );
						// 消化済みクリア
						m_RequestUnlockArray[ m_RequestUnlockNum - 1 ] = AchievementId.Invalid;
						m_RequestUnlockNum--;

						// If the id was unlocked after it was queued, the state stays Branch and
						// the next frame moves on to the next request without opening a panel.
						bool bUnlock = CPlayData.GetInstance().IsUnlockedAchievement( m_AchievementId );
						if( !bUnlock ) {
							// 解除状態へ
							CPlayData.GetInstance().SetAchievementState( m_AchievementId, AchievementState.Unlock );

							// This overload reads 0.2 as a delay, so the sound starts 0.2 s after
							// the panel begins opening; 1 is the volume.
							CSoundMan.GetInstance().PlaySe( SeId.UnlockAchievement, 1f, 0.2f );

							// 開く
							ChangeState( State.Open );
						}
					}else {
						// 要求がないならアイドルへ移行
						ChangeState( State.Idle );
					}
					break;
				}
			case State.Open: {
					if( !m_Panel.IsBusy() ) {
						// 開き終わったので待機開始
						ChangeState( State.Wait );
					}
					break;
				}
			case State.Wait: {
					m_Timer -= CSystem.GetInstance().GetFrameTime();
					if( m_Timer <= 0 ) {
						// 指定時間待機が終了したので閉じる
						ChangeState( State.Close );
					}
					break;
				}
			case State.Close: {
					// Going back to Branch rather than Idle shows the rest of the queue back to
					// back, without the start delay.
					if( !m_Panel.IsBusy() ) {
						// 閉じ終わったので分岐へ
						ChangeState( State.Branch );
					}
					break;
				}
		}
	}

	public void OnRender() {
		// The icon and text take the panel's object alpha every frame, so they fade in and out
		// with the panel's open and close animation.
		m_Spr.SetAlpha( m_Panel.GetObjectAlpha() );
		m_FontName.SetAlpha( m_Panel.GetObjectAlpha() );
		m_FontText1.SetAlpha( m_Panel.GetObjectAlpha() );
		m_FontText2.SetAlpha( m_Panel.GetObjectAlpha() );

		m_Panel.OnRender();
		m_Spr.OnRender();
		m_FontName.OnRender();
		m_FontText1.OnRender();
		m_FontText2.OnRender();
	}

	/// <summary>
	/// Returns false when the id is already unlocked or already queued, and true when it was added.
	/// </summary>
	public bool RequestUnlock( AchievementId achievementId ) {

		// まだ解除されていないかチェックする
		bool bUnlock = CPlayData.GetInstance().IsUnlockedAchievement( achievementId );
		if( bUnlock ) {
			return false;
		}

		// 同じものが待ち行列に無いかチェックする
		for( int i = 0; i < m_RequestUnlockNum; i++ ) {
			if( m_RequestUnlockArray[ i ] == achievementId ) {
				return false;
			}
		}

		// 待ち行列に押し込む
		if( m_RequestUnlockNum >= m_RequestUnlockArray.Length ) {
			// Doubling: the eighth pending request grows the array from 7 to 14 slots.
			Array.Resize( ref m_RequestUnlockArray, m_RequestUnlockArray.Length * 2 );
		}
		// Shifts every pending entry up one slot, working from the highest index down so nothing
		// is overwritten, which frees index 0. With [B, A] pending, adding C gives [C, B, A], and
		// A is still taken first.
		for( int i = 0; i < m_RequestUnlockNum; i++ ) {
			int index = m_RequestUnlockNum - i;
			m_RequestUnlockArray[ index ] = m_RequestUnlockArray[ index - 1 ];
		}
		m_RequestUnlockArray[ 0 ] = achievementId;
		m_RequestUnlockNum++;

		// 開始までのタイマをセット
		m_Timer = BEGIN_WAIT_TIME;

		return true;
	}

	//==============================
	// インスタンスへのアクセス
	public static void CreateInstance() {

		// Replaces any existing instance; GetInstance returns null until this has run.
		s_Instance = new CAchievementMan();
	}

	public static bool IsCreatedInstance() {

		return s_Instance != null;
	}

	public static CAchievementMan GetInstance() {

		return s_Instance;
	}

	//================================
	// Private メソッド
	//================================
	private void ChangeState( State state ) {

		// 状態を記録
		m_State = state;

		// タイマなどを初期化
		m_Timer = 0;

		// Entering any state resets the timer to 0. Open and Close only start the panel animation,
		// whose end those states poll through IsBusy; Wait loads the 2 s hold.
		switch( state ) {
			case State.Idle:
			case State.Branch: {
					break;
				}
			case State.Open: {
					m_Panel.Open();
					break;
				}
			case State.Wait: {
					m_Timer = WAIT_TIME;
					break;
				}
			case State.Close: {
					m_Panel.Close();
					break;
				}
		}
	}

	/// <summary>
	/// Points the icon and name text at the achievement's data, then sizes the panel to fit three
	/// text lines below the icon, anchored to the top right.
	/// </summary>
	private void Setup( AchievementId achievementId ) {
		CDBAchievementDataEx db = CDBParam.GetAchievementDataEx( achievementId );
		CDBSpriteData dbSpr = CDBParam.GetSpriteData( db.m_SprDataId_Icon );

		// 表示サイズを計算
		float scale_font = 1.0f;
		CFont font = m_FontName.GetFont().GetFont();
		float width = 0.0f;
		float height = 0.0f;
		float width_work;

		string text1 = CDBParam.GetText( TextId.Achievement_DialogText_01 );
		string text2 = string.Format( CDBParam.GetText( TextId.Achievement_DialogText_02 ), CDBParam.GetText( db.m_TextId_Name ) );
		string text3 = CDBParam.GetText( TextId.Achievement_DialogText_03 );

		width_work =  font.GetStringSizeW( scale_font, text1, true );
		// The panel width follows the widest of the three lines.
		width = ( width_work > width ) ? width_work : width;
		width_work =  font.GetStringSizeW( scale_font, text2, true );
		width = ( width_work > width ) ? width_work : width;
		width_work =  font.GetStringSizeW( scale_font, text3, true );
		width = ( width_work > width ) ? width_work : width;

		height = font.GetHeight() * scale_font * 2 + font.GetHeight() * scale_font;

		// 表示位置
		float panel_width = width + 16;
		float panel_height = height + 16 + dbSpr.m_DispH;
		// Right-aligned with a 16-pixel margin: text 200 wide gives panel_width 216 and panel_left
		// 960 - 216 - 16 = 728.
		float panel_left = 960 - panel_width - 16;
		float panel_top = 16;

		float spr_x = panel_left + panel_width * 0.5f;
		float spr_y = panel_top + dbSpr.m_DispH * 0.5f + 6;

		float font_x = panel_left + panel_width * 0.5f;
		// Example: with a 64-high icon and a 24-high font, the three lines sit at y 100, 124 and
		// 148, and panel_height is 72 + 16 + 64 = 152.
		float font_y = panel_top + dbSpr.m_DispH + 20;

		// ====
		m_Spr.SetSpriteDataId( db.m_SprDataId_Icon );
		m_Spr.SetPos( spr_x, spr_y );

		m_FontText1.SetupFont( null, font_x, font_y );
		m_FontText1.SetScale( scale_font );
		font_y += font.GetHeight() * scale_font;

		m_FontName.SetupFont( null, font_x, font_y );
		m_FontName.SetScale( scale_font );
		// Only the middle line's text changes per achievement; it carries the achievement name
		// inserted into DialogText_02's format.
		m_FontName.SetText( text2 );
		font_y += font.GetHeight() * scale_font;

		m_FontText2.SetupFont( null, font_x, font_y );
		m_FontText2.SetScale( scale_font );
		font_y += font.GetHeight() * scale_font;

		m_Panel.SetPos( panel_left, panel_top );
		m_Panel.SetSize( panel_width, panel_height );
		m_Panel.SetAlpha( 0.9f );
	}

	// =======================
	// 状態
	private enum State {
		/// <summary>
		/// Invalid is held only until the constructor switches to Idle.
		/// </summary>
		Invalid = -1,
		Idle = 0,
		Branch,
		Open,
		Wait,
		Close,
		Num,
	}
}

}
