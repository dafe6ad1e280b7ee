/*
 * Tracks up to TOUCH_NUM touches, treating the left mouse button as one more touch, by polling
 * Unity input once per OnUpdate. It keeps one CTouchData record per touch ID, packed at the front
 * of m_Data with m_TouchNum records in use. Each record carries bit flags for press, hold, repeat
 * and release, plus hold and repeat timers and position deltas; the getters expose these by record
 * index or by touch ID. A release stays visible for exactly one update, and the record is removed
 * at the start of the next one. A cancel becomes a release one update later. OnInit must run
 * before OnUpdate, because the record array is created there.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	/// <summary>
	/// タッチ管理クラス
	/// </summary>
	public class CTouch
	{
		/********************************
		* 定数
		********************************/
		public const int TOUCH_NUM = 9;
		/// <summary>
		/// Distance, in the same screen units as the touch positions, that a touch must travel from
		/// its start before its slide axis is decided.
		/// </summary>
		public const float MOVE_MARGIN = 25; // スライド判定開始距離
		
		/// <summary>
		/// These are bit flags combined with | in m_InputState, and each query tests one bit.
		/// </summary>
		private const int STATE_TRIGGER = 1;// 押された瞬間
		private const int STATE_ON = 2;// 押されている
		private const int STATE_ON_REPEAT = 4;// リピート
		private const int STATE_RELEASE = 16;// 離された
		
		
		/********************************
		* コンストラクタ
		********************************/
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CTouch()
		{
		}
		
		
		/********************************
		* 初期化・削除
		********************************/
		/// <summary>
		/// 初期化
		/// </summary>
		public void OnInit()
		{
			m_Data = new CTouchData[TOUCH_NUM];
			for( int i = 0; i < m_Data.Length; ++i ){
				m_Data[i] = new CTouchData();
			}
		}
		
		/// <summary>
		/// 削除
		/// </summary>
		public void OnExit()
		{
			if( m_Data != null ){
				for( int i = 0; i < m_Data.Length; ++i ){
					m_Data[i] = null;
				}
				m_Data = null;
			}
		}
		
		
		/********************************
		* 更新
		********************************/
		/// <summary>
		/// 更新処理
		/// </summary>
		public void OnUpdate()
		{
			// Removes records whose release was reported in the previous update. Each later record
			// is copied down one slot, the duplicate last record is cleared and the count shrinks.
			// t is not advanced after a removal, so the record moved into slot t is checked too.
			// With 3 records and slot 1 released, slot 2 is copied to 1, slot 2 is cleared and the
			// count becomes 2.
			CTouchData setData = null;
			
			int t = 0;
			while( t < m_TouchNum ){
				if( (m_Data[t].m_InputState & STATE_RELEASE) != 0 ){
					for( int j = t; j < (m_TouchNum-1); ++j ){
						m_Data[j].Copy( m_Data[j+1] );
					}
					
					setData = m_Data[m_TouchNum-1];
					setData.Clear();
					m_TouchNum --;
				}
				else {
					++ t;
				}
			}
			
			// A cancel seen in the last update becomes a plain release now, so it is removed on
			// the following update like an ended touch. m_bUpdate is cleared so that only records
			// written during this update have it set.
			for( int j = 0; j < m_TouchNum; ++j ){
				setData = m_Data[j];
				if( setData.m_bCancel ){
					setData.m_InputState = STATE_RELEASE;
					setData.m_bCancel = false;
				}
				setData.m_bUpdate = false;
			}
			
			// s_InputData is one shared object reused for every touch and then for the mouse, so
			// each UpdateTouchData call sees only the values written just before it.
			foreach( Touch touch in Input.touches ){
				s_InputData.m_TouchID = touch.fingerId ;
				s_InputData.m_TouchPhase = touch.phase ;
				s_InputData.m_PosX = touch.position.x ;
				s_InputData.m_PosY = touch.position.y ;
				
				UpdateTouchData( s_InputData );
			}
			
			// マウスによる仮実装
			{
				// The mouse is fed through the same path as touches, under touch ID int.MaxValue.
				bool buttonDown = Input.GetMouseButtonDown( 0 );
				bool buttonUp = Input.GetMouseButtonUp( 0 );
				
				if( buttonDown ){
					m_bProcMouse = true;
				}
				
				// m_bProcMouse stays true from button-down until after the button-up frame, so the
				// Ended phase is delivered once before mouse input stops.
				if( m_bProcMouse ){
					s_InputData.m_TouchID = int.MaxValue;
					s_InputData.m_PosX = Input.mousePosition.x;
					s_InputData.m_PosY = Input.mousePosition.y;
					
					if( buttonUp ){
						s_InputData.m_TouchPhase = TouchPhase.Ended;
					}
					else if( buttonDown ){
						s_InputData.m_TouchPhase = TouchPhase.Began;
					}
					else if( s_InputData.m_TouchPhase == TouchPhase.Began ){
						s_InputData.m_TouchPhase = TouchPhase.Moved;
					}
					
					UpdateTouchData( s_InputData );
				}
				
				if( buttonUp ){
					m_bProcMouse = false;
				}
			}
		}
		
		/// <summary>
		/// Applies one input event to the record with the same touch ID, creating a record for a
		/// new ID when there is room, then updates its repeat flag and position deltas.
		/// </summary>
		void UpdateTouchData( CInputData data )
		{
			CTouchData touchData = null;
			
			// 常時入れているフラグを落としたりと保存をしたりするための前処理
			for( int i = 0; i < m_Data.Length; ++i ){
				// Searches every slot, not just the first m_TouchNum.
				if( data.m_TouchID == m_Data[i].m_TouchID ){
					touchData = m_Data[i];
					break;
				}
			}
			if( touchData != null ){
				// The trigger bit from an earlier update is cleared first, so it is set only
				// during the update whose event is Began.
				if( (touchData.m_InputState & STATE_TRIGGER) != 0 ){
					touchData.m_InputState &= ~STATE_TRIGGER;
				}
			}
			
			switch( data.m_TouchPhase ){
				case TouchPhase.Began:
					// 新規追加
				case TouchPhase.Moved:
					// 情報更新
				case TouchPhase.Canceled:
					// （強制的に物理）消失？
					if( touchData == null && m_TouchNum < m_Data.Length ){
						// Began, Moved and Canceled share this path. An unknown ID takes the next
						// free slot, and when all TOUCH_NUM slots are taken the event is dropped.
						touchData = m_Data[m_TouchNum];
						m_TouchNum ++;
					}
					if( touchData != null ){
						touchData.m_TouchID = data.m_TouchID;
						touchData.m_bUpdate = true;
						// A cancel still counts as held during this update; the flag makes the
						// next OnUpdate switch it to a release.
						touchData.m_bCancel = (data.m_TouchPhase == TouchPhase.Canceled);
						touchData.m_Pressure = 1.0f;
						touchData.SetPos( data.m_PosX, data.m_PosY );
						if( data.m_TouchPhase == TouchPhase.Began ){
							touchData.m_InputState =
								STATE_TRIGGER |
								STATE_ON;
						}
						else {
							touchData.m_InputState =
								STATE_ON;
						}
						// Counts the Began, Moved and Canceled events for this record; the delta
						// code below needs a count of 1 for a slide and 2 for a move.
						touchData.m_Count ++;
					}
					break;
				case TouchPhase.Ended:
					// 削除
					if( touchData != null ){
						// An Ended event for an unknown ID is ignored, and the release state
						// replaces all other bits.
						touchData.m_bUpdate = true;
						touchData.m_bCancel = false;
						touchData.SetPos( data.m_PosX, data.m_PosY );
						touchData.m_Pressure = 1.0f;
						touchData.m_InputState = STATE_RELEASE;
					}
					break;
				case TouchPhase.Stationary:
					// 触ってる位置変化なし
					if( touchData != null ){
						// Only the position changes; the flags are kept, apart from the trigger
						// bit cleared above.
						touchData.SetPos( data.m_PosX, data.m_PosY );
					}
					break;
			}
			
			if( touchData != null ){
				bool setRepeat = false;
				// The press update sets the repeat bit at once. A held touch gets its next repeat
				// after more than 0.3 s, then one each time the timer passes 0.13 s, with the
				// remainder carried over. With 0.2 s frames, the timer reaches 0.4 on the second
				// held update, which repeats and resets to 0. The next update reaches 0.2 and
				// repeats again, leaving 0.07.
				if( (touchData.m_InputState & STATE_TRIGGER) != 0 ){
					touchData.m_OnTimer = 0;
					touchData.m_OnRepeatTimer = 0;
					touchData.m_bOnRepeat = false;
					setRepeat = true;
				}
				else if( (touchData.m_InputState & STATE_ON) != 0 ){
					// Timers advance only when this method runs for the record, which happens only
					// when an event for its ID arrives in this update.
					float d = CSystem.GetInstance().GetFrameTime();
					touchData.m_OnTimer += d;
					touchData.m_OnRepeatTimer += d;
					if( touchData.m_bOnRepeat ){
						if( touchData.m_OnRepeatTimer > 0.13f ){
							touchData.m_OnRepeatTimer -= 0.13f;
							setRepeat = true;
						}
					}
					else if( touchData.m_OnRepeatTimer > 0.3f ){
						touchData.m_OnRepeatTimer = 0;
						touchData.m_bOnRepeat = true;
						setRepeat = true;
					}
				}
				else {
					// Released records get their timers and repeat mode cleared.
					touchData.m_OnTimer = 0;
					touchData.m_OnRepeatTimer = 0;
					touchData.m_bOnRepeat = false;
				}
				
				if( setRepeat ){
					touchData.m_InputState |= STATE_ON_REPEAT;
				}
				else {
					// The bit is cleared on every update that does not set it, so each repeat
					// lasts a single update.
					touchData.m_InputState &= ~STATE_ON_REPEAT;
				}
			}
			
			// 位置情報を進める
			
			if( touchData != null ){
				if( touchData.m_Count >= 1 ){
					// The slide is the offset from m_PosBegin and the move is the offset from
					// m_PosPrev; both stay zero until the record has seen enough events.
					touchData.m_PosSlide.x = touchData.m_Pos.x - touchData.m_PosBegin.x;
					touchData.m_PosSlide.y = touchData.m_Pos.y - touchData.m_PosBegin.y;
				}
				else {
					touchData.m_PosSlide.x = 0;
					touchData.m_PosSlide.y = 0;
				}
				
				if( touchData.m_Count >= 2 ){
					touchData.m_PosMove.x = touchData.m_Pos.x - touchData.m_PosPrev.x;
					touchData.m_PosMove.y = touchData.m_Pos.y - touchData.m_PosPrev.y;
				}
				else {
					touchData.m_PosMove.x = 0;
					touchData.m_PosMove.y = 0;
				}
				
				
				if( touchData.m_Count >= 2 ){
					float dif = touchData.m_Pos.x - touchData.m_PosPrev.x;
					// Smoothed velocity: each update adds the latest x or y step and scales the
					// sum by 0.8. Steps of 10 give 8, then 14.4, approaching 40.
					touchData.m_Vec.x = (touchData.m_Vec.x + dif)*0.8f;
					dif = touchData.m_Pos.y - touchData.m_PosPrev.y;
					touchData.m_Vec.y = (touchData.m_Vec.y + dif)*0.8f;
				}
				else {
					touchData.m_Vec.x = 0;
					touchData.m_Vec.y = 0;
				}
				
				// The axis is chosen once per record, with -1 meaning undecided: 0 when the x
				// distance is at least the y distance, otherwise 1. m_PosBegin then moves to the
				// current position, so the slide restarts from zero. A slide of (30, 10) selects
				// axis 0 and becomes (0, 0).
				if( (touchData.m_Count >= 1) && (touchData.m_SlideAxis == -1) ){
					float distX = Mathf.Abs(touchData.m_PosSlide.x);
					float distY = Mathf.Abs(touchData.m_PosSlide.y);
					if( distX >= MOVE_MARGIN || distY >= MOVE_MARGIN ){
						if( distX >= distY ){
							touchData.m_SlideAxis = 0;
						}
						else {
							touchData.m_SlideAxis = 1;
						}
						
						touchData.m_PosBegin.x = touchData.m_Pos.x;
						touchData.m_PosBegin.y = touchData.m_Pos.y;
						touchData.m_PosSlide.x = touchData.m_Pos.x - touchData.m_PosBegin.x;
						touchData.m_PosSlide.y = touchData.m_Pos.y - touchData.m_PosBegin.y;
					}
				}
			}
		}
		
		
		/********************************
		* 取得
		********************************/
		/// <summary>
		/// 扱うタッチの数
		/// </summary>
		/// <returns>タッチ数</returns>
		public int GetTouchNum()
		{
			return m_TouchNum;
		}
		
		/// <summary>
		/// タッチIDからインデックスを取得
		/// </summary>
		/// <returns>インデックス</returns>
		/// <param name='id'>タッチID</param>
		public int GetIndexFromTouchID( int id )
		{
			int findIndex = -1;
			// Scans every slot, so records beyond m_TouchNum can also match the ID.
			for( int i = 0; i < m_Data.Length; ++i ){
				if( m_Data[i].m_TouchID == id ){
					findIndex = i;
					break;
				}
			}
			
			return findIndex;
		}
		
		/// <summary>
		/// インデックスからタッチIDを取得
		/// </summary>
		/// <returns>タッチID</returns>
		/// <param name='index'>インデックス</param>
		public int GetTouchIDFromIndex( int index )
		{
			// Index getters do not check the index against m_TouchNum or the array length.
			return m_Data[index].m_TouchID;
		}
		
		/// <summary>
		/// インデックスから座標を取得
		/// </summary>
		public Vector2 GetPosFromIndex( int index )
		{
			return m_Data[index].m_Pos;
		}
		
		/// <summary>
		/// タッチIDから座標を取得
		/// </summary>
		public Vector2 GetPosFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				// ID getters fall back to a zero vector, 0, false or -1 when no record has the ID.
				return Math.Vector2.Zero;
			}
			return GetPosFromIndex(index);
		}
		
		/// <summary>
		/// インデックスから移動を取得
		/// </summary>
		public Vector2 GetPosMoveFromIndex( int index )
		{
			return m_Data[index].m_PosMove;
		}
		
		/// <summary>
		/// タッチIDから移動を取得
		/// </summary>
		public Vector2 GetPosMoveFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				return Math.Vector2.Zero;
			}
			return GetPosMoveFromIndex(index);
		}
		
		/// <summary>
		/// インデックスからスライドする移動量を取得
		/// </summary>
		public Vector2 GetPosSlideFromIndex( int index )
		{
			return m_Data[index].m_PosSlide;
		}
		
		/// <summary>
		/// タッチIDからスライドする移動量を取得
		/// </summary>
		public Vector2 GetPosSlideFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				return Math.Vector2.Zero;
			}
			return GetPosSlideFromIndex(index);
		}
		
		/// <summary>
		/// インデックスからベクトルを取得
		/// </summary>
		public Vector2 GetVectorFromIndex( int index )
		{
			return m_Data[index].m_Vec;
		}
		
		/// <summary>
		/// タッチIDからベクトルを取得
		/// </summary>
		public Vector2 GetVectorFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				return Math.Vector2.Zero;
			}
			return GetVectorFromIndex(index);
		}
		
		/// <summary>
		/// インデックスから入力の全てを取得
		/// </summary>
		public int GetInpuStateFromIndex( int index )
		{
			return m_Data[index].m_InputState;
		}
		
		/// <summary>
		/// タッチIDから入力の全てを取得
		/// </summary>
		public int GettInpuStateFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				return 0;
			}
			return GetInpuStateFromIndex(index);
		}
		
		/// <summary>
		/// 入力されているか
		/// </summary>
		public bool IsTrigger()
		{
			bool isTrigger = false;
			// The whole-array queries report whether any slot has the bit set.
			for( int i = 0; i < m_Data.Length; ++i ){
				if( (m_Data[i].m_InputState & STATE_TRIGGER) != 0 ){
					isTrigger = true;
					break;
				}
			}
			return isTrigger;
		}
		
		/// <summary>
		/// インデックスから入力されているか
		/// </summary>
		public bool IsTriggerFromIndex( int index )
		{
			return ((m_Data[index].m_InputState & STATE_TRIGGER) != 0);
		}
		
		/// <summary>
		/// タッチIDから入力されているか
		/// </summary>
		public bool IsTriggerFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				return false;
			}
			return IsTriggerFromIndex(index);
		}
		
		/// <summary>
		/// インデックスから入力を保持しているか
		/// </summary>
		public bool IsOnFromIndex( int index )
		{
			return ((m_Data[index].m_InputState & STATE_ON) != 0);
		}
		
		/// <summary>
		/// タッチIDから入力を保持しているか
		/// </summary>
		public bool IsOnFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				return false;
			}
			return IsOnFromIndex(index);
		}
		
		/// <summary>
		/// 入力を保持しているか
		/// </summary>
		public bool IsOn()
		{
			bool isOn = false;
			for( int i = 0; i < m_Data.Length; ++i ){
				if( (m_Data[i].m_InputState & STATE_ON) != 0 ){
					isOn = true;
					break;
				}
			}
			return isOn;
		}
		
		/// <summary>
		/// 指定時間以上の入力を保持しているか
		/// </summary>
		public bool IsOn( float time )
		{
			bool isOn = false;
			for( int i = 0; i < m_Data.Length; ++i ){
				// m_OnTimer counts seconds held since the press update, so IsOn(0.5f) needs half a
				// second of held updates.
				if( ((m_Data[i].m_InputState & STATE_ON) != 0)
					&& (m_Data[i].m_OnTimer >= time) ){
					isOn = true;
					break;
				}
			}
			return isOn;
		}
		
		/// <summary>
		/// インデックスから入力を保持しているか
		/// </summary>
		public bool IsOnRepeatFromIndex( int index )
		{
			return ((m_Data[index].m_InputState & STATE_ON_REPEAT) != 0);
		}
		
		/// <summary>
		/// タッチIDから入力を保持しているか
		/// </summary>
		public bool IsOnRepeatFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				return false;
			}
			return IsOnRepeatFromIndex(index);
		}
		
		/// <summary>
		/// 入力を保持しているか
		/// </summary>
		public bool IsOnRepeat()
		{
			bool isOn = false;
			for( int i = 0; i < m_Data.Length; ++i ){
				if( (m_Data[i].m_InputState & STATE_ON_REPEAT) != 0 ){
					isOn = true;
					break;
				}
			}
			return isOn;
		}
		
		/// <summary>
		/// インデックスから入力が解放されているか
		/// </summary>
		public bool IsReleaseFromIndex( int index )
		{
			return ((m_Data[index].m_InputState & STATE_RELEASE) != 0);
		}
		
		/// <summary>
		/// タッチIDから入力が解放されているか
		/// </summary>
		public bool IsReleaseFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				return false;
			}
			return IsReleaseFromIndex(index);
		}
		
		/// <summary>
		/// 入力が解放されているか
		/// </summary>
		public bool IsRelease()
		{
			bool isRelease = false;
			for( int i = 0; i < m_Data.Length; ++i ){
				if( (m_Data[i].m_InputState & STATE_RELEASE) != 0 ){
					isRelease = true;
					break;
				}
			}
			return isRelease;
		}
		
		/// <summary>
		/// インデックスから圧力を取得
		/// </summary>
		/// <returns>圧力</returns>
		/// <param name='index'>インデックス</param>
		public float GetPressureFromIndex( int index )
		{
			return m_Data[index].m_Pressure;
		}
		
		/// <summary>
		/// タッチIDから圧力を取得
		/// </summary>
		/// <returns>圧力</returns>
		/// <param name='id'>タッチID</param>
		public float GetPressureFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				return 0;
			}
			return GetPressureFromIndex(index);
		}
		
		/// <summary>
		/// インデックスから検出に使用された軸を取得
		/// </summary>
		public int GetSlideAxisFromIndex( int index )
		{
			return m_Data[index].m_SlideAxis;
		}
		
		/// <summary>
		/// タッチIDから検出に使用された軸を取得
		/// </summary>
		public int GetSlideAxisFromTouchID( int id )
		{
			int index = GetIndexFromTouchID(id);
			if( index == -1 ){
				return -1;
			}
			return GetSlideAxisFromIndex(index);
		}
		
		
		/********************************
		* デバッグ描画
		********************************/
		/// <summary>
		/// デバッグ情報を描画
		/// </summary>
		public void DebugDraw()
		{
		}
		
		
		/********************************
		* 静的関数
		********************************/
		/// <summary>
		/// インスタンスが存在しているかキャスト
		/// </summary>
		/// <returns>真偽</returns>
		static public bool IsExistInstance()
		{
			return (s_Instance != null);
		}
		
		/// <summary>
		/// インスタンス取得
		/// </summary>
		/// <returns>CTouch</returns>
		static public CTouch GetInstance()
		{
			return s_Instance;
		}
		
		
		/********************************
		* ローカルクラス
		********************************/
		class CInputData
		{
			public int m_TouchID = -1;
			public float m_PosX = 0.0f;
			public float m_PosY = 0.0f;
			
			public TouchPhase m_TouchPhase = TouchPhase.Ended;
		}


		/********************************
		* メンバ変数
		********************************/
		CTouchData[] m_Data;// タッチ情報
		/// <summary>
		/// Records 0 to m_TouchNum-1 are live; slots past that are spares, which new touches take
		/// in order.
		/// </summary>
		int m_TouchNum;// 保持数
		bool m_bProcMouse;// マウス処理
		
		
		/********************************
		* メンバ変数（静的）
		********************************/
		//インスタンス
		private static CTouch s_Instance = new CTouch();
		
		//入力情報
		private static CInputData s_InputData = new CInputData();
	}
}
