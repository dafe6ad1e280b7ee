// ------------------------------------
// CSpriteExAnimKeyList.cs
//
// 改良版スプライトアニメーションキー リストクラス
//
//
// ------------------------------------
using UnityEngine;

namespace Telvefen.Lib
{
//==========================================================================================================
//==========================================================================================================
// CSpriteExAnimKeyList
//==========================================================================================================
//==========================================================================================================
public class CSpriteExAnimKeyList 
{
	/// <summary>
	/// Fixed capacity of the key table: AddKeyData refuses a ninth key and returns false, and
	/// ClearKeyData walks all eight slots.
	/// </summary>
	public const int KEY_NUM = 8;
	/// <summary>
	/// Stays Invalid until BeginKey sets it; IsSet, Start and End all treat Invalid as "nothing
	/// registered" and do nothing.
	/// </summary>
	private SpriteAnimType m_Type = SpriteAnimType.Invalid ;
	/// <summary>
	/// Holds the category passed to Start, or End after End(), not the category of the key now
	/// playing. It does not change as OnUpdate steps through keys, and the loop-wait check reads
	/// it.
	/// </summary>
	private SpriteAnimCategory m_PlayCategory = SpriteAnimCategory.Invalid ;

	/// <summary>
	/// One player reused for every key: OnUpdate hands it the next key's data each time it reports
	/// IsEnd.
	/// </summary>
	private CSpriteExAnimKey m_Key ;
	/// <summary>
	/// Slots are allocated once in the constructor and refilled through SetData and Clear, so
	/// registering keys allocates nothing.
	/// </summary>
	private CSpriteExAnimKeyData[] m_KeyData ;

	/// <summary>
	/// Index of the key now in m_Key; it is parked at m_KeyDataNum once the last key has finished.
	/// </summary>
	private int m_KeyDataIndex ;
	/// <summary>
	/// Number of filled slots, in registration order, from 0 up to KEY_NUM; keys play in this
	/// order.
	/// </summary>
	private int m_KeyDataNum ;
	private float m_DelayTime ;		// 開始遅延時間
	private float m_DelayTimer ;		// 開始遅延タイマー

	/// <summary>
	/// When set and the route is Begin or Loop, a key of category End is never stepped into; the
	/// route either restarts at the Loop key or stops.
	/// </summary>
	private bool m_bLoopWait ;
	/// <summary>
	/// When set, End() returns at once, so the End keys are never played through End().
	/// </summary>
	private bool m_bIgnoreEnd ;
	private bool m_bPlay ;
	/// <summary>
	/// Besides restarting at the last key, this flag makes IsBusy(false) report false and
	/// IsEnd(false) report true while playing.
	/// </summary>
	private bool m_bLoop ;

	//==========================================================================================================
	// コンストラクタ
	//==========================================================================================================
	public	CSpriteExAnimKeyList()
	{
		// Every slot gets an object here, so later code can call Clear and SetData on any index
		// without null checks.
		m_Key = new CSpriteExAnimKey() ;	
		m_KeyData = new CSpriteExAnimKeyData[KEY_NUM] ;
		for( int i = 0 ; i < m_KeyData.Length ; i++ )
		{
			m_KeyData[i] = new CSpriteExAnimKeyData() ;
		}
	}

	//==========================================================================================================
	// 初期化
	//==========================================================================================================
	public	void	OnInit( CSpriteSimple spr )
	{
		// Must run before Start, because m_Key is bound to the sprite here; any previously
		// registered keys are wiped.
		m_Key.OnInit( spr ) ;
		ClearKeyData() ;
	}

	//==========================================================================================================
	// 終了
	//==========================================================================================================
	public	void	OnExit()
	{
		// Resets every flag and count, but keeps the slot objects for reuse after a later OnInit.
		m_Key.OnExit() ;
		m_Type = SpriteAnimType.Invalid ;
		m_PlayCategory = SpriteAnimCategory.Invalid ;
		ClearKeyData() ;
		m_DelayTime = 0.0f ;
		m_DelayTimer = 0.0f ;
		m_bLoopWait = false ;
		m_bIgnoreEnd = false ;
		m_bPlay = false ;
		m_bLoop = false ;
	}

