/*
 * Runs one play session of a stage. OnInit starts a staged loader, OnLoad advances it one step per
 * call, and once loading ends a state machine driven from OnUpdate moves play through the start
 * event, action, goal or game over, results, unlock notices, and finally a save and a sequence
 * change. Loading has two passes. The Common pass creates the camera, object pools, map, builders
 * and interface objects once. The Map pass rebuilds the map layer textures and map objects, and
 * ChangeStage reruns only that pass when a phase is cleared. Most states use m_Phase as a step
 * number (0, 100, 200…) and m_Timer as a countdown, and ChangeState resets both. Singletons such
 * as play data, sound, screen filter, script engine and message window carry state between the
 * states.
 */
using Telvefen.Lib;
using System;
using UnityEngine;

namespace Telvefen {
	//================================================================
	//!< メインタスク
	//================================================================
	public class CTask_MainGame : CTaskBase {

		// timer
		public const float END_TASK_WAIT_TIME_BEGIN = 0.1f;
		/// <summary>
		/// Seconds waited after the fade in UpdateState_EndTask before moving to End. The BEGIN
		/// value is the wait before that fade, and it is also used after the fade in StageResult.
		/// </summary>
		public const float END_TASK_WAIT_TIME_END = 0.2f;
		/// <summary>
		/// Used as a fade duration argument in the StageClear, StageResult and FailedResult fades,
		/// and as the wait between GameOver and FailedResult.
		/// </summary>
		public const float FADE_TIME = 0.5f;
		/// <summary>
		/// Fixed delay between LoadBgm and PlayBgm for the result music. The code counts down this
		/// time instead of polling whether the music is ready.
		/// </summary>
		public const float RESULT_BGM_LOAD_WAIT_TIME = 0.3f;
		public const float STAGE_CLEAR_WAIT_TIME = 0.2f;
		/// <summary>
		/// Seconds the player must stay nearly still inside goal range before the goal fires. It is
		/// also the divisor that turns m_GoalTimer into the 0..1 fill rate of the next gauge.
		/// </summary>
		public const float GOAL_WAIT_TIME = 1.0f;
		/// <summary>
		/// Upper bound on the smoothed squared move length m_PlayerMoveAvg for the player to count
		/// as standing still. ChangeState also resets the average to this value.
		/// </summary>
		public const float GOAL_PLAYER_MOVE = 1.0f;
		/// <summary>
		/// Stored squared so it compares directly with SqrMagnitude without a square root; the goal
		/// range is 50 units.
		/// </summary>
		public const float GOAL_RANGE_SQR = 50f * 50f;
		/// <summary>
		/// Seconds of standing still on an event point before BootEvent runs.
		/// </summary>
		public const float WARP_WAIT_TIME = 0.25f;
		/// <summary>
		/// Squared move length at or below which the player counts as still for the warp timer.
		/// </summary>
		public const float WARP_PLAYER_MOVE = 1.0f;
		/// <summary>
		/// The next icon appears only while the goal is more than 128 units away; this value is
		/// that distance squared.
		/// </summary>
		public const float NEXT_ICON_VISIBLE_DISTANCE_SQR = 128f * 128f;

		/// <summary>
		/// Steps of the game flow, dispatched by UpdateState. Unknown and Num have no handler
		/// there.
		/// </summary>
		enum State {
			Unknown = -1,
			StartEvent,
			Action,
			EndEvent,
			StageClearEvent,
			Branch,
			GameOver,
			PhaseResult,
			StageResult,
			FailedResult,
			UnlockStage,
			UnlockHardMode,
			AddShopLineup,
			ScriptEvent,
			EndTask,
			End,
			Num,
		};

		// load
	public enum LoadState {
		/// <summary>
		/// Pass run by OnLoad. Common runs once at init, Map runs after Common and again on every
		/// ChangeStage, and End tells OnLoad to call LoadEnd.
		/// </summary>
		Invalid = -1,
		Common,
		Map,
		End,
		Num,
	};

	// member
	private CObjectMan m_ObjMan;
	/// <summary>
	/// m_Camera follows the player object added in Load_Common and is released in OnExit.
	/// </summary>
	private CGameCamera m_Camera;
	private CMap m_Map;
	private CGuidance m_Guidance;
	private CItemGetWindowMan m_ItemGetWndMan;
	private CPauseMenu m_PauseMenu;
	private CSkipButton m_SkipButton;
	private CNumberObjectMan m_NumObjMan;
	// map builder
	private CMapBuilder m_MapBuilder;
	/// <summary>
	/// Per-layer texture data filled by the map builder. The build loop in Load_Map runs once per
	/// m_MapTex2D entry and uses indices 0 to 3 of this array.
	/// </summary>
	private CMapTexData[] m_MapTexData;
	/// <summary>
	/// Texture produced for each layer group (Low1, Low2, High1, High2). A null entry means the
	/// builder returned no texture, so that group gets null tex data and an Invalid sprite list.
	/// </summary>
	private Texture2D[] m_MapTex2D;
	/// <summary>
	/// Index of the layer currently being built during the Map pass. It runs from 0 up to
	/// m_MapTex2D.Length.
	/// </summary>
	private int m_MapBuildCount;

	/// <summary>
	/// Stays Invalid until OnInit. ChangeLoadState reads the old value to hide the loading display
	/// before switching.
	/// </summary>
	private LoadState m_LoadState = LoadState.Invalid;
	private State m_State;
	/// <summary>
	/// Next map of the stage, taken from play data at the end event. Invalid means the current map
	/// was the stage's last, which makes Branch choose StageResult. FailedResult also sets it to
	/// the stage's map.
	/// </summary>
	private MapId m_NextMapId = MapId.Invalid;
	/// <summary>
	/// Stage to announce as newly unlocked. Invalid means there is nothing to announce, and
	/// UpdateState_UnlockStage clears it after the message closes.
	/// </summary>
	private StageId m_UnlockStageId = StageId.Invalid;
	/// <summary>
	/// Stage whose hard mode is announced as unlocked. It uses Invalid the same way as
	/// m_UnlockStageId.
	/// </summary>
	private StageId m_UnlockHardMode = StageId.Invalid;
	/// <summary>
	/// Rank of the last phase or stage result. It decides the bonus mana and the stage reward item.
	/// </summary>
	private ResultRank m_ResultRank = ResultRank.Invalid;
	/// <summary>
	/// This task's own item object. The reward found in StageResult is copied into it before it is
	/// passed to the result display.
	/// </summary>
	private CItemData m_RewardItemData = new CItemData();
	/// <summary>
	/// Step number inside the current state. ChangeState resets it to 0.
	/// </summary>
	private int m_Phase;
	/// <summary>
	/// Countdown in seconds, decremented by the frame time in the wait steps. ChangeState resets it
	/// to 0.
	/// </summary>
	private float m_Timer;
	/// <summary>
	/// Count of large mana items set from a phase result rank. The first Action step of the next
	/// map drops them at the player and zeroes it.
	/// </summary>
	private int m_BonusMana;
	/// <summary>
	/// Enemies still alive when the goal or stage clear starts. Zero makes the result count as
	/// perfect.
	/// </summary>
	private int m_EnemyNum;
	/// <summary>
	/// Set when the shop lineup count exceeds the saved count, which queues the AddShopLineup
	/// notice.
	/// </summary>
	private bool m_bAddShopLineup;
	// event
	private bool[] m_bBootedEvent;
	/// <summary>
	/// Number of the event point the player is touching, or -1 when none is touched.
	/// </summary>
	private int m_ContactEventCollisionNo = -1;
	/// <summary>
	/// Seconds spent standing still on the current event point. It resets to 0 when contact ends.
	/// </summary>
	private float m_ContactEventCollisionTimer;
	// goal
	private CObject_Effect m_GoalEffectBase;
	/// <summary>
	/// Extra portal effect that exists only while the player is inside goal range.
	/// </summary>
	private CObject_Effect m_GoalEffectAdd;
	/// <summary>
	/// Seconds the player has stayed still inside goal range. The gauge draws its fill from this
	/// value.
	/// </summary>
	private float m_GoalTimer;
	/// <summary>
	/// Exponential average of the player's squared move length. Each frame it is halved after
	/// adding the new value.
	/// </summary>
	private float m_PlayerMoveAvg;
	/// <summary>
	/// Squared distance from player to goal. Each map load sets it to float.MaxValue, so both the
	/// icon and the gauge stay hidden until the goal opens.
	/// </summary>
	private float m_GoalDistanceSqr;
	/// <summary>
	/// Vector from the player to the goal position, refreshed every Action frame while the goal is
	/// open.
	/// </summary>
	private Vector2 m_GoalVector = new Vector2();
	private CDispObject m_DispObj_NextIcon;
	private CDispObject m_DispObj_NextGauge1;
	private CDispObject m_DispObj_NextGauge2;
	/// <summary>
	/// Direction of the next icon bounce. False pulls the icon back, true eases it forward.
	/// </summary>
	private bool m_bNextIconTurn = true;
	/// <summary>
	/// Current pull-back of the next icon along the goal direction, from -20 to 0.
	/// </summary>
	private float m_NextIconShift;

	/// <summary>
	/// Creates only the event flags. All other members are built later in Load_Common.
	/// </summary>
	public CTask_MainGame() {
		// event
		m_bBootedEvent = new bool[8];
		for(int i = 0; i < m_bBootedEvent.Length; i++) {
			m_bBootedEvent[i] = false;
		}
	}

	// initialize
	public override void OnInit() {
		// Loading begins with the Common pass. Common ends by switching to the Map pass, so one
		// OnInit leads through both.
		base.OnInit();

		ChangeLoadState(LoadState.Common);
		LoadStart();
	}

