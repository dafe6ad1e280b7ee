/*
 * Runs an event script that Load reads from a database file as an array of command records,
 * working through them from OnUpdate until the index passes the last record. OnInit registers the
 * instance as the static singleton and sets m_bInit, and it must run first: until then IsEndLocal
 * reports the script as finished. Each frame, UpdateCommand runs commands one after another until
 * a command has to wait (timer, fade, BGM, texture, message window, camera or character move) or
 * the script ends. A waiting command keeps m_Index unchanged, so it is checked again on the next
 * frame. Skip switches OnUpdate into a four-phase sequence: fade the screen filter, run the rest
 * of the script with most waits and effects shortened or bypassed, then fade back. OnRender draws
 * up to four sprites whose alpha comes from the interpolator that the fade commands drive.
 */
using System;
using Telvefen.Lib;
using UnityEngine;

namespace Telvefen
{
    public class CScriptEngine
    {
        #region 変数.
        /// <summary>
        /// Command records in script order. m_Index is the command currently being executed, and an
        /// index equal to Length means the script is finished.
        /// </summary>
        private CDBScriptData[] m_ScriptData = null;
		private int             m_Index      = 0;

		/// <summary>
		/// Load sets this to End and SetResult commands overwrite it, so callers read the last
		/// SetResult in the script, or End if the script has none.
		/// </summary>
		private ScriptResult m_Result = ScriptResult.Invalid;

		/// <summary>
		/// Four sprite slots, filled by Sprite_Init. Empty (null) slots are skipped when drawing
		/// and when destroying.
		/// </summary>
		private CSpriteSimple[] m_Spr  = new CSpriteSimple[4];
		/// <summary>
		/// OnRender applies this interpolator's value as the alpha of every sprite. Sprite_FadeIn
		/// and Sprite_FadeOut start it, and Unload resets it to 0.
		/// </summary>
		private CInterpolate   m_Itpl = new CInterpolate();

		/// <summary>
		/// Four integer slots shared between the script's SetEventValue commands and outside
		/// callers. An index outside 0–3 throws IndexOutOfRangeException.
		/// </summary>
		private int[] m_EventValue = new int[4];

		/// <summary>
		/// Set by Skip. It is cleared only when skip phase 3 sees the screen filter finish, and
		/// IsEnd returns false for as long as it is true.
		/// </summary>
		private bool m_bSkip    = false;
		/// <summary>
		/// Step of the skip sequence in OnUpdate, 0 to 3. It stays at 3 after the sequence ends;
		/// only Load and OnInit reset it.
		/// </summary>
		private int  m_SkipPhase = 0;

		/// <summary>
		/// Sub-step of the current command, reset to 0 on every advance. WaitTime uses 0 to load
		/// m_Timer only on its first visit. m_Timer counts down by frame time and never goes below
		/// 0.
		/// </summary>
		private int   m_Phase = 0;
		private float m_Timer = 0.0f;

		/// <summary>
		/// While false, IsEndLocal reports the script as ended and OnExit returns early.
		/// </summary>
		private bool m_bInit = false;

		/// <summary>
		/// Set by the most recent OnInit and cleared by OnExit. Other code reaches the engine only
		/// through GetInstance.
		/// </summary>
		static private CScriptEngine s_Instance = null;
        #endregion

        #region 公開関数.
		public CScriptEngine()
		{ }

		static CScriptEngine()
		{ }

		/*
		 * 初期化, 終了処理.
		 */
		public void OnInit()
		{
			// Registering here is what makes GetInstance non-null. The reset below does not touch
			// m_Result, the sprites or the interpolator.
			s_Instance = this;

			for (int i=0; i<m_EventValue.Length; i++)
			{ m_EventValue[i] = 0; }

			m_ScriptData = null;
			m_Index      = 0;

			m_bSkip      = false;
			m_SkipPhase    = 0;
			m_Phase      = 0;
			m_Timer      = 0.0f;

			// Only after this can IsEndLocal return false, once a script has been loaded.
			m_bInit = true;
		}

		public void OnExit()
		{
			// A second OnExit, or one without a prior OnInit, returns here.
			if (m_bInit == false)
			{ return; }

			Unload();

			s_Instance = null;

			m_bInit = false;
		}

		/*
		 * リソース読み込み.
		 */
		public void Load(string filename)
		{
			// Releases the previous script's sprites and interpolator state before the new records
			// replace it.
			Unload();

			int rec_num    = 0;
			int rec_size   = 0;
			int offset     = 0;
			byte[] db_data = null;

			// DBファイル読み込み.
			string db_file = "Database/" + filename;
			CDatabase db = null;
			{
				// Reads table 0 of the database: the record count, the size of each record and the
				// byte offset of the first record within the image.
				db = new CDatabase();
				db.Open(db_file);
				db_data  = db.GetImage();
				rec_num  = db.GetRecordNum(0);
				rec_size = db.GetRecordSize(0);
				offset   = db.GetImageOffset(0);
			}

			// スクリプトデータの作成.
			{
				// Each record is built from the image at consecutive offsets. For example, with
				// offset 16 and rec_size 40, three records are read at 16, 56 and 96.
				m_ScriptData = new CDBScriptData[rec_num];
				for (int i=0; i<m_ScriptData.Length; i++)
				{
					m_ScriptData[i] = new CDBScriptData(db, db_data, offset);
					offset += rec_size;
				}
			}

			// DBファイル破棄.
			{ db.Close(); }

			// Execution starts again at the first record, even if the previous script stopped
			// partway through.
			m_Index = 0;

			// 起動時パラメータを初期化.
			for (int i=0; i<m_EventValue.Length; i++)
			{ m_EventValue[i] = 0; }

			// End is the result unless a SetResult command in the new script overrides it.
			m_Result = ScriptResult.End;

			m_bSkip      = false;
			m_SkipPhase    = 0;
			// Keeps play data's skip flag in step with the engine, so a new script always starts
			// unskipped.
			CPlayData.GetInstance().SetEventSkip(m_bSkip);
		}