	//==========================================================================================================
	// 更新
	//==========================================================================================================
	public	void	OnUpdate()
	{
		CSystem system = CSystem.GetInstance() ;

		// With bCheckLoop true, a looping animation still counts as running; the method returns
		// only when nothing is registered or m_bPlay is false.
		if( IsEnd( true ) )
		{
			return ;
		}

		// During the start delay the key is not advanced at all. The frame on which the timer
		// reaches zero is also skipped, so with a 0.5 delay and 0.016 frames the key starts moving
		// on about frame 33.
		if( m_DelayTimer > 0.0f )
		{
			m_DelayTimer -= system.GetFrameTime() ;
			if( m_DelayTimer <= 0.0f )
			{
				m_DelayTimer = 0.0f ;
			}
		}
		else
		{
			m_Key.OnUpdate() ;

			// Runs only once the current key has finished. It decides whether to step to the next
			// key, restart the Loop route, or stop.
			if( m_Key.IsEnd() )
			{
				int idx = m_KeyDataIndex+1 ;
				bool nextflg = true ;

				// ループ時にワイプする場合は現在ルートが終了のみチェックして切替
				if( m_bLoop )
				{
					// ワイプの場合はここで自分をループしてスタートする
					bool trgflg = false ;
					// 最後まで終了した場合は次のキー無しなので次のキーをループ要素に
					if( idx >= m_KeyDataNum )
					{
						// Parked past the end only briefly: Start(Loop) below resets the index to
						// the first Loop key, or to 0.
						m_KeyDataIndex = m_KeyDataNum ;
						trgflg = true ;
					}
					else if( m_bLoopWait )
					{
						// 現在ルートがループ要素でのみ実行
						if( m_PlayCategory == SpriteAnimCategory.Begin || 
							m_PlayCategory == SpriteAnimCategory.Loop )
						{
							// もし次のキーが終了だったら、自分をもういちどループする
							if( m_KeyData[idx].m_Category == SpriteAnimCategory.End )
							{
								// Example: keys Begin, Loop, End, started with Begin and with
								// loop-wait on. When key 1 ends, key 2 is End, so the Loop key
								// restarts instead.
								trgflg = true ;
							}
						}
					}

					// ここで自分をいちどスタートする
					if( trgflg )
					{
						// Start is called with Loop rather than Begin, so the start delay is not
						// applied again.
						Start( SpriteAnimCategory.Loop ) ;
					}
					else
					{
						m_KeyDataIndex++ ;
						// Passes false where Start passes true, which separates a continuing step
						// from a fresh start.
						m_Key.Start( m_Type, m_KeyData[m_KeyDataIndex], false ) ;
					}
				}
				else
				{
					// 最後まで実行していたらもうないよ
					if( idx >= m_KeyDataNum )
					{
						// Example without looping: three keys, key 2 ends, idx is 3 and not below
						// 3, so playback stops.
						m_KeyDataIndex = m_KeyDataNum ;
						nextflg = false ;
					}
					else if( m_bLoopWait )
					{
						// 現在ルートがループ要素でのみ実行
						if( m_PlayCategory == SpriteAnimCategory.Begin || 
							m_PlayCategory == SpriteAnimCategory.Loop )
						{
							// もし次のキーが終了だったら、再生を終了
							if( m_KeyData[idx].m_Category == SpriteAnimCategory.End )
							{
								// Same case as the looping branch above, but here the route ends
								// instead of restarting, leaving the End keys for End() to play.
								nextflg =  false ;
							}
						}
					}

					// 次キー再生
					if( nextflg )
					{
						m_KeyDataIndex++ ;
						m_Key.Start( m_Type, m_KeyData[m_KeyDataIndex], false ) ;
					}
					else
					{
						// 再生終了
						m_bPlay = false ;
					}
				}
			}
		}
	}

	//==========================================================================================================
	// アニメーションデータを消す
	//==========================================================================================================
	public	void	Clear()
	{
		// Only the type and the keys are wiped; m_bPlay stays as it was, but IsSet is now false,
		// so IsBusy and IsEnd report "not running".
		m_Type = SpriteAnimType.Invalid ;
		ClearKeyData() ;
	}

	//==========================================================================================================
	// アニメーションキー登録開始
	//==========================================================================================================
	public	void	BeginKey( SpriteAnimType type )
	{
		// Register keys by calling BeginKey, then the AddKeyData wrappers in play order, then
		// Start.
		m_Type = type ;
		ClearKeyData() ;
	}

