/*
 * Plays a timed sequence of sprite cells from animation data through one simple sprite. OnInit
 * resets all settings, and ChangeAnim loads the data for an ID and shows its first cell. OnUpdate
 * moves time forward each tick and switches cells when a cell's frame count is used up. OnRender
 * copies position, scale, rotation, colour, alpha and visibility onto the sprite and draws it. The
 * sprite is fetched on the first cell setup and released through OnDestroy in OnExit.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	//アニメーション
	public class CAnimation
	{
		//固有
		private CDBAnimData			m_AnimData			= null;
		private CSpriteSimple		m_Spr				= null;
		/// <summary>
		/// Sprite list for the sprite; Invalid means the list is taken from the sprite data of the
		/// first cell set up.
		/// </summary>
		private	SpriteListId		m_SprListId			= SpriteListId.Invalid;
		private AnimDataId			m_AnimDataId		= AnimDataId.Invalid;

		/// <summary>
		/// Fractional frames spent in the current cell; m_LocalFrame holds its whole part.
		/// </summary>
		private	float				m_LocalFrameF		= 0.0f;
		private int					m_LocalFrame		= 0;
		/// <summary>
		/// Sum of the frame lengths of cells already passed, so GetFrame returns the total frames
		/// played since the last reset.
		/// </summary>
		private int					m_FrameOffset		= 0;
		private int					m_SpriteDataIndex	= 0;
		private	SpriteDataId		m_SpriteDataId		= SpriteDataId.Invalid;

		//設定項目
		private	Vector3				m_Pos				= new Vector3();
		private	Vector3				m_PosOffset			= new Vector3();
		private	float				m_BaseScale			= 1.0f;
		private	Vector2				m_Scale				= new Vector2();
		private	float				m_Rotate			= 0.0f;
		private	Vector4				m_Color				= new Vector4();
		private	float				m_Alpha				= 1.0f;
		private float				m_AnimSpeedRate		= 1.0f;
		private	bool				m_bLoop				= true;
		private	bool				m_bPause			= false;
		private	bool				m_bVisible			= true;
		private	bool				m_bEnd				= false;

		//フラグ
		private	bool				m_bInit				= false;


		//コンストラクタ
		public CAnimation()
		{
		}

		//初期化
		public void OnInit( SpriteListId slId )
		{
			m_AnimData			= null;

			//スプライト生成
			m_Spr				= null;
			m_SprListId			= slId;

			//制御
			m_LocalFrameF		= 0.0f;
			m_LocalFrame		= 0;
			m_AnimDataId		= AnimDataId.Invalid;
			m_SpriteDataIndex	= 0;
			m_SpriteDataId			= SpriteDataId.Invalid;

			//設定項目
			m_Pos.x				= 0.0f;
			m_Pos.y				= 0.0f;
			m_Pos.z				= 0.0f;
			m_PosOffset.x		= 0.0f;
			m_PosOffset.y		= 0.0f;
			m_PosOffset.z		= 0.0f;

			m_BaseScale			= 1.0f;
			m_Scale.x			= 1.0f;
			m_Scale.y			= 1.0f;
			m_Rotate			= 0.0f;

			// Each colour channel starts at 255 and is passed unchanged to the sprite in OnRender.
			m_Color.x			= 255.0f;
			m_Color.y			= 255.0f;
			m_Color.z			= 255.0f;
			m_Color.w			= 255.0f;
			m_Alpha				= 1.0f;

			m_AnimSpeedRate		= 1.0f;

			m_bLoop				= true;
			m_bPause			= false;
			m_bEnd				= false;

			m_bVisible			= true;

			//フラグ
			m_bInit				= true;
		}

		//終了
		public void OnExit()
		{
			if( m_bInit == false ) return;

			m_AnimData			= null;
			m_AnimDataId		= AnimDataId.Invalid;

			if( m_Spr != null ) { m_Spr.OnDestroy(); m_Spr = null; }

			m_bInit				= false;
		}

		//更新
		public void OnUpdate()
		{
			if( m_bInit == false ) return;

			if( m_AnimData == null ) return;

			if( m_bLoop == false )
			{
				if( m_SpriteDataIndex >= m_AnimData.m_SprNum ) return;
			}

			if( m_bPause == true ) return;

			//フレーム取得
			float	sync = CSystem.GetInstance().GetFrameTimeRate();
			int		tmp = m_SpriteDataIndex;

			// A frame length of -1 marks a cell that holds: time does not advance while it is
			// shown.
			if( m_AnimData.m_Frame[m_SpriteDataIndex] == -1 ) return;

			//フレーム経過
			m_LocalFrameF += sync * m_AnimSpeedRate;
			m_LocalFrame = (int)m_LocalFrameF;
			// Example: frame lengths {4, 2}, looping, and a step of 7. Since 7 ≥ 4, 3 is left and
			// play moves to cell 1; since 3 ≥ 2, 1 is left and play wraps to cell 0; 1 < 4 stops
			// the loop. One update can pass several cells, and here m_FrameOffset grows by 6. Cell
			// lengths other than -1 must be positive for each pass to shrink m_LocalFrameF.
			while( m_LocalFrame >= m_AnimData.m_Frame[m_SpriteDataIndex] )
			{
				m_LocalFrameF -= m_AnimData.m_Frame[m_SpriteDataIndex];
				m_LocalFrame = (int)m_LocalFrameF;

				//アニメ
				m_FrameOffset += m_AnimData.m_Frame[m_SpriteDataIndex];
				m_SpriteDataIndex++;
				if( m_SpriteDataIndex >= m_AnimData.m_SprNum )
				{
					if( m_bLoop == true )
					{
						m_SpriteDataIndex = 0;
					}
					else
					{
						// Without looping, the index stays on the last cell and m_bEnd is set,
						// which IsEndAnim reports.
						m_SpriteDataIndex = m_AnimData.m_SprNum - 1;
						m_bEnd = true;
					}
				}//end if m_SpriteDataIndex >= m_AnimData.m_SprNum

				//データ終端変化なし
				if( m_AnimData.m_Frame[m_SpriteDataIndex] == -1 ) break;
			}//end while

			//セルが変わった
			if( m_SpriteDataIndex != tmp )
			{
				// The sprite is reconfigured only when the cell index changed, not on every tick.
				m_SpriteDataId = (SpriteDataId)m_AnimData.m_SprDataID[m_SpriteDataIndex];
				Setup( m_SprListId, m_SpriteDataId );
			}
		}

		//描画
		public void OnRender()
		{
			if( m_bInit == false ) return;

			if( m_AnimData == null ) return;

			if(      m_Spr == null ) return;

			m_Spr.SetPos( m_Pos );
			m_Spr.SetPosOffset( m_PosOffset );
			// The final scale is the base scale times the per-axis scale; for example, base 2 and
			// scale (1, 0.5) give (2, 1).
			m_Spr.SetScale( m_BaseScale * m_Scale );
			m_Spr.SetRotate( m_Rotate );
			m_Spr.SetColor( m_Color );
			m_Spr.SetAlpha( m_Alpha );
			m_Spr.SetVisible( m_bVisible );

			m_Spr.OnRender();
		}

		//アニメーション変更
		public void ChangeAnim( AnimDataId anim_id )
		{
			// The data must exist for anim_id, because its first cell is read right away. Frame
			// counters and the end flag restart, but the loop and pause flags are kept.
			m_AnimData = CDBParam.GetAnimData( anim_id );
			m_AnimDataId = anim_id;
			m_bEnd = false;

			m_LocalFrameF = 0;
			m_LocalFrame = 0;
			m_FrameOffset = 0;

			m_SpriteDataIndex = 0;
			m_SpriteDataId = (SpriteDataId)m_AnimData.m_SprDataID[m_SpriteDataIndex];
			Setup( m_SprListId, m_SpriteDataId );
		}

		//ポジションの設定/取得
		public void SetPos( float x, float y, float z )
		{
			m_Pos.x = x;
			m_Pos.y = y;
			m_Pos.z = z;
		}
		public void SetPos( float x, float y )
		{
			SetPos( x, y, 0 );
		}
		public void SetPos( Vector3 pos )
		{
			SetPos( pos.x, pos.y, pos.z );
		}
		public Vector3 GetPos()
		{
			return m_Pos;
		}

		//ポジションオフセットの設定/取得
		public void SetPosOffset( float x, float y, float z )
		{
			m_PosOffset.x = x;
			m_PosOffset.y = y;
			m_PosOffset.z = z;
		}
		public void SetPosOffset( float x, float y )
		{
			SetPosOffset( x, y, 0 );
		}
		public void SetPosOffset( Vector3 pos )
		{
			SetPosOffset( pos.x, pos.y, pos.z );
		}
		public Vector3 GetPosOffset()
		{
			return m_PosOffset;
		}

		//基本スケールの設定
		public void SetBaseScale( float scale )
		{
			m_BaseScale = scale;
		}

		//スケールの設定/取得
		public void SetScale( float scale )
		{
			m_Scale.x = scale;
			m_Scale.y = scale;
		}
		public void SetScale( float x, float y )
		{
			m_Scale.x = x;
			m_Scale.y = y;
		}
		public Vector2 GetScale()
		{
			return m_Scale;
		}

		//回転の設定/取得
		public void SetRotate( float rot )
		{
			m_Rotate = rot;
		}
		public float GetRotate()
		{
			return m_Rotate;
		}

		//サイズの取得
		public bool GetSize( ref Vector2 size )
		{
			if( m_bInit == false ) return false;

			if( m_AnimData == null ) return false;

			if(      m_Spr == null ) return false;

			// Uses the sprite's own size and scales, which take m_Scale and m_BaseScale only when
			// OnRender next pushes them.
			size.x = m_Spr.GetSize().x * m_Spr.GetScale().x * m_Spr.GetScaleBase().x;
			size.y = m_Spr.GetSize().y * m_Spr.GetScale().y * m_Spr.GetScaleBase().y;

			return true;
		}

		//カラーの設定
		public void SetColor( Vector4 col )
		{
			m_Color.x = col.x;
			m_Color.y = col.y;
			m_Color.z = col.z;
			m_Color.w = col.w;
		}

		//アルファの設定/取得
		public void SetAlpha( float alpha )
		{
			m_Alpha = alpha;
		}
		public float GetAlpha()
		{
			return m_Alpha;
		}

		//可視フラグの設定/取得
		public void SetVisible( bool bFlag )
		{
			m_bVisible = bFlag;
		}
		public bool IsVisible()
		{
			return m_bVisible;
		}

		//フレーム数のリセット
		public void ResetFrame()
		{
			// Only the frame counters restart; the current cell index and sprite stay, so GetFrame
			// counts from zero from here.
			m_LocalFrameF = 0.0f;
			m_LocalFrame = 0;
			m_FrameOffset	= 0;
		}
		//フレーム数の取得
		public int GetFrame()
		{
			return m_FrameOffset + m_LocalFrame;
		}

		//アニメーション速度の設定/取得
		public void SetAnimSpeedRate( float rate )
		{
			m_AnimSpeedRate = rate;
		}
		public float GetAnimSpeedRate()
		{
			return m_AnimSpeedRate;
		}

		//ループフラグの設定/取得
		public void SetLoopFlag( bool bFlag )
		{
			m_bLoop = bFlag;
		}
		public bool GetLoopFlag()
		{
			return m_bLoop;
		}

		//ポーズフラグの設定/取得
		public void SetPauseFlag( bool bFlag )
		{
			m_bPause = bFlag;
		}
		public bool GetPauseFlag()
		{
			return m_bPause;
		}

		//アニメデータIDの取得
		public AnimDataId GetAnimDataId()
		{
			return m_AnimDataId;
		}

		//アニメ終了フラグの取得
		public bool IsEndAnim()
		{
			return m_bEnd;
		}

		//再生準備フラグの取得
		public bool IsReady()
		{
			// True once ChangeAnim has loaded data; OnExit clears it again.
			if( m_AnimData == null ) return false;
			return true;
		}


		private void Setup( SpriteListId slId, SpriteDataId sdId )
		{
			CDBSpriteData		s_data;
			
			// When no sprite data exists for sdId, the sprite keeps its current image, and it is
			// hidden only if sdId is Invalid.
			if( ( s_data = CDBParam.GetSpriteData( sdId ) ) != null )
			{
				if( m_Spr == null )
				{
					// The list is chosen only when the sprite is first fetched; later cells reuse
					// the same sprite whatever list their data names.
					if( slId == SpriteListId.Invalid ) slId = s_data.m_SprListId;

					m_Spr = CSpriteMan.GetInstance().GetUsableSimpleFromSpriteListId( slId );
				}
				m_Spr.SetFromDBSpriteData( s_data );
			}
			if( m_Spr != null ) m_Spr.SetVisible( (sdId == SpriteDataId.Invalid) ? false : true );

			m_SpriteDataId	= sdId;
		}

	}//end class CAnimation
}//end namespace Telvefen.lib