	// terminate
	public override void OnExit() {
		// interface
		if(m_DispObj_NextIcon != null) {
			// Each member is released and nulled in turn. Interface objects go first, the map and
			// builders in the middle, and the camera and object manager last.
			m_DispObj_NextIcon.OnExit();
			m_DispObj_NextIcon = null;
		}
		if(m_DispObj_NextGauge1 != null) {
			m_DispObj_NextGauge1.OnExit();
			m_DispObj_NextGauge1 = null;
		}
		if(m_DispObj_NextGauge2 != null) {
			m_DispObj_NextGauge2.OnExit();
			m_DispObj_NextGauge2 = null;
		}

		// number object man
		if(m_NumObjMan != null) {
			m_NumObjMan.OnExit();
			m_NumObjMan = null;
		}

		// skip button
		if(m_SkipButton != null) {
			m_SkipButton.OnExit();
			m_SkipButton = null;
		}

		// pause menu
		if(m_PauseMenu != null) {
			m_PauseMenu.OnExit();
			m_PauseMenu = null;
		}

		// item get window man
		if(m_ItemGetWndMan != null) {
			m_ItemGetWndMan.OnExit();
			m_ItemGetWndMan = null;
		}

		// guidance
		if(m_Guidance != null) {
			m_Guidance.OnExit();
			m_Guidance = null;
		}

		// map texture data, builder
		if(m_MapTexData != null) {
			// Every element is dereferenced. Load_Common creates all of them together with the
			// array.
			for(int i = 0; i < m_MapTexData.Length; i++) {
				m_MapTexData[i].OnExit();
				m_MapTexData[i] = null;
			}
			m_MapTexData = null;
		}
		if(m_MapBuilder != null) {
			m_MapBuilder.OnExit();
			m_MapBuilder = null;
		}

		// map
		if(m_Map != null) {
			m_Map.OnExit();
			m_Map = null;
		}

		// camera
		if(m_Camera != null) {
			m_Camera.OnExit();
			m_Camera = null;
		}

		// object man
		if(m_ObjMan != null) {
			m_ObjMan.OnExit();
			m_ObjMan = null;
		}

		// script engine
		if(!CScriptEngine.GetInstance().IsEnd()) {
			// A script or message window still running when the task exits is aborted here.
			CScriptEngine.GetInstance().Abort();
		}

		// message window
		if(!CMessageWindow.GetInstance().IsEnd()) {
			CMessageWindow.GetInstance().Abort();
		}

		// sound man
		CSoundMan sm = CSoundMan.GetInstance();
		// Sound is stopped and unloaded only when IsPlayingBgmAll returns false.
		if(!sm.IsPlayingBgmAll()) {
			sm.StopAll(0f);
			sm.UnloadBgmAll();
		}

		// sprite, texture
		CSpriteMan spriteMan = CSpriteMan.GetInstance();
		// Resource category 1 holds the map graphic texture loaded in Load_Common, and category 2
		// holds the map layer sprite lists made in Load_Map. Both are deleted here.
		spriteMan.DeleteSpriteListFromResCtg(1);
		spriteMan.DeleteSpriteListFromResCtg(2);
		CTextureMan textureMan = CTextureMan.GetInstance();
		textureMan.DeleteTextureFromResCtg(1);
		textureMan.DeleteTextureFromResCtg(2);

		base.OnExit();
	}

	// load
	public override void OnLoad() {
		// Does nothing unless the base task reports loading. Each call runs one step of the
		// current pass, so loading is spread over many frames.
		if(!IsLoading()) {
			return;
		}
		base.OnLoad();

		switch(m_LoadState) {
			case LoadState.Common:
				Load_Common();
				break;
			case LoadState.Map:
				Load_Map();
				break;
		}

		// Load_Map's last step sets End, so LoadEnd runs in the same call that finished the last
		// step.
		if(m_LoadState == LoadState.End) {
			LoadEnd();
		}
	}

	// update
	public override void OnUpdate() {
		// Per-frame order: system input, play-time flags, then either the world and interface or
		// the pause menu alone, and finally the skip button.
		base.OnUpdate();

		// Operate-type switching and opening the pause menu are checked only during Action while
		// the game is not paused.
		if(m_State == State.Action) {
			if(!CPlayData.GetInstance().IsGamePause()) {
				UpdateSystem();
			}
		}

		// Before Load_Common creates the pause menu there is none, which counts as closed.
		bool bPauseMenuEnd = true;
		if(m_PauseMenu != null) {
			bPauseMenuEnd = m_PauseMenu.IsEnd();
		}

		// Play time counts only in Action, only while the player exists and is not in Event mode,
		// and only while the pause menu is closed.
		bool bCountTime = true;
		if(m_State != State.Action) {
			bCountTime = false;
		} else {
			// プレイヤーがターゲットイベントモードならば、加算しない
			CObjectMan om = CObjectMan.GetInstance();
			// If the object manager itself is missing, these checks are skipped and only the pause
			// check below can stop counting.
			if(om != null) {
				CObject_Player player = om.GetPlayer();
				if(player != null) {
					if(player.GetMode() == CObject_Character.Mode.Event) {
						bCountTime = false;
					}
				} else {
					bCountTime = false;
				}
			}
			// ポーズ中ならば、加算しない
			if(!bPauseMenuEnd) {
				bCountTime = false;
			}
		}
		// The area and phase timers get the same flag. The result screens read phase time for
		// ranking and area time for the stage total.
		CPlayData.GetInstance().SetAddPlayTimeFlag_Area(bCountTime);
		CPlayData.GetInstance().SetAddPlayTimeFlag_Phase(bCountTime);

		// With the pause menu closed, camera, map, objects and the state machine all advance. With
		// it open, only the menu updates, which freezes the game.
		if(bPauseMenuEnd) {
			if(CGameCamera.GetInstance() != null) {
				CGameCamera.GetInstance().OnUpdate();
			}
			if(CMap.GetInstance() != null) {
				CMap.GetInstance().OnUpdate();
			}
			if(CObjectMan.GetInstance() != null) {
				CObjectMan.GetInstance().OnUpdate();
			}
			// Runs after objects update, so goal distance, player death and mode checks see this
			// frame's object state.
			UpdateState();
			if(m_NumObjMan != null) {
				m_NumObjMan.OnUpdate();
			}
			if(m_DispObj_NextIcon != null) {
				// The icon shows only after the goal has opened (m_GoalEffectBase exists) and
				// while the goal is more than 128 units away. Otherwise it is hidden.
				if(m_GoalEffectBase != null && m_GoalDistanceSqr > NEXT_ICON_VISIBLE_DISTANCE_SQR) {
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					Vector2 work = Work.Vector2.work1;
					Vector3 playerPos = player.GetPos();
					Vector3 posShift = CGameCamera.GetPosShift();
					float posZ = player.GetObjectData().m_BaseHeight;
					// The rotation is the value GetRadianDeg returns for the goal vector plus 90
					// degrees.
					float rotZ = Telvefen.Lib.Math.Vector2.GetRadianDeg(m_GoalVector) + 90f;

					// Bounce: the icon slides back 0.5 per frame until -20, then eases forward by
					// 20% of the remaining distance each frame, then snaps to 0 and slides back
					// again.
					if(!m_bNextIconTurn) {
						m_NextIconShift -= 0.5f;
						if(m_NextIconShift <= -20f) {
							m_NextIconShift = -20f;
							m_bNextIconTurn = true;
						}
					} else {
						// Example: from -20 the shift becomes -16, then -12.8, then -10.24. Once
						// it reaches -0.2 or above it is set to 0 and the direction flips.
						m_NextIconShift += -m_NextIconShift * 0.2f;
						if(m_NextIconShift >= -0.2f) {
							m_NextIconShift = 0f;
							m_bNextIconTurn = false;
						}
					}

					// The offset runs along the unit goal direction, so a negative shift moves the
					// icon away from the goal.
					Telvefen.Lib.Math.Vector2.Normalize(ref work, m_GoalVector);
					work.x *= m_NextIconShift;
					work.y *= m_NextIconShift;

					// Placed at the player's screen position, using the camera shift plus the
					// bounce offset, at the player's base height.
					m_DispObj_NextIcon.SetPosOffset(playerPos.x + posShift.x + work.x, playerPos.y + posShift.y + work.y, posZ);
					m_DispObj_NextIcon.SetRotate(rotZ);
					m_DispObj_NextIcon.SetVisible(true);

					m_DispObj_NextIcon.OnUpdate();
				} else {
					m_DispObj_NextIcon.SetVisible(false);
				}
			}
			if(m_DispObj_NextGauge1 != null && m_DispObj_NextGauge2 != null) {
				// The gauge shows while inside goal range during Action, EndEvent and
				// StageClearEvent.
				if(m_GoalDistanceSqr < GOAL_RANGE_SQR && (m_State == State.Action || m_State == State.EndEvent || m_State == State.StageClearEvent)) {
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					Vector3 playerPos = player.GetPos();
					Vector3 posShift = CGameCamera.GetPosShift();
					float alpha = m_Guidance.GetAlpha();
					float posZ = 80f;
					// Fill fraction of the goal wait. Example: m_GoalTimer 0.25 with
					// GOAL_WAIT_TIME 1.0 gives rate 0.25. ChangeState zeroes m_GoalTimer, so after
					// the goal fires the gauge shows empty.
					float rate = Mathf.Clamp(m_GoalTimer / GOAL_WAIT_TIME, 0f, 1f);
					// The player screen position is cast to int, dropping its fractional part
					// before it is used as the gauge offset.
					float posX = (int)(playerPos.x + posShift.x);
					float posY = (int)(playerPos.y + posShift.y);
					float posZure = (int)posZ;
					CDBSpriteData dbSpriteData = m_DispObj_NextGauge2.GetSprite().GetDBSpriteData();

					m_DispObj_NextGauge1.SetPosOffset(posX, posY, posZure);
					m_DispObj_NextGauge1.SetAlpha(alpha);
					m_DispObj_NextGauge1.SetVisible(true);
					m_DispObj_NextGauge2.SetPosOffset(posX, posY, posZure);
					// Display width and texture width are scaled by the same rate. The gauge
					// therefore shows the left part of its texture at full scale instead of
					// squeezing the whole texture.
					m_DispObj_NextGauge2.SetSize(dbSpriteData.m_DispW * rate, dbSpriteData.m_DispH);
					m_DispObj_NextGauge2.GetSprite().SetTexCoordSize(dbSpriteData.m_TexW * rate, dbSpriteData.m_TexH);
					m_DispObj_NextGauge2.SetAlpha(alpha);
					m_DispObj_NextGauge2.SetVisible(true);
				} else {
					m_DispObj_NextGauge1.SetVisible(false);
					m_DispObj_NextGauge2.SetVisible(false);
				}
			}
			if(m_Guidance != null) {
				m_Guidance.OnUpdate();
			}
			if(m_ItemGetWndMan != null) {
				m_ItemGetWndMan.OnUpdate();
			}
		} else {
			// ポーズメニュー
			if(m_PauseMenu != null) {
				// Once the menu ends, only Abort changes state. The next frame takes the unpaused
				// branch, so UpdateState_EndTask then runs its fade.
				m_PauseMenu.OnUpdate();
				if(m_PauseMenu.IsEnd()) {
					CPauseMenu.Result pmr = m_PauseMenu.GetResult();
					switch(pmr) {
						case CPauseMenu.Result.Return:	// 再開
							break;
						case CPauseMenu.Result.Abort:	// やめる
							ChangeState(State.EndTask);
							break;
						case CPauseMenu.Result.Config:	// コンフィグ
							break;
					}
				}
			}
		}

		// skip button
		if(m_SkipButton != null) {
			// Updated on every frame, whether the game is paused or not.
			m_SkipButton.OnUpdate();
		}
	}

