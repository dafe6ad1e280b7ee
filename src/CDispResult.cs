/*
 * Shows the result screens (phase result, stage result, mission failed and a congratulations
 * reward) as a fixed set of display objects run by one step machine per type. A Start call records
 * the type, lets Setup place, pick and show or hide the sprites, and switches to Run. Each
 * OnUpdate then advances the interpolators, display objects and effect before running the current
 * step for that type, and OnRender draws everything under a shared fading alpha. The Stage and
 * Congratulations flows open a treasure box, give the reward item through CPlayData and report it
 * in the message window. The last step of a flow returns the state to End, after which update and
 * render do nothing until the next Start.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen {
	public class CDispResult {
		public const float	RESULT_FADE_TIME = 1.0f*0.5f;
		/// <summary>
		/// Distance the reward item moves after it appears; it is also added to the effect's Y so
		/// the effect plays where the item stops.
		/// </summary>
		public const float	REWARD_ITEM_MOVE_Y = -64.0f;
		
		/// <summary>
		/// Chooses which UpdateType_ step machine OnUpdate runs and which rows Setup shows; Invalid
		/// matches no case, so nothing advances.
		/// </summary>
		public enum Type {
			Invalid = -1,
			Phase,
			Stage,
			Failed,
			Congratulations,
			Num
		};
		/// <summary>
		/// Run while a result is playing; End, which is also the starting state, makes OnUpdate and
		/// OnRender return at once.
		/// </summary>
		public enum State {
			Invalid = -1,
			Run,
			End,
			Num
		};
		
		/// <summary>
		/// Index into m_DispObj; Num sizes the array, and OnRender tests indices against Spr_Item
		/// and the two box animations.
		/// </summary>
		private enum DispObjId {
			Invalid = -1,
			Spr_Title,
			Spr_ClearTime_Text,
			Spr_ClearTime_Value1,
			Spr_ClearTime_Value2,
			Spr_ClearTime_Value3,
			Spr_ClearTime_Value4,
			Spr_ClearTime_Colon,
			Spr_Rank_Text,
			Spr_Rank_Rank,
			Spr_Bonus_Text,
			Spr_Bonus_Mana1,
			Spr_Bonus_Mana2,
			Anim_TreasureBox,
			Anim_TreasureBoxGold,
			Spr_Item,
			Num
		};

		private Type			m_Type = Type.Invalid;
		private State			m_State = State.End;
		/// <summary>
		/// Current step of the running step machine; steps are grouped by hundreds (0, 100, 200,
		/// 300) and step 999 ends the run. ChangeState resets it to 0.
		/// </summary>
		private int			m_Phase = 0;
		/// <summary>
		/// Seconds left before the current waiting step moves on by itself; each waiting step sets
		/// its own value.
		/// </summary>
		private float			m_WaitTimer = 0.0f;
		/// <summary>
		/// Seconds left before button or touch input may cut the current wait short;
		/// IsEnableProgress reads it.
		/// </summary>
		private float			m_SkipTimer = 0.0f;
		
		private CInterpolate	m_Itpl_PosX = new CInterpolate();
		private CInterpolate	m_Itpl_PosY = new CInterpolate();
		private CInterpolate	m_Itpl_AlphaAll = new CInterpolate();
		/// <summary>
		/// Extra alpha for the two treasure box animations only; OnRender multiplies it by
		/// m_Itpl_AlphaAll.
		/// </summary>
		private CInterpolate	m_Itpl_AlphaEach = new CInterpolate();
		
		/// <summary>
		/// Filled through Copy by StartStageResult and StartCongratulations; this is the item later
		/// passed to AddItem and named in the message.
		/// </summary>
		private CItemData		m_RewardItemData = null;
		
		private CDispObject[]	m_DispObj = null;
		
		private CEffect		m_Effect = null;
		
		/// <summary>
		/// Result of the last CPlayData.AddItem call; it picks the got or not-got message and
		/// whether the sound and effect play.
		/// </summary>
		private bool			m_bAddItem = false;
		
		/// <summary>
		/// Set only by the Phase flow when its wait begins; ChangeState clears it.
		/// </summary>
		private bool			m_bEnableLoad = false;
		/// <summary>
		/// Read only by the Phase flow. ChangeState clears it, so SetEnableSkipFlag must be called
		/// after the Start call to have any effect.
		/// </summary>
		private bool			m_bEnableSkip = false;
		/// <summary>
		/// Rendering switch only; updates go on while hidden. Setup sets it back to true at every
		/// start.
		/// </summary>
		private bool			m_bVisible = true;
		
		/// <summary>
		/// Set by OnInit and cleared by OnExit, so GetInstance returns null outside that span.
		/// </summary>
		private static CDispResult	s_Instance = null;

		/// <summary>
		/// Creates every display object with placeholder sprites that Setup later replaces, and the
		/// treasure box effect. Must run before OnUpdate, OnRender or any Start call, since those
		/// use m_DispObj and m_Effect directly.
		/// </summary>
		public void OnInit() {
			s_Instance = this;
			
			m_RewardItemData = new CItemData();
			
			m_Itpl_PosX.SetValue(0.0f);
			m_Itpl_PosY.SetValue(0.0f);
			m_Itpl_AlphaAll.SetValue(0.0f);
			m_Itpl_AlphaEach.SetValue(0.0f);
			
			m_DispObj = new CDispObject[(int)DispObjId.Num];
			for (int i = 0; i < m_DispObj.Length; i++) {
				m_DispObj[i] = new CDispObject();
			}
			m_DispObj[(int)DispObjId.Spr_Title].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.Result_Title_PhaseResult, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Text].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.Result_Item_ClearTime, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Value1].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.LimitTime_0, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Value2].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.LimitTime_1, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Value3].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.LimitTime_2, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Value4].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.LimitTime_3, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Colon].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.LimitTime_Colon, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_Rank_Text].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.Result_Item_Rank, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_Rank_Rank].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.Result_Rank_S, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_Bonus_Text].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.Result_Item_Bonus, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.Result_No_Bnonus, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_Bonus_Mana2].OnInit_Sprite(SpriteListId.System_Interface_High_1, SpriteDataId.Result_No_Bnonus, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Spr_Item].OnInit_Sprite(SpriteListId.System_Interface_High_2, SpriteDataId.ItemIcon_Expend_Herb, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Anim_TreasureBox].OnInit_Animation(SpriteListId.System_Interface_High_1, AnimDataId.Result_TreasureBox, 0.0f, 0.0f);
			m_DispObj[(int)DispObjId.Anim_TreasureBoxGold].OnInit_Animation(SpriteListId.System_Interface_High_1, AnimDataId.Result_TreasureBoxGold, 0.0f, 0.0f);
			
			m_Effect = new CEffect();
			m_Effect.OnInit(EffectId.ResultTreasureBox);
		}
		
		/// <summary>
		/// Releases every display object and the effect and clears the singleton; OnInit has to run
		/// again before further use.
		/// </summary>
		public void OnExit() {
			if (m_DispObj != null) {
				for (int i = 0; i < m_DispObj.Length; i++) {
					m_DispObj[i].OnExit();
					m_DispObj[i] = null;
				}
				m_DispObj = null;
			}
			m_Effect.OnExit();
			s_Instance = null;
		}
		
		/// <summary>
		/// Interpolators and display objects are stepped before the type's step machine, so a step
		/// sees IsEnd() values that are already current for this frame.
		/// </summary>
		public void OnUpdate() {
			if (m_State == State.End) return;
			
			m_Itpl_PosX.OnUpdate();
			m_Itpl_PosY.OnUpdate();
			m_Itpl_AlphaAll.OnUpdate();
			m_Itpl_AlphaEach.OnUpdate();
			
			for (int i = 0; i < m_DispObj.Length; i++) {
				if (m_DispObj[i] != null) {
					m_DispObj[i].OnUpdate();
				}
			}
			
			// The effect is stepped only while playing; the steps that reward the item start and
			// end it.
			if (m_Effect.IsPlay()) {
				m_Effect.OnUpdate();
			}

			switch (m_Type) {
				case Type.Phase:			UpdateType_Phase(); break;
				case Type.Stage:			UpdateType_Stage(); break;
				case Type.Failed:			UpdateType_Failed(); break;
				case Type.Congratulations:	UpdateType_Congratulations(); break;
			}
		}
		
		/// <summary>
		/// Hidden or ended results draw nothing; otherwise every object gets a fresh position and
		/// alpha before it is drawn.
		/// </summary>
		public void OnRender() {
			if (!m_bVisible) return;
			if (m_State == State.End) return;
			
			float alpha = m_Itpl_AlphaAll.GetValue();
			// At zero overall alpha no object is drawn, but a playing effect is still rendered
			// below.
			if (alpha > 0.0f) {
				float posX = 0.0f;
				float posY = 0.0f;
				float a = 1.0f;
				
				for (int j = 0; j < m_DispObj.Length; j++) {
					if (m_DispObj[j] != null) {
						// Only the reward item follows m_Itpl_PosY, so it rises out of the box
						// while everything else keeps its offset.
						if (j == (int)DispObjId.Spr_Item) {
							posY = m_Itpl_PosY.GetValue();
						} else {
							posY = 0.0f;
						}

						// The boxes fade with both the shared alpha and their own alpha, so they
						// can fade in after the rest is already shown.
						if (j == (int)DispObjId.Anim_TreasureBox || j == (int)DispObjId.Anim_TreasureBoxGold) {
							a = alpha * m_Itpl_AlphaEach.GetValue();
						} else {
							a = alpha;
						}
						m_DispObj[j].SetPos(posX, posY);
						m_DispObj[j].SetAlpha(a);
						m_DispObj[j].OnRender();
					}
				}
			}
			if (m_Effect.IsPlay()) {
				m_Effect.OnRender();
			}
		}

		/// <summary>
		/// Phase results pass no item, so Setup hides the item and both boxes; time is in seconds.
		/// </summary>
		public void StartPhaseResult(int time, ResultRank rank) {
			m_Type = Type.Phase;
			Setup(time, rank, null);
			ChangeState(State.Run);
		}
		
		/// <summary>
		/// itemdata must not be null, as Setup reads its sprite id through GetDB.
		/// </summary>
		public void StartStageResult(int time, ResultRank rank, CItemData itemdata) {
			m_Type = Type.Stage;
			m_RewardItemData.Copy(itemdata);
			Setup(time, rank, itemdata);
			ChangeState(State.Run);
		}
		
		/// <summary>
		/// Time -1 hides the clear-time row; RankC keeps the rank row visible and shows that rank's
		/// sprite.
		/// </summary>
		public void StartFailedResult() {
			m_Type = Type.Failed;
			Setup(-1, ResultRank.RankC, null);
			ChangeState(State.Run);
		}
		
		/// <summary>
		/// Time -1 and Invalid rank hide both rows, and Setup also hides the title for this type.
		/// </summary>
		public void StartCongratulations(CItemData itemdata) {
			m_Type = Type.Congratulations;
			m_RewardItemData.Copy(itemdata);
			Setup(-1, ResultRank.Invalid, itemdata);
			ChangeState(State.Run);
		}
		
		public void SetEnableSkipFlag(bool bFlag) {
			m_bEnableSkip = bFlag;
		}

		public static CDispResult GetInstance() { return s_Instance; }
		
		public bool IsEnd() { return m_State == State.End; }
		
		public bool IsEnableLoad() { return m_bEnableLoad; }
		
		/// <summary>
		/// ChangeState zeroes the skip timer, so this also reads true before a flow sets its timer
		/// and after End.
		/// </summary>
		public bool IsEnableProgress() { return m_SkipTimer <= 0.0f; }
		
		public void SetVisible(bool bVisible) { m_bVisible = bVisible; }
		
		/// <summary>
		/// Every state change restarts the step machine at 0 and clears the timers and both flags.
		/// </summary>
		private void ChangeState(State state) {
			m_State = state;
			m_Phase = 0;
			m_WaitTimer = 0.0f;
			m_SkipTimer = 0.0f;
			m_bEnableLoad = false;
			m_bEnableSkip = false;
		}
		
		/// <summary>
		/// Slides in and fades in over 0.2 s, waits 3 s, then fades out over 0.5 s and ends.
		/// </summary>
		private void UpdateType_Phase() {
			switch (m_Phase) {
				case 0:
				{
					float startPosX = -50.0f;
					float endPosX = 0.0f;
					m_Itpl_PosX.SetValue(startPosX);
					m_Itpl_PosY.SetValue(0.0f);
					m_Itpl_AlphaAll.SetValue(1.0f);
					m_Itpl_PosX.Start(CInterpolate.Type.Accelerate, 0.0f, 0.2f, startPosX, endPosX);
					m_Itpl_AlphaAll.Start(CInterpolate.Type.Accelerate, 0.0f, 0.2f, 0.0f, 1.0f);
				}
					m_Phase++;
					break;
				
				case 1:
					if (m_Itpl_PosX.IsEnd() && m_Itpl_AlphaEach.IsEnd()) {
						m_Phase = 100;
					}
					break;
				
				// From here IsEnableLoad reads true until ChangeState clears it at the end.
				case 100:
					m_WaitTimer = 3.0f;
					m_SkipTimer = 1.0f;
					m_bEnableLoad = true;
					m_Phase++;
					break;
				
				case 101:
				{
					float frameTime = CSystem.GetInstance().GetFrameTime();
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) m_WaitTimer = 0.0f;
					m_SkipTimer -= frameTime;
					if (m_SkipTimer < 0.0f) m_SkipTimer = 0.0f;
					if (m_WaitTimer <= 0.0f) {
						m_Phase = 200;
					} else if (m_SkipTimer <= 1.0f) {
						// Input can end the wait early only when SetEnableSkipFlag(true) was
						// called after the start.
						if (m_bEnableSkip) {
							if (CVirtualPad.GetInstance().IsTrigger(BtnId.Decide) || CVirtualPad.GetInstance().IsTrigger(BtnId.Cancel) || CTouch.GetInstance().IsTrigger()) {
								m_Phase = 200;
							}
						}
					}
				}
					break;
				
				// Fades everything out over 0.5 s before ending.
				case 200:
					m_Itpl_AlphaAll.Start(CInterpolate.Type.Normal, 0.0f, 0.5f, 1.0f, 0.0f);
					m_Phase++;
					break;
				
				case 201:
					if (m_Itpl_AlphaAll.IsEnd()) {
						m_Phase = 999;
					}
					break;
				
				// Reached one frame after the fade ends; ChangeState stops further updates.
				case 999:
					ChangeState(State.End);
					break;
			}
		}
		
		/// <summary>
		/// Fades in, waits, opens the treasure box, gives the item and shows a message, then fades
		/// out; each timed step counts m_WaitTimer down by the frame time.
		/// </summary>
		private void UpdateType_Stage() {
			float frameTime = CSystem.GetInstance().GetFrameTime();
			
			switch (m_Phase) {
				// No slide for this type; everything fades in over 0.2 s while the boxes stay
				// fully transparent.
				case 0:
					m_Itpl_PosX.SetValue(0.0f);
					m_Itpl_PosY.SetValue(0.0f);
					m_Itpl_AlphaAll.SetValue(1.0f);
					m_Itpl_AlphaEach.SetValue(0.0f);
					m_Itpl_AlphaAll.Start(CInterpolate.Type.Accelerate, 0.0f, 0.2f, 0.0f, 1.0f);
					m_Phase++;
					break;

				case 1:
					if (m_Itpl_AlphaAll.IsEnd()) {
						m_Phase = 100;
					}
					break;
				
				case 100:
					m_WaitTimer = 4.0f;
					m_SkipTimer = 2.0f;
					m_Phase++;
					break;
				
				// With 4 s of wait and 2 s of skip, input is ignored for the first 2 s, accepted
				// until 4 s, and after that the step moves on by itself.
				case 101:
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) m_WaitTimer = 0.0f;
					m_SkipTimer -= frameTime;
					if (m_SkipTimer < 0.0f) m_SkipTimer = 0.0f;
					if (m_WaitTimer <= 0.0f) {
						m_Phase = 200;
					} else if (m_SkipTimer <= 0.0f) {
						if (CVirtualPad.GetInstance().IsTrigger(BtnId.Decide) || CVirtualPad.GetInstance().IsTrigger(BtnId.Cancel) || CTouch.GetInstance().IsTrigger()) {
							m_Phase = 200;
						}
					}
					break;
				
				// Fades the box in over 0.5 s; the next step then holds it for another 0.5 s.
				case 200:
					m_Itpl_AlphaEach.Start(CInterpolate.Type.Normal, 0.0f, 0.5f, 0.0f, 1.0f);
					m_Phase++;
					break;
				
				case 201:
					if (m_Itpl_AlphaEach.IsEnd()) {
						m_WaitTimer = 0.5f;
						m_Phase++;
					}
					break;
				
				// Only the box that Setup made visible is unpaused, so its non-looping opening
				// animation plays once.
				case 202:
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) {
						if (m_DispObj[(int)DispObjId.Anim_TreasureBox].IsVisible()) {
							m_DispObj[(int)DispObjId.Anim_TreasureBox].GetAnimation().SetPauseFlag(false);
						}
						if (m_DispObj[(int)DispObjId.Anim_TreasureBoxGold].IsVisible()) {
							m_DispObj[(int)DispObjId.Anim_TreasureBoxGold].GetAnimation().SetPauseFlag(false);
						}
						CSoundMan.GetInstance().PlaySe(SeId.BoxOpen);
						m_WaitTimer = 0.2f;
						m_Phase++;
					}
					break;
				
				// 0.2 s after the lid opens, shows the item, moves it by REWARD_ITEM_MOVE_Y over
				// 0.1 s and adds it to play data; the sound and effect play only if AddItem
				// reports success.
				case 203:
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) {
						m_DispObj[(int)DispObjId.Spr_Item].SetVisible(true);
						m_Itpl_PosY.Start(CInterpolate.Type.Normal, 0.0f, 0.1f, 0.0f, REWARD_ITEM_MOVE_Y);
						m_bAddItem = CPlayData.GetInstance().AddItem(m_RewardItemData);
						if (m_bAddItem) {
							CSoundMan.GetInstance().PlaySe(SeId.Reward_1);
							m_Effect.Start();
						}
						m_WaitTimer = 0.5f;
						m_Phase++;
					}
					break;
				
				// After 0.5 s the effect is told to end and the message window reports the item by
				// name.
				case 204:
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) {
						if (m_Effect.IsPlay()) {
							m_Effect.End();
						}
						CMessageWindow	mw = CMessageWindow.GetInstance();
						if (m_bAddItem) {
							// string.Format puts the item name into the text taken from CDBParam.
							mw.SetAlert(480.0f, 448.0f, string.Format(CDBParam.GetText(TextId.GetRewardItem), m_RewardItemData.GetItemName()));
						} else {
							mw.SetAlert(480.0f, 448.0f, string.Format(CDBParam.GetText(TextId.NotGetRewardItem), m_RewardItemData.GetItemName()));
						}
						mw.Open();

						m_WaitTimer = 4.0f;
						m_SkipTimer = 2.0f;
						m_Phase++;
					}
					break;
				
				// Same 4 s wait with skipping allowed after 2 s as step 101.
				case 205:
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) m_WaitTimer = 0.0f;
					m_SkipTimer -= frameTime;
					if (m_SkipTimer < 0.0f) m_SkipTimer = 0.0f;
					if (m_WaitTimer <= 0.0f) {
						m_Phase = 300;
					} else if (m_SkipTimer <= 0.0f) {
						if (CVirtualPad.GetInstance().IsTrigger(BtnId.Decide) || CVirtualPad.GetInstance().IsTrigger(BtnId.Cancel) || CTouch.GetInstance().IsTrigger()) {
							m_Phase = 300;
						}
					}
					break;
				
				// Fades everything out over 0.5 s and closes the message window at the same time.
				case 300:
					m_Itpl_AlphaAll.Start(CInterpolate.Type.Normal, 0.0f, 0.5f, 1.0f, 0.0f);
					CMessageWindow.GetInstance().Close();
					m_Phase++;
					break;
				
				// Also waits for the effect that step 204 told to end, so the run ends only after
				// both finish.
				case 301:
					if (m_Effect.IsEnd() && m_Itpl_AlphaAll.IsEnd()) {
						m_Phase = 999;
					}
					break;
				
				case 999:
					ChangeState(State.End);
					break;
			}
		}
		
		/// <summary>
		/// Reward-only flow without title or rows: the box fades in, opens and gives the item, and
		/// the screen stays until the player presses a button or touches.
		/// </summary>
		private void UpdateType_Congratulations() {
			float frameTime = CSystem.GetInstance().GetFrameTime();
			
			switch (m_Phase) {
				// The screen is at full alpha at once; only the box fades in over 0.5 s.
				case 0:
					m_Itpl_AlphaAll.SetValue(1.0f);
					m_Itpl_AlphaEach.Start(CInterpolate.Type.Normal, 0.0f, 0.5f, 0.0f, 1.0f);
					m_Phase++;
					break;
				
				case 1:
					if (m_Itpl_AlphaEach.IsEnd()) {
						m_WaitTimer = 0.5f;
						m_Phase++;
					}
					break;
				
				// Setup always makes the gold box visible for this type, so it is unpaused without
				// a visibility check.
				case 2:
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) {
						m_DispObj[(int)DispObjId.Anim_TreasureBoxGold].GetAnimation().SetPauseFlag(false);
						CSoundMan.GetInstance().PlaySe(SeId.BoxOpen);
						m_WaitTimer = 0.2f;
						m_Phase++;
					}
					break;
				
				case 3:
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) {
						m_DispObj[(int)DispObjId.Spr_Item].SetVisible(true);
						m_Itpl_PosY.Start(CInterpolate.Type.Normal, 0.0f, 0.1f, 0.0f, REWARD_ITEM_MOVE_Y);
						m_bAddItem = CPlayData.GetInstance().AddItem(m_RewardItemData);
						if (m_bAddItem) {
							CSoundMan.GetInstance().PlaySe(SeId.Reward_1);
							m_Effect.Start();
						}
						m_WaitTimer = 0.5f;
						m_Phase++;
					}
					break;
				
				case 4:
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) {
						if (m_Effect.IsPlay()) {
							m_Effect.End();
						}
						CMessageWindow	mw = CMessageWindow.GetInstance();
						if (m_bAddItem) {
							mw.SetAlert(480.0f, 448.0f, string.Format(CDBParam.GetText(TextId.GetRewardItem), m_RewardItemData.GetItemName()));
						} else {
							mw.SetAlert(480.0f, 448.0f, string.Format(CDBParam.GetText(TextId.NotGetRewardItem), m_RewardItemData.GetItemName()));
						}
						mw.SetWaitTime(2.0f);
						mw.Open();

						m_WaitTimer = 4.0f;
						m_SkipTimer = 2.0f;
						m_Phase++;
					}
					break;
				
				// Unlike the Stage flow there is no timed exit: the step ends only on input, once
				// the 2 s skip timer has run out.
				case 5:
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) m_WaitTimer = 0.0f;
					m_SkipTimer -= frameTime;
					if (m_SkipTimer < 0.0f) m_SkipTimer = 0.0f;
					if (m_SkipTimer <= 0.0f) {
						if (CVirtualPad.GetInstance().IsTrigger(BtnId.Decide) || CVirtualPad.GetInstance().IsTrigger(BtnId.Cancel) || CTouch.GetInstance().IsTrigger()) {
							m_Phase = 100;
						}
					}
					break;
				
				case 100:
					m_Itpl_AlphaAll.Start(CInterpolate.Type.Normal, 0.0f, 0.5f, 1.0f, 0.0f);
					CMessageWindow.GetInstance().Close();
					m_Phase++;
					break;
				
				case 101:
					if (m_Effect.IsEnd() && m_Itpl_AlphaAll.IsEnd()) {
						m_Phase = 999;
					}
					break;
				
				case 999:
					ChangeState(State.End);
					break;
			}
		}
		
		/// <summary>
		/// Same slide-in and fade-out as the Phase flow, but the wait lasts 9 s and input may cut
		/// it short after 2 s whatever SetEnableSkipFlag was given.
		/// </summary>
		private void UpdateType_Failed() {
			switch (m_Phase) {
				case 0:
				{
					float startPosX = -50.0f;
					float endPosX = 0.0f;
					m_Itpl_PosX.SetValue(startPosX);
					m_Itpl_PosY.SetValue(0.0f);
					m_Itpl_AlphaAll.SetValue(1.0f);
					m_Itpl_PosX.Start(CInterpolate.Type.Accelerate, 0.0f, 0.2f, startPosX, endPosX);
					m_Itpl_AlphaAll.Start(CInterpolate.Type.Accelerate, 0.0f, 0.2f, 0.0f, 1.0f);
				}
					m_Phase++;
					break;
				
				case 1:
					if (m_Itpl_PosX.IsEnd() && m_Itpl_AlphaEach.IsEnd()) {
						m_Phase = 100;
					}
					break;
				
				case 100:
					m_WaitTimer = 9.0f;
					m_SkipTimer = 2.0f;
					m_Phase++;
					break;
				
				case 101:
				{
					float frameTime = CSystem.GetInstance().GetFrameTime();
					m_WaitTimer -= frameTime;
					if (m_WaitTimer < 0.0f) m_WaitTimer = 0.0f;
					m_SkipTimer -= frameTime;
					if (m_SkipTimer < 0.0f) m_SkipTimer = 0.0f;
					if (m_WaitTimer <= 0.0f) {
						m_Phase = 200;
					} else if (m_SkipTimer <= 0.0f) {
						if (CVirtualPad.GetInstance().IsTrigger(BtnId.Decide) || CVirtualPad.GetInstance().IsTrigger(BtnId.Cancel) || CTouch.GetInstance().IsTrigger()) {
							m_Phase = 200;
						}
					}
				}
					break;
				
				case 200:
					m_Itpl_AlphaAll.Start(CInterpolate.Type.Normal, 0.0f, 0.5f, 1.0f, 0.0f);
					m_Phase++;
					break;
				
				case 201:
					if (m_Itpl_AlphaAll.IsEnd()) {
						m_Phase = 999;
					}
					break;
				
				case 999:
					ChangeState(State.End);
					break;
			}
		}
		
		/// <summary>
		/// Places and selects the sprites for the current m_Type, which the Start call must set
		/// first. Rows are stacked from posY2 in steps of addY, and only rows that are shown by
		/// these rules are visible.
		/// </summary>
		private void Setup(int time, ResultRank rank, CItemData itemdata) {
			// Splits seconds into four digits: 125 gives min 2 and sec 5, so the digits read 0, 2,
			// 0, 5 as 02:05.
			int sec = time%60;
			int min = time/60;
			int min1 = min/10;
			int min2 = min%10;
			int sec1 = sec/10;
			int sec2 = sec%10;
			
			float posX1 = 344.0f;
			float posX2 = 616.0f;
			float posY1 = 0.0f;
			float posY2 = 0.0f;
			float addY = 72.0f;
			
			// タイトル
			switch (m_Type) {
				// posY1 is the title's Y; the first row starts 120 below it.
				case Type.Phase:			posY1 = 100.0f;	posY2 = posY1 + 120.0f;	break;
				case Type.Stage:			posY1 = 80.0f;	posY2 = posY1 + 120.0f;	break;
				case Type.Failed:			posY1 = 180.0f;	posY2 = posY1 + 120.0f;	break;
				case Type.Congratulations:	posY1 = 140.0f;	posY2 = posY1 + 120.0f;	break;
			}
			// Congratulations shows no title, so its sprite is left as it was.
			bool bVisibleTitle = (m_Type != Type.Congratulations);
			m_DispObj[(int)DispObjId.Spr_Title].SetVisible(bVisibleTitle);
			if (bVisibleTitle) {
				m_DispObj[(int)DispObjId.Spr_Title].SetPosOffset(480.0f, posY1);
				switch (m_Type) {
					case Type.Phase:	 m_DispObj[(int)DispObjId.Spr_Title].SetSpriteDataId(SpriteDataId.Result_Title_PhaseResult); break;
					case Type.Stage:	 m_DispObj[(int)DispObjId.Spr_Title].SetSpriteDataId(SpriteDataId.Result_Title_StageResult); break;
					case Type.Failed:	 m_DispObj[(int)DispObjId.Spr_Title].SetSpriteDataId(SpriteDataId.Result_Title_MissionFailed); break;
					case Type.Congratulations: break;
				}
			}
			
			// クリアタイム
			bool bVisibleTime = (time != -1);
			// With posX2 616, the digits sit at 546, 576, 626 and 656 and the colon at 606, all 24
			// above the row line.
			if (bVisibleTime) {
				m_DispObj[(int)DispObjId.Spr_ClearTime_Text].SetPosOffset(posX1, posY2);
				m_DispObj[(int)DispObjId.Spr_ClearTime_Value1].SetPosOffset(posX2-100.0f+30.0f, posY2-24.0f);
				m_DispObj[(int)DispObjId.Spr_ClearTime_Value2].SetPosOffset(posX2-100.0f+60.0f, posY2-24.0f);
				m_DispObj[(int)DispObjId.Spr_ClearTime_Value3].SetPosOffset(posX2-100.0f+90.0f+20.0f, posY2-24.0f);
				m_DispObj[(int)DispObjId.Spr_ClearTime_Value4].SetPosOffset(posX2-100.0f+120.0f+20.0f, posY2-24.0f);
				m_DispObj[(int)DispObjId.Spr_ClearTime_Colon].SetPosOffset(posX2-100.0f+90.0f, posY2-24.0f);
				// Each digit selects LimitTime_0 plus its value, so the digit sprite ids have to
				// be consecutive from LimitTime_0.
				m_DispObj[(int)DispObjId.Spr_ClearTime_Value1].SetSpriteDataId((SpriteDataId)((int)SpriteDataId.LimitTime_0 + min1));
				m_DispObj[(int)DispObjId.Spr_ClearTime_Value2].SetSpriteDataId((SpriteDataId)((int)SpriteDataId.LimitTime_0 + min2));
				m_DispObj[(int)DispObjId.Spr_ClearTime_Value3].SetSpriteDataId((SpriteDataId)((int)SpriteDataId.LimitTime_0 + sec1));
				m_DispObj[(int)DispObjId.Spr_ClearTime_Value4].SetSpriteDataId((SpriteDataId)((int)SpriteDataId.LimitTime_0 + sec2));
				// The next row moves down only when the time row is shown.
				posY2 += addY;
			}
			m_DispObj[(int)DispObjId.Spr_ClearTime_Text].SetVisible(bVisibleTime);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Value1].SetVisible(bVisibleTime);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Value2].SetVisible(bVisibleTime);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Value3].SetVisible(bVisibleTime);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Value4].SetVisible(bVisibleTime);
			m_DispObj[(int)DispObjId.Spr_ClearTime_Colon].SetVisible(bVisibleTime);
			
			// ランク
			bool bVisibleRank = (rank != ResultRank.Invalid);
			m_DispObj[(int)DispObjId.Spr_Rank_Text].SetVisible(bVisibleRank);
			m_DispObj[(int)DispObjId.Spr_Rank_Rank].SetVisible(bVisibleRank);
			if (bVisibleRank) {
				m_DispObj[(int)DispObjId.Spr_Rank_Text].SetPosOffset(posX1, posY2);
				m_DispObj[(int)DispObjId.Spr_Rank_Rank].SetPosOffset(posX2, posY2);
				// The rank sprite is offset from Result_Rank_S by the rank's integer value, so
				// those sprite ids have to follow the ResultRank order.
				m_DispObj[(int)DispObjId.Spr_Rank_Rank].SetSpriteDataId((SpriteDataId)((int)SpriteDataId.Result_Rank_S + (int)rank));
			}
			// Advances even when the rank row is hidden, so the bonus row keeps its place.
			posY2 += addY;

			// ボーナス
			bool bVisibleBonus = (m_Type == Type.Phase);
			// Bonus appears only on phase results; the rank decides how many mana icons show.
			m_DispObj[(int)DispObjId.Spr_Bonus_Text].SetVisible(bVisibleBonus);
			m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].SetVisible(bVisibleBonus);
			m_DispObj[(int)DispObjId.Spr_Bonus_Mana2].SetVisible(bVisibleBonus);
			if (bVisibleBonus) {
				m_DispObj[(int)DispObjId.Spr_Bonus_Text].SetPosOffset(posX1, posY2);
				switch (rank) {
					// Two icons shifted left by 30 to centre the pair: they sit at 586 and 646.
					case ResultRank.RankS: 
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].SetPosOffset(posX2-30.0f, posY2);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana2].SetPosOffset(posX2+60-30.0f, posY2);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].SetSpriteDataId(SpriteDataId.Result_Bonus_Mana);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana2].SetSpriteDataId(SpriteDataId.Result_Bonus_Mana);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].SetVisible(true);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana2].SetVisible(true);
						break;
					case ResultRank.RankA:
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].SetPosOffset(posX2, posY2);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana2].SetPosOffset(posX2+60, posY2);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].SetSpriteDataId(SpriteDataId.Result_Bonus_Mana);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana2].SetSpriteDataId(SpriteDataId.Result_Bonus_Mana);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].SetVisible(true);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana2].SetVisible(false);
						break;
					case ResultRank.RankB: 
					case ResultRank.RankC:
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].SetPosOffset(posX2, posY2);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].SetSpriteDataId(SpriteDataId.Result_No_Bnonus);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana1].SetVisible(true);
						m_DispObj[(int)DispObjId.Spr_Bonus_Mana2].SetVisible(false);
						break;
				}
			}
			posY2 += addY*0.75f;

			// アイテム
			CSpriteSimple	sprItem = m_DispObj[(int)DispObjId.Spr_Item].GetSprite();
			// 演出
			if (m_Type == Type.Stage || m_Type == Type.Congratulations) {
				// Stage and Congratulations need non-null itemdata here, as its DB sprite id is
				// read.
				sprItem.SetFromSpriteDataId(itemdata.GetDB().m_SpriteDataId);
				sprItem.SetPosOffset(480.0f, 398.0f);
			}
			// The item stays hidden until the reward step shows it.
			sprItem.SetVisible(false);
			bool bVisibleItemSpr = (m_Type == Type.Stage || m_Type == Type.Congratulations);
			// && binds tighter than ||, so the gold box is used for a Stage result with RankS or
			// for any Congratulations; other Stage ranks get the plain box, and Phase and Failed
			// get neither.
			bool bVisibleTravureBox = (m_Type == Type.Stage && rank == ResultRank.RankS || m_Type == Type.Congratulations);
			bool bVisibleTravureBoxS = (bVisibleItemSpr && !bVisibleTravureBox);
			CAnimation	animTreasureBox = m_DispObj[(int)DispObjId.Anim_TreasureBox].GetAnimation();
			if (bVisibleTravureBoxS) {
				animTreasureBox.ChangeAnim(AnimDataId.Result_TreasureBox);
				animTreasureBox.SetPosOffset(480.0f, 398.0f);
				animTreasureBox.SetBaseScale(1.5f);
			}
			// Both boxes start paused and non-looping, so they show their closed frame until a
			// step unpauses them.
			animTreasureBox.SetVisible(bVisibleTravureBoxS);
			animTreasureBox.SetLoopFlag(false);
			animTreasureBox.SetPauseFlag(true);
			bool bVisibleTravureBoxL = (bVisibleItemSpr && bVisibleTravureBox);
			CAnimation	animTreasureBoxGold = m_DispObj[(int)DispObjId.Anim_TreasureBoxGold].GetAnimation();
			if (bVisibleTravureBoxL) {
				animTreasureBoxGold.ChangeAnim(AnimDataId.Result_TreasureBoxGold);
				animTreasureBoxGold.SetPosOffset(480.0f, 398.0f);
				animTreasureBoxGold.SetBaseScale(1.5f);
			}
			animTreasureBoxGold.SetVisible(bVisibleTravureBoxL);
			animTreasureBoxGold.SetLoopFlag(false);
			animTreasureBoxGold.SetPauseFlag(true);
			
			Vector3	posLeftTop = CGameCamera.GetPosLeftTop();
			// Camera-relative position of the box point raised by REWARD_ITEM_MOVE_Y, matching
			// where the item stops.
			m_Effect.SetPos(posLeftTop.x+480.0f, posLeftTop.y+398.0f+REWARD_ITEM_MOVE_Y, posLeftTop.z);

			m_bVisible = true;
		}
	}
}
