/*
 * Runs a dropped pickup. It is untouchable for 0.5 s. Then, if the player comes within 80 units
 * and the item may be taken, it homes toward the player with map collision off. Otherwise it
 * drifts with decaying local velocity, blinks during its last 5 s and vanishes after 15 s.
 * Collection happens in OnReceivedDamage. There, the ObjectId decides whether the item goes into
 * the inventory, is used at once, or adds money or mana, and the sound is chosen before the object
 * ends.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen {
public class CObject_Item : CObject {

	// 定数.
	// プレイヤーが触れていいようになるまでの時間.
	private const float ITEM_WAIT_TIME			= 0.5f;
	// 表示時間.
	private const float ITEM_DISP_TIME			= 15.0f;

	// 点滅タイミング.
	private const float BLINK_TIMING			= 5.0f;
	// 点滅間隔.
	private const float BLINK_INTERVAL			= 0.2f;

	// プレイヤー追尾お距離(のルート).
	private const float MOVE_RANGE_SQR			= 80.0f * 80.0f;
	// 移動速度.
	private const float MOVE_SPEED				= 15.0f;

	// 待機タイマー.
	private float m_Timer_Wait;
	// 表示タイマー.
	private float m_Timer_Disp;
	// プレイヤー移動した.
	private bool m_bPlayerMove;
	// ローカル移動量.
	private Vector2	m_MoveLocal	= new Vector2();
	// アイテムデータ.
	private CItemData m_ItemData	= new CItemData();


	// コンストラクタ.
	public CObject_Item() : base(ObjectType.Item) {
	}

	// 初期化.
	public override void OnInit() {
		base.OnInit();

		m_MoveLocal.x		= 0.0f;
		m_MoveLocal.y		= 0.0f;

		m_Timer_Wait		= ITEM_WAIT_TIME;
		m_Timer_Disp		= ITEM_DISP_TIME;
		m_bPlayerMove		= false;

		// Only ITEM_COMMON keeps its item data. For that ID, SetItemId or SetItemData must have
		// been called before OnInit, or the data set earlier is the one used. Every other ID is
		// cleared, so coins and mana never count as herbs.
		if ( m_ObjectId != ObjectId.ITEM_COMMON ) {
			m_ItemData.Clear();
		}

		StartBound( 5.0f, 1.0f, -1 );

		// ハーブドロップ数カウンター.
		if ( m_ItemData.GetItemId() == ItemId.Expend_Herb ) {
			CPlayData.GetInstance().IncHerbDropCount();
		}
	}
	
	// 解放.
	public override void OnExit() {

		base.OnExit();
	}

	// 開始処理.
	public override void OnStart() {
		base.OnStart();
	}

	// 更新前.
	public override void OnUpdatePre() {
		if ( IsEnd() ) {
			return;
		}

		float dt			= CSystem.GetInstance().GetFrameTime();

		// 加算前共通処理.
		base.OnUpdatePre();

		// The 0.5 s wait must run out before the proximity check is made at all.
		if ( m_Timer_Wait > 0.0f ) {
			m_Timer_Wait	-= dt;
			if ( m_Timer_Wait <= 0.0f ) {
				m_Timer_Wait = 0.0f;
			}

		} else if ( IsEnablePlayerNear() ) {
			// プレイヤーとの距離を調べる.
			CObject_Player player		= CObjectMan.GetInstance().GetPlayer();

			if ( player != null ) {
				float distance_sqr;

				Vector2 dir_player			= Telvefen.Lib.Work.Vector2.work1;
				Vector3 p_player			= player.GetPos();

				dir_player.x		= p_player.x - m_Pos.x;
				dir_player.y		= p_player.y - m_Pos.y;
				distance_sqr		= dir_player.sqrMagnitude;

				// Once the player is in range, homing is latched on until the player object
				// disappears. Turning off map collision lets the item pass through walls on its
				// way.
				if ( distance_sqr <= MOVE_RANGE_SQR ) {
					// プレイヤーに向かって近づく.
					m_bValidCollision_Map	= false;
					m_bPlayerMove			= true;
				}
			}
		}


		if ( !m_bPlayerMove ) {

			m_Move.x			= m_MoveLocal.x;
			m_Move.y			= m_MoveLocal.y;

			// 移動.
			UpdateMove();

			// 秒間60基準の計算値を求める.
			float base_rate	= CSystem.GetInstance().GetTimeConvertRate();

			// ローカル移動減衰処理.
			if ( m_MoveLocal.x != 0.0f || m_MoveLocal.y != 0.0f ) {
				// Each frame removes 8% of the velocity, scaled by the 60 fps conversion rate.
				// Example: at a rate of 1, x = 10 becomes 9.2.
				m_MoveLocal.x		-= m_MoveLocal.x * 0.08f * base_rate;
				m_MoveLocal.y		-= m_MoveLocal.y * 0.08f * base_rate;

				// 移動量がある程度以下になったら（１ドットより小さい）ここで打ち切り.
				if ( m_MoveLocal.sqrMagnitude <= 1.0f ) {
					m_MoveLocal.x	= 0.0f;
					m_MoveLocal.y	= 0.0f;
				}
			}

			// 消滅タイマー.
			if ( m_Timer_Disp > 0.0f ) {

				m_Timer_Disp		-= dt;
			} else {
				// 消滅へ.
				End( EndType.None );
			}

			// 一定間隔を切ったら点滅させる.
			if ( m_Timer_Disp <= BLINK_TIMING ) {
				// The timer is divided into 0.2 s cycles, and the item shows for the first 75% of
				// each cycle's fractional part. Example: 4.97 s gives 24.85, with fraction 0.85,
				// so the item is hidden on that frame.
				float interval		= m_Timer_Disp / BLINK_INTERVAL;

				interval			-= Mathf.Floor( interval );

				SetVisible( ( interval <= 0.75f ) );
			} else {
				SetVisible( true );
			}

		} else {
			// プレイヤーに向かって移動.
			CObject_Player player		= CObjectMan.GetInstance().GetPlayer();

			if ( player != null ) {

				Vector2 dir_player			= Telvefen.Lib.Work.Vector2.work1;
				Vector3 p_player			= player.GetPos();

				dir_player.x		= p_player.x - m_Pos.x;
				dir_player.y		= p_player.y - m_Pos.y;
				Telvefen.Lib.Math.Vector2.Normalize( ref dir_player );

				m_Move.x			= dir_player.x * MOVE_SPEED;
				m_Move.y			= dir_player.y * MOVE_SPEED;

				UpdateMove();
			} else {
				// もうゲーム終了しているので解除.
				m_bValidCollision_Map	= true;
				m_bPlayerMove			= false;
			}

			SetVisible( true );
		}
	}

	// 更新後.
	public override void OnUpdatePost() {
		base.OnUpdatePost();
	}

	// 描画.
	public override void OnRender() {

		if ( !m_bVisible ) {
			return;
		}
		
		base.OnRender();
	}

	// ダメージを受けた時の処理.
	public override void OnReceivedDamage( Vector3 col_pos, CObject obj, CAttackData atk_data ) {
		// A hit only collects the item once it is out of its bounce and past the wait, and only
		// under the same conditions that allow homing.
		if ( !IsAvailableItem() ) {
			return;
		}
		if ( !IsEnablePlayerNear() ) {
			return;
		}

		// 効果音鳴らすかどうか.
		bool bPlaySe		= true;

		CPlayData play_data			= CPlayData.GetInstance();

		switch ( m_ObjectId ) {
		case ObjectId.ITEM_COMMON:
			// If the item cannot be added, an expendable item is used on the player directly. The
			// pickup sound is suppressed in that case. A non-expendable item never reaches here,
			// because IsEnablePlayerNear rejects it.
			if ( play_data.IsAddItem( m_ItemData ) ) {
				// アイテム持ってない or 装備できる なら持つ.
				play_data.AddItem( m_ItemData );

				// 演出.
				CItemGetWindowMan.GetInstance().Open( m_ItemData.GetItemName() );

			} else {
				// アイテム持ってるし、装備も失敗.
				// でもそのアイテムが消耗品ならば、そのまま使う.
				if ( m_ItemData.GetDB().m_ItemType == ItemType.EXPEND ) {

					CObject_Player player		= CObjectMan.GetInstance().GetPlayer();
					if ( player != null ) {
						ExpendItemId exp_item_id	= ItemUtility.GetExpendItemIdFromItemId( m_ItemData.GetItemId() );

						player.UseItem( exp_item_id, true );
					}

					bPlaySe						= false;
				}
			}
			break;
			
		case ObjectId.ITEM_COIN_1G:
			play_data.AddMoney( 1 );
			break;

		case ObjectId.ITEM_COIN_5G:
			play_data.AddMoney( 5 );
			break;

		case ObjectId.ITEM_COIN_10G:
			play_data.AddMoney( 10 );
			break;

		case ObjectId.ITEM_COIN_25G:
			play_data.AddMoney( 25 );
			break;

		case ObjectId.ITEM_COIN_50G:
			play_data.AddMoney( 50 );
			break;

		case ObjectId.ITEM_COIN_100G:
			play_data.AddMoney( 100 );
			break;

		case ObjectId.ITEM_MANA_S:
		case ObjectId.ITEM_MANA_M:
		case ObjectId.ITEM_MANA_L:
			int add_mana			= 0;
			int add_mp				= 0;

			switch ( m_ObjectId ) {
			case ObjectId.ITEM_MANA_S:
				add_mana			= 100;
				add_mp				= 20;
				break;

			case ObjectId.ITEM_MANA_M:
				add_mana			= 300;
				add_mp				= 100;
				break;

			case ObjectId.ITEM_MANA_L:
				add_mana			= 800;
				add_mp				= 300;
				break;
			}

			if ( add_mana > 0 ) {
				bool bLvUp			= false;

				CPlayerStatusData p_status		= play_data.GetPlayerStatusData();

				bLvUp				= p_status.AddManaPoint( add_mana );

				// The MP restored is scaled by the player's mana rate and truncated. Example:
				// ITEM_MANA_M with a rate of 1.5 gives (int)(100 × 1.5) = 150.
				p_status.RecoveryMp( (int)( (float)add_mp * p_status.m_ManaRate ) );

				if ( bLvUp  ) {
					// レベルアップ.
					CObjectMan obj_man			= CObjectMan.GetInstance();

					obj_man.GetPlayer().ProcEvent( ObjectEventId.GradeUp,
												   null, 0 );
				}
			}
			break;

		case ObjectId.ITEM_MANA_CRYSTAL:
			// クリア時時間ボーナスに変わるのでここでは無視.
			break;
		}

		// ゲットSE.
		if ( bPlaySe ) {
			CSoundMan sound_man			= CSoundMan.GetInstance();
			// Regular items and mana pieces use the quieter mana sound. Coins and the crystal use
			// the coin sound at full volume.
			if ( m_ObjectId == ObjectId.ITEM_COMMON ||
				 m_ObjectId == ObjectId.ITEM_MANA_S ||
				 m_ObjectId == ObjectId.ITEM_MANA_M ||
				 m_ObjectId == ObjectId.ITEM_MANA_L ) {
				sound_man.PlaySe( SeId.Mana_1, 0.3f );
			} else {
				sound_man.PlaySe( SeId.Coin_1, 1.0f );
			}
		}

		End( EndType.None );
	}

	// 移動量セット.
	public void SetMoveVector( float x, float y ) {
		m_MoveLocal.x	= x;
		m_MoveLocal.y	= y;
	}

	// アニメセット.
	protected override void SetAnimSet() {
		AnimDataId anim_id		= AnimDataId.Invalid;

		// IDs not listed here, such as ITEM_MANA_CRYSTAL, leave anim_id as Invalid in all four
		// slots.
		switch ( m_ObjectId ) {
		case ObjectId.ITEM_COMMON:
			CDBItemData item_data	= m_ItemData.GetDB();
			anim_id					= item_data.m_AnimDataId;
			break;
			
		case ObjectId.ITEM_COIN_1G:
			anim_id					= AnimDataId.ITEM_COIN_1G;
			break;

		case ObjectId.ITEM_COIN_5G:
			anim_id					= AnimDataId.ITEM_COIN_5G;
			break;

		case ObjectId.ITEM_COIN_10G:
			anim_id					= AnimDataId.ITEM_COIN_10G;
			break;

		case ObjectId.ITEM_COIN_25G:
			anim_id					= AnimDataId.ITEM_COIN_25G;
			break;

		case ObjectId.ITEM_COIN_50G:
			anim_id					= AnimDataId.ITEM_COIN_50G;
			break;

		case ObjectId.ITEM_COIN_100G:
			anim_id					= AnimDataId.ITEM_COIN_100G;
			break;

		case ObjectId.ITEM_MANA_S:
			anim_id						= AnimDataId.ITEM_MANA_S;
			break;


		case ObjectId.ITEM_MANA_M:
			anim_id						= AnimDataId.ITEM_MANA_M;
			break;



		case ObjectId.ITEM_MANA_L:
			anim_id						= AnimDataId.ITEM_MANA_L;
			break;
		}

		for ( int i = 0; i < 4; i++ ) {
			m_AnimSet.m_Data[0].m_AnimId[i]	= anim_id;
		}
	}

	// アイテムID設定.
	public void SetItemId( ItemId item_id ) {
		m_ItemData.Clear();
		m_ItemData.SetItemId( item_id );
	}

	// アイテムデータ設定.
	public void SetItemData( CItemData itemdata ) {
		m_ItemData.Clear();
		m_ItemData.Copy( itemdata );
	}

	// アイテムデータ取得.
	public CItemData getItemData() {
		return m_ItemData;
	}

	// アイテムオブジェクトとして有効な状態か.
	private bool IsAvailableItem() {
		if ( !m_bBound &&
			 m_Timer_Wait <= 0.0f ) {
			return true;
		}

		return false;
	}

	// プレイヤーが付近に居ても良い状態か.
	private bool IsEnablePlayerNear() {
		if ( m_bBound ) {
			return false;
		}

		// 取る取らないアイテムは、まだ取るが無い時のみ.
		CPlayData play_data			= CPlayData.GetInstance();
		// A valid non-expendable item that the player cannot add is neither collectable nor
		// attracted to the player. Expendable items pass this check, since they can be used on the
		// spot.
		if ( m_ItemData.IsValid() &&
			 m_ItemData.GetDB().m_ItemType != ItemType.EXPEND &&
			 !play_data.IsAddItem( m_ItemData ) ) {
			return false;
		}

		// ゲームポーズしてたら取れない.
		if ( play_data.IsGamePause() ) {
			return false;
		}

		return true;
	}
}
}