	// アニメーション登録
	public	bool	AddKeyData1( SpriteAnimCategory ctg, CInterpolate.Type itpl_type, float time, float val1 )
	{ return AddKeyData( ctg, itpl_type, time, 0.0f, val1, 0.0f, float.NaN, float.NaN, float.NaN, float.NaN ) ; }
	/// <summary>
	/// Like AddKeyData1, it passes 0 for every random spread and NaN for each value slot it does
	/// not take, so three-value slots are always filled.
	/// </summary>
	public	bool	AddKeyData2( SpriteAnimCategory ctg, CInterpolate.Type itpl_type, float time, float val1, float val2 )
	{ return AddKeyData( ctg, itpl_type, time, 0.0f, val1, 0.0f, val2, 0.0f, float.NaN, float.NaN ) ; }
	public	bool	AddKeyData3( SpriteAnimCategory ctg, CInterpolate.Type itpl_type, float time, float val1, float val2, float val3 )
	{ return AddKeyData( ctg, itpl_type, time, 0.0f, val1, 0.0f, val2, 0.0f, val3, 0.0f ) ; }
	/// <summary>
	/// The Rnd variants forward a spread for the time and for each value; unused value slots still
	/// get NaN.
	/// </summary>
	public	bool	AddKeyDataRnd1( SpriteAnimCategory ctg, CInterpolate.Type itpl_type, 
											float time, float time_rnd,
											float val1, float val1_rnd )
	{ return AddKeyData( ctg, itpl_type, time, time_rnd, val1, val1_rnd, float.NaN, float.NaN, float.NaN, float.NaN ) ; }
	public	bool	AddKeyDataRnd2( SpriteAnimCategory ctg, CInterpolate.Type itpl_type, 
											float time, float time_rnd,
											float val1, float val1_rnd,
											float val2, float val2_rnd )
	{ return AddKeyData( ctg, itpl_type, time, time_rnd, val1, val1_rnd, val2, val2_rnd, float.NaN, float.NaN ) ; }
	public	bool	AddKeyDataRnd3( SpriteAnimCategory ctg, CInterpolate.Type itpl_type, 
											float time, float time_rnd,
											float val1, float val1_rnd,
											float val2, float val2_rnd,
											float val3, float val3_rnd )
	{ return AddKeyData( ctg, itpl_type, time, time_rnd, val1, val1_rnd, val2, val2_rnd, val3, val3_rnd ) ; }

	//==========================================================================================================
	// アニメーション開始
	//==========================================================================================================
	public	void	Start( SpriteAnimCategory ctg )
	{
		// With no type or no keys the call is ignored, and m_bPlay keeps its previous value.
		if( m_Type == SpriteAnimType.Invalid )
		{
			return ;
		}

		if( m_KeyDataNum == 0 )
		{
			return ;
		}


		m_PlayCategory = ctg ;
		// Picks the first key with this category, falling back to key 0. Example: keys Begin,
		// Loop, Loop, End with Start(Loop) give index 1.
		int idx = GetKeyDataIndex( ctg ) ;
		if( idx != -1 )
		{
			m_KeyDataIndex = idx ;
		}
		else
		{
			m_KeyDataIndex = 0 ;
		}
		// 開始タイミングの指定
		if( (ctg == SpriteAnimCategory.Begin) )
		{
			// The delay set by SetDelayTime is applied only to a Begin start; Loop restarts from
			// OnUpdate begin at once.
			m_DelayTimer = m_DelayTime ;
		}
		m_Key.Start( m_Type, m_KeyData[m_KeyDataIndex], true ) ;

		// Set even while m_DelayTimer runs, so the animation counts as busy during its delay.
		m_bPlay = true ;
	}

	//==========================================================================================================
	// アニメーション待機
	//==========================================================================================================
	public	void	End()
	{
		if( m_Type == SpriteAnimType.Invalid )
		{
			return ;
		}

		if( m_KeyDataNum == 0 )
		{
			return ;
		}

		// Checked before m_PlayCategory changes, so an ignored End leaves the current route
		// untouched.
		if( m_bIgnoreEnd )
		{
			return ;
		}

		// アニメーション終了指定がある場合は終了再生
		m_PlayCategory = SpriteAnimCategory.End ;
		// Jumps to the first End key, and OnUpdate then steps through any keys after it. With
		// m_bLoop set, finishing the last key still leads to Start(Loop). If no End key exists,
		// Abort stops playback instead.
		int idx = GetKeyDataIndex( SpriteAnimCategory.End ) ;
		if( idx != -1 )
		{
			m_KeyDataIndex = idx ;
			m_Key.Start( m_Type, m_KeyData[m_KeyDataIndex], false ) ;
			m_bPlay = true ;
		}
		else
		{
			// もし終了キーが無かったら、処理終了
			Abort() ;
		}
	}