	// render
	public override void OnRender() {
		// Drawing follows the order of these calls: map, objects, numbers, next icon and gauges,
		// guidance, item window, pause menu, then skip button.
		base.OnRender();

		if(m_Map != null) {
			m_Map.OnRender();
		}
		if(m_ObjMan != null) {
			m_ObjMan.OnRender();
		}
		if(m_NumObjMan != null) {
			m_NumObjMan.OnRender();
		}
		// interface
		if(m_DispObj_NextIcon != null) {
			m_DispObj_NextIcon.OnRender();
		}
		if(m_DispObj_NextGauge1 != null) {
			m_DispObj_NextGauge1.OnRender();
		}
		if(m_DispObj_NextGauge2 != null) {
			m_DispObj_NextGauge2.OnRender();
		}
		// guidance
		if(m_Guidance != null) {
			m_Guidance.OnRender();
		}
		// item get window man
		if(m_ItemGetWndMan != null) {
			m_ItemGetWndMan.OnRender();
		}
		// pause menu
		if(m_PauseMenu != null) {
			m_PauseMenu.OnRender();
		}
		// skip button
		if(m_SkipButton != null) {
			m_SkipButton.OnRender();
		}
	}

	//================================================================
	//!< シーケンスでの呼び出しのみ
	//================================================================
	// change stage
	public void ChangeStage() {
		// *for goal effect remover
		// *goal effectをremoverが回収できるようにクリア
		if(m_GoalEffectBase != null) {
			// Aborts and nulls the goal effects so the removal pass can collect them and the next
			// map starts with the goal closed.
			m_GoalEffectBase.End(CObject.EndType.Abort);
			m_GoalEffectBase = null;
		}
		if(m_GoalEffectAdd != null) {
			m_GoalEffectAdd.End(CObject.EndType.Abort);
			m_GoalEffectAdd = null;
		}

		// player以外にremoveを走らせる
		for(int i = 0; i < 8; i++) {
			// Removes objects of every type value from 0 to 7 except the player, so the player
			// object carries over into the next map.
			if(i == (int)ObjectType.Player) {
				continue;
			}
			CObjectMan.GetInstance().RemoveObjectFromObjectType((ObjectType)i);
		}

		// Reruns only the Map pass. Camera, pools and interface objects from Load_Common are
		// reused.
		ChangeLoadState(LoadState.Map);
		LoadStart();
	}

	//================================================================
	// func
	//================================================================
	private void ChangeLoadState(LoadState state) {
		switch(m_LoadState) {
			case LoadState.Common:
				break;
			case LoadState.Map: {
					CDispNowLoading nl = CDispNowLoading.GetInstance();
					if(nl != null) {
						nl.SetVisible(false);
					}
				}
				break;
		}

		switch(state) {
			case LoadState.Common:
			case LoadState.Map: {
					CDispNowLoading nl = CDispNowLoading.GetInstance();
					if(nl != null) {
						nl.SetVisible(true);
					}
				}
				break;
		}

		m_LoadState = state;
		// m_LoadPhase restarts at 0, so each pass begins at its first step.
		m_LoadPhase = 0;
	}

	/// <summary>
	/// Common pass. Step 0 requests assets, step 100 waits for them, step 200 creates every
	/// long-lived object in one frame, and step 300 switches to the Map pass.
	/// </summary>
	private void Load_Common() {
		switch(m_LoadPhase) {
			case 0: {
					// Loads the map graphic into texture category 1 and the stage's BGM. A stage
					// id not listed in the switch loads no BGM, but step 100 still waits on
					// IsReadyBgm.
					MapId mapId = CPlayData.GetInstance().GetMapId();
					CDBMapData dbMapData = CDBParam.GetMapData(mapId);
					CTextureMan.GetInstance().CreateTextureFromFileName(1, "Graphics/Map/" + dbMapData.m_FileNameGraphic);
					StageId stageId = CPlayData.GetInstance().GetStageId();
					switch(stageId) {
						case StageId.S1A1:
						case StageId.S1A2:
						case StageId.S1A3:
						case StageId.S1A4:
							CSoundMan.GetInstance().LoadBgm(BgmId.Map_Forest);
							break;
						case StageId.S2A1:
						case StageId.S2A2:
						case StageId.S2A3:
						case StageId.S2A4:
							CSoundMan.GetInstance().LoadBgm(BgmId.Map_Cave);
							break;
						case StageId.S3A1:
						case StageId.S3A2:
						case StageId.S3A3:
						case StageId.S3A4:
						case StageId.S3A5:
						case StageId.S3A6:
						case StageId.S3A7: {
								CSoundMan.GetInstance().LoadBgm(BgmId.Map_Lava);
							}
							break;
						case StageId.S3A8: {
								CSoundMan.GetInstance().LoadBgm(BgmId.Escape);
							}
							break;
					}
					m_LoadPhase = 100;
				}
				break;
			case 100:
				// Polled every OnLoad call until both the textures and the BGM report ready.
				if(CTextureMan.GetInstance().IsReadyAll() && CSoundMan.GetInstance().IsReadyBgm()) {
					m_LoadPhase = 200;
				}
				break;
			case 200: {
					CPlayData pd = CPlayData.GetInstance();

					// virtual pad
					SetupVirtualPad();

					// camera
					m_Camera = new CGameCamera();
					// The camera is registered as the system's current camera right after OnInit.
					m_Camera.OnInit();
					CSystem.GetInstance().SetCurrentCamera(m_Camera.GetUnityCamera());

					// object man
					CObject player = null;
					// Pools are created per object type before any AddObject, and the player comes
					// from the one-entry player pool.
					m_ObjMan = new CObjectMan();
					m_ObjMan.OnInit();
					m_ObjMan.CreateStockList(ObjectType.Player, 1);
					m_ObjMan.CreateStockList(ObjectType.Npc, 2);
					m_ObjMan.CreateStockList(ObjectType.Bullet, 128);
					m_ObjMan.CreateStockList(ObjectType.Item, 128);
					m_ObjMan.CreateStockList(ObjectType.Enemy, 64);
					m_ObjMan.CreateStockList(ObjectType.Effect, 160);
					m_ObjMan.CreateStockList(ObjectType.Generator, 16);
					m_ObjMan.CreateStockList(ObjectType.MapObject, 64);
					// The camera is told to follow the player. The object manager updates once
					// here, during loading.
					player = m_ObjMan.AddObject(ObjectType.Player, ObjectId.Player_Emil, 1000, 0f);
					player.SetSubID(0);
					m_Camera.SetObject(player);
					m_ObjMan.OnUpdate();

					// map
					m_Map = new CMap();
					// map builder
					m_MapBuilder = new CMapBuilder();
					// Only the map and builder objects are created here. Load_Map builds their
					// contents.
					m_MapBuildCount = 0;
					// Five entries are made, matching the existing base + low + low + high + high
					// note.
					m_MapTexData = new CMapTexData[5];	// base + low + low + high + high
					for(int i = 0; i < m_MapTexData.Length; i++) {
						m_MapTexData[i] = new CMapTexData();
						m_MapTexData[i].OnInit();
					}
					// One slot per layer group, each filled by the builder during Load_Map.
					m_MapTex2D = new Texture2D[4];
					for(int i = 0; i < m_MapTex2D.Length; i++) {
						m_MapTex2D[i] = null;
					}

					// interface
					m_NumObjMan = new CNumberObjectMan();
					m_NumObjMan.OnInit();
					m_DispObj_NextIcon = new CDispObject();
					// Next icon, gauge background and gauge fill sprites all come from the same
					// interface sprite list.
					m_DispObj_NextIcon.OnInit_Sprite(SpriteListId.Main_Interface_1, SpriteDataId.NextIcon, 0f, 0f);
					m_DispObj_NextGauge1 = new CDispObject();
					m_DispObj_NextGauge1.OnInit_Sprite(SpriteListId.Main_Interface_1, SpriteDataId.NextGaugeBg, 0f, 0f);
					m_DispObj_NextGauge2 = new CDispObject();
					m_DispObj_NextGauge2.OnInit_Sprite(SpriteListId.Main_Interface_1, SpriteDataId.NextGauge, 0f, 0f);

					// guidance
					m_Guidance = new CGuidance();
					m_Guidance.OnInit();
					// Guidance starts fading in while loading continues.
					m_Guidance.ProcEvent(CGuidance.EventId.FadeIn);

					// item get window man
					m_ItemGetWndMan = new CItemGetWindowMan();
					m_ItemGetWndMan.OnInit();

					// pause menu
					m_PauseMenu = new CPauseMenu();
					m_PauseMenu.OnInit();
					// The pause menu sets up its own virtual pad layout right after
					// SetupVirtualPad has set the game's layout above.
					m_PauseMenu.SetupVirtualPad();

					// skip button
					m_SkipButton = new CSkipButton();
					m_SkipButton.OnInit();

					// Per-stage play data is cleared and the pause flag dropped before the Map
					// pass begins.
					pd.Clear_StartStage();
					pd.SetGamePause(false);

					m_LoadPhase = 300;
				}
				break;
			case 300:
				// Switching passes resets m_LoadPhase to 0, so Load_Map starts at its first step
				// on the next OnLoad call.
				ChangeLoadState(LoadState.Map);
				break;
		}
	}

