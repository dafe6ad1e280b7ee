/*
 * Runs a destructible map prop such as a barrel, pot, gem or treasure box. Each hit subtracts
 * damage from HP, and at zero the prop drops loot chosen by its ObjectId. It then removes its map
 * collision entry and ends with Defeat. The collision index is reset to -1 in OnInit, so
 * SetMapCollisionIndex has to be called after OnInit for DeleteCollision to receive the real
 * index.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen {
public class CObject_MapObject : CObject {

	// メンバー変数.
	private int m_MapColIdx	= -1;

	// コンストラクタ.
	public CObject_MapObject() : base(ObjectType.MapObject) {
	}

	// 初期化.
	public override void OnInit() {
		base.OnInit();

		m_MoveDir.x				= 0.0f;
		m_MoveDir.y				= 0.0f;

		m_MapColIdx				= -1;

		SetObjectForce( ObjectForce.Enemy );
	}
	
	// 解放.
	public override void OnExit() {
		// Skips the base teardown for an object whose OnInit never completed.
		if ( !m_bInit ) {
			return;
		}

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

		// 加算前共通処理.
		base.OnUpdatePre();
	}

	// 更新後.
	public override void OnUpdatePost() {
		if ( IsEnd() ) {
			return;
		}

		// 加算前共通処理.
		base.OnUpdatePost();
	}

	// 描画.
	public override void OnRender() {
		
		base.OnRender();
	}

	// ダメージを受けた時の処理.
	public override void OnReceivedDamage( Vector3 col_pos, CObject obj, CAttackData atk_data ) {
		// The damage record is a single static shared across objects, so it is cleared before
		// being filled for this hit.
		CDamageData damage_data			= CObject.s_DamageData;
		CBaseStatusData status_data		= GetBaseStatusData();

		damage_data.Clear();

		damage_data.m_ElementType		= atk_data.m_ElementType;

		damage_data.m_Damage			= CalcDamage( atk_data );

		// HP is clamped at zero. Example: 5 HP taking 8 damage ends at 0 and marks the prop dead.
		status_data.m_Hp				-= damage_data.m_Damage;
		if ( status_data.m_Hp <= 0 ) {
			status_data.m_Hp				= 0;
		}

		damage_data.m_bDead				= ( status_data.m_Hp <= 0 ) ? true : false;

		if ( damage_data.m_bDead ) {

			CObjectMan obj_man			= CObjectMan.GetInstance();

			// アイテムドロップ.
			switch ( m_ObjectId ) {
			case ObjectId.MAPOBJ_BARREL_01:
			case ObjectId.MAPOBJ_POT_01:
			case ObjectId.MAPOBJ_WOODEN_BOX_01:
			case ObjectId.MAPOBJ_RUBY_01:
			case ObjectId.MAPOBJ_RUBY_02:
				// かけら1個.
				obj_man.DropItemSimple( m_Pos,
									ObjectId.ITEM_MANA_S ,
									ItemId.Invalid,
									0, false );
				break;

			case ObjectId.MAPOBJ_TREASURE_BOX_S1:
			case ObjectId.MAPOBJ_TREASURE_BOX_S2:
			case ObjectId.MAPOBJ_TREASURE_BOX_S3:
				obj_man.DropItemMap( m_Pos,
									 0, false,
									 ItemDropType.TreasureBox,
									 DropItemLv.TreasureBox1 );
				// Only the S1 to S3 treasure boxes count toward the opened-box tally. The EX2 box
				// drops loot but is not counted.
				CPlayData.GetInstance().IncTreasureBoxOpenCount();
				break;

			case ObjectId.MAPOBJ_TREASURE_BOX_EX2:
				// 宝箱拡張2の場合、特殊なドロップになる.
				obj_man.DropItemMap( m_Pos,
									 0, false,
									 ItemDropType.TreasureBox,
									 DropItemLv.TreasureBox2 );
				break;
				
			case ObjectId.MAPOBJ_LAVA_01:
				break;
			}

			// マップ当たり判定を削除.
			CMap.GetInstance().DeleteCollision( m_MapColIdx );

			End( EndType.Defeat );
		}

		// The damage number is always hidden for props. The record is then passed back to the
		// attacker whether or not the prop was destroyed.
		damage_data.m_bNoDispDamage		= true;
		// 再帰しないダメージ情報をセット.
		SetDamageObject( col_pos, obj, damage_data );

	}

	// マップ当たり判定.
	public override void OnCollideMap( Vector3 col_vec ) {
		if ( IsEnd() ) {
			return;
		}
	}

	// アニメセット.
	protected override void SetAnimSet() {
		
		AnimDataId anim_id			= AnimDataId.Invalid;

		switch ( m_ObjectId ) {
		case ObjectId.MAPOBJ_BARREL_01:
			anim_id					= AnimDataId.MapObject_Barrel_01;
			break;
		case ObjectId.MAPOBJ_POT_01:
			anim_id					= AnimDataId.MapObject_Pot_01;
			break;
		case ObjectId.MAPOBJ_WOODEN_BOX_01:
			anim_id					= AnimDataId.MapObject_WoodenBox_01;
			break;
		case ObjectId.MAPOBJ_SAPPHIRE_01:
			anim_id					= AnimDataId.MapObject_Sapphire_01;
			break;
		case ObjectId.MAPOBJ_SAPPHIRE_02:
			anim_id					= AnimDataId.MapObject_Sapphire_02;
			break;
		case ObjectId.MAPOBJ_RUBY_01:
			anim_id					= AnimDataId.MapObject_Ruby_01;
			break;
		case ObjectId.MAPOBJ_RUBY_02:
			anim_id					= AnimDataId.MapObject_Ruby_02;
			break;
		case ObjectId.MAPOBJ_TREASURE_BOX_S1:
			anim_id					= AnimDataId.MapObject_TreasureBox_S1;
			break;
		case ObjectId.MAPOBJ_TREASURE_BOX_S2:
			anim_id					= AnimDataId.MapObject_TreasureBox_S2;
			break;
		case ObjectId.MAPOBJ_TREASURE_BOX_S3:
			anim_id					= AnimDataId.MapObject_TreasureBox_S3;
			break;
		case ObjectId.MAPOBJ_TREASURE_BOX_EX2:
			anim_id					= AnimDataId.MapObject_TreasureBox_EX2;
			break;

		case ObjectId.MAPOBJ_LAVA_01:
			anim_id					= AnimDataId.MapObject_Lava_01;
			break;
		}

		// All four animation slots get the same ID. An ObjectId without a case here leaves them
		// set to Invalid.
		CAnimSet.CData anim_data	= m_AnimSet.m_Data[0];

		anim_data.m_AnimId[0]		= anim_id;
		anim_data.m_AnimId[2]		= anim_id;
		anim_data.m_AnimId[1]		= anim_id;
		anim_data.m_AnimId[3]		= anim_id;
	}

	// マップ当たり判定のインデックスを設定.
	public void SetMapCollisionIndex( int idx ) {
		m_MapColIdx		= idx;
	}
}
}
