/*
 * Runs the how-to-play screen. At init it loads the background texture into resource category 2
 * and builds the sprites and virtual-pad areas. It then shows one of four pages, whose image
 * texture is loaded into category 3 by page number and language. OnLoad runs a Common load once
 * after OnInit, and a Detail load each time the Menu state returns to phase 0. The Menu state
 * fades the page image in, reads back and page input, fades the image out, switches page and loops
 * to reload. The Return state fades the screen filter and hands off to the EventSelect sequence.
 */
using UnityEngine;

using Telvefen.Lib;

namespace Telvefen
{
	public class CTask_HowToPlay:CTaskBase
	{
		#region ==================== CONST
		// ボタンアサイン
		private class BtnAssign{
			public const int Return = 21;
			public const int PrevPage = 4;
			public const int NextPage = 6;
		}
		// ステート
		private enum State{
			Invalid = -1,
			Menu = 0,
			Return,
			Num,
		}
		// ページ
		private enum Page{
			Invalid = -1,
			Demo = 0,
			Mission,	// ミッションコンボ
			Magic,		// 属性変化
			Mana,	// マナ
			Num,
		}
		// 読み込みタイプ
		private enum LoadType{
			Invalid = -1,
			Common = 0,
			Detail,
			Num,
		}
		// 画像一覧
		private enum DispObjId{
			Invalid = -1,
			Spr_Bg=0,
			Spr_Image,
			Spr_UpperBarBg,
			Spr_Title,
			Spr_Btn_Return,
			Spr_Btn_PrevPage,
			Spr_Btn_NextPage,
			Num,
		}
		#endregion

		#region ==================== 変数
		/// <summary>
		/// Selects which branch of OnLoad runs; the field defaults to Common (value 0), so the
		/// LoadStart from OnInit performs the Common load.
		/// </summary>
		private LoadType m_LoadType;

		// フェーズ
		private State	m_State		= State.Invalid;
		/// <summary>
		/// Step counter inside the current state, reset to 0 by ChangeState; steps are numbered in
		/// hundreds with +1 sub-steps.
		/// </summary>
		private int		m_Phase;

		// ページ
		private int	m_Page			= -1;
		/// <summary>
		/// Requested page; it differs from m_Page only between accepted input and the SetPage call
		/// in phase 999.
		/// </summary>
		private int	m_PageNext		= -1;

		// テクスチャファイル名
		private string m_TexFileName1	= null;
		/// <summary>
		/// Kept so the texture handle can be looked up by the same name once loading is finished.
		/// </summary>
		private string	m_TexFileName2	= null;

		// 描画オブジェクト
		private CDispObject[] m_DispObj	= null;

		//--------------------
		// 演出関連

		private CFade	m_Fade = new CFade();	// フェード
		#endregion
		#region ==================== メソッド

