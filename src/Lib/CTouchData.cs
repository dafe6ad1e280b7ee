/*
 * Turns raw touch, keyboard and gamepad input into per-frame states for a fixed array of virtual
 * buttons, each state being a combination of the bit flags in InputDef. CTouchData converts a
 * device touch position into application coordinates. CVirtualPad is a single shared instance:
 * OnInit must run first, because it allocates the button array and the default key bindings.
 * OnUpdate is then called once per frame. It expires the previous frame's trigger and release
 * edges, polls the pad and keyboard and then the touches, and finally derives the repeat and
 * multi-tap flags from the frame time. Screen buttons get a box or circle area; a touch that
 * starts inside one stays bound to it by touch ID until it ends.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	/// <summary>
	/// Holds one touch's state in application coordinates; after Clear, m_Pos sits at
	/// float.MaxValue while the other positions sit at zero.
	/// </summary>
	internal class CTouchData
	{
		/// <summary>
		/// Values for m_SlideAxis: -1 means no axis is chosen, and NUM counts the two real axes.
		/// </summary>
		public const int SLIDE_AXIS_INVALID = -1;
		public const int SLIDE_AXIS_H = (0);
		public const int SLIDE_AXIS_V = (1);
		public const int SLIDE_AXIS_NUM = (2);

		public int m_TouchCount;
		/// <summary>
		/// Uses the same -1 as InputDef.INVALID_TOUCH_ID to mean that no touch is bound.
		/// </summary>
		public int m_TouchID = -1;
		public bool m_bUpdate;
		public bool m_bCancel;
		public Vector2 m_Pos = new Vector2();
		public Vector2 m_PosBegin = new Vector2();
		public Vector2 m_PosMove = new Vector2();
		public Vector2 m_PosSlide = new Vector2();
		public Vector2 m_PosPrev = new Vector2();
		public Vector2 m_Vec = new Vector2();
		public int m_Count;
		public float m_Pressure;
		public int m_InputState;
		public float m_OnTimer;
		public float m_OnRepeatTimer;
		public bool m_bOnRepeat;
		public int m_SlideAxis = SLIDE_AXIS_INVALID;

		//--------------------------------------------------.
			public void Clear()
			{
				// Returns every field to its idle value; m_Vec keeps whatever it held.
				m_TouchID = -1;
				m_TouchCount = 0;
				m_bUpdate = false;
				m_bCancel = false;
				m_Pos.x = float.MaxValue;
				m_Pos.y = float.MaxValue;
				m_PosBegin.x = (0f);
				m_PosBegin.y = (0f);
				m_PosMove.x = (0f);
				m_PosMove.y = (0f);
				m_PosSlide.x = (0f);
				m_PosSlide.y = (0f);
				m_PosPrev.x = (0f);
				m_PosPrev.y = (0f);
				m_Count = (0);
				m_Pressure = (0f);
				m_InputState = (0);
				m_OnTimer = (0f);
				m_OnRepeatTimer = (0f);
				m_bOnRepeat = false;
				m_SlideAxis = SLIDE_AXIS_INVALID;
			}
		//--------------------------------------------------.
			public void Copy(CTouchData src)
			{
				// Copies field by field into this instance's own vectors; m_TouchCount and
				// m_bCancel keep their current values.
				m_TouchID = src.m_TouchID;
				m_bUpdate = src.m_bUpdate;
				m_Pos.x = src.m_Pos.x;
				m_Pos.y = src.m_Pos.y;
				m_PosBegin.x = src.m_PosBegin.x;
				m_PosBegin.y = src.m_PosBegin.y;
				m_PosMove.x = src.m_PosMove.x;
				m_PosMove.y = src.m_PosMove.y;
				m_PosSlide.x = src.m_PosSlide.x;
				m_PosSlide.y = src.m_PosSlide.y;
				m_PosPrev.x = src.m_PosPrev.x;
				m_PosPrev.y = src.m_PosPrev.y;
				m_Vec.x = src.m_Vec.x;
				m_Vec.y = src.m_Vec.y;
				m_Count = src.m_Count;
				m_Pressure = src.m_Pressure;
				m_InputState = src.m_InputState;
				m_OnTimer = src.m_OnTimer;
				m_OnRepeatTimer = src.m_OnRepeatTimer;
				m_bOnRepeat = src.m_bOnRepeat;
				m_SlideAxis = src.m_SlideAxis;
			}
		//--------------------------------------------------.
			public void SetPos(float srcX, float srcY)
			{
				// Converts a device position into application space. Y is measured from the other
				// edge of the device height, the adjusted screen box's origin is subtracted, and
				// the result is scaled by application size over box size. Example: device height
				// 1080, box (0,0,1920,1080), application 1280x720 and source (960,100) give y=980,
				// so the position is (640,653.3).
				Vector2 app_res = CSystem.GetInstance().GetResolution(ResolutionType.Application);
				Vector2 dev_res = CSystem.GetInstance().GetResolution(ResolutionType.Device);
				CBox box = CSystem.GetInstance().GetScreenBox(ResolutionType.DeviceAdjust);
				float x, y;
				
				x = srcX;
				y = (dev_res.y - srcY);
				x = x - box.x;
				y = y - box.y;
				
				// The old position is saved before it is overwritten, so that m_PosPrev trails
				// m_Pos by one call.
				m_PosPrev.x = m_Pos.x;
				m_PosPrev.y = m_Pos.y;
				m_Pos.x = app_res.x * (x / box.w);
				m_Pos.y = app_res.y * (y / box.h);
				// While m_Count is zero, the previous and begin positions are pinned to the first
				// sample, so the first movement delta is zero; nothing in this method increments
				// m_Count.
				if (m_Count == 0) {
					m_PosPrev.x = m_Pos.x;
					m_PosPrev.y = m_Pos.y;
					m_PosBegin.x = m_Pos.x;
					m_PosBegin.y = m_Pos.y;
				}
			}
	}

	/// <summary>
	/// Shared virtual controller: one CButtonData per BtnId, plus the pad and keyboard codes bound
	/// to each BtnEditId, the filtered stick and the trackpad value.
	/// </summary>
	public class CVirtualPad
	{
		/// <summary>
		/// OnUpdate reloads CONTINUOUS_TIME and CONTINUOUS_VALID_TIME on every counted tap;
		/// CONTINUOUS_COUNT_BEGIN has the same value as the tap count that sets the CONTINUOUS
		/// flag.
		/// </summary>
		public const float CONTINUOUS_COUNT_BEGIN		 = 4.0f;
		public const float CONTINUOUS_TIME				 = 0.25f;
		public const float CONTINUOUS_VALID_TIME		 = 0.40f;

		/// <summary>
		/// Dead zone for axis-driven buttons and for the stick; the squared form is compared with
		/// sqrMagnitude, so no square root is needed.
		/// </summary>
		public const float ANALOG_STICK_INVALID_RANGE	 = 0.3f;
		public const float ANALOG_STICK_INVALID_RANGE_SQR = 0.3f * 0.3f;

		//----.
			private CButtonData[] m_BtnData;
			/// <summary>
			/// Indexed by BtnEditId; a code of 0 means unbound, and CheckButtonFromInputCode then
			/// leaves the button untouched.
			/// </summary>
			private uint[] m_InputCode_Pad;
			private uint[] m_InputCode_KeyBoard;
			/// <summary>
			/// Left stick after the radial dead zone; both parts are zero inside it.
			/// </summary>
			private Vector2 m_StickValue = new Vector2();
			/// <summary>
			/// Finger position on the Trackpad button, normalised to 0..1 on each axis; it is
			/// meaningful only while m_bValidTrackPad is true.
			/// </summary>
			private Vector2 m_TrackPadValue = new Vector2();
			private bool m_bValidTrackPad;
			private bool m_bInit;
			private bool m_bDebugDraw;

		//--------------------------------------------------.
			public CVirtualPad()
			{
			}

		//--------------------------------------------------.
			private static CVirtualPad s_Instance = new CVirtualPad();

		//--------------------------------------------------.
			public void OnInit()
			{
				// Calling OnInit again discards the old buttons first, so every area, state and
				// timer is lost.
				if (m_bInit) {
					OnExit();
				}

				//----.
					m_BtnData = new CButtonData[(int)BtnId.Num];
					for (int i = 0; i < m_BtnData.Length; ++i) {
						m_BtnData[i] = new CButtonData();
					}

				//----.
					m_InputCode_Pad = new uint[(int)BtnEditId.Num];
					for (int i = 0; i < m_InputCode_Pad.Length; ++i) {
						m_InputCode_Pad[i] = (0);
					}

				//----.
					m_InputCode_KeyBoard = new uint[(int)BtnEditId.Num];
					for (int i = 0; i < m_InputCode_KeyBoard.Length; ++i) {
						m_InputCode_KeyBoard[i] = (0);
					}

				//--------------------------------------------------.
					SetInputCode_KeyBoard(BtnEditId.LL, InputUtility.GetInputCode(KeyCode.LeftArrow));
					SetInputCode_KeyBoard(BtnEditId.LR, InputUtility.GetInputCode(KeyCode.RightArrow));
					SetInputCode_KeyBoard(BtnEditId.LU, InputUtility.GetInputCode(KeyCode.UpArrow));
					SetInputCode_KeyBoard(BtnEditId.LD, InputUtility.GetInputCode(KeyCode.DownArrow));

					SetInputCode_KeyBoard(BtnEditId.RL, InputUtility.GetInputCode(KeyCode.Z));
					SetInputCode_KeyBoard(BtnEditId.RD, InputUtility.GetInputCode(KeyCode.X));
					SetInputCode_KeyBoard(BtnEditId.RU, InputUtility.GetInputCode(KeyCode.C));
					SetInputCode_KeyBoard(BtnEditId.RR, InputUtility.GetInputCode(KeyCode.V));
					SetInputCode_KeyBoard(BtnEditId.ST, InputUtility.GetInputCode(KeyCode.W));
					SetInputCode_KeyBoard(BtnEditId.SL, InputUtility.GetInputCode(KeyCode.Q));
					SetInputCode_KeyBoard(BtnEditId.L1, InputUtility.GetInputCode(KeyCode.A));
					SetInputCode_KeyBoard(BtnEditId.R1, InputUtility.GetInputCode(KeyCode.S));

					SetInputCode_KeyBoard(BtnEditId.Decide, InputUtility.GetInputCode(KeyCode.Return));
					SetInputCode_KeyBoard(BtnEditId.Cancel, InputUtility.GetInputCode(KeyCode.Escape));

				//----.
					m_bDebugDraw = false;

				//----.
					m_bInit = true;
			}

		//--------------------------------------------------.
			public void OnExit()
			{
				// Does nothing before OnInit; afterwards OnUpdate returns early until OnInit runs
				// again.
				if (m_bInit == false) {
					return;
				}
				if (m_BtnData != null) {
					for (int i = 0; i < m_BtnData.Length; ++i) {
						m_BtnData[i] = null;
					}
					m_BtnData = null;
				}
				m_bInit = false;
			}

		//--------------------------------------------------.
			public void OnUpdate()
			{
				// Skipped before OnInit, since m_BtnData is not yet allocated.
				if (m_bInit == false) {
					return;
				}
				float fFrameTime;
				CButtonData bd;

				// Every held button's timers advance by this frame time.
				fFrameTime = CSystem.GetInstance().GetFrameTime();

				//----------------------------------------.
					for (int i = 0; i < m_BtnData.Length; i++) {
						bd = m_BtnData[i];
						if ((bd.m_InputState & InputDef.INPUT_STATE_RELEASE) != 0) {
							bd.m_InputType = InputType.Invalid;
							bd.m_TouchID = InputDef.INVALID_TOUCH_ID;
							bd.m_InputState = (InputDef.INPUT_STATE_NONE);
						}
						if ((bd.m_InputState & InputDef.INPUT_STATE_TRIGGER) != 0) {
							bd.m_InputState &= ~(InputDef.INPUT_STATE_TRIGGER);
						}
					}
					// Pad and keyboard are polled before touches, and the repeat and tap loops
					// below read the merged result.
					UpdatePad ();
					UpdateTouch();
					UpdateMouse();

				//----------------------------------------.
					//オンリピート.
					for (int i = 0; i < m_BtnData.Length; i++) {
						bool bOnRepeat = false;

						bd = m_BtnData[i];
						if ((bd.m_InputState & InputDef.INPUT_STATE_TRIGGER) != 0) {
							bd.m_OnTimer = 0f;
							bd.m_OnTimerPrev = 0f;
							bd.m_OnRepeatTimer = 0f;
							bd.m_bOnRepeat = false;
							bOnRepeat = true;

						} else if ((bd.m_InputState & InputDef.INPUT_STATE_ON) != 0) {
							bd.m_OnTimerPrev = bd.m_OnTimer;
							bd.m_OnTimer += fFrameTime;
							bd.m_OnRepeatTimer += fFrameTime;
							if (bd.m_bOnRepeat == true) {
								if (bd.m_OnRepeatTimer > 0.13f) {
									// Subtracting instead of resetting keeps the leftover time, so
									// the average interval stays at 0.13 whatever the frame time.
									bd.m_OnRepeatTimer -= (0.13f);
									bOnRepeat = true;
								}
							} else {
								if (bd.m_OnRepeatTimer > 0.3f) {
									bd.m_OnRepeatTimer = 0f;
									bd.m_bOnRepeat = true;
									bOnRepeat = true;
								}
							}

						} else {
							// When the button is neither triggered nor held, all hold timers
							// return to zero, so the next press starts from scratch.
							bd.m_OnTimer = 0f;
							bd.m_OnTimerPrev = 0f;
							bd.m_OnRepeatTimer = 0f;
							bd.m_bOnRepeat = false;
						}
						// ONREPEAT is set only on firing frames and cleared on all others.
						if (bOnRepeat) {
							bd.m_InputState |= (InputDef.INPUT_STATE_ONREPEAT);
						} else {
							bd.m_InputState &= ~(InputDef.INPUT_STATE_ONREPEAT);
						}
					}
					//連続入力.
					for (int i = 0; i < m_BtnData.Length; i++) {
						bool bCount = false;

						bd = m_BtnData[i];
						if (bd.m_ContinuousCount == 0 && (bd.m_InputState & InputDef.INPUT_STATE_TRIGGER) != 0) {
							bCount = true;
						}
						if (bd.m_ContinuousTimer > 0f) {
							if ((bd.m_InputState & InputDef.INPUT_STATE_TRIGGER) != 0) {
								bd.m_bContinuousInput = true;
							}
							bd.m_ContinuousTimer -= fFrameTime;
							if (bd.m_ContinuousTimer <= 0f) {
								if (bd.m_bContinuousInput) {
									bCount = true;
								}
							}
						}
						// If no tap was counted, the count resets when the 0.40 validity timer
						// runs out; a tap after the 0.25 window but before that point is not
						// counted.
						if (bd.m_ContinuousValidTimer > 0f) {
							bd.m_ContinuousValidTimer -= fFrameTime;
							if (bd.m_ContinuousValidTimer <= 0f) {
								bd.m_ContinuousCount = 0;
								bd.m_ContinuousTimer = 0f;
								bd.m_ContinuousValidTimer = 0f;
								bd.m_bContinuousInput = false;
							}
						}
						if (bCount) {
							bd.m_ContinuousCount += 1;
							bd.m_ContinuousTimer = CONTINUOUS_TIME;
							bd.m_ContinuousValidTimer = CONTINUOUS_VALID_TIME;
							bd.m_bContinuousInput = false;
						}
						// CONTINUOUS stays set on every frame while the count is at least 4, and
						// the count keeps growing with further taps.
						if (bd.m_ContinuousCount >= 4.0f) {
							bd.m_InputState |= (InputDef.INPUT_STATE_CONTINUOUS);
						} else {
							bd.m_InputState &= ~(InputDef.INPUT_STATE_CONTINUOUS);
						}
					}
			}

		//--------------------------------------------------.
			public void SetButtonData_Box(BtnId btnId, float x, float y, float w, float h)
			{
				// A button holds one shape at a time. Re-setting it first calls ClearButtonData,
				// which drops its live input and both shapes, so a new box is then allocated; it
				// also re-enables a button that SetValidFlag had disabled.
				CButtonData bd = m_BtnData[(int)btnId];
				if (bd.m_bSet) {
					ClearButtonData(btnId);
				}
				if (bd.m_Area_Box == null) {
					bd.m_Area_Box = new CBox();
				}
				bd.m_Area_Box.x = x;
				bd.m_Area_Box.y = y;
				bd.m_Area_Box.w = w;
				bd.m_Area_Box.h = h;
				bd.m_bSet = true;
				bd.m_bValid = true;
				bd.m_bDebugDraw = false;
				bd.m_Area_Circle = null;
			}
		//--------------------------------------------------.
			public void SetButtonData_Circle(BtnId btnId, float x, float y, float r)
			{
				// Circle counterpart of SetButtonData_Box, with the same clear-first and re-enable
				// behaviour.
				CButtonData bd = m_BtnData[(int)btnId];
				if (bd.m_bSet) {
					ClearButtonData(btnId);
				}
				if (bd.m_Area_Circle == null) {
					bd.m_Area_Circle = new CCircle();
				}
				bd.m_Area_Circle.x = x;
				bd.m_Area_Circle.y = y;
				bd.m_Area_Circle.r = r;
				bd.m_bSet = true;
				bd.m_bValid = true;
				bd.m_bDebugDraw = false;
				bd.m_Area_Box = null;
			}
		//--------------------------------------------------.
			public void ClearButtonData(BtnId btnId)
			{
				CButtonData bd = m_BtnData[(int)btnId];
				// Unset buttons are left alone; a set one loses its area and input and becomes
				// valid again, while its timers and tap count are kept.
				if (bd.m_bSet == false) {
					return;
				}
				bd.m_InputType = InputType.Invalid;
				bd.m_TouchID = -1;
				bd.m_InputState = (InputDef.INPUT_STATE_NONE);
				bd.m_bSet = false;
				bd.m_bValid = true;
				bd.m_bDebugDraw = false;
				bd.m_Area_Box = null;
				bd.m_Area_Circle = null;
			}
		//--------------------------------------------------.
			public void ClearButtonDataAll()
			{
				// Relies on BtnId values running from 0 to the array length.
				for (int i = 0; i < m_BtnData.Length; i++) {
					ClearButtonData((BtnId)i);
				}
			}
		//--------------------------------------------------.
			public void ClearInputInfoAll()
			{
				// Drops live input and touch bindings but keeps each area; unset buttons, timers
				// and tap counts are left unchanged.
				for (int i = 0; i < m_BtnData.Length; i++) {
					CButtonData bd = m_BtnData[i];
					if (bd.m_bSet == false) {
						continue;
					}
					bd.m_InputType = InputType.Invalid;
					bd.m_TouchID = (InputDef.INVALID_TOUCH_ID);
					bd.m_InputState = (InputDef.INPUT_STATE_NONE);
				}
			}
		//--------------------------------------------------.
			public CButtonData GetButtonData(BtnId btnId)
			{
				// Returns the live object, so changes to it affect the pad directly.
				return m_BtnData[(int)btnId];
			}
		//--------------------------------------------------.
			public CBox GetButtonData_AreaBox(BtnId btnId)
			{
				// Null when the button is unset or uses a circle.
				return m_BtnData[(int)btnId].m_Area_Box;
			}
		//--------------------------------------------------.
			public CCircle GetButtonData_AreaCircle(BtnId btnId)
			{
				// Null when the button is unset or uses a box.
				return m_BtnData[(int)btnId].m_Area_Circle;
			}
		//--------------------------------------------------.
			public void SetInputCode_Pad(BtnEditId beId, uint code)
			{
				// The code is read by InputUtility either as an axis code or as a key code.
				m_InputCode_Pad[(int)beId] = code;
			}
		//--------------------------------------------------.
			public void SetInputCode_KeyBoard(BtnEditId beId, uint code)
			{
				m_InputCode_KeyBoard[(int)beId] = code;
			}
		//--------------------------------------------------.
			public void SetPos(BtnId btnId, float x, float y)
			{
				// Moves only the origin of whichever shape is set and keeps its size; unset
				// buttons are ignored.
				CButtonData bd = m_BtnData[(int)btnId];
				if (bd.m_bSet == false) {
					return;
				}
				if (bd.m_Area_Box != null) {
					bd.m_Area_Box.x = x;
					bd.m_Area_Box.y = y;
				} else if (bd.m_Area_Circle != null) {
					bd.m_Area_Circle.x = x;
					bd.m_Area_Circle.y = y;
				}
			}
		//--------------------------------------------------.
			public void SetValidFlag(BtnId btnId, bool bFlag)
			{
				// An invalid button rejects new touches in IsOnArea, and on the next UpdateTouch a
				// touch bound to it is dropped to NONE without a RELEASE.
				CButtonData bd = m_BtnData[(int)btnId];
				bd.m_bValid = bFlag;
			}
		//--------------------------------------------------.
			public bool IsValid(BtnId btnId)
			{
				CButtonData bd = m_BtnData[(int)btnId];
				return bd.m_bValid;
			}
		//--------------------------------------------------.
			public bool IsSet(BtnId btnId)
			{
				CButtonData bd = m_BtnData[(int)btnId];
				return bd.m_bSet;
			}
		//--------------------------------------------------.
			public void SetDebugDrawFlagAll(bool bFlag)
			{
				// Only stored and returned here; no drawing happens in this class.
				m_bDebugDraw = bFlag;
			}
		//--------------------------------------------------.
			public bool GetDebugDrawFlagAll()
			{
				return m_bDebugDraw;
			}
		//--------------------------------------------------.
			public void SetDebugDrawFlag(BtnId btnId, bool bFlag)
			{
				CButtonData bd = m_BtnData[(int)btnId];
				bd.m_bDebugDraw = bFlag;
			}
		//--------------------------------------------------.
			public bool GetDebugDrawFlag(BtnId btnId)
			{
				CButtonData bd = m_BtnData[(int)btnId];
				return bd.m_bDebugDraw;
			}
		//--------------------------------------------------.
			public uint GetInputCode_Pad(BtnEditId beId)
			{
				return m_InputCode_Pad[(int)beId];
			}
		//--------------------------------------------------.
			public uint GetInputCode_KeyBoard(BtnEditId beId)
			{
				return m_InputCode_KeyBoard[(int)beId];
			}
		//--------------------------------------------------.
			public Vector2 GetStickValue()
			{
				return m_StickValue;
			}
		//--------------------------------------------------.
			public Vector2 GetTrackPadValue()
			{
				return m_TrackPadValue;
			}
		//--------------------------------------------------.
			public bool IsValidTrackPad()
			{
				return m_bValidTrackPad;
			}
		//--------------------------------------------------.
			public int GetTouchID(BtnId btnId)
			{
				return m_BtnData[(int)btnId].m_TouchID;
			}
		//--------------------------------------------------.
			public int GetInpuState(BtnId btnId)
			{
				// Returns the raw bit mask of InputDef flags.
				return m_BtnData[(int)btnId].m_InputState;
			}
		//--------------------------------------------------.
			public bool IsTrigger(BtnId btnId)
			{
				return (m_BtnData[(int)btnId].m_InputState & InputDef.INPUT_STATE_TRIGGER) != 0;
			}
		//--------------------------------------------------.
			public bool IsTrigger(BtnId btnId1, BtnId btnId2)
			{
				return IsTrigger(btnId1) || IsTrigger(btnId2);
			}
		//--------------------------------------------------.
			public bool IsTrigger(BtnId btnId1, BtnId btnId2, BtnId btnId3)
			{
				return IsTrigger(btnId1) || IsTrigger(btnId2) || IsTrigger(btnId3);
			}
		//--------------------------------------------------.
			public bool IsOn(BtnId btnId)
			{
				return (m_BtnData[(int)btnId].m_InputState & InputDef.INPUT_STATE_ON) != 0;
			}
		//--------------------------------------------------.
			public bool IsOn(BtnId btnId1, BtnId btnId2)
			{
				return IsOn(btnId1) || IsOn(btnId2);
			}
		//--------------------------------------------------.
			public bool IsOnRepeat(BtnId btnId)
			{
				return (m_BtnData[(int)btnId].m_InputState & InputDef.INPUT_STATE_ONREPEAT) != 0;
			}
		//--------------------------------------------------.
			public bool IsOnRepeat(BtnId btnId1, BtnId btnId2)
			{
				return IsOnRepeat(btnId1) || IsOnRepeat(btnId2);
			}
		//--------------------------------------------------.
			public bool IsRelease(BtnId btnId, bool bOnly = false)
			{
				// With bOnly set, the result is false if any other button also released this
				// frame.
				bool ret = (m_BtnData[(int)btnId].m_InputState & InputDef.INPUT_STATE_RELEASE) != 0;
				if (bOnly) {
					for (int i = 0; i < (int)BtnId.Num; i++) {
						if (i == (int)btnId) {
							continue;
						}
						if ((m_BtnData[i].m_InputState & InputDef.INPUT_STATE_RELEASE) != 0) {
							ret = false;
							break;
						}
					}
				}
				return ret;
			}
		//--------------------------------------------------.
			public bool IsRelease(BtnId btnId1, BtnId btnId2)
			{
				return IsRelease(btnId1, false) || IsRelease(btnId2, false);
			}
		//--------------------------------------------------.
			public bool IsContinuous(BtnId btnId)
			{
				return (m_BtnData[(int)btnId].m_InputState & InputDef.INPUT_STATE_CONTINUOUS) != 0;
			}
		//--------------------------------------------------.
			public float GetOnTimer(BtnId btnId)
			{
				return m_BtnData[(int)btnId].m_OnTimer;
			}
		//--------------------------------------------------.
			public bool IsOnTimerRange(BtnId btnId, float time)
			{
				// True only on the frame whose hold time first reaches time. Example: prev 0.9,
				// current 1.05 and time 1.0 give true, and the next frame, with prev 1.05, gives
				// false; a time of 0 never matches.
				float prev = m_BtnData[(int)btnId].m_OnTimerPrev;
				float current = m_BtnData[(int)btnId].m_OnTimer;
				return (time > prev && time <= current);
			}
		//--------------------------------------------------.
			public bool IsIdle(BtnId btnId)
			{
				return m_BtnData[(int)btnId].m_InputState == (InputDef.INPUT_STATE_NONE);
			}
		//--------------------------------------------------.
			public bool IsIdleAll()
			{
				bool ret = true;
				// Stops at the first button in any state other than NONE.
				for (int i = 0; i < m_BtnData.Length; i++) {
					if (m_BtnData[i].m_InputState != (InputDef.INPUT_STATE_NONE)) {
						ret = false;
						break;
					}
				}
				return ret;
			}
		//--------------------------------------------------.
			public bool IsBusy(BtnId btnId)
			{
				// Exact inverse of IsIdle.
				return m_BtnData[(int)btnId].m_InputState != (InputDef.INPUT_STATE_NONE);
			}
		//--------------------------------------------------.
			public bool IsUsedTouchID(int touch_id)
			{
				bool ret = false;
				// Counts only touch-bound buttons in a state other than NONE.
				for (int i = 0; i < (int)BtnId.Num; i++) {
					if (m_BtnData[i].m_InputType == InputType.Touch) {
						if (
							m_BtnData[i].m_TouchID == touch_id &&
							m_BtnData[i].m_InputState != (InputDef.INPUT_STATE_NONE)
						) {
							ret = true;
							break;;
						}
					}
				}
				return ret;
			}
		//--------------------------------------------------.
			public bool IsOnArea(Vector2 pos, CButtonData bd)
			{
				// Unset or disabled buttons never match; a box takes precedence over a circle when
				// both are present.
				if (bd.m_bSet == false) {
					return false;
				}
				if (bd.m_bValid == false) {
					return false;
				}
				if (bd.m_Area_Box != null) {
					if (Collision.Check(pos, bd.m_Area_Box)) {
						return true;
					}
				} else if (bd.m_Area_Circle != null) {
					if (Collision.Check(pos, bd.m_Area_Circle)) {
						return true;
					}
				}
				return false;
			}

		//--------------------------------------------------.
			private void CheckButtonFromBtnEditId(BtnId btn, BtnEditId bdId)
			{
				// A button not held by the pad or keyboard (Invalid or Touch) tries the pad
				// binding first and tries the keyboard only if the button stays idle. Once one
				// device has taken the button, only that device is polled until the release frame
				// ends.
				CButtonData bd = m_BtnData[(int)btn];
				switch (bd.m_InputType) {
				case InputType.Invalid:
				case InputType.Touch:
					{
						bool bOn = CheckButtonFromInputCode(InputType.Pad, btn, m_InputCode_Pad[(int)bdId]);
						if (bOn != true) {
							CheckButtonFromInputCode(InputType.Keyboard, btn, m_InputCode_KeyBoard[(int)bdId]);
						}
					}
					break;
				case InputType.Pad:
					CheckButtonFromInputCode(bd.m_InputType, btn, m_InputCode_Pad[(int)bdId]);
					break;
				case InputType.Keyboard:
					CheckButtonFromInputCode(bd.m_InputType, btn, m_InputCode_KeyBoard[(int)bdId]);
					break;
				}
			}
		//--------------------------------------------------.
			private bool CheckButtonFromInputCode(InputType type, BtnId btn, uint code)
			{
				// A code of 0 is unbound, so the method returns false without touching the state.
				if (code == (0)) {
					return false;
				}

				bool bOnTrigger = false;
				bool bOnRelease = false;

				CButtonData bd = m_BtnData[(int)btn];

				// Axis codes behave like a key: a trigger when the axis leaves the dead zone while
				// the button is off, and a release when it returns while the button is on. Key
				// codes use the key down and key up edges for the frame.
				AxisCode axis = InputUtility.GetAxisCodeFromInputCode(code);
				if (axis != AxisCode.None) {
					bool bInputAxis = IsInputAxis(axis);
					if (bInputAxis) {
						bOnTrigger = !IsOn(btn);
					} else {
						bOnRelease = IsOn(btn);
					}

				} else {
					KeyCode kc = InputUtility.GetKeyCodeFromInputCode(code);
					if (Input.GetKeyDown(kc)) {
						bOnTrigger = true;
					}
					if (Input.GetKeyUp(kc)) {
						bOnRelease = true;
					}

				}

				// A trigger overwrites the state with TRIGGER|ON; a release is applied only when
				// the button was ON, so that a stray key-up does nothing.
				if (bOnTrigger) {
					bd.m_InputType = type;
					bd.m_InputState = (InputDef.INPUT_STATE_TRIGGER | InputDef.INPUT_STATE_ON);
				} else if (bOnRelease) {
					if ((bd.m_InputState & InputDef.INPUT_STATE_ON) != 0) {
						bd.m_InputType = type;
						bd.m_InputState = (InputDef.INPUT_STATE_RELEASE);
					}
				}

				return bd.m_InputState != (InputDef.INPUT_STATE_NONE);
			}
		//--------------------------------------------------.
			private bool IsInputAxis(AxisCode axis)
			{
				// Maps an AxisCode to an axis name and a direction; Input.GetAxis throws if the
				// name is not set up in the Input Manager.
				string axis_name = null;
				bool is_plus = false;
				switch (axis) {
				case AxisCode.AxisMainX_Plus:
					axis_name = "StickL_X";
					is_plus = false;
					break;
				case AxisCode.AxisMainX_Minus:
					axis_name = "StickL_X";
					is_plus = true;
					break;
				case AxisCode.AxisMainY_Plus:
					axis_name = "StickL_Y";
					is_plus = true;
					break;
				case AxisCode.AxisMainY_Minus:
					axis_name = "StickL_Y";
					is_plus = false;
					break;
				case AxisCode.Axis3_Plus:
					axis_name = "Axis3";
					is_plus = true;
					break;
				case AxisCode.Axis3_Minus:
					axis_name = "Axis3";
					is_plus = false;
					break;
				case AxisCode.Axis4_Plus:
					axis_name = "Axis4";
					is_plus = true;
					break;
				case AxisCode.Axis4_Minus:
					axis_name = "Axis4";
					is_plus = false;
					break;
				case AxisCode.Axis5_Plus:
					axis_name = "Axis5";
					is_plus = true;
					break;
				case AxisCode.Axis5_Minus:
					axis_name = "Axis5";
					is_plus = false;
					break;
				case AxisCode.Axis6_Plus:
					axis_name = "Axis6";
					is_plus = true;
					break;
				case AxisCode.Axis6_Minus:
					axis_name = "Axis6";
					is_plus = false;
					break;
				case AxisCode.Axis7_Plus:
					axis_name = "Axis7";
					is_plus = true;
					break;
				case AxisCode.Axis7_Minus:
					axis_name = "Axis7";
					is_plus = false;
					break;
				case AxisCode.Axis8_Plus:
					axis_name = "Axis8";
					is_plus = true;
					break;
				case AxisCode.Axis8_Minus:
					axis_name = "Axis8";
					is_plus = false;
					break;
				}
				// The comparison is inclusive: 0.3 counts as input and 0.29 does not.
				float value = Input.GetAxis(axis_name);
				if (is_plus) {
					return value >= ANALOG_STICK_INVALID_RANGE;
				}
				return value <= -ANALOG_STICK_INVALID_RANGE;
			}
		//--------------------------------------------------.
			private void SetButton(BtnId btnOn, BtnId btnRelease)
			{
				// Presses btnOn as a pad trigger unless it is already ON, and releases btnRelease
				// if it is ON.
				CButtonData bd = m_BtnData[(int)btnOn];
				if ((bd.m_InputState & InputDef.INPUT_STATE_ON) == 0) {
					bd.m_InputType = InputType.Pad;
					bd.m_InputState = (InputDef.INPUT_STATE_TRIGGER | InputDef.INPUT_STATE_ON);
				}

				bd = m_BtnData[(int)btnRelease];
				if ((bd.m_InputState & InputDef.INPUT_STATE_ON) != 0) {
					bd.m_InputType = InputType.Pad;
					bd.m_InputState = (InputDef.INPUT_STATE_RELEASE);
				}
			}
		//--------------------------------------------------.
			private void ReleaseButton(BtnId btn)
			{
				// Emits a one-frame RELEASE only when the button is ON.
				CButtonData bd = m_BtnData[(int)btn];
				if ((bd.m_InputState & InputDef.INPUT_STATE_ON) != 0) {
					bd.m_InputType = InputType.Pad;
					bd.m_InputState = (InputDef.INPUT_STATE_RELEASE);
				}
			}
		//--------------------------------------------------.
			private void UpdatePad()
			{
				// The D-pad, face, shoulder, start/select and decide/cancel buttons go through
				// rebindable BtnEditId codes; the analog ALL..ALD buttons read the stick axes
				// directly; Escape is read from the keyboard only, next to the Cancel binding.
				CheckButtonFromBtnEditId(BtnId.DLL, BtnEditId.LL);
				CheckButtonFromBtnEditId(BtnId.DLR, BtnEditId.LR);
				CheckButtonFromBtnEditId(BtnId.DLU, BtnEditId.LU);
				CheckButtonFromBtnEditId(BtnId.DLD, BtnEditId.LD);

				CheckButtonFromInputCode(
					InputType.Pad,
					BtnId.ALL,
					InputUtility.GetInputCode(AxisCode.AxisMainX_Plus)
				);
				CheckButtonFromInputCode(
					InputType.Pad,
					BtnId.ALR,
					InputUtility.GetInputCode(AxisCode.AxisMainX_Minus)
				);
				CheckButtonFromInputCode(
					InputType.Pad,
					BtnId.ALU,
					InputUtility.GetInputCode(AxisCode.AxisMainY_Plus)
				);
				CheckButtonFromInputCode(
					InputType.Pad,
					BtnId.ALD,
					InputUtility.GetInputCode(AxisCode.AxisMainY_Minus)
				);

				CheckButtonFromBtnEditId(BtnId.DRL, BtnEditId.RL);
				CheckButtonFromBtnEditId(BtnId.DRD, BtnEditId.RD);
				CheckButtonFromBtnEditId(BtnId.DRU, BtnEditId.RU);
				CheckButtonFromBtnEditId(BtnId.DRR, BtnEditId.RR);

				CheckButtonFromBtnEditId(BtnId.ST, BtnEditId.ST);
				CheckButtonFromBtnEditId(BtnId.SL, BtnEditId.SL);
				CheckButtonFromBtnEditId(BtnId.L1, BtnEditId.L1);
				CheckButtonFromBtnEditId(BtnId.R1, BtnEditId.R1);

				CheckButtonFromBtnEditId(BtnId.Decide, BtnEditId.Decide);
				CheckButtonFromBtnEditId(BtnId.Cancel, BtnEditId.Cancel);

				CheckButtonFromInputCode(InputType.Keyboard, BtnId.Escape, InputUtility.GetInputCode(KeyCode.Escape));

			//--------------------------------------------------.
				m_StickValue.x = Input.GetAxis("StickL_X");
				m_StickValue.y = Input.GetAxis("StickL_Y");
				if (m_StickValue.sqrMagnitude < (ANALOG_STICK_INVALID_RANGE_SQR)) {
					m_StickValue.x = (0f);
					m_StickValue.y = (0f);
				}
			}
		//--------------------------------------------------.
			private void UpdateTouch()
			{
				// For each touch this frame, the loop first looks for a button already bound to
				// its ID. Failing that, on the touch's trigger frame it binds the first free, set
				// and valid button whose area contains the position, in BtnId order.
				CTouch touch = CTouch.GetInstance();
				CButtonData bd;
				int i, j;
				int idx, touch_id;
				Vector2 pos;
				int touch_num, inpu_state;
				for (touch_num = touch.GetTouchNum(), i = 0; i < touch_num; ++i) {
					idx = (-1);
					touch_id = touch.GetTouchIDFromIndex(i);
					pos = touch.GetPosFromIndex(i);
					for (j = 0; j < m_BtnData.Length; j++) {
						if (touch_id == m_BtnData[j].m_TouchID) {
							idx = j;
							break;
						}
					}
					if (idx == (-1)) {
						if (touch.IsTriggerFromIndex(i)) {
							for (j = 0; j < m_BtnData.Length; j++) {
								bd = m_BtnData[j];
								// A free button has no input type and no touch ID, so a button
								// held by the pad or keyboard cannot be taken by a touch.
								if (bd.m_bSet && bd.m_bValid && bd.m_InputType == InputType.Invalid && bd.m_TouchID == (-1)) {
									if (IsOnArea(pos, bd)) {
										idx = j;
										break;
									}
								}
							}
						}
					}
					if (idx != (-1)) {
						inpu_state = touch.GetInpuStateFromIndex(i);
						bd = m_BtnData[idx];
						// While bound and not ending, the button mirrors the touch's own state
						// flags.
						if (bd.m_bValid && (inpu_state & InputDef.INPUT_STATE_RELEASE) == 0) {
							bd.m_InputType = InputType.Touch;
							bd.m_TouchID = touch_id;
							bd.m_InputState = inpu_state;
						} else {
							// On release or after being disabled, the button is unbound; it
							// reports RELEASE only if the finger ended inside a valid area, and
							// NONE if it slid off.
							bool bFlag = false;
							if (bd.m_bValid && IsOnArea(pos, bd)) {
								bFlag = true;
							}
							bd.m_InputType = InputType.Invalid;
							bd.m_TouchID = (-1);
							bd.m_InputState = bFlag ? (InputDef.INPUT_STATE_RELEASE) : (InputDef.INPUT_STATE_NONE);
						}
					}
				}

			//----------------------------------------.
				CButtonData bd_tp = m_BtnData[(int)BtnId.Trackpad];
				// Assumes Trackpad uses a box area; the margin passed to IsOnArea2D lets slightly
				// outside positions through, and these are clamped.
				if ((bd_tp.m_InputState & InputDef.INPUT_STATE_ON) != 0) {
					const float marginSize = 2.0f;
					pos = touch.GetPosFromTouchID(bd_tp.m_TouchID);
					if (Collision.IsOnArea2D(pos, bd_tp.m_Area_Box, marginSize)) {
						float x, y;
						// Example: a box at x=100 with w=200 and a finger at x=150 gives 0.25; any
						// x left of 100 clamps to 0.
						x = pos.x - bd_tp.m_Area_Box.x;
						y = pos.y - bd_tp.m_Area_Box.y;
						if (x <= (0f)) {
							x = 0.0f;
						} else if (x >= bd_tp.m_Area_Box.w) {
							x = 1.0f;
						} else {
							x = x / bd_tp.m_Area_Box.w;
						}
						if (y <= (0f)) {
							y = 0.0f;
						} else if (y >= bd_tp.m_Area_Box.h) {
							y = 1.0f;
						} else {
							y = y / bd_tp.m_Area_Box.h;
						}
						m_TrackPadValue.x = x;
						m_TrackPadValue.y = y;
						m_bValidTrackPad = true;
					} else {
						m_TrackPadValue.x = 0.0f;
						m_TrackPadValue.y = 0.0f;
						m_bValidTrackPad = false;
					}
				} else {
					m_TrackPadValue.x = 0.0f;
					m_TrackPadValue.y = 0.0f;
					m_bValidTrackPad = false;
				}
			}
		//--------------------------------------------------.
			private void UpdateMouse()
			{
			}

		//--------------------------------------------------.
			public static bool IsExistInstance()
			{
				// The static initializer creates the instance eagerly and nothing reassigns it, so
				// this returns true.
				return s_Instance != null;
			}
		//--------------------------------------------------.
			public static CVirtualPad GetInstance()
			{
				return s_Instance;
			}
	}
}