	//==========================================================================================================
	// アニメ終了
	//==========================================================================================================
	public	void	Abort()
	{
		// Already-ended or unregistered animations are left alone, so m_Key.Abort runs only on a
		// running animation.
		if( IsEnd( true ) )
		{
			return ;
		}

		m_PlayCategory = SpriteAnimCategory.Invalid ;
		m_Key.Abort() ;
		m_bPlay = false ;
	}

	//==========================================================================================================
	// アニメーション開始ディレイ設定
	//==========================================================================================================
	public	void	SetDelayTime( float delay )
	{
		// Only copied into the timer by Start(Begin), so changing it does not affect a delay
		// already counting down.
		m_DelayTime = delay ;
	}

	//==========================================================================================================
	// ループフラグセット
	//==========================================================================================================
	public	void	SetLoopWait( bool bLoopWait )
	{
		m_bLoopWait = bLoopWait ;
	}

	//==========================================================================================================
	// 終了再生無視フラグセット
	//==========================================================================================================
	public	void	SetIgnoreEnd( bool bIgnore )
	{
		m_bIgnoreEnd = bIgnore ;
	}


	//==========================================================================================================
	// ループ再生フラグをセット
	//==========================================================================================================
	public	void	SetLoopFlag( bool bLoop )
	{
		m_bLoop = bLoop ;
	}

	//==========================================================================================================
	// セット済み？
	//==========================================================================================================
	public	bool	IsSet()
	{
		if( m_Type == SpriteAnimType.Invalid )
		{
			return false ;
		}

		return true ;	
	}

	//==========================================================================================================
	// 動作中？
	//==========================================================================================================
	public	bool	IsBusy( bool bCheckLoop )
	{
		if( IsSet() == false )
		{
			return false ;
		}

		bool ret = m_bPlay ;

		// ループ再生中はループを確認しない場合、動作中として扱わない
		if( bCheckLoop == false && m_bLoop == true )
		{
			// Example: with m_bLoop and m_bPlay both true, IsBusy(true) is true but IsBusy(false)
			// is false.
			ret = false ;
		}

		return ret ;
	}

	//==========================================================================================================
	// 終了した？
	//==========================================================================================================
	public	bool	IsEnd( bool bCheckLoop )
	{
		if( IsSet() == false )
		{
			// Redundant with IsBusy's own IsSet check, but it makes "not registered" count as
			// ended.
			return true ;
		}

		// 動作中で無いときに終了となる
		return !IsBusy( bCheckLoop ) ;
	}

	//==========================================================================================================
	// アニメーションキーデータをクリア
	//==========================================================================================================
	private	void	ClearKeyData()
	{
		// Clears all KEY_NUM slots, not just the filled ones, so a slot left from an earlier,
		// longer registration cannot be read.
		for( int i = 0 ; i < m_KeyData.Length ; i++ )
		{
			m_KeyData[i].Clear() ;
		}
		// m_bPlay and m_Key are not touched, so clearing mid-play only empties the table.
		m_KeyDataIndex = 0 ;
		m_KeyDataNum = 0 ;
	}

	//==========================================================================================================
	// キーデータ登録
	//==========================================================================================================
	private	bool	AddKeyData( SpriteAnimCategory ctg,
							CInterpolate.Type itpl_type, float time, float time_rnd, 
							float val1, float val1_rnd, 
							float val2, float val2_rnd,
							float val3, float val3_rnd )
	{
		// Example: with eight keys already stored, a ninth call returns false and changes nothing.
		if( m_KeyDataNum >= m_KeyData.Length )
		{
			return false ;
		}
		// Filled at the next free slot, so registration order is play order.
		m_KeyData[m_KeyDataNum].SetData( ctg, itpl_type, time, time_rnd, 
										val1, val1_rnd, val2, val2_rnd, val3, val3_rnd ) ;
		m_KeyDataNum++ ;
		return true ;
	}

	//==========================================================================================================
	// 指定カテゴリに設定されているアニメーション番号を取得
	//==========================================================================================================
	private	int	GetKeyDataIndex( SpriteAnimCategory ctg )
	{
		int ret = -1 ;

		// Only filled slots are searched and the first match wins; later keys of the same category
		// are reached only by stepping.
		for( int i = 0 ; i < m_KeyDataNum ; i++ )
		{
			if( m_KeyData[i].m_Category == ctg )
			{
				ret = i ;
				break ;
			}
		}

		return ret ;
	}
}

} // namespace Telvefen.Lib

// EOF