		#region --------CTaskBase
		public CTask_HowToPlay():base(){}
		public override void OnInit()
		{
			base.OnInit();

			// 読み込み開始
			LoadStart();
		}
		public override void OnExit()
		{
			// スプライト終了
			ExitSprite();

			// リソース解放
			CSpriteMan pSpriteMan	= CSpriteMan.GetInstance();
			CTextureMan pTexMan		= CTextureMan.GetInstance();
			// Category 2 holds the background list and texture, category 3 the current page image.
			pSpriteMan.DeleteSpriteListFromResCtg(2);
			pSpriteMan.DeleteSpriteListFromResCtg(3);
			pTexMan.DeleteTextureFromResCtg(2);
			pTexMan.DeleteTextureFromResCtg(3);

			CSoundMan pSoundMan = CSoundMan.GetInstance();
			pSoundMan.StopSeAll();

			base.OnExit();
		}
		public override void OnLoad()
		{
			if(!IsLoading()){
				return;
			}
			base.OnLoad();

			// 非同期読み込み処理
			switch(m_LoadType){
			// 共通
			case LoadType.Common:
				// Load steps: 0 requests the texture, 100 polls until all textures are ready, 200
				// finishes setup.
				switch(m_LoadPhase){
				case 0:
					m_TexFileName1 = "Graphics/HowToPlay/HowToPlay_bg";
					CTextureMan.GetInstance().CreateTextureFromFileName(2, m_TexFileName1);
					m_LoadPhase = 100;
					break;
				case 100:
					// 読み込み完了チェック
					if(CTextureMan.GetInstance().IsReadyAll()){
						// スプライト生成
						CSpriteMan.GetInstance().CreateSpriteList(	2,
																	SpriteListId.System_Congratulations_1,
																	CCameraMan.Type.Main,
																	CSpriteList.Type.Normal,
																	CTextureMan.GetInstance().GetTexHandleFromFileName(m_TexFileName1),
																	2);
						m_LoadPhase = 200;
					}
					break;
				case 200:
					// 仮想パッド設定
					SetupVirtualPad();

					// スプライト初期化
					InitSprite();

					// 画面効果解除
					CScreenFilter pScreenFilter = CScreenFilter.GetInstance();
					// Low filter is cleared and All is set to 1; the Menu state later starts a
					// fade on All to reveal the screen.
					pScreenFilter.SetAlpha(CScreenFilter.Type.Low, 0);
					pScreenFilter.SetAlpha(CScreenFilter.Type.All, 1);

					// フェード値初期化
					m_Fade.SetValue1(1f);

					// ステートセット
					ChangeState(State.Menu);

					// 読み込み完了通知
					LoadEnd();

					// ページセット
					SetPage((int)Page.Demo);
					break;
				}
				break;
			// 詳細
			case LoadType.Detail:
				switch(m_LoadPhase){
				case 0:
					// 解除
					m_DispObj[(int)DispObjId.Spr_Image].OnExit();
					CSpriteMan.GetInstance().DeleteSpriteListFromResCtg(3);
					CTextureMan.GetInstance().DeleteTextureFromResCtg(3);

					// テクスチャ名設定
					m_TexFileName2 = "Graphics/HowToPlay/HowToPlay_00"+(m_Page+1)+"_"+CConfigData.GetInstance().GetLanguageId();

					CTextureMan.GetInstance().CreateTextureFromFileName(3, m_TexFileName2);
					m_LoadPhase = 100;
					break;
				case 100:
					// 読み込み完了チェック
					if(CTextureMan.GetInstance().IsReadyAll()){
						// スプライト生成
						CSpriteMan.GetInstance().CreateSpriteList(	3,
																	SpriteListId.System_Congratulations_2,
																	CCameraMan.Type.Main,
																	CSpriteList.Type.Normal,
																	CTextureMan.GetInstance().GetTexHandleFromFileName(m_TexFileName2),
																	2);

						// スプライト初期化
						m_DispObj[(int)DispObjId.Spr_Image].OnInit_Sprite(SpriteListId.System_Congratulations_2, SpriteDataId.HowToPlay_Image, 0, 0);

						m_LoadPhase = 200;
					}
					break;
				// Phase 200 only passes to 300, so LoadEnd comes one OnLoad call later.
				case 200:
					m_LoadPhase = 300;
                    break;
				case 300:
					// 読み込み完了通知
					LoadEnd();
					break;
				}
				break;
			}
		}
		public override void OnUpdate()
		{
			base.OnUpdate();

			// フェーズ分岐
			switch(m_State){
			case State.Menu:
				UpdateState_Menu();
				break;
			case State.Return:
				UpdateState_Return();
				break;
			}

			// 更新系
			m_Fade.OnUpdate();
		}
		public override void OnRender()
		{
			base.OnRender();

			// アルファ値適用
			m_DispObj[(int)DispObjId.Spr_Image].SetAlpha(m_Fade.GetValue(0));
			
			// レンダリング
			for(int i=0; i<m_DispObj.Length; i++){
				if(m_DispObj[i] == null){
					continue;
				}
				m_DispObj[i].OnRender();
			}
		}
		public override bool IsReady()
		{
			if(!IsInitialized()){
				return false;
			}
			// 読み込みタイプによって分岐
			bool bRet = false;
			// During a Detail load the task still reports ready, so only the first Common load
			// holds readiness back.
			switch(m_LoadType){
			case LoadType.Common:
				bRet = !IsLoading();
				break;
			case LoadType.Detail:
				bRet = true;
				break;
			}
			return bRet;
		}
		#endregion
		//--------------------
		// システム
		private void SetupVirtualPad()
		{
			CVirtualPad pPad = CVirtualPad.GetInstance();

			// 各ボタンデータを初期化
			pPad.ClearButtonDataAll();

			// ボタンの領域を設定
			// 前に戻る
			pPad.SetButtonData_Box(BtnId.Cancel,	// ボタンID
									0,				// X座標
									0,				// Y座標
									132,			// 幅
									112);			// 高さ
			// 前ページボタン
			float fRadius = 64;
			// With radius 64 the prev circle is centred at (72, 468) and the next circle at (888,
			// 468).
			pPad.SetButtonData_Circle(BtnId.DLL,							// ボタンID
									  8 + fRadius,		// X座標
									  532 - fRadius,	// Y座標
									  fRadius);							// 半径
			// 次ページボタン
			pPad.SetButtonData_Circle(BtnId.DLR,							// ボタンID
									  952 - fRadius,	// X座標
									  532 - fRadius,	// Y座標
									  fRadius);							// 半径
			// デバッグ描画OFF
			pPad.SetDebugDrawFlagAll(false);
		}
		// スプライト
		private void InitSprite()
		{						
			// インスタンス生成
			m_DispObj = new CDispObject[(int)DispObjId.Num];
			for(int i=0; i<m_DispObj.Length; i++){
				m_DispObj[i] = new CDispObject();
			}

			// 仮想パッド
			CVirtualPad pPad = CVirtualPad.GetInstance();

			// "背景"
			m_DispObj[(int)DispObjId.Spr_Bg].OnInit_Sprite(SpriteListId.System_Congratulations_1, SpriteDataId.HowToPlay_Bg, 0, 0);
			// "上部バーの背景"
			m_DispObj[(int)DispObjId.Spr_UpperBarBg].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.SysScr_UpperBarBg, 96, 0);
			// "「あそびかた」タイトル"
			m_DispObj[(int)DispObjId.Spr_Title].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.SubTitle_HowToPlay, 960, 10);
			// "もどる"
			m_DispObj[(int)DispObjId.Spr_Btn_Return].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.SysScr_Btn_Return, 0, 0);
			// "<"
			CCircle pBtnArea = pPad.GetButtonData_AreaCircle(BtnId.DLL);
			// Arrow sprites are placed at the pad circle centres so the graphics line up with
			// their touch areas.
			m_DispObj[(int)DispObjId.Spr_Btn_PrevPage].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.HowToPlay_Allow_L, pBtnArea.x, pBtnArea.y);
			// ">"
			pBtnArea = pPad.GetButtonData_AreaCircle(BtnId.DLR);
			m_DispObj[(int)DispObjId.Spr_Btn_NextPage].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.HowToPlay_Allow_R, pBtnArea.x, pBtnArea.y);
		}
		private void ExitSprite()
		{
			if(m_DispObj!=null){
				for(int i=0; i<m_DispObj.Length; i++){
					m_DispObj[i].OnExit();
					m_DispObj[i] = null;
				}
				m_DispObj = null;
			}
		}
		// ステート変更
		private void ChangeState(State state)
		{
			m_State = state;
			m_Phase = 0;
		}
		// ページ設定
		private void SetPage(int page)
		{
			// Same page does nothing; from Menu phase 999 the page always differs, because phase
			// 300 is reached only on a change.
			if(page == m_Page){
				return;
			}

			m_Page		= page;
			m_PageNext	= page;

			// Arrows are hidden at the ends: prev on Demo, next on Mana.
			m_DispObj[(int)DispObjId.Spr_Btn_PrevPage].SetVisible(m_Page!=(int)Page.Demo);
			m_DispObj[(int)DispObjId.Spr_Btn_NextPage].SetVisible(m_Page!=(int)Page.Mana);
		}
		//--------------------
		// 各ステート別更新処理
		// メニュー
		private void UpdateState_Menu()
		{
			switch(m_Phase){
			case 0:
				// 詳細なテクスチャ読み込み開始
				m_LoadType		= LoadType.Detail;
				m_LoadPhase	= 0;
				LoadStart();

				m_Phase = 100;
				break;
			// Both the screen filter and the image fade are started here; phase 101 waits for both
			// to end before taking input.
			case 100:
				// 表示内容入れ替え
				CScreenFilter.GetInstance().StartFade_Time(CScreenFilter.Type.All, 0f, 0.2f, 0f);
				m_Fade.StartFade_Time1(0.1f, 1f);

				m_Phase++;
				break;
			case 101:
				// 終了待ち
				if(CScreenFilter.GetInstance().IsEndAll() && m_Fade.IsEnd()){
					m_Phase = 200;
				}
				break;
			case 200:
				CTouch pTouch	= CTouch.GetInstance();
				CVirtualPad pVPad	= CVirtualPad.GetInstance();
				// もどる
				if(pVPad.IsTrigger(BtnId.Cancel) || pVPad.IsTrigger(BtnId.Escape)){
					CSoundMan.GetInstance().PlaySe(SeId.Cancel_1, 1);
					ChangeState(State.Return);
				}
				// タッチの入力依存
				else if(pTouch.IsOn() || pTouch.IsRelease()){
					// 前ページ
					if(pVPad.IsRelease(BtnId.DLL, false)){
						m_PageNext = m_Page-1;
					}
					// 次ページ
					else if(pVPad.IsRelease(BtnId.DLR, false)){
						m_PageNext = m_Page+1;
					}
				}
				else{
					// 前ページ
					if(pVPad.IsTrigger(BtnId.DLL, BtnId.ALL, BtnId.L1)){
                        m_PageNext = m_Page-1;
					}
					// 次ページ
					else if(pVPad.IsTrigger(BtnId.DLR, BtnId.ALR, BtnId.R1)){
						m_PageNext = m_Page+1;
					}
				}

				// 値制限
				m_PageNext = Utility.LIMIT_I(m_PageNext,
											(int)Page.Demo,
											(int)Page.Mana);
				// 変化確認
				if(m_Page != m_PageNext){
					// SE
					CSoundMan.GetInstance().PlaySe(SeId.Cursor_1, 1);

					m_Phase = 300;
				}
				break;
			case 300:
				// Image fades out before the page switch; phase 999 then sets the page and returns
				// to 0, which reloads the image texture.
				m_Fade.StartFade_Time1(0.1f, 0f);

				m_Phase++;
				break;
			case 301:
				if(m_Fade.IsEnd()){
					m_Phase = 999;
				}
				break;
			case 999:
				// ページセット
				SetPage(m_PageNext);

				m_Phase = 0;
				break;
			}
		}
		// そのまま戻る
		private void UpdateState_Return()
		{
			switch(m_Phase){
			case 0:
				// 画面クリア
				CScreenFilter.GetInstance().StartFadeIn_Time(CScreenFilter.Type.All, 0.2f);
				m_Phase++;
				break;
			case 1:
				// 画面クリア終了待ち
				if(CScreenFilter.GetInstance().IsEndAll()){
					m_Phase++;
				}
				break;
			case 2:
				// 次のシーケンスをセットする
				CSequenceMan.GetInstance().SetNextSequence(SequenceId.EventSelect, 0);

				// 終了
				End();
				break;
			}
		}
		#endregion
	}
}
