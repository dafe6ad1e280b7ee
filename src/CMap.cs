/*
 * Holds the loaded tile map for the current stage and answers spatial queries against it. BuildMap
 * reads the map file named by the database entry. InitCollision then turns every collision tile
 * into a chip-sized box in m_ColBox, and InitEventPoint collects the player start and end, enemy
 * spawn points and paired event points. OnExit undoes OnInit and DestroyMap undoes BuildMap, while
 * layer groups, generators, map objects and portal effects come from separate calls made after
 * BuildMap. The collision queries share static scratch objects and the static s_IndexTable, which
 * CreateIndexTable fills with nearby cells sorted by distance.
 */
using UnityEngine;

using Telvefen.Lib;

	namespace Telvefen
	{
	/// <summary>
	/// Expected call order is OnInit, BuildMap, SetupTexData for each group, SetupLayerGroup, then
	/// the CreateObject_ and ProcEtc calls; OnUpdate and OnRender do nothing until BuildMap has set
	/// m_bBuildMap.
	/// </summary>
	public class CMap
	{
		/// <summary>
		/// Capacity of m_EnemyPointData; InitEventPoint appends one entry per Enemy1 or Enemy2
		/// tile.
		/// </summary>
		private const int		ENEMY_POINT_DATA_NUM = 16;					// 敵ポイントの最大数
		/// <summary>
		/// Capacity of m_EventPointData, filled with one entry per Event1 to Event8 tile.
		/// </summary>
		private const int		EVENT_POINT_DATA_NUM = 48;					// イベントポイントの最大数
		private const int		SP_MAP_OBJ_NUM		= 16;						// マップオブジェクトの最大数

		/// <summary>
		/// Replaced by a new instance on each BuildMap and set to null by DestroyMap and OnExit, so
		/// the queries that read its header need a built map.
		/// </summary>
		private CMapData		m_MapData = new CMapData();					// マップデータ
		private MapId			m_MapId = MapId.Invalid;					// マップＩＤ
		private StageId			m_StageId = StageId.Invalid;				// ステージＩＤ
		private CDBMapData		m_DBMapData;								// データベースのマップデータ
		/// <summary>
		/// Five slots indexed by MapLayerGroupType; SetupLayerGroup fills at most four of them
		/// (Low1 plus 0 to 3), and update, render and exit skip null slots.
		/// </summary>
		private CMapLayerGroup[]	m_LayerGroup;							// マップレイヤー
		/// <summary>
		/// Parallel to m_LayerGroup: SetupTexData stores one entry per group, and SetupLayerGroup
		/// passes the entry with the same index to the layer group it creates.
		/// </summary>
		private CMapTexData[]	m_MapTexData;								// マップテクスチャデータ
		/// <summary>
		/// One entry per map cell in row-major order, index = m_ChipNumW * y + x, and null means
		/// the cell has no collision box; in a grid 40 cells wide, cell (3,2) is index 83.
		/// </summary>
		private CBox[]			m_ColBox;									// 当たり判定ブロック
		private EnemyPointData[] m_EnemyPointData;							// 敵ポイントデータ
		private int				m_EnemyPointDataNum;						// 敵ポイントデータ個数
		private EventPointData[] m_EventPointData;							// イベントポイントデータ
		private int				m_EventPointDataNum;						// イベントポイントデータ個数
		/// <summary>
		/// Reset only in OnInit, so serial numbers keep increasing across BuildMap and DestroyMap
		/// cycles and stay unique within one map.
		/// </summary>
		private int				m_EventPointSerialCount;					// シリアルカウンタ
		private Vector2			m_PlayerPos_Start = new Vector2();			// プレイヤー開始位置
		private Vector2			m_PlayerPos_End = new Vector2();			// プレイヤー終了位置
		private bool			m_bInit = false;							// 初期化完了フラグ
		private bool			m_bBuildMap = false;						// ビルド完了フラグ
		/// <summary>
		/// Countdown to the next ambient effect; it is zero after BuildMap, so the first effect
		/// spawns on the first OnUpdate once an effect is selected.
		/// </summary>
		private float			m_EffectTimer;
		/// <summary>
		/// Base delay between ambient effects; OnUpdate scales each new delay from it.
		/// </summary>
		private float			m_EffectInterval;
		/// <summary>
		/// Ambient effect spawned at the camera centre; Invalid turns the effect countdown off.
		/// </summary>
		private EffectId		m_EffectId = EffectId.Invalid;

		/// <summary>
		/// Must run before BuildMap, because InitEventPoint writes into the point tables allocated
		/// here and SetupLayerGroup writes into the layer arrays.
		/// </summary>
		public void				OnInit()
		{
			int				i;

			// インスタンス
			s_Instance = this;

			// マップレイヤー初期化
			m_LayerGroup = new CMapLayerGroup[5];
			for ( i = 0; i < m_LayerGroup.Length; i++ )
			{
				m_LayerGroup[i] = null;
			}

			// マップテクスチャデータ初期化
			m_MapTexData = new CMapTexData[5];
			for ( i = 0; i < m_MapTexData.Length; i++ )
			{
				m_MapTexData[i] = null;
			}
		
			// 敵ポイントテーブル初期化
			m_EnemyPointData = new EnemyPointData[ENEMY_POINT_DATA_NUM];
			for ( i = 0; i < m_EnemyPointData.Length; i++ )
			{
				m_EnemyPointData[i] = new EnemyPointData();
			}
			m_EnemyPointDataNum = 0;

			// イベントポイントテーブル初期化
			m_EventPointData = new EventPointData[EVENT_POINT_DATA_NUM];
			for ( i = 0; i < m_EventPointData.Length; i++ )
			{
				m_EventPointData[i] = new EventPointData();
			}
			m_EventPointDataNum		= 0;
			m_EventPointSerialCount = 0;

			m_bBuildMap = false;
			m_bInit		= true;
		}

		/// <summary>
		/// Order matters here: DestroyMap runs ExitEventPoint, which walks m_EnemyPointData and
		/// m_EventPointData, so it has to come before those tables are nulled. A second call
		/// returns at the m_bInit check.
		/// </summary>
		public void				OnExit()
		{
			// 初期化していない
			if ( !m_bInit )
			{
				return;
			}

			// マップ解放
			DestroyMap();

			// 当たり判定情報解放
			ExitCollision();

			// 敵ポイントテーブル解放
			m_EnemyPointData = null;

			// イベントポイントテーブル解放
			m_EventPointData = null;

			// マップレイヤー解放
			if ( m_LayerGroup != null )
			{
				for ( int i = 0; i < m_LayerGroup.Length; i++ )
				{
					if ( m_LayerGroup[i] != null )
					{
						m_LayerGroup[i].OnExit();
						m_LayerGroup[i] = null;
					}
				}
				m_LayerGroup = null;
			}

			// マップデータ解放
			if ( m_MapData != null )
			{
				// Reached when no map was built, because the field initialiser creates a CMapData
				// that BuildMap would otherwise replace and DestroyMap release.
				m_MapData.OnExit();
				m_MapData = null;
			}

			// データベースのデータを解放
			if ( m_DBMapData != null )
			{
				m_DBMapData = null;
			}

			// インスタンス
			s_Instance = null;

			m_bInit = false;
		}

		/// <summary>
		/// Updates the layer groups every frame. When BuildMap chose an ambient effect, it also
		/// counts m_EffectTimer down by the frame time and spawns that effect at the camera centre
		/// when the timer runs out.
		/// </summary>
		public void				OnUpdate()
		{
			// 初期化していない
			if ( !m_bInit )
			{
				return;
			}

			// まだビルドが完了していない
			if ( !m_bBuildMap )
			{
				return;
			}

			// マップレイヤー
			if ( m_LayerGroup != null )
			{
				for ( int i = 0; i < m_LayerGroup.Length; i++ )
				{
					if ( m_LayerGroup[i] != null )
					{
						m_LayerGroup[i].OnUpdate();
					}
				}
			}

			// エフェクト

			if ( m_EffectId != EffectId.Invalid )
			{
				float	timeFrame;
	
				timeFrame = CSystem.GetInstance().GetFrameTime();

				m_EffectTimer -= timeFrame;
				if ( m_EffectTimer <= 0.0f )
				{
					Vector3			posWork;
					CObjectMan		objMan;

					posWork = CGameCamera.GetPosCenter();
					objMan  = CObjectMan.GetInstance();
					// AddEffect may return null, so the position is set only on a created effect.
					CObject_Effect effect = objMan.AddEffect( m_EffectId, 1000, 0.0f );
					if ( effect != null )
					{
						effect.SetPos( posWork.x, posWork.y );
					}

					// If GetRandRate returns a value in 0..1, the next delay falls between half
					// and the full interval; with the 1.6 interval of the S3A stages that is 0.8
					// to 1.6.
					m_EffectTimer = m_EffectInterval * (0.5f + Utility.GetRandRate() * 0.5f);
				}
			}
		}

		/// <summary>
		/// Renders the non-null layer groups in slot order once a map is built; nothing else of the
		/// map is drawn here.
		/// </summary>
		public void				OnRender()
		{
			if ( !m_bInit )
			{
				return;
			}

			// まだビルドが完了していない
			if ( !m_bBuildMap )
			{
				return;
			}

			// マップレイヤー
			if ( m_LayerGroup != null )
			{
				for ( int i = 0; i < m_LayerGroup.Length; i++ )
				{
					if ( m_LayerGroup[i] != null )
					{
						m_LayerGroup[i].OnRender();
					}
				}
			}
		}

		/// <summary>
		/// Steps are ordered because InitCollision and InitEventPoint read the CMapData initialised
		/// just before them. InitEventPoint appends to the point tables, so DestroyMap or a fresh
		/// OnInit must run between two builds to reset their counts.
		/// </summary>
		public void				BuildMap( MapId map_id )
		{
			// マップＩＤからステージ番号へ変換
			m_DBMapData		= CDBParam.GetMapData( map_id );
			m_MapId			= map_id;
			// The stage id, not the map id, chooses the ambient effect in the switch below.
			m_StageId		= CPlayData.GetInstance().GetStageIdFromMapId( map_id );

			m_EffectId		= EffectId.Invalid;
			m_EffectTimer	= 0.0f;
			m_EffectInterval= 0.0f;

			// マップデータ作成
			m_MapData = new CMapData();
			// The path is the fixed folder prefix plus the database entry's map file name.
			m_MapData.OnInit( "Database/Map/" + m_DBMapData.m_FileNameMap );

			// 当たり情報作成
			InitCollision();

			// イベントポイントに必要な情報のみ読み込み
			InitEventPoint();

			// マップごとの処理（エフェクトの種類のセットのみ）
			switch ( m_StageId )
			{
			// Only the S3A stages get an ambient effect; any other stage keeps Invalid, which
			// disables the effect code in OnUpdate.
			case StageId.S3A1:
			case StageId.S3A2:
			case StageId.S3A3:
			case StageId.S3A4:
			case StageId.S3A5:
			case StageId.S3A6:
			case StageId.S3A7:
			case StageId.S3A8:
				m_EffectId		= EffectId.FireSparks_Map;
				m_EffectInterval= 1.6f;
				break;
			}

			// The background clear colour comes from the map's database entry.
			CSystem.GetInstance().SetBackGoundColor( m_DBMapData.m_ClearColorR, m_DBMapData.m_ClearColorG, m_DBMapData.m_ClearColorB );

			m_bBuildMap = true;
		}
		
		/// <summary>
		/// Releases only per-build data (points, collision and map data) and returns early when
		/// nothing is built; layer groups and texture data stay allocated until OnExit runs or
		/// SetupLayerGroup replaces them.
		/// </summary>
		public void				DestroyMap()
		{
			if ( !m_bBuildMap )
			{
				return;
			}

			ExitEventPoint();

			// 当たり情報解放
			ExitCollision();

			// マップデータ解放
			if ( m_MapData != null )
			{
				m_MapData.OnExit();
				m_MapData = null;
			}

			m_DBMapData			= null;
			m_MapId				= MapId.Invalid;
			m_StageId			= StageId.Invalid;
			m_bBuildMap			= false;
		}

		/// <summary>
		/// Creates a layer group for each of the four group types whose sprite list is valid and
		/// stores it at index Low1 plus 0 to 3. It reads m_DBMapData, m_MapData and m_MapTexData,
		/// so BuildMap and the matching SetupTexData calls must run first; a slot whose sprite list
		/// is Invalid keeps whatever it held.
		/// </summary>
		public void				SetupLayerGroup( SpriteListId slId_low1, SpriteListId slId_low2, SpriteListId slId_high1, SpriteListId slId_high2 )
		{
			int						idx;
			SpriteListId			sl_id;
			CDBMapData.CLayerData	layer_data = null;

			for ( int i = 0; i < 4; i++ )
			{
				idx	  = -1;
				sl_id = SpriteListId.Invalid;

				// The loop counter is cast to the group type, so each case matches only if Low1,
				// Low2, High1 and High2 have the values 0 to 3.
				switch ( (MapLayerGroupType)i )
				{
				case MapLayerGroupType.Low1:
					if ( slId_low1 != SpriteListId.Invalid )
					{
						idx		= (int)MapLayerGroupType.Low1 + 0;
						sl_id	= slId_low1;
					}
					break;
				case MapLayerGroupType.Low2:
					if ( slId_low2 != SpriteListId.Invalid )
					{
						idx		= (int)MapLayerGroupType.Low1 + 1;
						sl_id	= slId_low2;
					}
					break;
				case MapLayerGroupType.High1:
					if ( slId_high1 != SpriteListId.Invalid )
					{
						idx		= (int)MapLayerGroupType.Low1 + 2;
						sl_id	= slId_high1;
					}
					break;
				case MapLayerGroupType.High2:
					if ( slId_high2 != SpriteListId.Invalid )
					{
						idx		= (int)MapLayerGroupType.Low1 + 3;
						sl_id	= slId_high2;
					}
					break;
				}
				
				if ( sl_id != SpriteListId.Invalid )
				{
					// The database layer data is picked with the same index as the slot.
					layer_data = m_DBMapData.m_LayerData[idx];

					m_LayerGroup[idx] = new CMapLayerGroup();
					m_LayerGroup[idx].OnInit( sl_id, m_DBMapData, layer_data, m_MapData, m_MapTexData[idx] );
				}				
			}
		}
		
		/// <summary>
		/// Stores the data under the numeric group value; call it before SetupLayerGroup, which
		/// hands this object to the layer group it builds.
		/// </summary>
		public void				SetupTexData( MapLayerGroupType group, CMapTexData mtd )
		{
			m_MapTexData[(int)group] = mtd;
		}

		/// <summary>
		/// Spawns one generator for each enemy point found by InitEventPoint: point number 0 uses
		/// the stage's normal generator and 1 uses its boss generator. The stage comes from
		/// CPlayData's current stage, not m_StageId, and any stage not listed falls back to the
		/// S1A1 pair.
		/// </summary>
		public void				CreateObject_Generator()
		{
			int					i;
			int					enemy_point_data_num = m_EnemyPointDataNum;
			EnemyPointData		point_data;
			CObject_Generator	gene;
			ObjectId			obj_id1 = ObjectId.ENEMY_GENERATOR_S1A1;
			ObjectId			obj_id2 = ObjectId.ENEMY_GENERATOR_S1A1_BOSS;
			// Vector3 is a struct, so this is a copy, and writing posWork leaves the static work
			// vector unchanged.
			Vector3				posWork = s_Work_Vector3_1;

			// ステージＩＤ
			StageId st_id = CPlayData.GetInstance().GetStageId();

			// ステージによって出すＩＤを変える
			switch( st_id )
			{
				default:
				case StageId.S1A1:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S1A1;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S1A1_BOSS;
					break;
				case StageId.S1A2:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S1A2;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S1A2_BOSS;
					break;
				case StageId.S1A3:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S1A3;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S1A3_BOSS;
					break;
				case StageId.S1A4:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S1A4;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S1A4_BOSS;
					break;
				case StageId.S2A1:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S2A1;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S2A1_BOSS;
					break;
				case StageId.S2A2:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S2A2;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S2A2_BOSS;
					break;					
				case StageId.S2A3:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S2A3;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S2A3_BOSS;
					break;					
				case StageId.S2A4:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S2A4;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S2A4_BOSS;
					break;					
				case StageId.S3A1:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S3A1;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S3A1_BOSS;
					break;					
				case StageId.S3A2:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S3A2;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S3A2_BOSS;
					break;					
				case StageId.S3A3:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S3A3;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S3A3_BOSS;
					break;					
				case StageId.S3A4:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S3A4;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S3A4_BOSS;
					break;					
				case StageId.S3A5:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S3A5;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S3A5_BOSS;
					break;				
				case StageId.S3A6:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S3A6;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S3A6_BOSS;
					break;					
				case StageId.S3A7:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S3A7;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S3A7_BOSS;
					break;					
				case StageId.S3A8:
					obj_id1 = ObjectId.ENEMY_GENERATOR_S3A8;
					obj_id2 = ObjectId.ENEMY_GENERATOR_S3A8_BOSS;
					break;					
			}

			for ( i = 0; i < enemy_point_data_num; i++ )
			{
				point_data		= m_EnemyPointData[i];
				gene			= null;

				// Numbers other than 0 or 1 create nothing, because gene stays null.
				if ( point_data.m_No >= 0 )
				{
					posWork.x  = point_data.m_Pos.x;
					posWork.y  = point_data.m_Pos.y;
					posWork.z  = 0.0f;

					switch ( point_data.m_No )
					{
					case 0:
						// AddObject returns a base type that is cast to CObject_Generator; a null
						// result is skipped below.
						gene = (CObject_Generator)CObjectMan.GetInstance().AddObject( ObjectType.Generator, obj_id1, 1000, 0.0f );
						break;
					case 1:
						gene = (CObject_Generator)CObjectMan.GetInstance().AddObject( ObjectType.Generator, obj_id2, 1000, 0.0f );
						break;
					}

					if ( gene != null )
					{
						gene.SetPos( posWork.x, posWork.y, posWork.z );
					}
				}
			}
		}

		/// <summary>
		/// Walks the MapObject layer and spawns one map object per recognised tile at the tile
		/// centre. Every tile except lava also gets a full collision box through CreateCollision
		/// and stores its cell index with SetMapCollisionIndex, so the object and the map collision
		/// refer to the same m_ColBox slot.
		/// </summary>
		public void				CreateObject_MapObject()
		{
			// Set to m_ChipSizeW doubled, the tile edge in world units; with m_ChipSizeW 16 a tile
			// is 32 wide, and tile (3,2) is centred at (112, 80).
			float					chipW;
			Vector2					posWork = s_Work_Vector2_1;

			CMapData.CHeader		header		= m_MapData.GetHeader();
			CMapData.CLayerData		layer_data	= m_MapData.GetLayerData()[(int)MapLayerType.MapObject];

			// チップサイズ
			chipW = (header.m_ChipSizeW << 1);

			// マップオブジェクト
			for ( int y = 0; y < header.m_ChipNumH; y++ )
			{
				for ( int x = 0; x < header.m_ChipNumW; x++ )
				{
					MapTileType	type = layer_data.m_MapTileType[y, x];
					if ( type == MapTileType.Invalid )
					{
						continue;
					}

					ObjectId	objId		= ObjectId.Invalid;
					bool		setColister	= true;
					float		randTimer	= 0.0f;


					// Tile types not listed leave objId Invalid, and such tiles spawn nothing.
					switch ( type )
					{
						case MapTileType.MapObj_Barrel:	// 樽
							objId = ObjectId.MAPOBJ_BARREL_01;
							break;
						case MapTileType.MapObj_Pot:	// 壷
							objId = ObjectId.MAPOBJ_POT_01;
							break;
						case MapTileType.MapObj_WoodenBox:// 木箱
							objId = ObjectId.MAPOBJ_WOODEN_BOX_01;
							break;

						case MapTileType.MapObj_Ruby_01:		// ルビー１
							objId = ObjectId.MAPOBJ_RUBY_01;
							break;
						case MapTileType.MapObj_Ruby_02:		// ルビー２
							objId = ObjectId.MAPOBJ_RUBY_02;
							break;

						case MapTileType.MapObj_TreasureBox_S1:	// 宝箱(S1)
							objId = ObjectId.MAPOBJ_TREASURE_BOX_S1;
							break;
						case MapTileType.MapObj_TreasureBox_S2:	// 宝箱(S2)
							objId = ObjectId.MAPOBJ_TREASURE_BOX_S2;
							break;
						case MapTileType.MapObj_TreasureBox_S3:	// 宝箱(S3)
							objId = ObjectId.MAPOBJ_TREASURE_BOX_S3;
							break;
						case MapTileType.MapObj_TreasureBox_EX2://宝箱(EX2)
							objId = ObjectId.MAPOBJ_TREASURE_BOX_EX2;
							break;
						case MapTileType.MapObj_Lava_01:		// 溶岩１
							objId	  = ObjectId.MAPOBJ_LAVA_01;
							break;
					}
					
					// 溶岩系はランダムに出さないため。。
					switch ( type )
					{
					// Lava gets a random start time of 0 to 3, passed to AddObject, and no
					// collision box, so map collision queries ignore it.
					case MapTileType.MapObj_Lava_01:		// 溶岩１
						// 0.0f 〜 2.99f;
						randTimer = Utility.GetRandRate() * 3.0f;
						setColister = false;
						break;
					}


					if ( objId != ObjectId.Invalid )
					{
						CObject_MapObject	mapObj;

						posWork.x  = x * chipW + (chipW * 0.5f);
						posWork.y  = y * chipW + (chipW * 0.5f);

						mapObj = (CObject_MapObject)CObjectMan.GetInstance().AddObject( ObjectType.MapObject, objId, 1000, randTimer );
						mapObj.SetPos( posWork.x, posWork.y );
					
						if ( setColister )
						{
							// マップのコリジョン情報登録
							int idx = ( header.m_ChipNumW * y + x );
							// This is the same row-major index that CreateCollision computes for
							// (x, y).
							mapObj.SetMapCollisionIndex( idx );

							// Fills the cell only if it has no box yet, and in that case also
							// overwrites the collision tile type with Col_All_UDLR.
							CreateCollision( x, y, MapTileType.Col_All_UDLR );
						}
					}
				}
			}
		}

		/// <summary>
		/// For the five listed maps only, places a WarpPortal_Base effect at the centre of every
		/// event point and tags it as a map effect; other maps are left unchanged.
		/// </summary>
		public void				ProcEtc()
		{
			switch ( m_MapId )
			{
			case MapId.S3A5P2:
			case MapId.S3A6P1:
			case MapId.S3A6P3:
			case MapId.S3A7P2:
			case MapId.S3A7P3:
				CObjectMan objMan = CObjectMan.GetInstance();
				for ( int i = 0; i < m_EventPointDataNum; i++ )
				{
					EventPointData point = m_EventPointData[i];
					float x = point.m_Box.x + point.m_Box.w_half;
					float y = point.m_Box.y + point.m_Box.h_half;
					CObject_Effect effect = objMan.AddEffect( EffectId.WarpPortal_Base, 0, 0.0f );
					if ( effect != null )
					{
						effect.SetPos( x, y );
						effect.SetObjectSubType( ObjectSubType.MapEffect );
					}
				}
				break;
			}
		}

		/// <summary>
		/// Capsule tests against the map always report no hit.
		/// </summary>
		public bool					CheckCollision( CCapsule capsule )
		{
			return ( false );
		}

		/// <summary>
		/// Returns true at the first cell in the bounding box's range whose tile passes the
		/// colChkBit filter and whose box collides according to Collision.Check, which also
		/// receives rColPos. Cells are visited row by row, not by distance.
		/// </summary>
		public bool					CheckCollision( ref Vector3 rColPos, CCollisionData col, uint colChkBit )
		{
			int			idx;
			int			chip_size;
			int			mapBlockW,			mapBlockH;
			int			mapBlockX_Start,	mapBlockX_End;
			int			mapBlockY_Start,	mapBlockY_End;
			uint		colBit;
			MapTileType	type;

			CMapData.CHeader		header	  = m_MapData.GetHeader();
			CMapData.CLayerData		layer_col = m_MapData.GetLayerData()[(int)MapLayerType.Collision];

			chip_size = ( header.m_ChipSizeW << 1 );

			mapBlockW = chip_size;
			mapBlockH = chip_size;

			// バウンディングボックスから対応する全ての当たり情報の配列要素（マップブロック）を求める(重い）
			// Ｘ開始インデックスを求める
			mapBlockX_Start = (int)col.m_BoudingBox.x / mapBlockW;
			// Ｙ開始インデックスを求める
			mapBlockY_Start = (int)col.m_BoudingBox.y / mapBlockH;
			// Ｘ終了インデックスを求める
			mapBlockX_End = mapBlockX_Start + (int)(col.m_BoudingBox.w + mapBlockW - 1) / mapBlockW;
			// Ｙ終了インデックスを求める
			mapBlockY_End = mapBlockY_Start + (int)(col.m_BoudingBox.h + mapBlockH - 1) / mapBlockH;

			// とりあえずガード
			if ( mapBlockX_Start < 0 )	{ mapBlockX_Start = 0; }
			// The ranges above are inclusive; with 32-unit chips and a box at x 40 with width 20,
			// X runs from 40/32 = 1 to 1 + (20+31)/32 = 2. The clamps keep the ranges inside the
			// grid.
			if ( mapBlockY_Start < 0 )	{ mapBlockY_Start = 0; }
			if ( mapBlockX_End > (header.m_ChipNumW - 1) ) { mapBlockX_End = header.m_ChipNumW - 1; }
			if ( mapBlockY_End > (header.m_ChipNumH - 1) ) { mapBlockY_End = header.m_ChipNumH - 1; }

			for ( int y = mapBlockY_Start; y <= mapBlockY_End; y++ )
			{
				for ( int x = mapBlockX_Start; x <= mapBlockX_End; x++ )
				{
					// 配列要素暗黙的インデックス値
					idx = ( header.m_ChipNumW * y + x );
					// The cell's tile type chooses a mask from MapDef.tblColCheckBit, and cells
					// whose mask shares no bit with colChkBit are ignored.
					type = layer_col.m_MapTileType[y, x];
					if ( type == MapTileType.Invalid )
					{
						continue;
					}

					colBit = MapDef.tblColCheckBit[(int)type];
					if ( ( colChkBit & colBit ) == 0 )
					{
						continue;
					}

					// 当たり判定が存在するか
					if ( m_ColBox[idx] != null )
					{
						// 当たり判定取得
						if ( Collision.Check( ref rColPos, m_ColBox[idx], col ) )
						{
							return ( true );
						}
					}
				}
			}

			return ( false );
		}

		/// <summary>
		/// Fills the static s_IndexTable with the m_ColBox indices of usable cells in the inclusive
		/// range, ordered by squared distance from pos to each box centre, with ties broken by the
		/// smaller index, and returns how many it wrote. Each pass rescans the whole range for the
		/// smallest (distance, index) pair strictly after the previous pick, so the cost grows with
		/// the square of the range size. Every call overwrites the table, so callers must read it
		/// before the next query.
		/// </summary>
		public int					CreateIndexTable( CMapData.CHeader header, Vector3 pos, int idx_x_begin, int idx_y_begin, int idx_x_end, int idx_y_end, uint colChkBit )
		{
			// At most one entry per cell, capped by the 512-slot table; for example, a 3 by 2
			// range allows 6 passes.
			int				maxNum = Mathf.Min( ( idx_x_end - idx_x_begin + 1 ) * ( idx_y_end - idx_y_begin + 1 ), s_IndexTable.Length );
			int				idx;
			int				idxAssign;
			float			dist, evalDist;
			// Starting from distance 0 and index -1 lets the first pass accept a cell whose centre
			// lies exactly at pos.
			float			evalLast = 0.0f;
			int				idxLast = -1;
			uint			colBit;
			Vector2			tmpVec = s_Work_Vector2_1;
			MapTileType		type;

			CMapData.CLayerData	layerData_col = m_MapData.GetLayerData()[(int)MapLayerType.Collision];

			// テーブル初期化
			for ( int i = 0; i < s_IndexTable.Length; i++ )
			{
				s_IndexTable[i] = -1;
			}

			// インデックステーブル作成
			int		count = 0;
			for ( int num = 0; num < maxNum; num++ )
			{
				evalDist	= 99999999.0f;
				idxAssign	= -1;

				for ( int y = idx_y_begin; y <= idx_y_end; y++ )
				{
					for ( int x = idx_x_begin; x <= idx_x_end; x++ )
					{
						idx  = ( header.m_ChipNumW * y + x );
						type = layerData_col.m_MapTileType[y, x];
						if ( type == MapTileType.Invalid )
						{
							continue;
						}

						colBit = MapDef.tblColCheckBit[(int)type];
						if ( ( colChkBit & colBit ) == 0 )
						{
							continue;
						}

						if ( m_ColBox[idx] != null )
						{
							tmpVec.x = pos.x - (m_ColBox[idx].x + (m_ColBox[idx].w * 0.5f));
							tmpVec.y = pos.y - (m_ColBox[idx].y + (m_ColBox[idx].h * 0.5f));
							dist	 = tmpVec.sqrMagnitude;

							// A candidate must be nearer than the best found so far in this pass
							// and must come after the last pick in (distance, index) order;
							// distances 4, 4 and 9 at indices 7, 3 and 5 are emitted as 3, 7, 5.
							if ( ( dist < evalDist || ( dist == evalDist && idx < idxAssign ) ) && ( dist > evalLast || ( dist == evalLast && idx > idxLast ) ) )
							{
								idxAssign = idx;
								evalDist = dist;
							}
						}
					}
				}

				// A pass that finds nothing leaves evalLast unchanged, so every later pass also
				// finds nothing, and count then stays below maxNum.
				if ( idxAssign != -1 )
				{
					s_IndexTable[count] = idxAssign;
					count++;

					evalLast = evalDist;
					idxLast = idxAssign;
				}
			}

			return ( count );
		}

		/// <summary>
		/// Resolves an object's movement against map cells and returns the push-back in rColVec x
		/// and y, leaving z untouched. The movement is the segment from the previous to the current
		/// position. Each collision box of col is checked against nearby cells in distance order,
		/// and for each cell the four edge directions are ranked by closeness and tested against
		/// expanded cell edges. Returns true if any edge line was crossed.
		/// </summary>
		public bool					CheckCollision( ref Vector3 rColVec, CObject obj, CCollisionData col, uint colChkBit )
		{
			int				idx;
			int				cnt;
			int				chip_size, chip_half;
			int				mapBlockW, mapBlockH;
			int				mapBlockX_Start, mapBlockX_End;
			int				mapBlockY_Start, mapBlockY_End;
			float			fChipX, fChipY;
			bool			ret = false;
			Vector3			posHit = s_Work_Vector3_1;
			MapColDir[]		colDirTable = s_ColDirTable;
			float[]			lengthTable = s_LengthTable;

			CMapData.CHeader		header	  = m_MapData.GetHeader();
			CMapData.CLayerData		layer_col = m_MapData.GetLayerData()[(int)MapLayerType.Collision];

			rColVec.x = rColVec.y = 0;

			// チップサイズ
			chip_size = ( header.m_ChipSizeW << 1 );
			chip_half = chip_size >> 1;

			mapBlockW = chip_size;
			mapBlockH = chip_size;

			// バウンディングボックスから対応する全ての当たり情報の配列要素（マップブロック）を求める(重い）
			// Ｘ開始インデックスを求める
			mapBlockX_Start = (int)col.m_BoudingBox.x / mapBlockW;
			// Ｙ開始インデックスを求める
			mapBlockY_Start = (int)col.m_BoudingBox.y / mapBlockH;
			// Ｘ終了インデックスを求める
			mapBlockX_End = mapBlockX_Start + (int)(col.m_BoudingBox.w + mapBlockW - 1) / mapBlockW;
			// Ｙ終了インデックスを求める
			mapBlockY_End = mapBlockY_Start + (int)(col.m_BoudingBox.h + mapBlockH - 1) / mapBlockH;

			// とりあえずガード
			if ( mapBlockX_Start < 0 )	{ mapBlockX_Start = 0; }
			if ( mapBlockY_Start < 0 )	{ mapBlockY_Start = 0; }
			if ( mapBlockX_End > (header.m_ChipNumW - 1) ) { mapBlockX_End = header.m_ChipNumW - 1; }
			if ( mapBlockY_End > (header.m_ChipNumH - 1) ) { mapBlockY_End = header.m_ChipNumH - 1; }


			CCapsule capsule1 = s_Work_Capsule1;
			CCapsule capsule2 = s_Work_Capsule2;
			Vector3 pos = obj.GetPos();
			Vector3 posOld = obj.GetPosPrev();
			// When the object did not move this frame, the previous position is rebuilt from the
			// last move vector so the segment still has length.
			if ( pos == posOld ) {
				Vector3 moveVector = obj.GetMoveVectorLast();
				posOld.x = pos.x - moveVector.x;
				posOld.y = pos.y - moveVector.y;
				posOld.z = pos.z;
			}
			capsule1.x0 = posOld.x;
			capsule1.y0 = posOld.y;
			capsule1.x1 = pos.x;
			capsule1.y1 = pos.y;
			capsule1.thick = 1.0f;
			capsule2.thick = 1.0f;
			// Cells are sorted from posOld, so the cells nearest the start of the movement are
			// resolved first.
			cnt = this.CreateIndexTable(
				header, posOld, 
				mapBlockX_Start, mapBlockY_Start, mapBlockX_End, mapBlockY_End, 
				colChkBit );

			for ( int n = 0; n < col.m_Num; n++ ) {
				CBox		boxCol = col.m_Box[n];
				for ( int i = 0; i < cnt; i++ )
				{
					idx = s_IndexTable[i];
					CBox box = m_ColBox[idx];
					float c0X, c0Y, c1X, c1Y, c0cX, c1cY;

					// ブロックの左上座標Ｘ
					fChipX = box.x;
					// ブロックの左上座標Ｙ
					fChipY = box.y;
					// ブロックの右下座標Ｘ						
					float fChipX2 = box.x + box.w;
					// ブロックの右下座標Ｙ
					float fChipY2 = box.y + box.h;

					// The cell centre assumes every box is one chip wide: c0cX is the centre x and
					// c1cY the centre y.
					c0cX = fChipX + chip_half;
					c1cY = fChipY + chip_half;

					// ブロックの左上座標Ｘ
					c0X = fChipX;
					// ブロックの左上座標Ｙ
					c0Y = fChipY;
					// ブロックの右下座標Ｘ						
					c1X = fChipX2;
					// ブロックの右下座標Ｙ
					c1Y = fChipY2;

					float fAdj = 0.5f;

					int chipIdxX = idx % header.m_ChipNumW;
					int chipIdxY = idx / header.m_ChipNumW;
					// The tile type is recovered by splitting the index by grid width, and its
					// tblCollisionBit mask enables sides as tested below: 0x01 U, 0x02 D, 0x04 R,
					// 0x08 L.
					MapTileType tileType = layer_col.m_MapTileType[chipIdxY, chipIdxX];
					// 各チェック禁止判定チェック？
					int colBit2 = MapDef.tblCollisionBit[(int)tileType];

					// テーブル初期化
					for ( int n2 = 0; n2 < 4; n2++ ) {
						// Reset for each cell so the ranking starts empty; the large length lets
						// any real distance insert.
						colDirTable[n2] = MapColDir.Invalid;
						lengthTable[n2] = 999999.0f;
					}

					// ぶつかる方向を計算
					float hitX = c0cX;
					// The reference point is the cell centre clamped into the object's box, so
					// centre (48,48) and a box spanning x 40..60 and y 0..20 give (48,20). If the
					// centre already lies inside the box, the box corner plus half a chip is used
					// instead.
					hitX = Utility.LIMIT_F( hitX, boxCol.x, boxCol.x + boxCol.w );
					float hitY = c1cY;
					hitY = Utility.LIMIT_F( hitY, boxCol.y, boxCol.y + boxCol.h );
					if( hitX == c0cX && hitY == c1cY ) {
						hitX = boxCol.x + chip_half;
						hitY = boxCol.y + chip_half;
					}

					for ( int n2 = 0; n2 < 4; n2++ ) {
						float dX = 0.0f, dY = 0.0f, length;
						Vector2 vectorXY = s_Work_Vector2_1;

						// U, D, L and R are compared by the midpoint of the cell's top, bottom,
						// left and right edge respectively.
						switch ( (MapColDir)n2 ) {
							case MapColDir.U:
								//	上に当たった
								dX	= c0cX;
								dY	= c0Y;
								break;

							case MapColDir.D:
								//	下に当たった
								dX	= c0cX;
								dY	= c1Y;
								break;

							case MapColDir.L:
								//	左に当たった
								dX	= c0X;
								dY	= c1cY;
								break;

							case MapColDir.R:
								//	右に当たった
								dX	= c1X;
								dY	= c1cY;
								break;
						}

						vectorXY.x	= hitX - dX;
						vectorXY.y	= hitY - dY;
						length = vectorXY.sqrMagnitude;

						// Insertion into a four-entry list sorted by ascending squared length,
						// where entries from n3 on shift down one place; equal lengths keep the
						// earlier direction first, because only a strictly longer entry is
						// displaced.
						for ( int n3 = 0; n3 < 4; n3++ ) {

							// 既に登録されているものより距離が近ければテーブルテーブル入れ替える
							if ( lengthTable[n3] > length ) {
								for ( int n4 = 3; n4 > n3; n4-- ) {
									colDirTable[n4] = colDirTable[n4 - 1];
									lengthTable[n4] = lengthTable[n4 - 1];
								}
								colDirTable[n3] = (MapColDir)n2;
								lengthTable[n3] = length;
								break;
							}
						}
					}

					// Directions are tried nearest first, and every permitted direction is tested,
					// not just the nearest.
					for ( int n2 = 0; n2 < colDirTable.Length; n2++ ) {

						// 当たっている５角形が当りをチェックしない方向になっていたら無視
						switch ( colDirTable[n2] )
						{
							case MapColDir.U:
								// The top edge, moved up by half the object's height and widened
								// by half its width on each side, is the line the object's centre
								// may not cross.
								if ( ( colBit2 & (0x01) ) != 0 ) {
									//	上に当たった
									capsule2.x0	= c0X - boxCol.w_half;
									capsule2.y0	= c0Y - boxCol.h_half;
									capsule2.x1	= c1X + boxCol.w_half;
									capsule2.y1	= c0Y - boxCol.h_half;
									if( Collision.CheckLineLine( ref posHit, capsule1, capsule2 ) ) {
										// Puts the centre 1.5 units (thick 1 plus fAdj 0.5) above
										// the crossing, so pos.y 100 with a hit at y 95 adds -6.5.
										// The segment end is then moved so later edges see the
										// corrected path.
										rColVec.y += posHit.y - pos.y - capsule1.thick - fAdj;
										capsule1.y1 += rColVec.y;
										ret = true;
									}
								}
								break;
							case MapColDir.D:
								if ( ( colBit2 & (0x02) ) != 0 ) {
									//	下に当たった
									capsule2.x0	= c1X + boxCol.w_half;
									capsule2.y0	= c1Y + boxCol.h_half;
									capsule2.x1	= c0X - boxCol.w_half;
									capsule2.y1	= c1Y + boxCol.h_half;
									if( Collision.CheckLineLine( ref posHit, capsule1, capsule2 ) ) {
										rColVec.y += posHit.y - pos.y + capsule1.thick + fAdj;
										capsule1.y1 += rColVec.y;
										ret = true;
									}
								}
								break;
							case MapColDir.L:
								// This branch tests the vertical line at the cell's right edge
								// plus half the object width and pushes toward +x.
								if ( ( colBit2 & (0x08) ) != 0 ) {
									//	左に当たった
									capsule2.x0	= c1X + boxCol.w_half;
									capsule2.y0	= c0Y - boxCol.h_half;
									capsule2.x1	= c1X + boxCol.w_half;
									capsule2.y1	= c1Y + boxCol.h_half;
									if( Collision.CheckLineLine( ref posHit, capsule1, capsule2 ) ) {
										rColVec.x += posHit.x - pos.x + capsule1.thick + fAdj;
										capsule1.x1 += rColVec.x;
										ret = true;
									}
								}
								break;
							case MapColDir.R:
								// Mirrors the branch above: it tests the line at the left edge
								// minus half the object width and pushes toward -x.
								if ( ( colBit2 & (0x04) ) != 0 ) {
									// 右に当たった
									capsule2.x0	= c0X - boxCol.w_half;
									capsule2.y0	= c1Y + boxCol.h_half;
									capsule2.x1	= c0X - boxCol.w_half;
									capsule2.y1	= c0Y - boxCol.h_half;
									if( Collision.CheckLineLine( ref posHit, capsule1, capsule2 ) ) {
										rColVec.x += posHit.x - pos.x - capsule1.thick - fAdj;
										capsule1.x1 += rColVec.x;
										ret = true;
									}
								}
								break;
						}
					}
				}
			}

			return ( ret );
		}

		/// <summary>
		/// Tests whether a thick segment from pos_begin to pos_end passes through any usable cell
		/// and reports the centre of the first hit in distance order from pos_begin, which is the
		/// hit cell nearest the start. rColPos is zero when nothing is hit. The cell range comes
		/// from the two endpoints only and is not widened by thick.
		/// </summary>
		public bool					CheckThroughCollision( out Vector3 rColPos, Vector3 pos_begin, Vector3 pos_end, float thick, uint colChkBit = MapCheckBit.Both | MapCheckBit.Ground )
		{
			int				idx;
			int				cnt;
			int				chip_size, chip_half;
			int				mapBlockW, mapBlockH;
			int				mapBlockX_Start, mapBlockX_End;
			int				mapBlockY_Start, mapBlockY_End;
			CBox			box;
			CCircle			circle	= s_Work_Circle;
			CCapsule		capsule = s_Work_Capsule1;
			bool			ret		= false;

			CMapData.CHeader		header = m_MapData.GetHeader();

			rColPos.x = rColPos.y = rColPos.z = 0.0f;

			
			// チップサイズ
			chip_size = ( header.m_ChipSizeW << 1 );
			chip_half = chip_size >> 1;

			mapBlockW = chip_size;
			mapBlockH = chip_size;

			// バウンディングボックスから対応する全ての当たり情報の配列要素（マップブロック）を求める(重い）
			// Ｘ開始インデックスを求める
			if ( pos_begin.x <= pos_end.x )
			{
				// Endpoints are sorted per axis, so the start index is never above the end index.
				mapBlockX_Start = (int)(pos_begin.x) / mapBlockW;
				mapBlockX_End	= (int)(pos_end.x) / mapBlockW;
			}
			else
			{
				mapBlockX_Start = (int)(pos_end.x) / mapBlockW;
				mapBlockX_End	= (int)(pos_begin.x) / mapBlockW;
			}
			// Ｙ開始インデックスを求める
			if ( pos_begin.y <= pos_end.y )
			{
				mapBlockY_Start = (int)(pos_begin.y) / mapBlockH;
				mapBlockY_End	= (int)(pos_end.y) / mapBlockH;
			}
			else
			{
				mapBlockY_Start = (int)(pos_end.y) / mapBlockH;
				mapBlockY_End	= (int)(pos_begin.y) / mapBlockH;
			}

			// とりあえずガード
			if ( mapBlockX_Start < 0 )	{ mapBlockX_Start = 0; }
			if ( mapBlockY_Start < 0 )	{ mapBlockY_Start = 0; }
			if ( mapBlockX_End > (header.m_ChipNumW - 1) ) { mapBlockX_End = header.m_ChipNumW - 1; }
			if ( mapBlockY_End > (header.m_ChipNumH - 1) ) { mapBlockY_End = header.m_ChipNumH - 1; }

			capsule.x0 = pos_begin.x;
			capsule.y0 = pos_begin.y;
			capsule.x1 = pos_end.x;
			capsule.y1 = pos_end.y;
			capsule.thick = thick;
			cnt = this.CreateIndexTable(
				header, pos_begin, 
				mapBlockX_Start, mapBlockY_Start, mapBlockX_End, mapBlockY_End, 
				colChkBit );

			// A radius of 0.75 chip exceeds half the chip's diagonal (about 0.707), so the circle
			// covers the whole square; with 32-unit chips the radius is 24.
			circle.r = chip_size * 0.75f;
			for ( int i = 0; i < cnt; i++ )
			{
				idx = s_IndexTable[i];
				box = m_ColBox[idx];

				circle.x = box.x + chip_half;
				circle.y = box.y + chip_half;

				// 当たり判定
				if ( Collision.Check( circle, capsule ) )
				{
					rColPos.x = circle.x;
					rColPos.y = circle.y;
					rColPos.z = 0.0f;

					return ( true );
				}
			}

			return ( ret );
		}


		/// <summary>
		/// Returns the event point whose box overlaps the first collision box of col and whose
		/// centre lies nearest that box's centre, or null when none overlaps; with equal distances
		/// the earlier point in the table wins.
		/// </summary>
		public EventPointData		CheckEventCollision( CCollisionData col )
		{
			CBox	boxCol = col.m_Box[0];
			float		dist;
			float		distMin = 100000000.0f;
			Vector2		posWork = s_Work_Vector2_1;
			EventPointData point;
			EventPointData pointHit = null;

			for ( int i = 0; i < m_EventPointDataNum; i++ )
			{
				point = m_EventPointData[i];
				if ( Collision.IsOnArea2D( point.m_Box, boxCol ) )
				{
					posWork.x = boxCol.x + boxCol.w * 0.5f - (point.m_Box.x + point.m_Box.w_half);
					posWork.y = boxCol.y + boxCol.h * 0.5f - (point.m_Box.y + point.m_Box.h_half);
					dist = posWork.sqrMagnitude;
					if ( dist < distMin )
					{
						pointHit = point;
						distMin = dist;
					}
				}
			}
			return ( pointHit );
		}

		/// <summary>
		/// Null before OnInit and after OnExit.
		/// </summary>
		public static CMap			GetInstance() { return ( s_Instance ); }
		public CMapData				GetMapData() { return ( m_MapData ); }

		// レディー?
		public bool					IsReady()
		{
			// Both flags are needed: the instance must be initialised and a map must be built.
			if ( !m_bInit )
			{
				return ( false );
			}
			if ( !m_bBuildMap )
			{
				return ( false );
			}
			return ( true );
		}

		// プレイヤー初期座標取得
		public void					GetPlayerStartPos( out Vector3 oPos )
		{
			// If several PlayerStart tiles exist, the last one in row-major order wins; the
			// position stays zero when the map has none.
			oPos.x = m_PlayerPos_Start.x;
			oPos.y = m_PlayerPos_Start.y;
			oPos.z = 0.0f;
		}

		// ステージ終了地点プレイヤー座標取得
		public void					GetPlayerEndPos( out Vector3 oPos )
		{
			oPos.x = m_PlayerPos_End.x;
			oPos.y = m_PlayerPos_End.y;
			oPos.z = 0.0f;
		}

		// セッター
		public void					CreateCollision( int x, int y, MapTileType type )
		{
			CMapData.CHeader		header = m_MapData.GetHeader();
			CMapData.CLayerData		layer_col = m_MapData.GetLayerData()[(int)MapLayerType.Collision];

			// Adds a chip-sized box at cell (x, y) only when the index lies inside the grid and
			// the cell has no box, and then also overwrites the collision tile type with type; an
			// occupied cell keeps both its box and its type.
			int idx = header.m_ChipNumW * y + x;
			int chipSize = (header.m_ChipSizeW << 1);
	
			if ( idx >= 0 && idx < m_ColBox.Length && m_ColBox[idx] == null )
			{
				m_ColBox[idx] = new CBox();
				m_ColBox[idx].x = (float)(x * chipSize);
				m_ColBox[idx].y = (float)(y * chipSize);
				m_ColBox[idx].w = (float)chipSize;
				m_ColBox[idx].h	= (float)chipSize;
				layer_col.m_MapTileType[y, x] = type;
			}
		}

		// cleaner
		public void					DeleteCollision( int idx )
		{
			// Only the box is removed and the collision tile type stays; the queries skip the cell
			// because they require a non-null box.
			if ( idx >= 0 && idx < m_ColBox.Length && m_ColBox[idx] != null )
			{
				m_ColBox[idx] = null;
			}
		}

		/// <summary>
		/// Does nothing with its arguments.
		/// </summary>
		public void					SetColor( float r, float g, float b )
		{
		}

		// 指定された"serial"からイベントポイントのデータを取得する
		public EventPointData		GetEventPointDataFromSerialNo( int serial )
		{
			// Linear search over the filled entries; returns null for a serial not on this map,
			// such as the -1 in an unpaired point's m_ConnectNo.
			for ( int i = 0; i < m_EventPointDataNum; i++ )
			{
				if ( m_EventPointData[i].m_SerialNo == serial )
				{
					return ( m_EventPointData[i] );
				}
			}
			return ( null );
		}

		// 指定された"no"の"idx"番目のイベントポイントのデータを取得する
		public EventPointData		GetEventPointData( int no, int idx )
		{
			// Counts only points with number no, in table order, which is the row-major scan order
			// of InitEventPoint; idx 1 returns the second such point, and an idx at or beyond
			// GetEventPointNum(no) returns null.
			int step = 0;
			for ( int i = 0; i < m_EventPointDataNum; i++ )
			{
				if ( m_EventPointData[i].m_No == no )
				{
					if ( step == idx )
					{
						return ( m_EventPointData[i] );
					}
					step++;
				}
			}
			return ( null );
		}

		// 指定された"no"のイベントポイントの総数を取得する
		public int					GetEventPointNum( int no )
		{
			int num = 0;
			for ( int i = 0; i < m_EventPointDataNum; i++ )
			{
				if ( m_EventPointData[i].m_No == no )
				{
					num++;
				}
			}
			return ( num );
		}

		// 当たり情報作成
		private void				InitCollision()
		{
			// Gives each cell of the collision layer whose numeric tile type is above -1 a
			// chip-sized box at its grid position; every other cell stays null.
			int						idx;
			float			chipW;
			MapTileType				type;

			CMapData.CHeader		header		= m_MapData.GetHeader();
			CMapData.CLayerData		layer_col	= m_MapData.GetLayerData()[(int)MapLayerType.Collision];

			// チップサイズ
			chipW = ( header.m_ChipSizeW << 1 );

			// 当たり
			m_ColBox = new CBox[header.m_ChipNumW * header.m_ChipNumH];

			// コリジョン初期化
			for ( int i = 0; i < m_ColBox.Length; i++ )
			{
				m_ColBox[i] = null;
			}

			for ( int y = 0; y < header.m_ChipNumH; y++ )
			{
				for ( int x = 0; x < header.m_ChipNumW; x++ )
				{
					idx		  = ( header.m_ChipNumW * y + x );	
					type	  = layer_col.m_MapTileType[y, x];

					if ( (int)type > -1 )
					{
						m_ColBox[idx] = new CBox();
						m_ColBox[idx].x = (float)(x * chipW);
						m_ColBox[idx].y = (float)(y * chipW);
						m_ColBox[idx].w = (float)chipW;
						m_ColBox[idx].h	= (float)chipW;
					}
				}
			}
		}

		// 当たり情報解放
		private void				ExitCollision()
		{
			// マップの当たり判定情報解放
			if ( m_ColBox != null )
			{
				for ( int i = 0; i < m_ColBox.Length; i++ )
				{
					m_ColBox[i] = null;
				}
				m_ColBox = null;
			}
		}

		// 敵ポイントデータ構造体
		public class EnemyPointData
		{
			/// <summary>
			/// -1 marks an unused slot; InitEventPoint sets 0 for Enemy1 and 1 for Enemy2, which
			/// CreateObject_Generator maps to the normal and boss generators.
			/// </summary>
			public int m_No = -1;
			public Vector2 m_Pos = new Vector2();
		}

		// イベントポイントデータ構造体
		public class EventPointData
		{
			/// <summary>
			/// Numbers 0 to 7 come from Event1 to Event8, and -1 marks an unused slot.
			/// </summary>
			public int m_No = -1;
			public int m_SerialNo = -1;
			/// <summary>
			/// Serial number of the partner point, or -1 while unpaired; InitEventPoint sets the
			/// link in both directions.
			/// </summary>
			public int m_ConnectNo = -1;
			public CBox m_Box = new CBox();
		}

		// 使用するデータのみ抽出
		private void				InitEventPoint()
		{
			// Scans the EventPoint layer row by row: player start and end keep the last tile
			// found, and enemy and event tiles are appended at the current table counts. Each
			// event point gets a cell-sized box and the next serial number, and afterwards
			// even-numbered event points are paired with odd ones.
			float			chipW;
			Vector2					posWork = s_Work_Vector2_1;

			CMapData.CHeader		header = m_MapData.GetHeader();
			CMapData.CLayerData		layer_event = m_MapData.GetLayerData()[(int)MapLayerType.EventPoint];

			// チップサイズ
			chipW = ( header.m_ChipSizeW << 1 );

			// その他のテーブル
			for ( int y = 0; y < header.m_ChipNumH; y++ )
			{
				for ( int x = 0; x < header.m_ChipNumW; x++ )
				{
					MapTileType	type = layer_event.m_MapTileType[y, x];
					if ( type == MapTileType.Invalid )
					{
						continue;
					}

					posWork.x  = x * chipW + (chipW * 0.5f);
					posWork.y  = y * chipW + (chipW * 0.5f);

					switch( type )
					{
					case MapTileType.PlayerStart:
						{
							m_PlayerPos_Start.x  = posWork.x;
							m_PlayerPos_Start.y  = posWork.y;
						}
						break;
					case MapTileType.PlayerEnd:
						{
							m_PlayerPos_End.x  = posWork.x;
							m_PlayerPos_End.y  = posWork.y;
						}
						break;
					case MapTileType.Enemy1:
					case MapTileType.Enemy2:
						{
							// The number is the tile type's offset from Enemy1, so Enemy1 gives 0.
							int no = (int)type - (int)MapTileType.Enemy1;

							m_EnemyPointData[m_EnemyPointDataNum].m_No = no;
							m_EnemyPointData[m_EnemyPointDataNum].m_Pos.x = posWork.x;
							m_EnemyPointData[m_EnemyPointDataNum].m_Pos.y = posWork.y;
							m_EnemyPointDataNum++;
						}
						break;
					case MapTileType.Event1:
					case MapTileType.Event2:
					case MapTileType.Event3:
					case MapTileType.Event4:
					case MapTileType.Event5:
					case MapTileType.Event6:
					case MapTileType.Event7:
					case MapTileType.Event8:
						{
							int no = 0;
							switch( type )
							{
							case MapTileType.Event1:
								no = 0;
								break;
							case MapTileType.Event2:
								no = 1;
								break;
							case MapTileType.Event3:
								no = 2;
								break;
							case MapTileType.Event4:
								no = 3;
								break;
							case MapTileType.Event5:
								no = 4;
								break;
							case MapTileType.Event6:
								no = 5;
								break;
							case MapTileType.Event7:
								no = 6;
								break;
							case MapTileType.Event8:
								no = 7;
								break;
							}

							m_EventPointData[m_EventPointDataNum].m_No = no;
							m_EventPointData[m_EventPointDataNum].m_SerialNo = m_EventPointSerialCount;
							m_EventPointData[m_EventPointDataNum].m_ConnectNo = -1;
							m_EventPointData[m_EventPointDataNum].m_Box.x = x * chipW;
							m_EventPointData[m_EventPointDataNum].m_Box.y = y * chipW;
							m_EventPointData[m_EventPointDataNum].m_Box.w = chipW;
							m_EventPointData[m_EventPointDataNum].m_Box.h = chipW;
							m_EventPointData[m_EventPointDataNum].m_Box.Calc();
							m_EventPointDataNum++;
							m_EventPointSerialCount++;
						}
						break;

					}
				}
			}

			// 接続
			if ( m_EventPointDataNum > 0 )
			{
				// Each even-numbered point (0, 2, 4, 6) is linked to one still unpaired point
				// numbered one higher, chosen with Utility.RAND_BS among the candidates, and each
				// stores the other's serial in m_ConnectNo. Two Event1 and two Event2 points form
				// two random one-to-one pairs, and a third Event2 point would stay at -1.
				int NO_NUM = 16;
				// Holds candidate table indices, so the candidates for one number must not exceed
				// its 16 slots.
				int[] noTable = new int[NO_NUM];		// とりあえず、16ポイント
				for ( int i = 0; i < m_EventPointDataNum; i++ )
				{
					// Odd numbers are only ever targets, never sources, and points already paired
					// are skipped below.
					if ( ( m_EventPointData[i].m_No % 2 ) == 1 )
					{
						continue;
					}

					if ( m_EventPointData[i].m_ConnectNo != -1 )
					{
						continue;
					}

					// "No＋１"に対応するイベントポイントが存在する
					int noTarget = m_EventPointData[i].m_No + 1;
					int numTarget = 0;
					for ( int n = 0; n < m_EventPointDataNum; n++ )
					{
						if ( i != n && m_EventPointData[n].m_No == noTarget && m_EventPointData[n].m_ConnectNo == -1 )
						{
							noTable[numTarget] = n;
							numTarget++;
						}
					}
					if( numTarget > 0 )
					{
						int idx = Utility.RAND_BS( 0, numTarget );
						EventPointData src = m_EventPointData[i];
						EventPointData dst = m_EventPointData[noTable[idx]];
						src.m_ConnectNo = dst.m_SerialNo;
						dst.m_ConnectNo = src.m_SerialNo;
					}
				}
			}
		}

		/// <summary>
		/// Clears the point tables for reuse: positions, numbers and boxes are reset and both
		/// counts set to zero. Serial and connect numbers are left as they are; InitEventPoint
		/// writes both again for every entry it fills.
		/// </summary>
		private void				ExitEventPoint()
		{
			m_PlayerPos_Start.x		= 0.0f;
			m_PlayerPos_Start.y		= 0.0f;

			m_PlayerPos_End.x		= 0.0f;
			m_PlayerPos_End.y		= 0.0f;

			for ( int i = 0; i < m_EnemyPointData.Length; i++ )
			{
				m_EnemyPointData[i].m_No		= -1;
				m_EnemyPointData[i].m_Pos.x		=  0.0f;
				m_EnemyPointData[i].m_Pos.y		=  0.0f;
			}
			m_EnemyPointDataNum					=  0;

			for ( int i = 0; i < m_EventPointData.Length; i++ )
			{
				m_EventPointData[i].m_No		= -1;
				m_EventPointData[i].m_Box.Clear();
			}
			m_EventPointDataNum					=  0;
		}

		/// <summary>
		/// Shared scratch values; Vector2 and Vector3 are structs, so locals assigned from these
		/// are copies.
		/// </summary>
		static private Vector2		s_Work_Vector2_1 = new Vector2();
		static private Vector3		s_Work_Vector3_1 = new Vector3();

		// マップ衝突判定用ワーク
		static private CBox			s_Work_Box1 = new CBox();
		static private CBox			s_Work_Box2 = new CBox();
		static private CCircle		s_Work_Circle = new CCircle();
		static private CCapsule		s_Work_Capsule1 = new CCapsule();
		static private CCapsule		s_Work_Capsule2 = new CCapsule();
		/// <summary>
		/// Per-cell direction ranking scratch for the object overload of CheckCollision, paired
		/// with s_LengthTable.
		/// </summary>
		static private MapColDir[]	s_ColDirTable = new MapColDir[4];
		static private float[]		s_LengthTable = new float[4] { 0.0f, 0.0f, 0.0f, 0.0f };
		/// <summary>
		/// Output of CreateIndexTable, shared by all instances and overwritten on each call; its
		/// 512 slots cap how many cells a single query sorts.
		/// </summary>
		static private int[]		s_IndexTable = new int[512];

		// インスタンス
		static private CMap			s_Instance = null;
	}
}
