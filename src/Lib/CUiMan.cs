/*
 * Scrolls a row or column of child UI items along one axis, driven by touch drags and flicks and
 * by cursor step or jump calls. m_Offset is the shared scroll position. Each OnUpdate, drag input,
 * flick velocity and three CFade tweens write it in turn, and it is clamped to the range SetupInfo
 * derives from the item count. Each filled slot is then placed at m_Offset plus its index times
 * m_Interval, with alpha fading near the valid area's edges. The cursor and first-visible index
 * follow the offset, and StartAdjustOffset snaps settled scrolling onto slot boundaries. Expected
 * call order is OnInit, then SetItemParam and SetFlickParam, then CreateObjectList, then
 * AddObject.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	/// <summary>
	/// UI管理クラス
	/// </summary>
	public class CUiMan : CUiObjectBase
	{
		//--------------------------------
		// ENUM/定数
		//--------------------------------
		// UIタイプ
		public enum Type
		{
			Invalid = -1,
			/// <summary>
			/// Horizon scrolls along x and is compared with touch slide axis 0; Vertical scrolls
			/// along y with axis 1 (set in OnInit).
			/// </summary>
			Horizon,
			Vertical,

			Num
		};
		// 状態
		public enum State
		{
			Invalid = -1,
			/// <summary>
			/// Slide lasts from the moment a touch that began inside the valid area moves along
			/// this axis until that touch is released.
			/// </summary>
			Idle,
			Slide,

			Num
		};
		
		/// <summary>
		/// Overscroll allowed at each end as a fraction of m_Interval; with interval 100 the offset
		/// may go 20 past the first slot and 20 past the last page.
		/// </summary>
		public const float BLANK_SIZE_RATE = 0.2f; // 余白サイズレート
		public const int ADJUST_OFFSET_FRAME = 4; // オフセット調整フレーム数
		//--------------------------------
		private State m_State;
		/// <summary>
		/// Placed at the manager's own position and alpha each update and rendered after all list
		/// items; it does not scroll with m_Offset.
		/// </summary>
		private CUiObjectBase m_SpObj;
		/// <summary>
		/// Null slots are skipped for drawing but still take up an interval of space, so slot i
		/// always sits at m_Offset + i * m_Interval.
		/// </summary>
		private CUiObjectBase[] m_List;
		private Type m_Type = Type.Invalid;
		/// <summary>
		/// Stays -1 until OnInit receives Horizon or Vertical.
		/// </summary>
		private int m_SlideAxis = -1;
		
		/// <summary>
		/// Selected item index, kept within 0..m_CursorMax.
		/// </summary>
		private int m_Cursor;
		private int m_CursorPrev; // １フレーム前のカーソル
		/// <summary>
		/// Animated cursor tweened by m_Fade_MoveCursor; it jumps straight to m_Cursor when a move
		/// scrolls the page or the offset is snapped.
		/// </summary>
		private float m_CursorF;
		private int m_CursorTarget;
		private int m_CursorMax;
		/// <summary>
		/// First visible item; items m_CursorOffset..m_CursorOffset+m_DispItemNum-1 are on screen,
		/// and the resting scroll for it is -m_CursorOffset * m_Interval.
		/// </summary>
		private int m_CursorOffset;
		private int m_CursorOffsetTarget;
		/// <summary>
		/// Item count minus m_DispItemNum, floored at 0 by SetupInfo.
		/// </summary>
		private int m_CursorOffsetMax;
		
		/// <summary>
		/// Scroll position along the axis: 0 puts slot 0 at m_Pos, and more negative values bring
		/// later slots into view.
		/// </summary>
		private float m_Offset;
		/// <summary>
		/// Offset captured when a slide starts; the touch slide position is added to it while
		/// dragging.
		/// </summary>
		private float m_OffsetSave;
		private float m_OffsetMin;
		private float m_OffsetMax;
		private float m_Interval;
		private int m_DispItemNum; // 表表示アイテム数
		
		/// <summary>
		/// Per-update velocity added to m_Offset; 0 means no flick is running.
		/// </summary>
		private float m_FlickMoveVec;
		/// <summary>
		/// On release, Mathf.Min and Mathf.Max limit the flick velocity to plus or minus this
		/// value.
		/// </summary>
		private float m_FlickMoveVecMin; // フリック入力時に速度の最小値に設定する値 
		private float m_FlickMoveDecayRate; // 摩擦（フリック移動速度の減衰率） 
		private float m_FlickMoveEndValue; // フリック移動速度がこの値以下になったら移動終了とみなす 
		
		/// <summary>
		/// Tween that carries m_Offset onto a slot boundary once a drag, flick or page move ends.
		/// </summary>
		private CFade m_Fade_Adjust = new CFade();
		private CFade m_Fade_MoveCursor = new CFade();
		/// <summary>
		/// Tween of m_Offset for page moves caused by cursor calls; when it finishes, endMoveOffset
		/// hands over to the snap.
		/// </summary>
		private CFade m_Fade_MoveOffset = new CFade();
		
		/// <summary>
		/// Origin follows SetPos and size comes from SetItemParam; a drag only starts from a touch
		/// that began inside it, and its width or height sets where items begin to fade.
		/// </summary>
		private CBox m_ValidArea = new CBox(); // 有効領域
		/// <summary>
		/// Set by a press inside m_ValidArea and cleared on release, so a touch that slides in from
		/// outside never scrolls.
		/// </summary>
		private bool m_bCheckedValidArea;
		private bool m_bValidSlide = true; // スライド操作有効フラグ
		
		//--------------------------------
		public CUiMan( CUiObjectBase parent, int obj_id = -1 ) : base( parent, obj_id )
		{}

		/// <summary>
		/// Resets to an empty Idle manager of the given type. A second call first runs OnExit,
		/// releasing current items. Item spacing, display count and area size are zeroed here, so
		/// SetItemParam must follow; flick parameters keep their values.
		/// </summary>
		public void OnInit( Type type )
		{
			if( m_bInit ) OnExit();
			
			base.OnInit();

			m_Type = type;
			m_State = State.Idle;

			switch( m_Type )
			{
				case Type.Horizon: m_SlideAxis = 0; break;
				case Type.Vertical: m_SlideAxis = 1; break;
			}
			
			m_SpObj = null;
			m_List = null;
			
			m_Cursor = 0;
			m_CursorTarget = 0;
			m_CursorMax = 0;
			m_CursorOffset = 0;
			m_CursorOffsetTarget = 0;
			m_CursorOffsetMax = 0;
			
			m_Pos.x = 0.0f;
			m_Pos.y = 0.0f;
			m_Offset = 0.0f;
			m_OffsetSave = 0.0f;
			m_OffsetMin = 0.0f;
			m_OffsetMax = 0.0f;
			m_Interval = 0.0f;
			m_DispItemNum = 0;
			m_Alpha = 1.0f;

			m_ValidArea.x = 0.0f;
			m_ValidArea.y = 0.0f;
			m_ValidArea.w = 0.0f;
			m_ValidArea.h = 0.0f;
			m_bCheckedValidArea = false;
			m_bValidSlide = true;
		}
		
		/// <summary>
		/// 終了処理
		/// </summary>
		public override void OnExit()
		{
			if( !m_bInit ) return;
			
			// Children get OnExit before being dropped; since it is virtual, nested managers
			// release their own items.
			if( m_SpObj != null )
			{
				m_SpObj.OnExit();
				m_SpObj = null;
			}
			if( m_List != null )
			{
				for( int i=0; i<m_List.Length; i++ )
				{
					if( m_List[ i ] != null )
					{
						m_List[ i ].OnExit();
						m_List[ i ] = null;
					}
				}
				m_List = null;
			}
			
			base.OnExit();
		}
		
		/// <summary>
		/// 更新処理
		/// </summary>
		public override void OnUpdate()
		{
			if( !m_bInit ) return;

			// Taken before this update's input, flick or snap can change m_Cursor, so callers can
			// compare GetCursor with GetCursorPrev.
			m_CursorPrev = m_Cursor;
			
			// フリック処理
			if( m_bValid && m_bValidSlide )
			{
				var touch = CTouch.GetInstance();
				
				// フリック開始
				if( m_State == State.Idle )
				{
					// Only touch index 0 is read.
					if( touch.IsTriggerFromIndex( 0 ))
					{
						var pos = touch.GetPosFromIndex( 0 );
						if( Collision.Check( pos, m_ValidArea ))
						{
							// フリック範囲内タッチ開始
							m_bCheckedValidArea = true;
						}
					}
					
					if( m_bCheckedValidArea )
					{
						if( touch.IsOnFromIndex( 0 ))
						{
							// The drag turns into a slide only once CTouch reports movement on
							// this manager's axis. Saving the offset and zeroing the velocity lets
							// a new drag take over from a running flick.
							if( touch.GetSlideAxisFromIndex( 0 ) == m_SlideAxis )
							{
								m_OffsetSave = m_Offset;
								m_FlickMoveVec = 0.0f;
								m_State = State.Slide;
							}
						}
						
						// Releasing before any movement on this axis disarms without scrolling.
						if( touch.IsReleaseFromIndex( 0 ))
						{
							// フリック範囲内タッチ終了
							m_bCheckedValidArea = false;
						}
					}
				}
				
				// フリック中
				if( m_State == State.Slide )
				{
					if( touch.IsOnFromIndex( 0 ))
					{
						int slide_axis = touch.GetSlideAxisFromIndex( 0 );
						if( slide_axis == m_SlideAxis )
						{
							// The offset is the value saved at slide start plus the slide position
							// CTouch reports on this axis.
							var pos = touch.GetPosSlideFromIndex( 0 );
							switch( m_Type )
							{
								case Type.Horizon: m_Offset = m_OffsetSave + pos.x	; break;
								case Type.Vertical: m_Offset = m_OffsetSave + pos.y; break;
							}
						}
					}
					if( touch.IsReleaseFromIndex( 0 ))
					{
						float slide_value = 0.0f;
						var vec = touch.GetVectorFromIndex( 0 );
						switch( m_Type )
						{
							case Type.Horizon: slide_value = vec.x; break;
							case Type.Vertical: slide_value = vec.y; break;
						}

						// A release faster than 1 on this axis becomes a flick; with a cap of 30,
						// a release of 50 flicks at 30 and -10 flicks at -10. A slower release
						// snaps straight to the nearest slot.
						if( Mathf.Abs( slide_value ) > 1.0f )
						{
							if( slide_value > 0.0f )
							{
								m_FlickMoveVec = Mathf.Min( slide_value, m_FlickMoveVecMin );
							}
							else
							if( slide_value < 0.0f )
							{
								m_FlickMoveVec = Mathf.Max( slide_value, -m_FlickMoveVecMin );
							}
						}
						else
						{
							StartAdjustOffset( -1 );
						}

						m_State = State.Idle;
						// Disarmed so the next slide needs a fresh press inside the area.
						m_bCheckedValidArea = false;
					}
				}
			}
			
			// 移動
			if( m_FlickMoveVec != 0.0f )
			{
				// Velocity decays geometrically; 30 with rate 0.9 moves 30, then 27, then 24.3 and
				// so on. The flick stops when the velocity drops below the end value or the offset
				// leaves its range.
				m_Offset += m_FlickMoveVec;
				m_FlickMoveVec *= m_FlickMoveDecayRate;
				if( Mathf.Abs( m_FlickMoveVec ) < m_FlickMoveEndValue
				||	m_Offset > m_OffsetMax || m_Offset < m_OffsetMin )
				{
					m_Offset = Utility.LIMIT_F( m_Offset, m_OffsetMin, m_OffsetMax );
					// A flick that died out passes its last direction as a snap bias. Negative
					// velocity, moving toward later items, gives 1 or 3, the RIGHT/DOWN codes;
					// positive velocity gives 0 or 2, the LEFT/UP codes.
					if( Mathf.Abs( m_FlickMoveVec ) < m_FlickMoveEndValue )
					{
						// 止まった時
						switch( m_Type )
						{
							case Type.Horizon:
								if( m_FlickMoveVec < 0 ) StartAdjustOffset( 1 );
								else
								if( m_FlickMoveVec > 0 ) StartAdjustOffset( 0 );
								else StartAdjustOffset( -1 );
							break;
							case Type.Vertical:
								if( m_FlickMoveVec < 0 ) StartAdjustOffset( 3 );
								else
								if( m_FlickMoveVec > 0 ) StartAdjustOffset( 2 );
								else StartAdjustOffset( -1 );
							break;
						}
					}
					else
					{
						// －と－がぶつかった
						StartAdjustOffset( -1 );
					}
					// Zeroing ends the flick, so this block is skipped from the next update on.
					m_FlickMoveVec = 0.0f;
				}
			}
			
			// フェード更新
			if( m_Fade_MoveCursor.IsBusy())
			{
				m_Fade_MoveCursor.OnUpdate();
				m_CursorF = m_Fade_MoveCursor.GetValue( 0 );
			}
			if( m_Fade_MoveOffset.IsBusy())
			{
				m_Fade_MoveOffset.OnUpdate();
				m_Offset = m_Fade_MoveOffset.GetValue( 0 );
				
				// 移動終了
				if( m_Fade_MoveOffset.IsEnd()
				||	m_Offset > m_OffsetMax || m_Offset < m_OffsetMin )
				{
					endMoveOffset();
				}
			}
			if( m_Fade_Adjust.IsBusy())
			{
				m_Fade_Adjust.OnUpdate();
				m_Offset = m_Fade_Adjust.GetValue( 0 );
			}
			// One clamp after every writer, so drag, flick and tweens can never push items beyond
			// the overscroll limits.
			m_Offset = Utility.LIMIT_F( m_Offset, m_OffsetMin, m_OffsetMax );
				
			float offset = m_Offset;
			float interval = m_Interval * 0.5f;
			// Items between offset_min, at minus half an interval, and offset_max, at the area
			// size minus half an interval, are opaque. Alpha then falls to 0 across another half
			// interval. With interval 100 and width 400, an item at -75 gets 1 - 25/50 = 0.5, and
			// one at -120 clamps to 0.
			float offset_min = -interval;
			float offset_max = 0.0f;
			float alpha;
			float x=0.0f, y=0.0f;
			switch( m_Type )
			{
				case Type.Horizon: offset_max = m_ValidArea.w - interval; break;
				case Type.Vertical: offset_max = m_ValidArea.h - interval; break;
			}
			
			// カーソル演出セット
			if( m_SpObj != null )
			{
				m_SpObj.SetPos( m_Pos.x, m_Pos.y );
				m_SpObj.SetAlpha( m_Alpha );
			}
			
			// The position advances for every slot, including null ones.
			for( int i=0; i<m_List.Length; i++ )
			{
				if( m_List[ i ] != null )
				{
					if( offset < offset_min - m_Interval || offset > offset_max + m_Interval )
					{
						alpha = 0;
					}
					else
					if( offset < offset_min )
					{
						alpha = 1.0f - ( offset_min - offset ) / interval;
					}
					else
					if( offset > offset_max )
					{
						alpha = 1.0f - ( offset - offset_max ) / interval;
					}
					else
					{
						alpha = 1.0f;
					}
					alpha = Utility.LIMIT_F( alpha, 0, 1.0f );

					switch( m_Type )
					{
						// Only the scroll axis receives the offset; the other coordinate stays at
						// m_Pos.
						case Type.Horizon: x = offset; break;
						case Type.Vertical: y = offset; break;
					}
					
					m_List[ i ].SetPos( m_Pos.x + x, m_Pos.y + y );
					// The item's alpha is scaled by the manager's alpha, and Color1 replaces each
					// child's base color every update.
					m_List[ i ].SetAlpha( m_Alpha * alpha );
					m_List[ i ].SetColor1( m_Color1 );
					// The child updates after its position is set, so a nested manager lays out
					// from the new position.
					m_List[ i ].OnUpdate();
				}

				offset += m_Interval;
			}
		}
		
		/*!
		@date 2014/02/27
		@breif 描画
		*/
		public override void OnRender()
		{
			if( !m_bInit ) return;
			// A fully transparent manager renders neither its items nor the special object.
			if( m_Alpha == 0.0f ) return;
			
			for( int i=0; i<m_List.Length; i++ )
			{
				if( m_List[ i ] != null )
				{
					m_List[ i ].OnRender();
				}
			}
			if( m_SpObj != null )
			{
				m_SpObj.OnRender();
			}
		}
		
		/*!
		@brief カーソル基準の樹立処理開始(１ずつ移動)
		@date 2013/04/11
		@param[in] dirType 方向タイプ
		@param[in] bNow trueだと時間経過せずにすぐに移動する
		@return そもそも移動できる状態か
		*/
		public override bool StartAction_MoveCursor( int dirType, bool bNow )
		{
			int offset = 0;
			int cursor = 0;
			bool ret = false;
			
			switch( m_Type )
			{
				case Type.Horizon:
					switch( dirType )
					{
						case 0: offset = -1; break;	// LEFT
						case 1:	offset = 1; break;	// RIGHT
					}
					break;
				case Type.Vertical:
					switch( dirType )
					{
						case 2: offset = -1; break;	// UP
						case 3: offset = 1; break;	// DOWN
					}
					break;
			}

			// 自身で処理
			if( offset != 0 )
			{
				cursor = Utility.LIMIT_I( m_Cursor + offset, 0, m_CursorMax );
				if( cursor != m_Cursor )
				{
					// With 10 items, 4 shown and m_CursorOffset 3, stepping from 6 to 7 gives
					// list_index 4, which is off screen, so the page moves to 4 with target offset
					// -4 * m_Interval.
					int list_index = cursor - m_CursorOffset;
					if( list_index >= 0 && list_index < m_DispItemNum )
					{
						// 画面内のカーソル移動
						
						// カーソル移動
						m_Fade_MoveCursor.Abort();
						m_Fade_MoveCursor.SetValue1( m_CursorF );
						m_Fade_MoveCursor.StartFade_Rate1( 0.3f, 0.02f, cursor );
	
						m_Cursor = cursor;
						m_CursorTarget = cursor;
						
						if( bNow ) endMoveCursor();
					}
					else
					{
						// 画面外のカーソル移動
						
						m_Cursor = cursor;
						// m_CursorF jumps with the cursor because the cursor tween is cancelled.
						m_CursorF = cursor;
						
						// カーソルは移動させない（無効描画される為）
						m_Fade_MoveCursor.Abort();
						
						// オフセット移動
						m_CursorOffsetTarget = Utility.LIMIT_I( m_CursorOffset + offset, 0, m_CursorOffsetMax );
						m_CursorOffset = m_CursorOffsetTarget;
						
						m_Fade_MoveOffset.Abort();
						m_Fade_MoveOffset.SetValue1( m_Offset );					
						// The page index is clamped to 0..m_CursorOffsetMax, and the tween starts
						// from the current offset, wherever an earlier move left it.
						m_Fade_MoveOffset.StartFade_Rate1( 0.3f, 1.0f, - m_CursorOffsetTarget * m_Interval );

						// Passing bNow finishes the page move in this call; endMoveOffset then
						// also snaps through StartAdjustOffset.
						if( bNow ) endMoveOffset();
					}
					
					ret = true;
				}
			}
			// 子に任せる
			else
			{
				// Codes that are not on this axis are offered to filled items in slot order until
				// one returns true.
				for( int i=0; i<m_List.Length; i++ )
				{
					if( m_List[ i ] != null )
					{
						ret = m_List[ i ].StartAction_MoveCursor( dirType, bNow );
						if( ret ) break;
					}
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// With bChild false, the cursor jumps to an absolute index clamped to 0..m_CursorMax,
		/// using the same on-screen and off-screen split as StartAction_MoveCursor, and returns
		/// true even when nothing moves. With bChild true, the index goes to the special object and
		/// then to valid items until one returns true.
		/// </summary>
		public override bool StartAction_SetCursor( int cursor, bool bChild, bool bNow )
		{
			bool ret = false;

			if( !bChild )
			{
				cursor = Utility.LIMIT_I( cursor, 0, m_CursorMax );
				int offset = cursor - m_Cursor;
				if( cursor != m_Cursor )
				{
					int list_index = cursor - m_CursorOffset;
					if( list_index >= 0 && list_index < m_DispItemNum )
					{
						// 画面内カーソル移動
						
						// カーソル移動
						m_Fade_MoveCursor.Abort();
						m_Fade_MoveCursor.SetValue1( m_CursorF );
						m_Fade_MoveCursor.StartFade_Rate1( 0.3f, 0.02f, cursor );
	
						m_Cursor = cursor;
						m_CursorTarget = cursor;
						
						if( bNow ) endMoveCursor();
					}
					else
					{
						// 画面外カーソル移動
						
						m_Cursor = cursor;
						m_CursorF = cursor;
						
						// カーソルは移動させない（無効描画される為）
						m_Fade_MoveCursor.Abort();
						
						// オフセット移動
						m_CursorOffsetTarget = Utility.LIMIT_I( m_CursorOffset + offset, 0, m_CursorOffsetMax );
						m_CursorOffset = m_CursorOffsetTarget;
						m_Fade_MoveOffset.Abort();
						m_Fade_MoveOffset.SetValue1( m_Offset );					
						m_Fade_MoveOffset.StartFade_Rate1( 0.3f, 1.0f, - m_CursorOffsetTarget * m_Interval );

						if( bNow ) endMoveOffset();
					}
				}
				ret = true;
			}
			else
			{
				// ○子に任せる
				if( m_SpObj != null && m_SpObj.IsValid())
				{
					ret = m_SpObj.StartAction_SetCursor( cursor, false, bNow );
				}
				for( int i=0; i<m_List.Length; i++ )
				{
					if( m_List[ i ] != null && m_List[ i ].IsValid())
					{
						ret = m_List[ i ].StartAction_SetCursor( cursor, false, bNow );
						if( ret ) break;
					}
				}
			}
			
			return ret;
		}
		
		public override bool StartAction_SetCursorRelative( int index, bool bChild, bool bNow )
		{
			bool ret = false;
			
			if( !bChild )
			{
				// The index counts from the first visible item; with m_CursorOffset 3, index 2
				// selects item 5.
				int cursor = m_CursorOffset + index;
				ret = StartAction_SetCursor( cursor, false, bNow );
			}
			else
			{
				// ○子に任せる
				if( m_SpObj != null && m_SpObj.IsValid())
				{
					ret = m_SpObj.StartAction_SetCursorRelative( index, false, bNow );
				}
				for( int i=0; i<m_List.Length; i++ )
				{
					if( m_List[ i ] != null && m_List[ i ].IsValid())
					{
						ret = m_List[ i ].StartAction_SetCursorRelative( index, false, bNow );
						if( ret ) break;
					}
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// グリッドに調整させる移動を開始させる
		/// </summary>
		public void StartAction_AdjustOffset()
		{
			StartAdjustOffset( -1 );
			
			// 強制終了
			if( m_Fade_Adjust.IsBusy())
			{
				m_Fade_Adjust.End();
				m_Offset = m_Fade_Adjust.GetValue( 0 );
			}
		}
		
		//--------------------------------
		// オブジェクト管理リスト関連
		//--------------------------------
		public void CreateObjectList( int num )
		{
			DeleteObjectList();
			
			m_List = new CUiObjectBase[ num ];
			for( int i=0; i<m_List.Length; i++ ) m_List[ i ] = null;
		}
		public void DeleteObjectList()
		{
			if( m_List == null ) return;
			ClearObjectList();
			m_List = null;
		}
		public void ClearObjectList()
		{
			if( m_List == null ) return;
			for( int i=0; i<m_List.Length; i++ ) m_List[ i ] = null;
		}
		public void SetSpObject( CUiObjectBase obj )
		{
			m_SpObj = obj;
		}
		public CUiObjectBase GetSpObject()
		{
			return m_SpObj;
		}
		public void AddObject( CUiObjectBase obj )
		{
			// The list must exist and have a free slot, because GetUsableObjectListIndex returns
			// -1 when every slot is filled.
			int man_index = GetUsableObjectListIndex();
			m_List[ man_index ] = obj;
			// Recomputes the cursor and scroll limits for the new item count.
			SetupInfo();
		}
		
		public State GetState()
		{
			return m_State;
		}
		
		/// <summary>
		/// UI表示ブレンド演出中かをチェック
		/// </summary>
		/// <returns>The busy U.</returns>
		/// <param name="bChild">If set to <c>true</c> b child.</param>
		public override bool IsBusyUI( bool bChild )
		{
			if( m_State != State.Idle ) return true;
			if( m_Fade_Adjust.IsBusy()) return true;
			
			for( int i=0; i<m_List.Length; i++ )
			{
				if( m_List[ i ] != null && m_List[ i ].IsBusyUI( bChild ))
				{
					return true;
				}
			}
			
			return false;
		}

		public CUiObjectBase GetObjectFromIndex( int index )
		{
			return m_List[ index ];
		}
		
		public CUiObjectBase GetObjectFromObjectId( int obj_id )
		{
			CUiObjectBase ret = null;

			for( int i=0; i<m_List.Length; i++ )
			{
				if( m_List[ i ] != null && m_List[ i ].GetObjectId() == obj_id )
				{
					ret = m_List[ i ];
					break;
				}
			}
			
			return ret;
		}
		
		public int GetObjectNum()
		{
			int num = 0;
			for( int i=0; i<m_List.Length; i++ )
			{
				if( m_List[ i ] != null ) num++;
			}
			
			return num;
		}
		
		/// <summary>
		/// Swapping slots also swaps where the items are laid out; the limits stay valid because
		/// the count is unchanged.
		/// </summary>
		public void Swap( int idx1, int idx2 )
		{
			CUiObjectBase tmp = m_List[ idx1 ];
			m_List[ idx1 ] = m_List[ idx2 ];
			m_List[ idx2 ] = tmp;
		}
		
		/// <summary>
		/// The touch area's origin moves with the manager.
		/// </summary>
		public override void SetPos( float x, float y ) { base.SetPos( x, y ); m_ValidArea.x = x; m_ValidArea.y = y; }
		/// <summary>
		/// SetupInfo reads the interval and display count, so this must run before AddObject. Area
		/// width or height also sets where items fade.
		/// </summary>
		public void SetItemParam( float item_interval, int item_num, int area_w, int area_h ) { m_Interval = item_interval; m_DispItemNum = item_num; m_ValidArea.w = area_w; m_ValidArea.h = area_h; }
		/// <summary>
		/// decay_rate multiplies the velocity each update, vec_min caps the release velocity, and
		/// end_val is the speed below which a flick stops.
		/// </summary>
		public void SetFlickParam( float decay_rate, float vec_min, float end_val ) {  m_FlickMoveVecMin = vec_min; m_FlickMoveDecayRate = decay_rate; m_FlickMoveEndValue = end_val; }
		public void SetValidObjectFlag( int obj_id, bool bFlag )
		{
			var obj = GetObjectFromObjectId( obj_id );
			if( obj != null ) obj.SetValid( bFlag );
		}
		public void SetValidSlideFlag( bool bFlag ) {  m_bValidSlide = bFlag; }
		public bool GetValidObjectFlag( int obj_id ) 
		{
			var obj = GetObjectFromObjectId( obj_id );
			return ( obj != null ) && obj.IsValid();
		}
		public int GetCursor() { return m_Cursor; }
		public int GetCursorPrev() { return m_CursorPrev; }
		public float GetCursorF() { return m_CursorF; }
		public int GetCursorOffset() { return m_CursorOffset; }
		
		//--------------------------------
		int GetUsableObjectListIndex()
		{
			int ret = -1;
			
			for( int i=0; i<m_List.Length; i++ )
			{
				if( m_List[ i ] == null )
				{
					ret = i;
					break;
				}
			}
			
			return ret;
		}
		/// <summary>
		/// Finds the first visible index nearest to an offset. Shifting by half an interval makes
		/// truncation round: with interval 100, -149 gives |(-149-50)/100| = 1.99, so 1, while -151
		/// gives 2. The cursor keeps its place in the window and is clamped to the window and the
		/// last item.
		/// </summary>
		void SetCursorFromOffset( float offset )
		{
			int cursor_sa = m_Cursor - m_CursorOffset;
			
			m_CursorOffset = (int)Mathf.Abs(( offset - m_Interval * 0.5f ) / m_Interval );
			m_CursorOffset = Utility.LIMIT_I( m_CursorOffset, 0, m_CursorOffsetMax );
			
			int cursor_max = Mathf.Min( m_CursorOffset + m_DispItemNum - 1, GetObjectNum() - 1 );
			m_Cursor = m_CursorOffset + cursor_sa;
			m_Cursor = Utility.LIMIT_I( m_Cursor, m_CursorOffset, cursor_max );
			m_CursorF = m_Cursor;
		}
		/// <summary>
		/// Snaps m_Offset to a slot boundary. Code -1 takes the nearest slot. Codes 0/2 and 1/3
		/// advance one more slot in the direction of travel when the offset has already passed the
		/// nearest slot that way. For example, with interval 100 and code 1, an offset of -130
		/// finds slot 1 at -100, sees -100 &gt; -130, and targets -200 if the page limit allows.
		/// </summary>
		void StartAdjustOffset( int dir_type )
		{
			SetCursorFromOffset( m_Offset );
			
			float offset_to = -( m_CursorOffset * m_Interval );
			
			switch( dir_type )
			{
				// 押し出し
				case -1: break;
				// －と－がぶつかって合わなくなるので移動していない方向に調整
				case 0:	case 2:
					if( offset_to < m_Offset ) // ＋はまだ動いている
					{
						if( m_CursorOffset > 0 ) offset_to = -(( m_CursorOffset - 1 ) * m_Interval );
					}
					break;
				case 1:	case 3:
					if( offset_to > m_Offset ) // －はまだ動いている
					{
						if( m_CursorOffset < m_CursorOffsetMax ) offset_to = -(( m_CursorOffset + 1 ) * m_Interval );
					}
					break;
			}

			// 目的位置に移動量があれば演出開始
			if( Mathf.Abs( m_Offset - offset_to ) > 1.0f )
			{
				m_Fade_Adjust.SetValue1( m_Offset );
				m_Fade_Adjust.StartFade_Rate1( 0.3f, 1.0f, offset_to );
			}
			else
			{
				m_Offset = offset_to;
			}

			// The cursor is computed from the destination, so GetCursor reports the final slot
			// while the tween is still running.
			SetCursorFromOffset( offset_to );
		}

		/// <summary>
		/// Derives limits from the filled slots: with 10 items, 4 shown and interval 100,
		/// m_CursorMax is 9, m_CursorOffsetMax is 6, and the offset range is -620..20. When every
		/// item fits, the range is just the blank on each side.
		/// </summary>
		void SetupInfo()
		{
			int num = 0;
			float blank = m_Interval * BLANK_SIZE_RATE;
			
			for( int i=0; i<m_List.Length; i++ )
			{
				if( m_List[ i ] != null ) num++;
			}

			m_CursorMax = num - 1;

			num -= m_DispItemNum;
			if( num < 0 ) num = 0;
			
			m_OffsetMin = -( num * m_Interval + blank );
			m_OffsetMax = blank;
			
			m_CursorOffsetMax = num;
		}
		void endMoveCursor()
		{
			// The tween is ended before its value is read, so m_CursorF takes the value End
			// leaves.
			m_Fade_MoveCursor.End();
			m_CursorF = m_Fade_MoveCursor.GetValue( 0 );
		}
		void endMoveOffset()
		{
			m_Fade_MoveOffset.End();
			m_Offset = m_Fade_MoveOffset.GetValue( 0 );
			// After a page move, the offset is snapped to the nearest slot and the cursor is
			// recomputed from it.
			StartAdjustOffset( -1 );
		}
	}
}