	/// <summary>
	/// Map pass. Step 0 resets the map, steps 100 and 101 build the four layer textures one after
	/// another, step 200 wires them into the map and creates objects, and step 300 picks the first
	/// state and ends loading.
	/// </summary>
	private void Load_Map() {
		switch(m_LoadPhase) {
			case 0: {
					CPlayData pd = CPlayData.GetInstance();

					// map
					m_Map.OnExit();
					// OnExit then OnInit lets the same CMap be rebuilt both on first load and on
					// every ChangeStage.
					m_Map.OnInit();
					m_Map.BuildMap(pd.GetMapId());
					m_MapBuildCount = 0;
					// sub spritelist
					CSpriteMan.GetInstance().DeleteSpriteListFromResCtg(2);

					// The previous map's layer sprite lists in category 2 are deleted above before
					// new ones are made.
					m_LoadPhase = 100;
				}
				break;
			// map sprite
			case 100: {
					// Starts building the layer at m_MapBuildCount. The builder is re-initialised
					// for each layer and given that layer's three layer types from the map DB.
					CPlayData pd = CPlayData.GetInstance();
					MapId mapId = pd.GetMapId();
					CDBMapData dbMapData = CDBParam.GetMapData(mapId);
					int texClipHandle = CTextureMan.GetInstance().GetTexHandleFromFileName("Graphics/Map/" + dbMapData.m_FileNameGraphic);

					// map build
					CMapData mapData = m_Map.GetMapData();
					CDBMapData mapDBData = CDBParam.GetMapData(pd.GetMapId());

					m_MapBuilder.OnInit();
					// dbMapData and mapDBData come from the same map id, which is read twice.
					m_MapBuilder.StartMapBuild(dbMapData, mapData, m_MapTexData[m_MapBuildCount], texClipHandle, mapDBData.m_LayerData[m_MapBuildCount].m_LayerType[0], mapDBData.m_LayerData[m_MapBuildCount].m_LayerType[1], mapDBData.m_LayerData[m_MapBuildCount].m_LayerType[2]);

					m_LoadPhase++;
				}
				break;
			// map build
			case 101: {
					// The builder is stepped each frame until it reports it has finished.
					m_MapBuilder.OnUpdate();
					if(m_MapBuilder.IsEnd()) {
						// Sprite lists for map layers get priority 16 squared plus 2, which is
						// 258.
						int priority = 16;
						priority *= priority;

						m_MapTex2D[m_MapBuildCount] = m_MapBuilder.GetTexture2D();
						// A layer that produced no texture gets no sprite list. Step 200 maps it
						// to null and Invalid.
						if(m_MapTex2D[m_MapBuildCount] != null) {
							SpriteListId spriteListId = SpriteListId.Invalid;
							switch(m_MapBuildCount) {
								case 0: spriteListId = SpriteListId.Sub_Map_Low_1; break;
								case 1: spriteListId = SpriteListId.Sub_Map_Low_2; break;
								case 2: spriteListId = SpriteListId.Sub_Map_High_1; break;
								case 3: spriteListId = SpriteListId.Sub_Map_High_2; break;
							}
							// Build order 0 to 3 maps to Low_1, Low_2, High_1, High_2, matching
							// the layer groups set in step 200.
							CSpriteMan.GetInstance().CreateSpriteListBg(2, spriteListId, CCameraMan.Type.Main, CSpriteList.Type.Normal, m_MapTex2D[m_MapBuildCount], priority + 2);
						}
						m_MapBuilder.OnExit();

						m_MapBuildCount++;
						// Example: after building layer 3 the count becomes 4, which equals
						// m_MapTex2D.Length, so the loop leaves for step 200. Lower counts return
						// to step 100 for the next layer.
						if(m_MapBuildCount < m_MapTex2D.Length) {
							m_LoadPhase = 100;
						} else {
							m_LoadPhase = 200;
						}
					}
				}
				break;
			case 200: {
					// variable
					CPlayData pd = CPlayData.GetInstance();

					// Hides the next icon and gauge until Action computes the first real goal
					// distance.
					m_GoalDistanceSqr = float.MaxValue;

					// set tex data
					m_Map.SetupTexData(MapLayerGroupType.Low1, m_MapTex2D[0] != null ? m_MapTexData[0] : null);
					// Each group gets its tex data only if its texture was built. Otherwise it
					// gets null.
					m_Map.SetupTexData(MapLayerGroupType.Low2, m_MapTex2D[1] != null ? m_MapTexData[1] : null);
					m_Map.SetupTexData(MapLayerGroupType.High1, m_MapTex2D[2] != null ? m_MapTexData[2] : null);
					m_Map.SetupTexData(MapLayerGroupType.High2, m_MapTex2D[3] != null ? m_MapTexData[3] : null);
					// layer group
					m_Map.SetupLayerGroup(m_MapTex2D[0] != null ? SpriteListId.Sub_Map_Low_1 : SpriteListId.Invalid,
										  m_MapTex2D[1] != null ? SpriteListId.Sub_Map_Low_2 : SpriteListId.Invalid,
										  m_MapTex2D[2] != null ? SpriteListId.Sub_Map_High_1 : SpriteListId.Invalid,
										  m_MapTex2D[3] != null ? SpriteListId.Sub_Map_High_2 : SpriteListId.Invalid);

					// setup object
					m_Map.CreateObject_Generator();
					// Generators and map objects are created only after the layers and groups are
					// set up.
					m_Map.CreateObject_MapObject();
					m_Map.ProcEtc();
					// Event contact tracking restarts for the new map.
					m_ContactEventCollisionNo = -1;
					m_ContactEventCollisionTimer = 0f;

					// Per-map play data is cleared and the game unpaused before the first state is
					// chosen.
					pd.Clear_StartMap();
					pd.SetGamePause(false);

					m_LoadPhase = 300;
				}
				break;
			case 300: {
					// event
					bool bScriptEvent = EventBootCheck.OnMainGameTask_Setup();
					// A setup script found by EventBootCheck runs first through ScriptEvent. That
					// state's End or Invalid result then leads to StartEvent.
					if(bScriptEvent) {
						ChangeState(State.ScriptEvent);
					} else {
						ChangeState(State.StartEvent);
					}

					// Switching to End as the last step makes OnLoad call LoadEnd in this same
					// call.
					ChangeLoadState(LoadState.End);
				}
				break;
		}
	}

	// change state
	private void ChangeState(State state) {
		// Every state starts at phase 0 with timers cleared. The move average starts at the
		// stillness threshold, so the goal check begins as if the player had just been still.
		m_State = state;
		m_Phase = 0;
		m_Timer = 0f;
		m_GoalTimer = 0f;
		m_PlayerMoveAvg = GOAL_PLAYER_MOVE;
	}

	/// <summary>
	/// Runs only during unpaused Action. It handles switching the operate type and opening the
	/// pause menu.
	/// </summary>
	private void UpdateSystem() {
		CVirtualPad vp = CVirtualPad.GetInstance();

		// operate change
		if(vp.IsTrigger(BtnId.SL)) {
			// SL toggles between pad and touch panel and rebuilds the face-button layout. The
			// return skips the pause check for that frame.
			CConfigData configData = CConfigData.GetInstance();
			switch(configData.GetOperateType()) {
				case OperateType.Pad:
					configData.SetOperateType(OperateType.TouchPanel);
					break;
				case OperateType.TouchPanel:
					configData.SetOperateType(OperateType.Pad);
					break;
			}
			SetupOperate();
			return;
		}

		// pause menu
		if(vp.IsTrigger(BtnId.ST) || vp.IsTrigger(BtnId.Escape)) {
			// Opens the menu only if it is not already open.
			if(m_PauseMenu.IsEnd()) {
				m_PauseMenu.Open();
			}
		}
	}

	private void UpdateState() {
		// Before dispatch, Action checks the time limit and player death. Either one switches to
		// GameOver, whose handler then runs in this same call.
		if(m_State == State.Action) {
			// time limit
			if(CPlayData.GetInstance().IsEnableLimitTime() && CPlayData.GetInstance().GetRestTime() <= 0f) {
				// Only checked when limit time is enabled; a rest time of exactly 0 also ends the
				// game.
				ChangeState(State.GameOver);
			}
			// player dead
			CObject_Player player = CObjectMan.GetInstance().GetPlayer();
			// Player death is checked even if the time limit already chose GameOver. Setting the
			// same state twice only resets phase and timers again.
			if(player.IsDead()) {
				ChangeState(State.GameOver);
			}
		}

		switch(m_State) {
			case State.StartEvent:
				UpdateState_StartEvent();
				break;
			case State.Action:
				UpdateState_Action();
				break;
			case State.EndEvent:
				UpdateState_EndEvent();
				break;
			case State.StageClearEvent:
				UpdateState_StageClearEvent();
				break;
			case State.Branch:
				UpdateState_Branch();
				break;
			case State.GameOver:
				UpdateState_GameOver();
				break;
			case State.PhaseResult:
				UpdateState_PhaseResult();
				break;
			case State.StageResult:
				UpdateState_StageResult();
				break;
			case State.FailedResult:
				UpdateState_FailedResult();
				break;
			case State.UnlockStage:
				UpdateState_UnlockStage();
				break;
			case State.UnlockHardMode:
				UpdateState_UnlockHardMode();
				break;
			case State.AddShopLineup:
				UpdateState_AddShopLineup();
				break;
			case State.ScriptEvent:
				UpdateState_ScriptEvent();
				break;
			case State.EndTask:
				UpdateState_EndTask();
				break;
			case State.End:
				UpdateState_End();
				break;
		}
	}

	/// <summary>
	/// Start of a map: unfade, the player's start event, an optional script, then Action with the
	/// game unpaused.
	/// </summary>
	private void UpdateState_StartEvent() {
		switch(m_Phase) {
			case 0: {
					// The game is paused and the phase play time is cleared here, so time spent on
					// the start event does not count.
					CPlayData playData = CPlayData.GetInstance();
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					// bgm
					CSoundMan sm = CSoundMan.GetInstance();
					// BGM slot 0 starts only if nothing is playing, so music carries on across
					// maps of the same stage.
					if(!sm.IsPlayingBgmAll()) {
						sm.PlayBgm(0, 1f, true);
					}
					// game pause
					playData.SetGamePause(true);
					// play time
					playData.ClearPlayTime_Phase();
					// object event
					player.ProcEvent(ObjectEventId.Init, null, 0);
					// event booted flag
					for(int i = 0; i < m_bBootedEvent.Length; i++) {
						m_bBootedEvent[i] = false;
					}
					// screen filter
					CScreenFilter screenFilter = CScreenFilter.GetInstance();
					// The low filter starts fully covering and fades out over 0.2 seconds, while
					// the full-screen filter is cleared.
					screenFilter.SetAlpha(CScreenFilter.Type.Low, 1f);
					screenFilter.SetAlpha(CScreenFilter.Type.All, 0f);
					screenFilter.StartFadeOut_Time(CScreenFilter.Type.Low, 0.2f);
					m_Phase = 100;
				}
				break;
			case 100:
				// Waits for every filter fade to finish before starting the player's start event.
				if(CScreenFilter.GetInstance().IsEndAll()) {
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					player.ProcEvent(ObjectEventId.Start, null, 0);
					m_Phase = 200;
				}
				break;
			case 200: {
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					// Waits until the player's start event returns it to Game mode. Then a start
					// script, if any, is run through step 300.
					if(player.GetMode() == CObject_Character.Mode.Game) {
						if(EventBootCheck.OnMainGameTask_StartEvent()) {
							m_Phase = 300;
						} else {
							m_Phase = 400;
						}
					}
				}
				break;
			case 300: {
					CScriptEngine se = CScriptEngine.GetInstance();
					// While the script runs and is not already skipping, ST skips it and closes
					// the skip button. Otherwise the skip button is opened if it is not waiting.
					if(!se.IsEnd()) {
						if(!se.IsSkip()) {
							if(CVirtualPad.GetInstance().IsTrigger(BtnId.ST)) {
								se.Skip();
								if(!m_SkipButton.IsEnd()) {
									m_SkipButton.Close();
								}
							} else {
								if(!m_SkipButton.IsWait()) {
									// 表示
									m_SkipButton.Open();
								}
							}
						}
					} else {
						if(!m_SkipButton.IsEnd()) {
							m_SkipButton.Close();
						}
						m_Phase = 400;
					}
				}
				break;
			case 400: {
					// Guidance fades in only if it is fully hidden. Then play resumes in Action.
					CGuidance guidance = CGuidance.GetInstance();
					if(guidance != null && guidance.GetAlpha() == 0f) {
						guidance.ProcEvent(CGuidance.EventId.FadeIn);
					}
					CPlayData.GetInstance().SetGamePause(false);
					ChangeState(State.Action);
				}
				break;
		}
	}