		/*
		 * イベント完全破棄.
		 */
		public void Unload()
		{
			// スクリプトデータの削除.
			if (m_ScriptData != null)
			{
				// Once m_ScriptData is null, IsEndLocal reports the script as ended, and OnUpdate
				// then does nothing.
				for (int i=0; i<m_ScriptData.Length; i++)
				{
					if (m_ScriptData[i] != null)
					{
						m_ScriptData[i] = null;
					}
				}
				m_ScriptData = null;
			}

			// 描画オブジェクトの削除.
			for (int i=0; i<m_Spr.Length; i++)
			{
				if (m_Spr[i] != null)
				{
					// Destroyed before the reference is dropped, so the sprite goes back to its
					// sprite list.
					m_Spr[i].OnDestroy();
					m_Spr[i] = null;
				}
			}
			// Stops any fade in progress and sets the alpha to 0, so sprites created later stay
			// invisible until a Sprite_FadeIn.
			m_Itpl.Abort();
			m_Itpl.SetValue(0.0f);

			m_Index = 0;
		}

		/*
		 * 更新、描画.
		 */
		public void OnUpdate()
		{
			// During a skip IsEnd returns false even after the last command has run, so the
			// closing skip phases still get their frames.
			if (IsEnd() == true)
			{ return; }
			
			// 補間.
			if (m_Spr != null)
			{
				// m_Spr is created with the object and never set to null, so the interpolator
				// advances every frame while a script runs.
				m_Itpl.OnUpdate();
			}

			if (m_bSkip == true)
			{
				switch(m_SkipPhase)
				{
				// Phase 0 starts a 0.2-second filter fade over the whole screen and moves on the
				// same frame.
				case 0:
					// スクリーンフィルターを開始.
					CScreenFilter.GetInstance().StartFadeIn_Time(CScreenFilter.Type.All, 0.2f);
					m_SkipPhase++;
					break;

				// Phase 1 holds until the filter fade finishes, then stops any camera shake that
				// the script started.
				case 1:
					// フィルターが終わったらカメラの揺れを止める.
					if (CScreenFilter.GetInstance().IsEndAll() == true)
					{
						CGameCamera.GetInstance().EndShake();
						m_SkipPhase++;
					}
					break;

				// Phase 2 runs commands with m_bSkip set, so timed waits, message windows and most
				// effects pass at once. The BGM, texture, camera and character-move waits do not
				// check the flag, so this phase can take several frames.
				case 2:
					// スクリプトを最後まで進める.
					UpdateCommand();
					if (IsEndLocal() == true)
					{
						// Event effects created by Object_AddEffect are tagged EventEffect, so
						// this call removes them before the screen is revealed again.
						CObjectMan objMan = CObjectMan.GetInstance();
						objMan.RemoveObjectFromObjectType(ObjectType.Effect, ObjectSubType.EventEffect);
						CScreenFilter.GetInstance().StartFadeOut_Time(CScreenFilter.Type.All, 0.2f);
						m_SkipPhase++;
					}
					break;

				// Phase 3 waits for the reverse fade. Clearing m_bSkip lets IsEnd return true,
				// because m_Index is already past the end.
				case 3:
					// フィルターの終了を待つ.
					if (CScreenFilter.GetInstance().IsEndAll() == true)
					{
						m_bSkip = false;
					}
					break;
				}
			}
			else
			{
				// コマンドの更新.
				UpdateCommand();
			}
		}

		public void OnRender()
		{
			// 描画.
			for (int i=0; i<m_Spr.Length; i++)
			{
				if (m_Spr[i] != null)
				{
					// Every sprite gets the same alpha, so a fade always affects all four slots
					// together.
					m_Spr[i].SetAlpha(m_Itpl.GetValue());
					m_Spr[i].OnRender();
				}
			}
		}

		public void Skip()
		{
			// The skip sequence resumes from the current m_SkipPhase, which only Load and OnInit
			// reset to 0.
			m_bSkip = true;
			CPlayData.GetInstance().SetEventSkip(m_bSkip);
		}

		public void Abort()
		{
			// Keeps m_bInit and the singleton, so IsEnd reports true right afterwards and the
			// engine can Load again.
			Unload();
		}

		public static CScriptEngine GetInstance()
		{
			return s_Instance;
		}

        public bool IsSkip()
        {
            return m_bSkip;
        }

		/*
		 * スクリプトが終了したか？.
		 */
		public bool IsEnd()
		{
			// スキップ演出中なら常にスクリプト処理未完了.
			if (m_bSkip == true)
			{ return false; }

			// Unlike IsEnd, IsEndLocal ignores the skip flag. This is how OnUpdate's phase 2 can
			// detect the real end of the script.
			return IsEndLocal();
		}