	private void UpdateState_Action() {
		switch(m_Phase) {
			case 0:
				// Step 0 runs once per entry to Action. It pays out bonus mana from the last phase
				// result as large mana drops at the player.
				if(m_BonusMana > 0) {
					CObjectMan om = CObjectMan.GetInstance();
					Vector3 playerPos = om.GetPlayer().GetPos();
					for(int i = 0; i < m_BonusMana; i++) {
						om.DropItemSimple(playerPos, ObjectId.ITEM_MANA_L, ItemId.Invalid, 16, true);
					}
					m_BonusMana = 0;
				}
				m_Phase++;
				break;
			case 1: {
					// Step 1 runs every Action frame. Gameplay checks happen only when no script
					// is running; otherwise the frame handles skipping the script.
					CScriptEngine se = CScriptEngine.GetInstance();
					if(se.IsEnd()) {
						if(!m_SkipButton.IsEnd()) {
							m_SkipButton.Close();
						}
						CMap map = CMap.GetInstance();
						CPlayData pd = CPlayData.GetInstance();
						CObjectMan om = CObjectMan.GetInstance();
						CObject_Player player = om.GetPlayer();
						if(player.GetMode() == CObject_Character.Mode.Game) {
							// event collision
							if(pd.GetMapId() != MapId.S3A7P4) {
								// Event point contact is not checked on map S3A7P4.
								CMap.EventPointData epd = CMap.GetInstance().CheckEventCollision(player.GetCollision_Chara());
								if(epd != null) {
									// The warp timer grows only while the player is still. It
									// stops counting once it reaches WARP_WAIT_TIME, so BootEvent
									// runs once per contact until leaving the point resets it.
									if(m_ContactEventCollisionTimer < WARP_WAIT_TIME) {
										// プレイヤーが止まっていて、ワープの接触時間がwait以下ならば、時間計測
										Vector3 moveVec = player.GetMoveVector();
										if(moveVec.sqrMagnitude <= WARP_PLAYER_MOVE) {
											// Example: at 60 frames per second each still frame
											// adds about 0.0167, so about 15 still frames reach
											// 0.25 and boot the event.
											m_ContactEventCollisionTimer += CSystem.GetInstance().GetFrameTime();
											if(m_ContactEventCollisionTimer >= WARP_WAIT_TIME) {
												BootEvent(epd);
											}
										}
									}
									// Contact number is recorded every frame the player touches an
									// event point, whether or not the timer is still running.
									m_ContactEventCollisionNo = epd.m_No;
								} else {
									m_ContactEventCollisionNo = -1;
									m_ContactEventCollisionTimer = 0f;
								}
							}
						}
						// goal
						if(pd.GetEnemyDestroyCount() > 0 && om.GetObjectNum(ObjectType.Generator) <= 0 && om.GetObjectNumFromObjectSubType(ObjectType.Enemy, ObjectSubType.Boss) <= 0) {
							// The goal opens once at least one enemy has been destroyed and no
							// generators or boss enemies remain.
							Vector3 goalPos = Work.Vector3.work1;
							Vector3 playerPos = player.GetPos();
							map.GetPlayerEndPos(out goalPos);
							// effect
							if(m_GoalEffectBase == null) {
								// The base portal is added once and placed at the map's player end
								// position.
								m_GoalEffectBase = (CObject_Effect)om.AddEffect(EffectId.GoalPortal_Base, 1000, 0f);
								if(m_GoalEffectBase != null) {
									m_GoalEffectBase.SetPos(goalPos);
								}
							}
							m_GoalVector.x = goalPos.x - playerPos.x;
							m_GoalVector.y = goalPos.y - playerPos.y;
							m_GoalDistanceSqr = m_GoalVector.SqrMagnitude();
							// Smoothing: average = (average + current squared move) / 2. Example:
							// from 1.0, a move of 3 gives 2.0; standing still then gives 1.0, 0.5,
							// 0.25.
							m_PlayerMoveAvg += player.GetMoveVector().sqrMagnitude;
							m_PlayerMoveAvg *= 0.5f;
							// The extra portal effect exists only inside goal range. It ends
							// normally (EndType.None) when the player leaves the range.
							if(m_GoalDistanceSqr <= GOAL_RANGE_SQR) {
								if(m_GoalEffectAdd == null) {
									m_GoalEffectAdd = (CObject_Effect)om.AddEffect(EffectId.GoalPortal_Add, 1000, 0f);
									if(m_GoalEffectAdd != null) {
										m_GoalEffectAdd.SetPos(goalPos);
									}
								}
							} else {
								if(m_GoalEffectAdd != null) {
									m_GoalEffectAdd.End(CObject.EndType.None);
									m_GoalEffectAdd = null;
								}
							}
							// The goal timer grows only while the player is both still and in
							// range. Either one failing resets it to 0.
							if(m_PlayerMoveAvg <= GOAL_PLAYER_MOVE && m_GoalDistanceSqr <= GOAL_RANGE_SQR) {
								m_GoalTimer += CSystem.GetInstance().GetFrameTime();
								if(m_GoalTimer >= GOAL_WAIT_TIME) {
									// フィナルマップでの通常ゴールならば、イベント操作せずに、ステージクリア処理
									if(pd.IsFinalMapId(pd.GetStageId(), pd.GetMapId())) {
										// A goal reached on the stage's final map goes straight to
										// the stage clear flow. Other maps go through EndEvent to
										// the next phase.
										ChangeState(State.StageClearEvent);
									} else {
										ChangeState(State.EndEvent);
									}
								}
							} else {
								m_GoalTimer = 0f;
							}
						}
					} else {
						// スクリプト実行中ならば、スキップ
						if(!se.IsSkip()) {
							// Same skip handling as in StartEvent step 300, used for scripts that
							// start during play.
							if(CVirtualPad.GetInstance().IsTrigger(BtnId.ST)) {
								se.Skip();
								if(!m_SkipButton.IsEnd()) {
									m_SkipButton.Close();
								}
							} else {
								if(!m_SkipButton.IsWait()) {
									// 表示
									m_SkipButton.Open();
								}
							}
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Goal of a non-final map: the player's goal event, guidance fade-out, and a fade to cover.
	/// Music stops only when there is no next map. Then a short wait leads to Branch.
	/// </summary>
	private void UpdateState_EndEvent() {
		switch(m_Phase) {
			case 0: {
					CPlayData playData = CPlayData.GetInstance();
					// player
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					// The enemy count and next map are captured as the goal starts, for the phase
					// result and for Branch.
					player.ProcEvent(ObjectEventId.Goal, null, 0);

					CGuidance guidance = CGuidance.GetInstance();
					if(guidance != null && guidance.GetAlpha() == 1f) {
						guidance.ProcEvent(CGuidance.EventId.FadeOut);
					}

					m_EnemyNum = CObjectMan.GetInstance().GetObjectNum(ObjectType.Enemy);
					m_NextMapId = playData.GetNextMapId(playData.GetStageId(), playData.GetMapId());
					m_Phase = 100;
				}
				break;
			case 100: {
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					// Waits for the goal event to return the player to Game mode before fading the
					// screen to cover.
					if(player.GetMode() == CObject_Character.Mode.Game) {
						CScreenFilter.GetInstance().StartFadeIn_Time(CScreenFilter.Type.Low, 0.2f);
						// Music keeps playing into the next map of the same stage and stops only
						// when the stage ends here.
						if(m_NextMapId == MapId.Invalid) {
							CSoundMan.GetInstance().StopAll(0.2f);
						}
						m_Phase = 200;
					}
				}
				break;
			case 200:
				if(CScreenFilter.GetInstance().IsEndAll()) {
					// When there is no next map, waits here until the music has fully stopped.
					if(m_NextMapId == MapId.Invalid) {
						if(CSoundMan.GetInstance().IsPlayingBgmAll()) {
							break;
						}
					}
					// A fixed 0.5 seconds before Branch.
					m_Timer = 0.5f;
					m_Phase = 300;
				}
				break;
			case 300:
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if(m_Timer <= 0f) {
					ChangeState(State.Branch);
				}
				break;
		}
	}

	/// <summary>
	/// Final map goal: pause, stop music, remove the portal effects, show a random clear line in
	/// the message window, fade, then go to Branch, which picks StageResult.
	/// </summary>
	private void UpdateState_StageClearEvent() {
		switch(m_Phase) {
			case 0:
				CPlayData.GetInstance().SetGamePause(true);
				CGuidance guidance = CGuidance.GetInstance();
				if(guidance != null && guidance.GetAlpha() == 1f) {
					guidance.ProcEvent(CGuidance.EventId.FadeOut);
				}
				CSoundMan.GetInstance().StopAll(0.2f);
				// Enemies left alive are counted for the stage result's perfect check.
				m_EnemyNum = CObjectMan.GetInstance().GetObjectNum(ObjectType.Enemy);
				// goal effect remove
				if(m_GoalEffectBase != null) {
					m_GoalEffectBase.End(CObject.EndType.None);
					m_GoalEffectBase = null;
				}
				if(m_GoalEffectAdd != null) {
					m_GoalEffectAdd.End(CObject.EndType.None);
					m_GoalEffectAdd = null;
				}
				// next map id 無効
				m_NextMapId = MapId.Invalid;
				// m_NextMapId was set to Invalid just above, so Branch is forced to StageResult.
				m_Phase++;
				break;
			case 1:
				// Waits until guidance is fully hidden and the music has stopped.
				if(CGuidance.GetInstance().GetAlpha() == 0f && !CSoundMan.GetInstance().IsPlayingBgmAll()) {
					m_Phase = 100;
				}
				break;
			case 100: {
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					player.ProcEvent(ObjectEventId.StageClear, null, 0);
					CMessageWindow mw = CMessageWindow.GetInstance();
					if(mw != null) {
						// Message window layout and auto-close timing for the clear line: shown at
						// (200, 384) with size 560 by 116.
						float posX = 200f;
						float posY = 384f;
						float sizeW = 560f;
						float sizeH = 116f;
						float waitAutoClose = 0.5f;
						float timeAutoClose = 5f;
						// Picks one of the lines starting at StageClearWord_1, relying on those text
						// ids being consecutive.
						int serihu = Telvefen.Lib.Utility.RAND_BS(0, 2);
						string serihuText = CDBParam.GetText((TextId)((int)TextId.StageClearWord_1 + serihu));
						mw.SetText(serihuText);
						mw.SetPos(posX, posY);
						mw.SetSize(sizeW, sizeH);
						mw.SetFace(SpriteDataId.MsgWnd_Face_Emil_Normal);
						mw.SetCenteringW(false);
						mw.SetTextSpeed(0.03f);
						mw.SetAutoCloseFlag(true);
						mw.SetWaitTime(waitAutoClose, timeAutoClose);
						mw.Open();
					}
					m_Phase++;
				}
				break;
			case 101:
				if(CMessageWindow.GetInstance().IsEnd()) {
					m_Phase = 200;
				}
				break;
			case 200:
				// Starts a timed fade of the low filter with FADE_TIME as two of its arguments.
				// Step 201 waits for it to finish.
				CScreenFilter.GetInstance().StartFade_Time(CScreenFilter.Type.Low, 0f, FADE_TIME, FADE_TIME, 0f);
				m_Phase++;
				break;
			case 201:
				if(CScreenFilter.GetInstance().IsEndAll()) {
					m_Phase = 300;
				}
				break;
			case 300:
				// A further STAGE_CLEAR_WAIT_TIME countdown before Branch.
				m_Timer = STAGE_CLEAR_WAIT_TIME;
				m_Phase++;
				break;
			case 301:
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if(m_Timer <= 0f) {
					ChangeState(State.Branch);
				}
				break;
		}
	}

	private void UpdateState_Branch() {
		// next state
		CPlayData pd = CPlayData.GetInstance();
		MapId nextMapId = pd.GetMapId() + 1;
		// Only m_NextMapId decides the branch. A next map means a phase result; Invalid means a
		// stage result.
		if(m_NextMapId != MapId.Invalid) {
			ChangeState(State.PhaseResult);
		} else {
			ChangeState(State.StageResult);
		}
	}

	/// <summary>
	/// Game over: pause, the player's game over event, fade to cover and stop music. After
	/// FADE_TIME it moves to FailedResult.
	/// </summary>
	private void UpdateState_GameOver() {
		switch(m_Phase) {
			case 0: {
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					CPlayData.GetInstance().SetGamePause(true);
					player.ProcEvent(ObjectEventId.GameOver, null, 0);
					CGuidance guidance = CGuidance.GetInstance();
					if(guidance != null && guidance.GetAlpha() == 1f) {
						guidance.ProcEvent(CGuidance.EventId.FadeOut);
					}
					m_Phase = 100;
				}
				break;
			case 100: {
					CObject_Player player = CObjectMan.GetInstance().GetPlayer();
					// Waits for the player's game over event to return it to Game mode.
					if(player.GetMode() == CObject_Character.Mode.Game) {
						CScreenFilter.GetInstance().StartFadeIn_Time(CScreenFilter.Type.Low, 0.2f);
						CSoundMan.GetInstance().StopAll(0.2f);
						m_Phase = 200;
					}
				}
				break;
			case 200:
				if(CScreenFilter.GetInstance().IsEndAll()) {
					// Waits for both the fade and the music stop before the final countdown.
					if(!CSoundMan.GetInstance().IsPlayingBgmAll()) {
						m_Timer = FADE_TIME;
						m_Phase = 300;
					}
				}
				break;
			case 300:
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if(m_Timer <= 0f) {
					ChangeState(State.FailedResult);
				}
				break;
		}
	}

	/// <summary>
	/// Scores the phase just cleared, sets bonus mana from its rank, shows the phase result, then
	/// loads the next map.
	/// </summary>
	private void UpdateState_PhaseResult() {
		switch(m_Phase) {
			case 0: {
					CPlayData pd = CPlayData.GetInstance();
					// Phase time is cast to int, dropping its fraction, before it is compared with
					// the map's regular time. Example: 95.8 becomes 95, which is within a regular
					// time of 120.
					int playTime = (int)pd.GetPlayTime_Phase();
					int regTime;
					CDBMapData dbMapData;
					dbMapData = CDBParam.GetMapData(pd.GetMapId());
					regTime = dbMapData.m_RegularTime;
					int phaseNumber = pd.GetPhaseNo();
					bool clear = true;
					bool isRegularTime = playTime <= regTime;
					// Perfect means no enemies were alive when the goal or stage clear started.
					bool isPerfect = m_EnemyNum == 0;
					pd.SetTempResultData(phaseNumber, playTime, clear, isRegularTime, isPerfect);
					m_ResultRank = pd.GetPhaseResultRank(phaseNumber);
					// Rank S gives 2 bonus mana, rank A gives 1, and ranks B and C give 0. Any
					// other rank leaves the value unchanged; it is 0 after each payout.
					switch(m_ResultRank) {
						case ResultRank.RankS:
							m_BonusMana = 2;
							break;
						case ResultRank.RankA:
							m_BonusMana = 1;
							break;
						case ResultRank.RankB:
							m_BonusMana = 0;
							break;
						case ResultRank.RankC:
							m_BonusMana = 0;
							break;
					}
					CDispResult.GetInstance().StartPhaseResult(playTime, m_ResultRank);
					m_Phase++;
				}
				break;
			case 1:
				// Once the result display allows loading, the next map id is stored and
				// ChangeStage reloads only the map.
				if(CDispResult.GetInstance().IsEnableLoad()) {
					CPlayData.GetInstance().SetMapId(m_NextMapId);
					ChangeStage();
				}
				break;
		}
	}

	/// <summary>
	/// Stage end: result music, ranking and reward, progress and unlock bookkeeping, an optional
	/// script, then a fade and the chain of unlock and shop notices before End.
	/// </summary>
	private void UpdateState_StageResult() {
		switch(m_Phase) {
			case 0:
				CPlayData.GetInstance().SetGamePause(true);
				m_Phase = 100;
				break;
			case 100: {
					CSoundMan sm = CSoundMan.GetInstance();
					// The BGM is swapped for the result music. Step 101 waits
					// RESULT_BGM_LOAD_WAIT_TIME before playing it without loop.
					sm.StopAll(0f);
					sm.UnloadBgmAll();
					sm.LoadBgm(BgmId.Result_Clear);
					m_Timer = RESULT_BGM_LOAD_WAIT_TIME;
					m_Phase++;
				}
				break;
			case 101:
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if(m_Timer <= 0f) {
					CSoundMan.GetInstance().PlayBgm(0, 1f, false);
					m_Phase = 200;
				}
				break;
			case 200: {
					CPlayData pd = CPlayData.GetInstance();
					// Phase time goes into the temp result data like a phase result, while the
					// display shows the whole area time.
					int playTime = (int)pd.GetPlayTime_Phase();
					int allPlayTime = (int)pd.GetPlayTime_Area();
					int regTime;
					CDBMapData dbMapData = CDBParam.GetMapData(pd.GetMapId());
					regTime = dbMapData.m_RegularTime;
					int phaseNumber = pd.GetPhaseNo();
					bool clear = true;
					bool isRegularTime = playTime <= regTime;
					bool isPerfect = m_EnemyNum == 0;
					pd.SetTempResultData(phaseNumber, playTime, clear, isRegularTime, isPerfect);
					// The stage rank comes from play data after this last phase's result is
					// stored.
					m_ResultRank = pd.GetStageResultRank();

					// アイテムリワード取得
					CItemData itemData = null;
					const int REWARD_RETRY_NUM = 3;
					// Up to three tries to get a reward item for the map, difficulty and rank.
					for(int i = 0; i < REWARD_RETRY_NUM; i++) {
						itemData = ItemUtility.GetRewardItem(pd.GetMapId(), pd.GetDifficultyType(), m_ResultRank);
						if(itemData != null) {
							break;
						}
					}
					if(itemData == null) {
						// エラー回避のため肥料配置
						itemData = CItemData.GetWork();
						// If all tries return null, the shared work item is cleared and set to
						// Expend_Herb so the result display always has an item.
						itemData.Clear();
						itemData.SetItemId(ItemId.Expend_Herb);
					}
					// The reward is copied into this task's own item before display.
					m_RewardItemData.Copy(itemData);
					CDispResult.GetInstance().StartStageResult(allPlayTime, m_ResultRank, m_RewardItemData);
					m_Phase++;
				}
				break;
			case 201:
				// Bookkeeping runs once, when the result display ends.
				if(CDispResult.GetInstance().IsEnd()) {
					CPlayData pd = CPlayData.GetInstance();
					const int LAST_STAGE_NO = 15;
					StageId stageId = pd.GetStageId();
					DifficultyType difficultyType = pd.GetDifficultyType();
					pd.SetMapId(m_NextMapId);
					m_UnlockStageId = StageId.Invalid;
					m_UnlockHardMode = StageId.Invalid;
					m_bAddShopLineup = false;

					// next stage
					StageId nextStageId = stageId;
					// S3A7 advances to S3A8 only on Hard and otherwise stays S3A7. Every other
					// stage advances by one, and anything past LAST_STAGE_NO becomes S3A8.
					// Example: a stage with value 15 gives 16, which becomes S3A8.
					if(stageId == StageId.S3A7) {
						if(difficultyType == DifficultyType.Hard) {
							nextStageId = StageId.S3A8;
						}
					} else {
						nextStageId = (StageId)((int)nextStageId + 1);
					}
					if((int)nextStageId > LAST_STAGE_NO) {
						nextStageId = StageId.S3A8;
					}
					// Progress only moves forward. Replaying an earlier stage changes nothing
					// here.
					bool bProgress = (int)nextStageId > (int)pd.GetStageProgress();
					if(bProgress) {
						pd.SetStageProgress(nextStageId);
					}
					// The unlock notice is queued only when progress advanced and the
					// event-variable call returns false.
					bool bEventVariable = EventBootCheck.SetEventVariable_MainGameTask_StageResult(stageId, nextStageId);
					if(!bEventVariable) {
						if(bProgress) {
							m_UnlockStageId = nextStageId;
						}
					}

					// hard mode
					switch(difficultyType) {
						// On Normal, hard mode for this stage is announced if it is the first
						// stage or the previous stage was cleared on Hard, and if Hard is not yet
						// playable for this stage.
						case DifficultyType.Normal: {
								// LIMIT_I clamps to 0..LAST_STAGE_NO. Example: stage value 0 gives
								// -1, which clamps to 0. The S1A1 test above covers that case.
								StageId prevStageId = (StageId)Telvefen.Lib.Utility.LIMIT_I((int)stageId - 1, 0, LAST_STAGE_NO);
								if(stageId == StageId.S1A1 || (stageId > StageId.S1A1 && pd.IsClearedStage(prevStageId, DifficultyType.Hard))) {
									if(!pd.IsPlayableDifficultyType(stageId, DifficultyType.Hard)) {
										m_UnlockHardMode = stageId;
									}
								}
							}
							break;
						case DifficultyType.Hard: {
								// On Hard, the following stage's hard mode is announced if that
								// stage was cleared on Normal and its Hard is not yet playable.
								StageId followStageId = (StageId)Telvefen.Lib.Utility.LIMIT_I((int)stageId + 1, 0, LAST_STAGE_NO);
								// At the last stage the clamp makes the following stage equal the
								// current one, so the first test fails and nothing is unlocked.
								if((int)stageId < (int)followStageId && pd.IsClearedStage(followStageId, DifficultyType.Normal) && !pd.IsPlayableDifficultyType(followStageId, DifficultyType.Hard)) {
									m_UnlockHardMode = followStageId;
								}
							}
							break;
					}

					// record
					DifficultyType currentDifficultyType = pd.GetDifficultyType();
					// Records area time cast to ushort, which keeps only the low 16 bits; values
					// above 65535 wrap.
					pd.SetRecordTime(stageId, currentDifficultyType, (ushort)pd.GetPlayTime_Area());
					pd.SetResultRank(stageId, currentDifficultyType, m_ResultRank);
					CAchievementUtility.OnEventStageClear();

					// shop lineup
					int shopLineupNum = pd.GetShopLineupNum();
					// A shop lineup larger than the saved count queues the AddShopLineup notice.
					if(shopLineupNum > pd.GetSaveShopLineupNum()) {
						m_bAddShopLineup = true;
					}

					// A script booted here takes over through ScriptEvent and skips the fade steps
					// below.
					bool isBoot = EventBootCheck.CheckBoot_MainGameTask_StageResult();
					if(isBoot) {
						ChangeState(State.ScriptEvent);
					} else {
						m_Phase = 300;
					}
				}
				break;
			case 300:
				// Fades the low filter with FADE_TIME and twice FADE_TIME as arguments while the
				// music fades over 0.2 seconds.
				CScreenFilter.GetInstance().StartFade_Time(CScreenFilter.Type.Low, 0f, FADE_TIME, FADE_TIME * 2.0f, 0f);
				CSoundMan.GetInstance().StopAll(0.2f);
				m_Phase++;
				break;
			case 301:
				if(CScreenFilter.GetInstance().IsEndAll()) {
					if(!CSoundMan.GetInstance().IsPlayingBgmAll()) {
						m_Timer = END_TASK_WAIT_TIME_BEGIN;
						m_Phase++;
					}
				}
				break;
			case 302:
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if(m_Timer <= 0f) {
					m_Phase = 999;
				}
				break;
			default:
				// Steps 999 and 1000 are reached through default. Step 999 sets a 0.2 second wait
				// and step 1000 runs it out.
				if(m_Phase == 999) {
					m_Timer = 0.2f;
					m_Phase++;
				} else if(m_Phase == 1000) {
					m_Timer -= CSystem.GetInstance().GetFrameTime();
					if(m_Timer <= 0f) {
						CPlayData.GetInstance().SetGamePause(false);
						// Pending notices run in a fixed order: stage unlock, then hard mode, then
						// shop lineup, then End. Each notice state passes on to the next pending
						// one.
						if(m_UnlockStageId != StageId.Invalid) {
							ChangeState(State.UnlockStage);
						} else if(m_UnlockHardMode != StageId.Invalid) {
							ChangeState(State.UnlockHardMode);
						} else if(m_bAddShopLineup) {
							ChangeState(State.AddShopLineup);
						} else {
							ChangeState(State.End);
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Failed stage: failed-result music, rank C recorded, failed result display, fade, then the
	/// map is set back and the flow moves to End.
	/// </summary>
	private void UpdateState_FailedResult() {
		switch(m_Phase) {
			case 0: {
					CSoundMan sm = CSoundMan.GetInstance();
					// Same music swap as StageResult, using the failed-result BGM.
					sm.StopAll(0f);
					sm.UnloadBgmAll();
					sm.LoadBgm(BgmId.Result_Failed);
					m_Timer = RESULT_BGM_LOAD_WAIT_TIME;
					m_Phase++;
				}
				break;
			case 1:
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if(m_Timer <= 0f) {
					CSoundMan.GetInstance().PlayBgm(0, 1f, false);
					m_Phase = 100;
				}
				break;
			case 100: {
					CPlayData pd = CPlayData.GetInstance();
					StageId stageId = pd.GetStageId();
					DifficultyType difficultyType = pd.GetDifficultyType();
					// Recording rank C here also feeds the full-clear check in UpdateState_End.
					pd.SetResultRank(stageId, difficultyType, ResultRank.RankC);
					CDispResult.GetInstance().StartFailedResult();
					m_Phase++;
				}
				break;
			case 101:
				if(CDispResult.GetInstance().IsEnd()) {
					m_Phase = 200;
				}
				break;
			case 200:
				// Same fade and music stop as StageResult step 300.
				CScreenFilter.GetInstance().StartFade_Time(CScreenFilter.Type.Low, 0f, FADE_TIME, FADE_TIME * 2.0f, 0f);
				CSoundMan.GetInstance().StopAll(0.2f);
				m_Phase++;
				break;
			case 201:
				if(CScreenFilter.GetInstance().IsEndAll()) {
					if(!CSoundMan.GetInstance().IsPlayingBgmAll()) {
						m_Timer = 0.2f;
						m_Phase++;
					}
				}
				break;
			case 202:
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if(m_Timer <= 0f) {
					m_Phase = 999;
				}
				break;
			default:
				if(m_Phase == 999) {
					CPlayData pd = CPlayData.GetInstance();
					StageId stageId = pd.GetStageId();
					// The map is set to the one GetMapIdFromStageId returns for the current stage.
					MapId mapId = pd.GetMapIdFromStageId(stageId);
					m_NextMapId = mapId;
					pd.SetMapId(m_NextMapId);
					ChangeState(State.End);
				}
				break;
		}
	}

	/// <summary>
	/// Shows the stage unlock alert with the game paused, then passes on to hard mode, the shop
	/// lineup or End.
	/// </summary>
	private void UpdateState_UnlockStage() {
		switch(m_Phase) {
			case 0: {
					CPlayData pd = CPlayData.GetInstance();
					pd.SetGamePause(true);
					MapId nextMapId = pd.GetMapIdFromStageId(m_UnlockStageId);
					string text = CDBParam.GetText(TextId.UnlockStage);
					string stageName = pd.GetStageName(m_UnlockStageId);
					CMessageWindow mw = CMessageWindow.GetInstance();
					// string.Format inserts the stage name into the UnlockStage text.
					mw.SetAlert(string.Format(text, stageName));
					mw.Open();
					CSoundMan.GetInstance().PlaySe(SeId.Notify_1, 1f);
					m_Phase++;
				}
				break;
			case 1:
				if(CMessageWindow.GetInstance().IsEnd()) {
					// Cleared once shown, so the same notice is not queued again.
					m_UnlockStageId = StageId.Invalid;
					// pause解除
					CPlayData.GetInstance().SetGamePause(false);
					if(m_UnlockHardMode != StageId.Invalid) {
						ChangeState(State.UnlockHardMode);
					} else {
						if(m_bAddShopLineup) {
							ChangeState(State.AddShopLineup);
						} else {
							ChangeState(State.End);
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Shows the hard mode unlock alert, then passes on to the shop lineup or End.
	/// </summary>
	private void UpdateState_UnlockHardMode() {
		switch(m_Phase) {
			case 0: {
					CPlayData pd = CPlayData.GetInstance();
					pd.SetGamePause(true);
					string text = CDBParam.GetText(TextId.UnlockHardMode);
					string stageName = pd.GetStageName(m_UnlockHardMode);
					CMessageWindow mw = CMessageWindow.GetInstance();
					// string.Format inserts the stage name into the UnlockHardMode text.
					mw.SetAlert(string.Format(text, stageName));
					mw.Open();
					CSoundMan.GetInstance().PlaySe(SeId.Notify_1, 1f);
					m_Phase++;
				}
				break;
			case 1:
				if(CMessageWindow.GetInstance().IsEnd()) {
					m_UnlockHardMode = StageId.Invalid;
					// pause解除
					CPlayData.GetInstance().SetGamePause(false);
					if(m_bAddShopLineup) {
						ChangeState(State.AddShopLineup);
					} else {
						ChangeState(State.End);
					}
				}
				break;
		}
	}

	/// <summary>
	/// Shows the shop lineup alert, stores the current lineup count as saved, then goes to End.
	/// </summary>
	private void UpdateState_AddShopLineup() {
		switch(m_Phase) {
			case 0: {
					CPlayData pd = CPlayData.GetInstance();
					pd.SetGamePause(true);

					string text = CDBParam.GetText(TextId.AddShopLineup);
					CMessageWindow mw = CMessageWindow.GetInstance();
					mw.SetAlert(text);
					mw.Open();
					CSoundMan.GetInstance().PlaySe(SeId.Notify_2, 1f);
					m_Phase++;
				}
				break;
			case 1:
				if(CMessageWindow.GetInstance().IsEnd()) {
					m_bAddShopLineup = false;
					CPlayData pd = CPlayData.GetInstance();
					// Saving the current count makes the check in StageResult false until the
					// lineup grows again.
					pd.SetSaveShopLineupNum(pd.GetShopLineupNum());
					// pause解除
					CPlayData.GetInstance().SetGamePause(false);
					ChangeState(State.End);
				}
				break;
		}
	}

	/// <summary>
	/// Waits for the running script to end, then acts on its result. It may start the game, change
	/// the next sequence, or queue unlock notices.
	/// </summary>
	private void UpdateState_ScriptEvent() {
		CPlayData playData = CPlayData.GetInstance();
		CScriptEngine se = CScriptEngine.GetInstance();
		CSequenceMan sm = CSequenceMan.GetInstance();
		// While the script runs, this state does nothing each frame.
		if(se.IsEnd()) {
			ScriptResult sr = se.GetResult();
			switch(sr) {
				case ScriptResult.Invalid:
				case ScriptResult.End:
					// End or Invalid results continue into the normal start of the map.
					ChangeState(State.StartEvent);
					break;
				case ScriptResult.GoMainMenu:
					sm.SetNextSequence(SequenceId.MainMenu, 0);
					ChangeState(State.End);
					break;
				case ScriptResult.GoTutorial:
					sm.SetNextSequence(SequenceId.Tutorial, 0);
					ChangeState(State.End);
					break;
				case ScriptResult.GoS1A1:
					playData.SetStageId(StageId.S1A1);
					playData.SetDifficultyType(DifficultyType.Normal);
					sm.SetNextSequence(SequenceId.MainGame, 0);
					ChangeState(State.End);
					break;
				case ScriptResult.GoS3A8:
					playData.SetStageId(StageId.S3A8);
					playData.SetDifficultyType(DifficultyType.Hard);
					sm.SetNextSequence(SequenceId.MainGame, 0);
					// Going to S3A8 announces both its stage and hard mode unlocks, but only when
					// it has never been played on either difficulty.
					if(!playData.IsPlayedStage(StageId.S3A8, DifficultyType.Normal)
					   && !playData.IsPlayedStage(StageId.S3A8, DifficultyType.Hard)) {
						m_UnlockStageId = StageId.S3A8;
						m_UnlockHardMode = StageId.S3A8;
						ChangeState(State.UnlockStage);
					} else {
						ChangeState(State.End);
					}
					break;
				case ScriptResult.GoHome:
					sm.SetNextSequence(SequenceId.MainGame, 0);
					playData.SetMapId(MapId.TownHome);
					playData.SetDifficultyType(DifficultyType.Normal);
					ChangeState(State.End);
					break;
				case ScriptResult.GoCongratulations:
					break;
				case ScriptResult.UnlockS2:
					m_UnlockStageId = StageId.S2A1;
					ChangeState(State.UnlockStage);
					break;
				case ScriptResult.UnlockS3:
					m_UnlockStageId = StageId.S3A1;
					ChangeState(State.UnlockStage);
					break;
				case ScriptResult.UnlockS3A4HardMode:
					// The S3A4 hard mode notice requires S3A3 cleared on Hard and S3A4 Hard not
					// yet playable. Otherwise play returns to the main menu.
					if(playData.IsClearedStage(StageId.S3A3, DifficultyType.Hard) && !playData.IsPlayableDifficultyType(StageId.S3A4, DifficultyType.Hard)) {
						m_UnlockHardMode = StageId.S3A4;
						ChangeState(State.UnlockHardMode);
					} else {
						sm.SetNextSequence(SequenceId.MainMenu, 0);
						ChangeState(State.End);
					}
					break;
				case ScriptResult.UnlockS3A5:
					m_UnlockStageId = StageId.S3A5;
					ChangeState(State.UnlockStage);
					break;
				case ScriptResult.UnlockS3A7HardMode:
					// Same rule for S3A7, based on S3A6 cleared on Hard.
					if(playData.IsClearedStage(StageId.S3A6, DifficultyType.Hard) && !playData.IsPlayableDifficultyType(StageId.S3A7, DifficultyType.Hard)) {
						m_UnlockHardMode = StageId.S3A7;
						ChangeState(State.UnlockHardMode);
					} else {
						sm.SetNextSequence(SequenceId.MainMenu, 0);
						ChangeState(State.End);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Abort from the pause menu: a short wait, a fade to cover with music stopping, another short
	/// wait, then End.
	/// </summary>
	private void UpdateState_EndTask() {
		switch(m_Phase) {
			case 0:
				m_Timer = END_TASK_WAIT_TIME_BEGIN;
				m_Phase++;
				break;
			case 1:
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if(m_Timer <= 0f) {
					m_Phase++;
				}
				break;
			case 2:
				// The fade and the music stop start in the same step. Step 3 waits only for the
				// fade.
				CScreenFilter.GetInstance().StartFadeIn_Time(CScreenFilter.Type.Low, 0.2f);
				CSoundMan.GetInstance().StopAll(0.2f);
				m_Phase++;
				break;
			case 3:
				if(CScreenFilter.GetInstance().IsEndAll()) {
					m_Timer = END_TASK_WAIT_TIME_END;
					m_Phase++;
				}
				break;
			case 4:
				m_Timer -= CSystem.GetInstance().GetFrameTime();
				if(m_Timer <= 0f) {
					ChangeState(State.End);
				}
				break;
		}
	}

	/// <summary>
	/// Finish: unless the full-clear check passes, saves the game and requests the EventSelect
	/// sequence, then ends the task.
	/// </summary>
	private void UpdateState_End() {
		CSequenceMan sequenceMan = CSequenceMan.GetInstance();
		switch(m_Phase) {
			case 0: {
					CPlayData pd = CPlayData.GetInstance();
					// allep gallery appeared
					if(!pd.GetUnlockFlag(UnlockId.Gallery_Ex)) {
						bool isFullyCleared = true;
						// Checks stage values 0 to 15 on both difficulty values 0 and 1. Any rank
						// other than S clears the flag. The break leaves only the inner loop, but
						// the flag stays false.
						for(int j = 0; j < 16; j++) {
							for(int k = 0; k < 2; k++) {
								StageId checkStageId = (StageId)j;
								DifficultyType checkDifficultyType = (DifficultyType)k;
								ResultRank checkRank = pd.GetResultRank(checkStageId, checkDifficultyType);
								if(checkRank != ResultRank.RankS) {
									isFullyCleared = false;
									break;
								}
							}
						}
						if(isFullyCleared) {
							// With every rank at S, step 200 is taken, which skips the save and
							// the sequence change here.
							m_Phase = 200;
							break;
						}
					}
					// A failed save raises a system alert, but the flow still moves on to step
					// 100.
					CSaveData.Result saveResult = CSaveData.GetInstance().SaveFileCurrent();
					if(saveResult != CSaveData.Result.Success) {
						sequenceMan.StartSystemAlert(CDBParam.GetText(TextId.SaveError_), saveResult);
					}
					m_Phase = 100;
				}
				break;
			case 100:
				// The next sequence is set before End so the sequence manager has it when this
				// task finishes.
				CSequenceMan.GetInstance().SetNextSequence(SequenceId.EventSelect, 0);
				End();
				break;
			case 200:
				break;
		}
	}

	/// <summary>
	/// Acts on an event point the player has stood still on. On the listed maps it warps the
	/// player; on other maps it only marks the point as booted.
	/// </summary>
	private void BootEvent(CMap.EventPointData epd) {
		CPlayData pd = CPlayData.GetInstance();
		MapId mapId = pd.GetMapId();
		switch(mapId) {
			case MapId.S3A5P2:
			case MapId.S3A6P1:
			case MapId.S3A6P3:
			case MapId.S3A7P2:
			case MapId.S3A7P3:
				{
					CObject_Player player = m_ObjMan.GetPlayer();
					player.ProcEvent(ObjectEventId.Warp, null, 0);
					// The destination point is found by the source point's connect number. If none
					// is found, the Warp event is still sent but no position is set.
					CMap.EventPointData destEpd = m_Map.GetEventPointDataFromSerialNo(epd.m_ConnectNo);
					if(destEpd != null) {
						// The warp target is the destination box's x and y plus the source box's
						// half width and half height.
						player.SetWarpPos(destEpd.m_Box.x + epd.m_Box.w_half, destEpd.m_Box.y + epd.m_Box.h_half, 0f);
					}
				}
				break;
			default:
				// bootフラグがfalseならば、立てる
				if(!m_bBootedEvent[epd.m_No]) {
					// Flags are indexed by the event point number and set only once per map.
					m_bBootedEvent[epd.m_No] = true;
				}
				break;
		}
	}

	/// <summary>
	/// Lays out the virtual pad for play using the application resolution. Positions along the
	/// bottom and right edges are measured from the resolution.
	/// </summary>
	private void SetupVirtualPad() {
		CVirtualPad vp = CVirtualPad.GetInstance();
		Vector2 resolution = CSystem.GetInstance().GetResolution(ResolutionType.Application);

		vp.ClearButtonDataAll();
		// Example: with an application height of 720, the stick centre sits at y 636 (720 - 80 -
		// 4) with radius 76.
		vp.SetButtonData_Circle(BtnId.Stick, 80f, resolution.y - 80f - 4f, 76f);
		vp.SetButtonData_Box(BtnId.Trackpad, 8f, resolution.y - 250f - 8f, 300f, 250f);
		vp.SetButtonData_Circle(BtnId.L1, resolution.x - 144f - 12f, 52f, 48f);
		vp.SetButtonData_Circle(BtnId.R1, resolution.x - 40f - 12f, 156f, 48f);
		vp.SetButtonData_Circle(BtnId.ST, resolution.x - 40f - 12f, 52f, 48f);

		// The stick and trackpad positions are set to the same points as their button data.
		vp.SetPos(BtnId.Stick, 80f, resolution.y - 80f - 4f);
		vp.SetPos(BtnId.Trackpad, 8f, resolution.y - 250f - 8f);

		vp.SetDebugDrawFlagAll(false);

		// operate
		SetupOperate();
	}

	/// <summary>
	/// Places the four face buttons for the current operate type. UpdateSystem calls it again when
	/// the type is toggled.
	/// </summary>
	private void SetupOperate() {
		CVirtualPad vp = CVirtualPad.GetInstance();
		Vector2 resolution = CSystem.GetInstance().GetResolution(ResolutionType.Application);

		bool bTouchPanel = CConfigData.GetInstance().GetOperateType() == OperateType.TouchPanel;
		// The touch panel layout uses larger circles (radius 68–74) set further from the edge. The
		// pad layout uses radius 56 in a diamond around a centre point.
		if(bTouchPanel) {
			vp.SetButtonData_Circle(BtnId.DRL, resolution.x - 64f - 24f - 8f, resolution.y - 64f - 24f - 8f, 74f);
			vp.SetButtonData_Circle(BtnId.DRD, resolution.x - 208f - 24f - 8f, resolution.y - 48f - 24f - 8f, 68f);
			vp.SetButtonData_Circle(BtnId.DRU, resolution.x - 168f - 24f - 8f, resolution.y - 168f - 24f - 8f, 68f);
			vp.SetButtonData_Circle(BtnId.DRR, resolution.x - 48f - 24f - 8f, resolution.y - 208f - 24f - 8f, 68f);
		} else {
			// Example: with width 1280, the pad layout puts DRL at x 1072 (1280 - 200 - 8).
			vp.SetButtonData_Circle(BtnId.DRL, resolution.x - 200f - 8f, resolution.y - 124f - 8f, 56f);
			vp.SetButtonData_Circle(BtnId.DRD, resolution.x - 124f - 8f, resolution.y - 48f - 8f, 56f);
			vp.SetButtonData_Circle(BtnId.DRU, resolution.x - 124f - 8f, resolution.y - 200f - 8f, 56f);
			vp.SetButtonData_Circle(BtnId.DRR, resolution.x - 48f - 8f, resolution.y - 124f - 8f, 56f);
		}

		// In both layouts the stick is disabled and the trackpad enabled.
		vp.SetValidFlag(BtnId.Stick, false);
		vp.SetValidFlag(BtnId.Trackpad, true);

		// Guidance refreshes its own operate-dependent display when it exists. During Load_Common
		// it is created after this runs.
		if(m_Guidance != null) {
			m_Guidance.SetupOperate();
		}
	}
}
}