		/**
		 * 結果を取得.
		 */
		public ScriptResult GetResult()
		{
			return m_Result;
		}

		/**
		 * シナリオ起動時に渡すパラメータを設定.
		 */
		public void SetEventValue(int idx, int val)
		{
			// Callable by outside code before a script runs, or by the script's own SetEventValue
			// commands. idx must be 0 to 3.
			m_EventValue[idx] = val;
		}

		/*
		 * シナリオ起動時に渡されたパラメータを受け取る.
		 */
		public int GetEventValue(int idx)
		{
			return m_EventValue[idx];
		}
        #endregion

        #region 非公開関数.
		/*
		 * コマンド更新.
		 */
		private void UpdateCommand()
		{
			// Requires a loaded script. If the index is already past the end, only the timer
			// countdown runs.
			bool loop = (m_Index < m_ScriptData.Length);
			CSoundMan snd_man = CSoundMan.GetInstance();

			// コマンド完了ウェイトタイマー計算.
			if (m_Timer > 0.0f)
			{
				// The timer is counted down before any command runs. For example, 0.5 with a frame
				// time of 0.016 becomes 0.484, and it is clamped at 0.
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if (m_Timer < 0.0f)
				{
					m_Timer = 0.0f;
				}
			}

			// スクリプトの実行.
			while (loop == true)
			{
				// Each case either sets nextStep to advance to the next record, or clears loop to
				// stop until the next frame with m_Index unchanged.
				bool nextStep = false;
				CDBScriptData scr = m_ScriptData[m_Index];

				switch(scr.m_Cmd)
				{
				// シナリオの結果を設定.
				case ScriptCommand.SetResult:
					{
						// The first parameter is cast straight to ScriptResult and becomes
						// GetResult's value.
						m_Result = (ScriptResult)scr.m_Param[0];
						nextStep = true;
					}
					break;

				// 指定時間待つ.
				case ScriptCommand.WaitTime:
					{
						// While skipping, the wait passes at once.
						if (m_bSkip == true)
						{
							nextStep = true;
						}
						else
						{
							// 初回起動時の待ち時間設定.
							if (m_Phase == 0)
							{
								// Loaded only on the first visit (phase 0). For example, m_Time
								// 1.0 sets the timer to 1.0 and yields; the countdown at the top
								// of later frames then brings it to 0. An m_Time of 0 advances in
								// the same frame.
								m_Timer = scr.m_Time;
								m_Phase++;
							}

							// 指定時間分待機.
							if (m_Timer <= 0.0f)
							{ nextStep = true; }
							else
							{ loop = false; }
						}
					}
					break;

				// プレイヤーの操作ON/OFF.
				case ScriptCommand.GamePause:
					{
						// A first parameter of 1 pauses the game and sends FadeOut to the guidance
						// display; any other value resumes the game and sends FadeIn.
						bool bOn = (scr.m_Param[0] == 1);
						CPlayData.GetInstance().SetGamePause(bOn);

						CGuidance guidance = CGuidance.GetInstance();
						if (guidance != null)
						{
							if (bOn == true)
							{ CGuidance.GetInstance().ProcEvent(CGuidance.EventId.FadeOut); }
							else
							{ CGuidance.GetInstance().ProcEvent(CGuidance.EventId.FadeIn); }
						}

						nextStep = true;
					}
					break;

				// 起動パラメータを設定.
				case ScriptCommand.SetEventValue:
					{
						int idx = scr.m_Param[0];
						int val = scr.m_Param[1];

						SetEventValue(idx, val);
						nextStep = true;
					}
					break;

				// BGMをロードを開始.
				case ScriptCommand.Sound_BgmLoad:
					{
						// Stops all BGM with zero fade time and unloads everything before loading
						// the new track. Sound_BgmLoadWait should follow before any play.
						BgmId bgmid = (BgmId)scr.m_Param[0];
						snd_man.StopBgmAll(0.0f);
						snd_man.UnloadBgmAll();
						snd_man.LoadBgm(bgmid);

						nextStep = true;
					}
					break;

				// BGMのロードを待つ.
				case ScriptCommand.Sound_BgmLoadWait:
					{
						// Not bypassed by skip: a skipped script still waits for the BGM to finish
						// loading.
						if (snd_man.IsReadyBgm() == true)
						{
							nextStep = true;
						}
						else
						{
							loop = false;
						}
					}
					break;

				// BGMを停止.
				case ScriptCommand.Sound_BgmStop:
					{
						// The fade time comes from m_Time and is not shortened while skipping.
						snd_man.StopBgmAll(scr.m_Time);
						nextStep = true;
					}
					break;

				// BGMをバッファ0番目を再生.
				case ScriptCommand.Sound_BgmPlay:
					{
						// The arguments are fixed, so this command's record parameters are not
						// used.
						snd_man.PlayBgm(0, 1.0f, true);
						nextStep = true;
					}
					break;

				// BGMの停止を待つ.
				case ScriptCommand.Sound_BgmWaitStop:
					{
						// Not bypassed by skip; waits until no BGM is playing.
						if (CSoundMan.GetInstance().IsPlayingBgmAll() == false)
						{
							nextStep = true;
						}
						else
						{
							loop = false;	
						}
					}
					break;

				// リソース読み込み.
				case ScriptCommand.Sprite_Load:
					// Textures are loaded under the Script resource category from the
					// Graphics/Script folder. Sprite_Init looks the texture up by the same path,
					// and Sprite_Unload frees everything in that category at once.
					CTextureMan.GetInstance().CreateTextureFromFileName((int)ResourceCategory.Script, "Graphics/Script/" + scr.m_Text);

					nextStep = true;
					break;

				// リソースの読み込みを待つ.
				case ScriptCommand.Sprite_LoadWait:
					{
						// Waits for every pending texture, not only the script's own, and is not
						// bypassed by skip.
						if (CTextureMan.GetInstance().IsReadyAll() == true)
						{
							nextStep = true;
						}
						else
						{
							loop = false;
						}
					}
					break;

				// リソースの破棄.
				case ScriptCommand.Sprite_Unload:
					// Sprite lists of the category are deleted before their textures.
					CSpriteMan.GetInstance().DeleteSpriteListFromResCtg((int)ResourceCategory.Script);
					CTextureMan.GetInstance().DeleteTextureFromResCtg((int)ResourceCategory.Script);

					nextStep = true;
					break;

				// スプライトの初期化.
				case ScriptCommand.Sprite_Init:
					{
						// The texture is looked up by the same m_Text path that Sprite_Load used,
						// so Sprite_Load and Sprite_LoadWait must come first. The 4 passed below
						// matches the number of slots in m_Spr.
						int setid = scr.m_Param[0];

						// スクリプト用スプライトリストの作成.
						CSpriteMan.GetInstance().CreateSpriteList(
							(int)ResourceCategory.Script, SpriteListId.Main_ScriptEngine,
							CCameraMan.Type.Main, CSpriteList.Type.Color,
							CTextureMan.GetInstance().GetTexHandleFromFileName("Graphics/Script/" + scr.m_Text),
							4);

						// 描画オブジェクトの削除.
						for (int i=0; i<m_Spr.Length; i++)
						{
							// Slots from an earlier Sprite_Init are released before being filled
							// again.
							if (m_Spr[i] != null)
							{
								m_Spr[i].OnDestroy();
								m_Spr[i] = null;
							}
						}

						// 描画概要次第のスプライト初期化.
						switch(setid)
						{
						// プロローグ.
						case (int)SpriteSetId.Prologue:
							// Prologue fills slots 0–2: two black 960×16 bars at y 0 and y 528,
							// plus the event image in slot 2 at its default position. Tutorial
							// fills only slot 0, at (490,120). Any other set id leaves all slots
							// empty.
							m_Spr[0] = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId(SpriteListId.Main_ScriptEngine, SpriteDataId.System_White);
							m_Spr[1] = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId(SpriteListId.Main_ScriptEngine, SpriteDataId.System_White);
							m_Spr[2] = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId(SpriteListId.Main_ScriptEngine, SpriteDataId.Event_001);
							m_Spr[0].SetPos(0, 0);
							m_Spr[0].SetSize(960, 16);
							m_Spr[0].SetColor(0, 0, 0, 255);
							m_Spr[1].SetPos(0, 528);
							m_Spr[1].SetSize(960, 16);
							m_Spr[1].SetColor(0, 0, 0, 255);
							break;

						// チュートリアル.
						case (int)SpriteSetId.Tutorial:
							m_Spr[0] = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId(SpriteListId.Main_ScriptEngine, SpriteDataId.Tutorial_Event_001);	
							m_Spr[0].SetPos(490, 120);
							break;
						}

						nextStep = true;
					}
					break;

				// スプライトの終了.
				case ScriptCommand.Sprite_Exit:
					{
						// 描画オブジェクトの削除.
						for (int i=0; i<m_Spr.Length; i++)
						{
							// Sprites are released before their sprite list is deleted.
							if (m_Spr[i] != null)
							{
								m_Spr[i].OnDestroy();
								m_Spr[i] = null;
							}
						}

						// スクリプト用スプライトリストの破棄.
						CSpriteMan.GetInstance().DeleteSpriteList(SpriteListId.Main_ScriptEngine);
	
						nextStep = true;
					}	
					break;
	
				// 指定時間かけてスプライトをフェードイン.
				case ScriptCommand.Sprite_FadeIn:
					{
						// With a time of 0 while skipping, the fade completes on the next
						// interpolator update. Sprite_FadeOut differs only in its last argument,
						// 0.0 instead of 1.0.
						float time = (m_bSkip == false) ? scr.m_Time : 0.0f;
						m_Itpl.Start(CInterpolate.Type.Normal, 0.0f, time, 1.0f);
						nextStep = true;
					}
					break;
	
				// 指定時間かけてスプライトをフェードアウト.
				case ScriptCommand.Sprite_FadeOut:
					{
						float time = (m_bSkip == false) ? scr.m_Time : 0.0f;
						m_Itpl.Start(CInterpolate.Type.Normal, 0.0f, time, 0.0f);
						nextStep = true;
					}
					break;
	
				// フェード終了を待つ.
				case ScriptCommand.Sprite_FadeWait:
					{
						// Skipping, or a finished interpolator, advances; otherwise the command
						// holds.
						if (m_bSkip == true)
						{ nextStep = true; }
						else if(m_Itpl.IsEnd() == true)
						{ nextStep = true; }
						else
						{ loop = false; }
					}
					break;

				// スクリーンフィルター終了を待つ.
				case ScriptCommand.ScreenFilter_Wait:
					{
						// A missing screen filter counts as finished, so the script does not
						// stall.
						if (m_bSkip == true)
						{
							nextStep = true;
						}
						else
						{
							CScreenFilter scr_filter = CScreenFilter.GetInstance();
							if (scr_filter != null)
							{
								if (scr_filter.IsEndAll() == true)
								{ nextStep = true; }
								else
								{ loop = false; }
							}
							else
							{
								nextStep = true;
							}
						}
					}
					break;

				// フェードイン.
				case ScriptCommand.ScreenFilter_FadeIn:
					{
						CScreenFilter scr_filter = CScreenFilter.GetInstance();

						if (scr_filter != null)
						{
							// A first parameter of 1 starts the timed fade on the All layer; any
							// other value starts it on the Low layer. The other layer gets
							// StartFadeOut_Time with no time given. The three commands after this
							// one follow the same pattern.
							bool bAll = (scr.m_Param[0] == 1);

							if (bAll == true)
							{
								// While skipping, the duration is 0 instead of m_Time.
								scr_filter.StartFadeIn_Time(CScreenFilter.Type.All, (m_bSkip == false) ? scr.m_Time : 0.0f);
								scr_filter.StartFadeOut_Time(CScreenFilter.Type.Low);
							}
							else
							{
								scr_filter.StartFadeIn_Time(CScreenFilter.Type.Low, (m_bSkip == false) ? scr.m_Time : 0.0f);
								scr_filter.StartFadeOut_Time(CScreenFilter.Type.All);
							}
						}

						nextStep = true;
					}
					break;

				// フェードアウト.
				case ScriptCommand.ScreenFilter_FadeOut:
					{
						CScreenFilter scr_filter = CScreenFilter.GetInstance();

						if (scr_filter != null)
						{
							bool bAll = (scr.m_Param[0] == 1);

							if (bAll == true)
							{
								scr_filter.StartFadeOut_Time(CScreenFilter.Type.All, (m_bSkip == false) ? scr.m_Time : 0.0f);
								scr_filter.StartFadeOut_Time(CScreenFilter.Type.Low);
							}
							else
							{
								scr_filter.StartFadeOut_Time(CScreenFilter.Type.Low, (m_bSkip == false) ? scr.m_Time : 0.0f);
								scr_filter.StartFadeOut_Time(CScreenFilter.Type.All);
							}
						}

						nextStep = true;
					}	
					break;
	
				// ホワイトイン.
				case ScriptCommand.ScreenFilter_WhiteIn:
					{
						CScreenFilter scr_filter = CScreenFilter.GetInstance();

						if (scr_filter != null)
						{
							bool bAll = (scr.m_Param[0] == 1);

							if (bAll == true)
							{
								scr_filter.StartWhiteIn_Time(CScreenFilter.Type.All, (m_bSkip == false) ? scr.m_Time : 0.0f);
								scr_filter.StartFadeOut_Time(CScreenFilter.Type.Low);
							}
							else
							{
								scr_filter.StartWhiteIn_Time(CScreenFilter.Type.Low, (m_bSkip == false) ? scr.m_Time : 0.0f);
								scr_filter.StartFadeOut_Time(CScreenFilter.Type.All);
							}
						}

						nextStep = true;
					}
					break;
		
				// ホワイトアウト.
				case ScriptCommand.ScreenFilter_WhiteOut:
					{
						CScreenFilter scr_filter = CScreenFilter.GetInstance();

						if (scr_filter != null)
						{
							bool bAll = (scr.m_Param[0] == 1);

							if (bAll == true)
							{
								scr_filter.StartWhiteOut_Time(CScreenFilter.Type.All, (m_bSkip == false) ? scr.m_Time : 0.0f);
								scr_filter.StartFadeOut_Time(CScreenFilter.Type.Low);
							}
							else
							{
								scr_filter.StartWhiteOut_Time(CScreenFilter.Type.Low, (m_bSkip == false) ? scr.m_Time : 0.0f);
								scr_filter.StartFadeOut_Time(CScreenFilter.Type.All);
							}
						}

						nextStep = true;
					}
					break;



				// メッセージウィンドウ終了を待つ.
				case ScriptCommand.MessageWindow_Wait:
					{
						// While skipping, a window that is waiting is closed, so the wait below
						// can finish. A missing window counts as finished.
						CMessageWindow msg = CMessageWindow.GetInstance();
						if (msg != null)
						{
							if (m_bSkip == true)
							{
								if (msg.IsWait() == true)
								{ msg.Close(); }
							}

							// Advancing is allowed once the window has ended, or as soon as it is
							// waiting to close.
							if (msg.IsEnd() == true || msg.IsWaitClose() == true)
							{ nextStep = true; }
							else
							{ loop = false; }
						}
						else
						{
							nextStep = true;
						}
					}
					break;

				// メッセージウィンドウを開く.
				case ScriptCommand.MessageWindow_Open:
					{
						// While skipping, the window is never opened, so a later
						// MessageWindow_Wait only sees whatever window state already exists.
						if (m_bSkip == true)
						{
							nextStep = true;
						}
						else
						{
							CMessageWindow msg = CMessageWindow.GetInstance();
							if (msg != null)
							{
								string text   = CDBParam.GetTextFromString(scr.m_Text);
								// A value of -1 in parameters 0–3 selects defaults of 200, 384,
								// 560 and 116. For example, params (-1, 300, -1, -1) give position
								// (200,300) and size (560,116).
								float  posx   = (scr.m_Param[0] != -1) ? scr.m_Param[0] : 200.0f;
								float  posy   = (scr.m_Param[1] != -1) ? scr.m_Param[1] : 384.0f;
								float  sizex  = (scr.m_Param[2] != -1) ? scr.m_Param[2] : 560.0f;
								float  sizey  = (scr.m_Param[3] != -1) ? scr.m_Param[3] : 116.0f;

								// An m_Time of 0 gives waits of 0 and -1. A nonzero m_Time such as
								// 2.5 gives 0.2 and 2.5.
								float wait1   = (scr.m_Time != 0.0f) ? 0.2f : 0.0f;
								float wait2   = (scr.m_Time != 0.0f) ? scr.m_Time : -1.0f;
								SpriteDataId sprid = (SpriteDataId)scr.m_Param[4];

								msg.SetText(text);
								msg.SetPos(posx, posy);
								msg.SetSize(sizex, sizey);
								msg.SetFace(sprid);
								msg.SetCenteringW(false);
								msg.SetTextSpeed(0.03f);
								msg.SetAutoCloseFlag(false);
								msg.SetWaitTime(wait1, wait2);
								msg.Open();
							}

							// Advances right after opening; the script needs MessageWindow_Wait to
							// block until the window is done.
							nextStep = true;
						}
					}
					break;

				// メッセージウィンドウを閉じる.
				case ScriptCommand.MessageWindow_Close:
					{
						CMessageWindow msg = CMessageWindow.GetInstance();
						if (msg != null)
						{
							msg.Close();
						}

						nextStep = true;
					}
					break;
	
				// メッセージウィンドウのメッセージを更新する.
				case ScriptCommand.MessageWindow_ChangeText:
					{
						if (m_bSkip == true)
						{ nextStep = true; }
						else
						{
							CMessageWindow msg = CMessageWindow.GetInstance();

							// メッセージウィンドウが閉じていなければ.
							if (msg != null && msg.IsEnd() == false)
							{
								string text = CDBParam.GetTextFromString(scr.m_Text);
								SpriteDataId sprid = (SpriteDataId)scr.m_Param[4];

								msg.ChangeText(text);
								msg.SetFace(sprid);
							}

							nextStep = true;
						}

					}
					break;

				// カメラが停止するのを待つ.
				case ScriptCommand.Camera_Wait:
					{
						// Not bypassed by skip. Moves started while skipping use time 0, so this
						// wait passes quickly in that case.
						CGameCamera cam = CGameCamera.GetInstance();
						if (cam != null)
						{
							if (cam.IsEndMovePos() == true)
							{ nextStep = true; }
							else
							{ loop = false; }
						}
						else
						{ nextStep = true; }
					}
					break;

				// カメラを移動.
				case ScriptCommand.Camera_MovePos:
					{
						CGameCamera cam = CGameCamera.GetInstance();
						if (cam != null)
						{
							float time = (m_bSkip == false) ? scr.m_Time : 0.0f;
							// Script coordinates are shifted by (480,270). For example, a record
							// (100,50) moves the camera to (580,320).
							float posx = scr.m_Param[0] + 480.0f;
							float posy = scr.m_Param[1] + 270.0f;

							// Clears any followed object first, so the move is not overridden by
							// follow behaviour.
							cam.SetObject(null);
							cam.StartMovePos(time, posx, posy);
						}
						nextStep = true;
					}
					break;

				// カメラをプレイヤーに移動.
				case ScriptCommand.Camera_MovePosPlayer:
					{
						CGameCamera cam = CGameCamera.GetInstance();
						if (cam != null)
						{
							float time = (m_bSkip == false) ? scr.m_Time : 0.0f;

							CObject_Player player = CObjectMan.GetInstance().GetPlayer();
							Vector3 pos = player.GetPos();

							cam.SetObject(null);
							cam.StartMovePos(time, pos.x, pos.y);

							// While skipping, the camera is also reset right after the zero-time
							// move starts.
							if (m_bSkip)
							{
								cam.ResetPos();
							}
						}
						nextStep = true;
					}
					break;

				// カメラをオブジェクトにフォーカス.
				case ScriptCommand.Camera_FocusObject:
					{
						CGameCamera cam = CGameCamera.GetInstance();
						CObjectMan objMan = CObjectMan.GetInstance();
						// The object is found by type, subtype and index. If it is missing, the
						// camera focus is left unchanged.
						if (objMan != null && cam != null)
						{
							ObjectType objType    = (ObjectType)scr.m_Param[0];
							ObjectSubType objSub  = (ObjectSubType)scr.m_Param[1];
							int  idx              = scr.m_Param[2];

							CObject obj = objMan.GetObjectFromObjectSubType(objType, objSub, idx);
							if (obj != null)
							{
								cam.SetObject(obj);

								if (m_bSkip)
								{
									cam.ResetPos();
								}
							}
						}
						nextStep = true;
					}
					break;

				// カメラをオブジェクトのフォーカスを解除.
				case ScriptCommand.Camera_ReleaseFocus:
					{
						CGameCamera cam = CGameCamera.GetInstance();
						if (cam != null)
						{
							cam.SetObject(null);
						}
						nextStep = true;
					}
					break;
					
				// カメラを揺らす.
				case ScriptCommand.Camera_Shake:
					{
						// The shake is skipped entirely while skipping. Otherwise m_Time and the
						// first two parameters are passed through.
						if (m_bSkip)
						{
							nextStep = true;
						}
						else
						{
							CGameCamera cam = CGameCamera.GetInstance();
							if (cam != null)
							{
								cam.StartShake(scr.m_Time, scr.m_Param[0], scr.m_Param[1]);
							}
							nextStep = true;
						}
					}
					break;
	
				// 指定オブジェクトを指定座標にワープ.
				case ScriptCommand.Object_SetPos:
					{
						CObjectMan objMan = CObjectMan.GetInstance();
						if (objMan != null)
						{
							ObjectType objType    = (ObjectType)scr.m_Param[0];
							ObjectSubType objSub  = (ObjectSubType)scr.m_Param[1];
							int  idx              = scr.m_Param[2];
							int  posx             = scr.m_Param[3];
							int  posy             = scr.m_Param[4];

							// A missing object leaves positions unchanged, and the command still
							// advances.
							CObject obj = objMan.GetObjectFromObjectSubType(objType, objSub, idx);
							if (obj != null)
							{
								
								obj.SetPos(posx, posy);
								obj.UpdatePosPrev();
							}
						}
						nextStep = true;
					}
					break;

				// 指定キャラの方向を変える.
				case ScriptCommand.Object_SetDir:
					{
						CObjectMan objMan = CObjectMan.GetInstance();
						if (objMan != null)
						{
							ObjectType objType    = (ObjectType)scr.m_Param[0];
							ObjectSubType objSub  = (ObjectSubType)scr.m_Param[1];
							int  idx              = scr.m_Param[2];
							CharaDir dir          = (CharaDir)scr.m_Param[3];

							// The found object must be a CObject_Character, or the cast throws
							// InvalidCastException. A null result passes through the cast and is
							// skipped.
							CObject_Character obj = (CObject_Character)objMan.GetObjectFromObjectSubType(objType, objSub, idx);
							if (obj != null)
							{
								// Any running character event is aborted first, so the new
								// direction is not overwritten by it.
								obj.AbortEvent();
								obj.SetCharaDir(dir, true);
							}
						}

						nextStep = true;
					}	
					break;

				// 指定キャラを指定の座標に移動.
				case ScriptCommand.Object_MovePos:
					{
						CObjectMan objMan = CObjectMan.GetInstance();
						if (objMan != null)
						{
							ObjectType objType    = (ObjectType)scr.m_Param[0];
							ObjectSubType objSub  = (ObjectSubType)scr.m_Param[1];
							int  idx              = scr.m_Param[2];
							int  posx             = scr.m_Param[3];
							int  posy             = scr.m_Param[4];
							CharaDir dir          = (CharaDir)scr.m_Param[5];
							// Parameter 6 is in hundredths of a second: 150 gives 1.5 seconds.
							float time            = scr.m_Param[6] * 0.01f;

							CObject_Character obj = (CObject_Character)objMan.GetObjectFromObjectSubType(objType, objSub, idx);
							if (obj != null)
							{
								// While skipping, the character is placed at the target at once,
								// and the direction parameter is not applied.
								if (m_bSkip == true)
								{ 
									obj.SetPos(posx, posy);
								}
								else
								{
									obj.StartEvent_MoveTime(posx, posy, 0.0f, time, dir);
								}
							}
						}
						nextStep = true;
					}
					break;

				// 指定キャラの移動が終了するのを待つ.
				case ScriptCommand.Object_WaitMove:
					{
						CObjectMan objMan = CObjectMan.GetInstance();
						if (objMan != null)
						{
							ObjectType objType    = (ObjectType)scr.m_Param[0];
							ObjectSubType objSub  = (ObjectSubType)scr.m_Param[1];
							int  idx              = scr.m_Param[2];

							CObject_Character obj = (CObject_Character)objMan.GetObjectFromObjectSubType(objType, objSub, idx);
							if (obj != null)
							{
								// Holds until the character is back in Idle. A missing character
								// counts as done.
								if (obj.GetState() == CObject_Character.State.Idle)
								{
									nextStep = true;
								}
								else
								{
									loop = false;
								}
							}
							else
							{
								nextStep = true;
							}
						}
					}
					break;

				// NPCキャラを増やす.
				case ScriptCommand.Object_AddNpc:
					{
						CObjectMan objMan = CObjectMan.GetInstance();
						if (objMan != null)
						{
							float x = scr.m_Param[0];
							float y = scr.m_Param[1];

							ObjectId objId      = (ObjectId)scr.m_Param[2];
							ObjectSubType objSub = (ObjectSubType)scr.m_Param[3];
							ObjectEventId objEv = (ObjectEventId)scr.m_Param[4];

							// An NPC is created at the given position. An event id of Invalid
							// means no initial event is sent.
							CObject obj = objMan.AddObject(ObjectType.Npc, objId, 1000);
							obj.SetObjectSubType(objSub);
							obj.SetPos(x, y);
							if (objEv != ObjectEventId.Invalid)
							{
								obj.ProcEvent(objEv, null, 0);
							}
						}
						nextStep = true;
					}
					break;

				// エネミーキャラを増やす.
				case ScriptCommand.Object_AddEnemy:
					{
						CObjectMan objMan = CObjectMan.GetInstance();
						if (objMan != null)
						{
							CObject_Player player = objMan.GetPlayer();

							float x = scr.m_Param[0];
							float y = scr.m_Param[1];

							ObjectId objId      = (ObjectId)scr.m_Param[2];
							ObjectSubType objSub = (ObjectSubType)scr.m_Param[3];
							ObjectEventId objEv = (ObjectEventId)scr.m_Param[4];

							// Enemies are set to the enemy force and given the player as target
							// before their optional initial event.
							CObject obj = objMan.AddObject(ObjectType.Enemy, objId, 1000);
							obj.SetObjectForce(ObjectForce.Enemy);
							obj.SetObjectSubType(objSub);
							obj.SetPos(x, y);
							obj.SetTarget(player);
							if (objEv != ObjectEventId.Invalid)
							{
								obj.ProcEvent(objEv, null, 0);
							}
						}
						nextStep = true;
					}
					break;

				// エフェクトを増やす.
				case ScriptCommand.Object_AddEffect:
					{
						// The break leaves the switch with nextStep set, so the effect is skipped
						// but the script still advances.
						if (m_bSkip == true)
						{
							nextStep = true;
							break;
						}

						CObjectMan objMan = CObjectMan.GetInstance();
						if (objMan != null)
						{
							float ofsx = scr.m_Param[0];
							float ofsy = scr.m_Param[1];
							float ofsz = scr.m_Param[2];

							EffectId effId      = (EffectId)scr.m_Param[3];
							ObjectType objType   = (ObjectType)scr.m_Param[4];
							ObjectSubType objSub = (ObjectSubType)scr.m_Param[5];

							CObject_Effect oEff = objMan.AddEffect(effId, 1000);
							if (oEff != null)
							{
								oEff.SetPosOffset(ofsx, ofsy, ofsz);
								// Tagging the effect EventEffect lets skip phase 2 remove every
								// effect created by the script in one call.
								oEff.SetObjectSubType(ObjectSubType.EventEffect);
							}

							// 描画順をリセットするため、可能なら親オブジェクトにリセットさせる.
							if (objSub != ObjectSubType.Invalid)
							{
								// The parent is looked up at index 0 only. It is attached only
								// when both the parent and the effect exist.
								CObject oObj = objMan.GetObjectFromObjectSubType(objType, objSub, 0);
								if (oObj != null && oEff != null)
								{
									oEff.SetRideObject(oObj);
								}
							}
						}
						nextStep = true;
					}
					break;

				// クラスタイプ単位で, 全オブジェクトを死亡.
				case ScriptCommand.Object_RemoveAll:
					{
						CObjectMan objMan = CObjectMan.GetInstance();
						if (objMan != null)
						{
							ObjectType objType = (ObjectType)scr.m_Param[0];
							// The subtype is always Invalid here, so only the type parameter
							// selects the objects to remove.
							ObjectSubType objSub  = ObjectSubType.Invalid;

							objMan.RemoveObjectFromObjectType(objType, objSub);
						}
						nextStep = true;
					}
					break;

				// 指定オブジェクトにイベントを送信.
				case ScriptCommand.Object_SendEvent:
					{
						CObjectMan objMan = CObjectMan.GetInstance();
						if (objMan != null)
						{
							ObjectType objType    = (ObjectType)scr.m_Param[0];
							ObjectSubType objSub  = (ObjectSubType)scr.m_Param[1];
							int  idx             = scr.m_Param[2];

							ObjectEventId objEv = (ObjectEventId)scr.m_Param[3];
							int param            = scr.m_Param[4];

							CObject obj = objMan.GetObjectFromObjectSubType(objType, objSub, idx);
							if (obj != null)
							{
								// Parameter 4 is passed to the event as its integer argument.
								obj.ProcEvent(objEv, null, param);
							}
						}

						nextStep = true;
					}
					break;

				// ガイダンスへフェードインイベントを送る.
				case ScriptCommand.Guidance_FadeIn:
					{
						CGuidance guidance = CGuidance.GetInstance();
						if (guidance != null)
						{
							guidance.ProcEvent(CGuidance.EventId.FadeIn);
						}

						nextStep = true;
					}
					break;

				// ガイダンスへフェードアウトイベントを送る.
				case ScriptCommand.Guidance_FadeOut:
					{
						CGuidance guidance = CGuidance.GetInstance();
						if (guidance != null)
						{
							guidance.ProcEvent(CGuidance.EventId.FadeOut);
						}

						nextStep = true;
					}
					break;
				}

				// 次のシナリオへ.
				if (nextStep == true)
				{
					// The timer and phase are cleared so the next command starts fresh. Running
					// past the last record ends this frame's loop.
					m_Timer = 0.0f;
					m_Phase = 0;

					m_Index ++;
					if (m_Index >= m_ScriptData.Length)
					{
						loop = false;
					}
				}
			}
		}

		/*
		 * スクリプトが終了したか？.
		 * (内部用, スキップ演出中も含む).
		 */
		private bool IsEndLocal()
		{
			// まだ初期化されていないなら.
			if (m_bInit == false)
			{ return true; }

			// スクリプトデータが読み込まれていないなら.
			if (m_ScriptData == null)
			{ return true; }

			// シナリオが最後まで到達したら.
			if (m_Index >= m_ScriptData.Length)
			{ return true; }

			// An initialized engine with a loaded script and commands left is the only case
			// reported as running.
			return false;
		}
		#endregion
    }
}
