/*
 * Pools game objects by type and drives their per-frame lifecycle, collision dispatch and
 * depth-sorted drawing. Each type owns three intrusive lists: stock holds idle pooled objects, new
 * holds objects taken from stock but not yet started, and main holds running objects. Objects move
 * from stock to new (AddObjectOnly), from new to main (OnUpdate), and back to stock (end of
 * OnUpdate or RemoveObjectFromObjectType). OnInit must run before GetInstance returns this
 * manager, and CreateStockList must fill a type's stock before AddObject can return anything for
 * it. The query helpers that return a CObjectArray all hand back one shared static array, so a
 * result is only valid until the next such call.
 */
using System;
using UnityEngine;

using Telvefen.Lib;

namespace Telvefen
{
	public class CObjectMan
	{
		/// <summary>
		/// Capacity of the render array. The total number of main-list objects across all types
		/// must not exceed this, since OnRender writes into the array without growing it.
		/// </summary>
		public const int RENDER_LIST_NUM = 1024;

		/// <summary>
		/// Indexed by (int)ObjectType, one entry per type from 0 up to ObjectType.Num - 1.
		/// </summary>
		private CObjectListData[] m_ObjListData;
		private CTask m_ParentTask;
		private CObject[] m_RenderList;
		private int m_RenderListNum;

		public int m_RenderCount;
		/// <summary>
		/// Set by OnUpdate to the number of objects that ended this frame and were still reported
		/// as referenced after the release pass.
		/// </summary>
		public int m_ReleaseReferenceWaitObjNum;
		public int m_OutputCount = -1;

		public CObjectMan()
		{
			// One list set per type; CreateStockList later fills each stock list and records its
			// size.
			m_ObjListData = new CObjectListData[(int)ObjectType.Num];
			for (int i = 0; i < m_ObjListData.Length; i++ )
			{
				m_ObjListData[i] = new CObjectListData();
				m_ObjListData[i].m_List = new CObjectList();
				m_ObjListData[i].m_List_New = new CObjectList();
				m_ObjListData[i].m_List_Stock = new CObjectList();
			}

			m_RenderList = new CObject[RENDER_LIST_NUM];
			for (int i = 0; i < m_RenderList.Length; i++ )
			{
				m_RenderList[i] = null;
			}

			// Shared result buffer for the array-returning queries. Being static, it is shared by
			// every manager instance and cleared again on every such query.
			s_ObjectAllay = new CObjectArray(64);
		}

		// -------------------------------

		private static Vector2 s_Work_Vec2_1 = new Vector2();
		private static Vector3 s_Work_Vec3_1 = new Vector3();
		private static Vector3 s_Work_Vec3_2 = new Vector3();

		private static CObjectArray s_ObjectAllay = null;

		// -------------------------------

		public void OnInit()
		{
			// GetInstance returns null until this runs, and again after OnExit.
			s_Instance = this;
		}

		public void OnExit()
		{
			// Ends every running object and returns it to stock before the lists are discarded.
			for (int i = 0; i < (int)ObjectType.Num; i++ )
			{
				RemoveObjectFromObjectType((ObjectType)i);
			}

			for (int i = 0; i < m_RenderList.Length; i++)
			{
				m_RenderList[i] = null;
			}
			m_RenderListNum = 0;

			// After this the list data is gone, so no other method of this instance may be called.
			for (int i = 0; i < m_ObjListData.Length; i++)
			{
				m_ObjListData[i].m_List = null;
				m_ObjListData[i].m_List_New = null;
				m_ObjListData[i].m_List_Stock = null;
				m_ObjListData[i] = null;
			}

			s_Instance = null;
		}

		public void OnUpdate()
		{
			// Rebuilt from zero each frame in the main-to-stock phase at the end of this method.
			m_ReleaseReferenceWaitObjNum = 0;

			CObject obj;
			CObject end;
			CObject next;
			CObjectList objlist;
			CObjectList objlist_new;
			CObjectList objlist_stock;

			// new -> main
			for (int index = 0; index < m_ObjListData.Length; index++)
			{
				objlist_new = m_ObjListData[index].m_List_New;

				// The loop below handles its first element before any end test, so it needs at
				// least one object; otherwise begin() would be the end sentinel.
				if (objlist_new.GetNum() > 0)
				{
					objlist = m_ObjListData[index].m_List;

					obj = objlist_new.begin();
					end = objlist_new.end();

					for(;;)
					{
						// next is captured before obj may be unlinked, because moving obj to the
						// main list changes its m_Next. Stopping when next reaches the sentinel
						// keeps the walk inside the new list.
						next = obj.m_Next;

						// While a start delay is pending the object stays in the new list and only
						// gets OnUpdateDelay. Once it reports no delay it moves to the main list
						// and gets OnStart, so in this same frame it also takes part in every
						// later phase.
						if(obj.IsStartDelay())
						{ // 遅延呼出
							obj.OnUpdateDelay();
						} else {
							objlist_new.RemoveObject(obj);
							objlist.AddObject(obj);
	
							obj.OnStart();
						}

						if(next == end) break;
						obj = next;
					}
				}
			}

			// 更新前処理
			for (int index = 0; index < m_ObjListData.Length; index++)
			{
				// Each phase walks every type in ObjectType order before the next phase starts.
				// All objects therefore finish OnUpdatePre before any UpdateMoveLast, and all
				// moves are done before collisions are tested.
				objlist = m_ObjListData[index].m_List;
				end = objlist.end();
				for (obj = objlist.begin(); obj != end; obj = obj.m_Next)
				{
					obj.OnUpdatePre();
				}
			}

			// 移動直後処理
			for (int index = 0; index < m_ObjListData.Length; index++)
			{
				objlist = m_ObjListData[index].m_List;
				end = objlist.end();
				for (obj = objlist.begin(); obj != end; obj = obj.m_Next)
				{
					obj.UpdateMoveLast();
				}
			}

			// 与ダメージチェック
			CheckCollision_DamageVsDamage(
				ObjectType.Player, ObjectForce.Invalid,
				ObjectType.Item, ObjectForce.Invalid,
				false);

			// Player bullets are tested against enemies, enemy bullets, generators and map
			// objects, each with validity checks on. The player-vs-item test just before passes
			// false, so neither side's damage-validity flag is consulted there.
			CheckCollision_AttackVsDamage(
				ObjectType.Bullet, ObjectForce.Player,
				ObjectType.Enemy, ObjectForce.Invalid,
				true);
			CheckCollision_AttackVsDamage(
				ObjectType.Bullet, ObjectForce.Player,
				ObjectType.Bullet, ObjectForce.Enemy,
				true);
			CheckCollision_AttackVsDamage(
				ObjectType.Bullet, ObjectForce.Player,
				ObjectType.Generator, ObjectForce.Invalid,
				true);
			CheckCollision_AttackVsDamage(
				ObjectType.Bullet, ObjectForce.Player,
				ObjectType.MapObject, ObjectForce.Invalid,
				true);

			// Body contact: enemies and, below, generators act as obj1 and damage the player as
			// obj2. DamageVsDamage stops scanning for an obj1 once a hit has ended it.
			CheckCollision_DamageVsDamage(
				ObjectType.Enemy, ObjectForce.Invalid,
				ObjectType.Player, ObjectForce.Invalid,
				true);

			// Enemy bullets against the player, filtered by ObjectForce.Enemy on the bullet side.
			CheckCollision_AttackVsDamage(
				ObjectType.Bullet, ObjectForce.Enemy,
				ObjectType.Player, ObjectForce.Invalid,
				true);

			CheckCollision_DamageVsDamage(
				ObjectType.Generator, ObjectForce.Invalid,
				ObjectType.Player, ObjectForce.Invalid,
				true);

			// マップ判定
			CMap map = CMap.GetInstance();
			// Map tests run only when a map instance exists. Passing 0 as the check bits lets
			// CheckCollision_Map derive them per object from its ground-collision flag, while the
			// player, enemy and item passes give Both|Ground explicitly. The enemy pass also
			// filters on ObjectForce.Enemy, and the player and enemy passes skip the map-validity
			// check.
			if (map != null)
			{
				CheckCollision_Map(
					ObjectType.Player, ObjectForce.Invalid,
					false, 
					(uint)MapCheckBit.Both | (uint)MapCheckBit.Ground);
				CheckCollision_Map(
					ObjectType.Bullet, ObjectForce.Player,
					true, 
					0);

				CheckCollision_Map(
					ObjectType.Enemy, ObjectForce.Enemy,
					false, 
					(uint)MapCheckBit.Both | (uint)MapCheckBit.Ground);
				CheckCollision_Map(
					ObjectType.Bullet, ObjectForce.Enemy,
					true, 
					0);
				CheckCollision_Map(
					ObjectType.Item, ObjectForce.Invalid,
					true, 
					(uint)MapCheckBit.Both | (uint)MapCheckBit.Ground);
			}

			// 更新処理
			for (int index = 0; index < m_ObjListData.Length; index++)
			{
				// OnUpdatePost runs after the map pass has applied its SetPosDiff corrections.
				objlist = m_ObjListData[index].m_List;
				end = objlist.end();
				for (obj = objlist.begin(); obj != end; obj = obj.m_Next)
				{
					obj.OnUpdatePost();
				}
			}

			// main -> delete
			for (int index = 0; index < m_ObjListData.Length; index++)
			{
				// Empty lists are skipped because the loop below processes begin() before testing
				// for the end.
				objlist = m_ObjListData[index].m_List;

				if (objlist.GetNum() > 0)
				{
					objlist_stock = m_ObjListData[index].m_List_Stock;

					obj = objlist.begin();
					end = objlist.end();

					for (;;)
					{
						next = obj.m_Next;
						// Ended objects get OnExit, have every other object's reference to them
						// released, pass Check, and return to stock. next was taken first because
						// RemoveObject relinks obj.
						if (obj.IsEnd())
						{
							obj.OnExit();
							if (obj.GetReferenceCount() > 0 || obj.GetReferencedCount() > 0)
							{
								ReleaseReferenceAll(obj);
							}
							obj.Check();
							objlist.RemoveObject(obj);
							objlist_stock.AddObject(obj);
						}

						// This runs after the move to stock. It counts objects that ended this
						// frame yet still report a referenced count above zero after
						// ReleaseReferenceAll.
						if (obj.IsEnd() && obj.GetReferencedCount() > 0)
						{
							m_ReleaseReferenceWaitObjNum++;
						}

						if (next == end) break;
						obj = next;
					}
				}
			}
		}

		public void OnRender()
		{
			m_RenderCount = 0;
			m_RenderListNum = 0;

			CObject obj;
			CObject end;
			CObjectList objlist;

			// Flattens all main lists into the fixed array, type by type.
			for (int index = 0; index < m_ObjListData.Length; index++)
			{
				objlist = m_ObjListData[index].m_List;
				for (end = objlist.end(), obj = objlist.begin(); obj != end; obj = obj.m_Next)
				{
					m_RenderList[m_RenderListNum] = obj;
					m_RenderListNum++;
				}
			}

			// ソーティング
			int key1, key2;
			CObject obj_swap;
			int key_swap;
			// Exchange sort into ascending GetSortKey order, so lower keys draw first; key1 always
			// holds the key currently at slot i. Example: keys 3,1,2: at i=0 the 3 and 1 swap,
			// giving 1,3,2; at i=1 the 3 and 2 swap, giving 1,2,3. Equal keys are never swapped
			// directly, but earlier swaps can still reorder them, so ties have no guaranteed
			// order. Cost grows with the square of the count.
			for (int i = 0; i < m_RenderListNum - 1; i++)
			{
				key1 = m_RenderList[i].GetSortKey();

				for (int j = i + 1; j < m_RenderListNum; j++ )
				{
					key2 = m_RenderList[j].GetSortKey();
					if (key1 > key2)
					{
						obj_swap = m_RenderList[i];
						m_RenderList[i] = m_RenderList[j];
						m_RenderList[j] = obj_swap;

						key_swap = key1;
						key1 = key2;
						key2 = key_swap;
					}
				}
			}

			for (int i = 0; i < m_RenderListNum; i++)
			{
				m_RenderList[i].OnRender();
				// Slots are cleared after drawing, so the array holds no object references between
				// frames.
				m_RenderList[i] = null;
			}

			m_RenderListNum = 0;
		}

		/// <summary>
		/// Ends and pools every object except those of type Player, then resets the player found by
		/// GetPlayer. That player, sub ID 0 in the main list, must exist, because the result is
		/// used without a null check.
		/// </summary>
		public void Reset()
		{
			for (int i = 0; i < (int)ObjectType.Num; i++ )
			{
				if (i != (int)ObjectType.Player)
				{
					RemoveObjectFromObjectType((ObjectType)i);
				}
			}

			CObject_Player player = GetPlayer();
			player.Reset();
		}

		// -------------------------------

		public void CreateStockList(ObjectType type, int num)
		{
			// Builds num new objects of the concrete class for the type and appends them to the
			// stock list.
			CObject obj = null;
			CObjectList objlist_stock = m_ObjListData[(int)type].m_List_Stock;

			for (int i = 0; i < num; i++)
			{
				switch (type)
				{
				case ObjectType.Player: obj = new CObject_Player(); break;
				case ObjectType.Npc: obj = new CObject_Npc(); break;
				case ObjectType.Enemy: obj = new CObject_Enemy(); break;
				case ObjectType.Bullet: obj = new CObject_Bullet(); break;
				case ObjectType.Item: obj = new CObject_Item(); break;
				case ObjectType.Effect: obj = new CObject_Effect(); break;
				case ObjectType.Generator: obj = new CObject_Generator(); break;
				case ObjectType.MapObject: obj = new CObject_MapObject(); break;
				}
				objlist_stock.push_back(obj);
			}

			// m_StockMax is set to num, not added to it. GetObjectNum subtracts the current stock
			// size from this value.
			m_ObjListData[(int)type].m_StockMax = num;
		}

		public CObject AddObject(ObjectType type, ObjectId obj_id, int pri, float delay = 0.0f)
		{
			// A sub ID of -1 is passed for objects that take none.
			return AddObject(type, obj_id, -1, pri, delay);
		}

		public CObject AddObject(ObjectType type, ObjectId obj_id, int sub_id, int pri, float delay)
		{
			// Null when the type's stock is empty. The object and sub IDs are set before OnInit,
			// so OnInit sees them, and priority and start delay are applied after it. The object
			// waits in the new list until OnUpdate promotes it.
			CObject obj = AddObjectOnly(type);
			if (obj != null)
			{
				obj.SetObjectId(obj_id);
				obj.SetSubID(sub_id);
				obj.OnInit();
				obj.SetPriority(pri);
				obj.SetStartDelay(delay);
			}

			return obj;
		}

		public CObject_Item AddItem(ItemId item_id, int pri, float delay)
		{
			// The cast relies on the Item stock holding CObject_Item instances, which
			// CreateStockList provides. Otherwise this mirrors AddObject, using the fixed
			// ITEM_COMMON object ID plus the item ID.
			CObject_Item obj = (CObject_Item)AddObjectOnly(ObjectType.Item);
			if (obj != null)
			{
				obj.SetObjectId(ObjectId.ITEM_COMMON);
				obj.SetItemId(item_id);
				obj.OnInit();
				obj.SetPriority(pri);
				obj.SetStartDelay(delay);
			}

			return obj;
		}

		public CObject_Effect AddEffect(EffectId effect_id, int pri, float delay = 0)
		{
			// The effect ID travels as the sub ID, so GetObjectNumFromObjectSubID and
			// GetObjectFromSubID can find effects by it.
			return (CObject_Effect)AddObject(ObjectType.Effect, ObjectId.EFFECT_COMMON, (int)effect_id, pri, delay);
		}

		public void RemoveObjectFromObjectType(ObjectType type)
		{
			RemoveObjectFromObjectType(type, ObjectSubType.Invalid);
		}

		/// <summary>
		/// Only the main list is walked, so objects still in the new list are left alone. Matching
		/// objects, or all of them when sub_type is Invalid, are unlinked, ended with Abort, given
		/// OnExit and pooled. No reference release happens here, unlike the end-of-frame path in
		/// OnUpdate.
		/// </summary>
		public void RemoveObjectFromObjectType(ObjectType type, ObjectSubType sub_type)
		{
			CObject obj;
			CObject end;
			CObject next;
			CObjectList objlist;
			CObjectList objlist_stock;

			objlist = m_ObjListData[(int)type].m_List;

			if (objlist.GetNum() > 0)
			{
				objlist_stock = m_ObjListData[(int)type].m_List_Stock;

				obj = objlist.begin();
				end = objlist.end();

				for(;;)
				{
					next = obj.m_Next;

					if (sub_type == ObjectSubType.Invalid || sub_type == obj.GetObjectSubType())
					{
						objlist.RemoveObject(obj);
						obj.End(CObject.EndType.Abort);
						obj.OnExit();
						objlist_stock.AddObject(obj);
					}

					if (next == end) break;
					obj = next;
				}
			}
		}

		public int GetObjectNum(ObjectType type)
		{
			int stock;
			int stock_max;
			int num;

			stock = GetStockNum(type);
			stock_max = GetStockNumMax(type);
			// Counts objects out of stock, whether in the new or main list. Example: 32 created
			// with 29 in stock gives 3.
			num = stock_max - stock;

			return num;
		}

		public int GetStockNum(ObjectType type)
		{
			return m_ObjListData[(int)type].m_List_Stock.GetNum();
		}

		public int GetStockNumMax(ObjectType type)
		{
			return m_ObjListData[(int)type].m_StockMax;
		}

		public CObject GetObjectFromIndex(ObjectType type, int index)
		{
			// index counts main-list objects only, from 0; an index at or beyond that count yields
			// null.
			int cnt = 0;
			CObject obj_get = null;
			CObject obj;

			CObjectList objlist = m_ObjListData[(int)type].m_List;
			obj = objlist.begin();
			for (; obj != objlist.end(); obj = obj.m_Next)
			{
				if (cnt == index)
				{
					obj_get = obj;
					break;
				}
				cnt++;
			}

			return obj_get;
		}

		public int GetObjectNumFromObjectSubType(ObjectType type, ObjectSubType sub_type)
		{
			int cnt = 0;
			CObject obj;

			CObjectList objlist = m_ObjListData[(int)type].m_List;
			obj = objlist.begin();
			for (; obj != objlist.end(); obj = obj.m_Next)
			{
				if (obj.GetObjectSubType() == sub_type)
				{
					cnt++;
				}
			}

			return cnt;
		}

		public int GetObjectNumFromObjectSubID(ObjectType type, int sub_id)
		{
			int cnt = 0;
			CObject obj;

			CObjectList objlist = m_ObjListData[(int)type].m_List;
			obj = objlist.begin();
			for (; obj != objlist.end(); obj = obj.m_Next)
			{
				if (obj.GetSubID() == sub_id)
				{
					cnt++;
				}
			}

			return cnt;
		}

		public CObject GetObjectFromSerialNo(int sereal_no)
		{
			CObject obj;
			CObject end;
			CObjectList objlist;

			// Searches the new and main lists of each type, in type order. Pooled objects in stock
			// are never matched.
			for (int i = 0; i < m_ObjListData.Length; i++)
			{
				objlist = m_ObjListData[i].m_List_New;
				end = objlist.end();
				for (obj = objlist.begin(); obj != end; obj = obj.m_Next)
				{
					if (obj.GetSerialNo() == sereal_no)
					{
						return obj;
					}
				}

				objlist = m_ObjListData[i].m_List;
				end = objlist.end();
				for (obj = objlist.begin(); obj != end; obj = obj.m_Next)
				{
					if (obj.GetSerialNo() == sereal_no)
					{
						return obj;
					}
				}
			}

			return null;
		}

		public bool IsExistObject(int sereal_no)
		{
			return (GetObjectFromSerialNo(sereal_no) != null) ? true : false;
		}

		public CObject_Player GetPlayer()
		{
			// The player is the Player-type main-list object with sub ID 0; the result is null if
			// none is running.
			return (CObject_Player)GetObjectFromSubID(ObjectType.Player, 0);
		}

		public CObject_Player GetPlayer(CObject obj, float angle)
		{
			Vector3 dir_obj;
			Vector3 dir_player = s_Work_Vec3_1;
			CObject_Player player = GetPlayer();

			if (player != null)
			{
				dir_obj = obj.GetMoveDirVector();
				Telvefen.Lib.Math.Vector3.GetDirectionVector(ref dir_player, obj.GetPos(), player.GetPos());
				float rad = Telvefen.Lib.Math.Vector3.GetVectorAngleLightRad(dir_obj, dir_player);
				// rad is compared directly with angle, so angle must be in the unit
				// GetVectorAngleLightRad returns. The player is returned only when it lies within
				// that angle of obj's movement direction.
				if (rad <= angle)
				{
					return player;
				}
			}

			return null;
		}

		/// <summary>
		/// idx counts only objects of the matching sub type, so idx 1 returns the second match.
		/// </summary>
		public CObject GetObjectFromObjectSubType(ObjectType type, ObjectSubType sub_type, int idx)
		{
			int cnt = 0;
			CObject obj;
			CObjectList objlist = m_ObjListData[(int)type].m_List;
			obj = objlist.begin();
			for (; obj != objlist.end(); obj = obj.m_Next)
			{
				if (obj.GetObjectSubType() == sub_type)
				{
					if (idx == cnt)
					{
						return obj;
					}
					cnt++;
				}
			}

			return null;
		}

		public CObject GetObjectFromSubID(ObjectType type, int sub_id)
		{
			CObject obj = null;
			CObject end;
			CObjectList objlist = m_ObjListData[(int)type].m_List;
			end = objlist.end();
			for (obj = objlist.begin(); obj != end; obj = obj.m_Next)
			{
				if (obj.GetSubID() == sub_id)
				{
					return obj;
				}
			}
			return null;
		}

		public CObject GetNearObject(ObjectType type, CObject obj, float angle, float distance, uint colChkBit)
		{
			return GetNearObject(type, ObjectType.Invalid, obj, angle, distance, colChkBit);
		}

		/// <summary>
		/// Uses obj's position and facing direction, with the larger of its map-collision width and
		/// height as the line-of-sight width.
		/// </summary>
		public CObject GetNearObject(ObjectType type1, ObjectType type2, CObject obj, float angle, float distance, uint colChkBit)
		{
			CDBObjectData data = obj.GetObjectData();
			return GetNearObject(type1, type2,
				obj, obj.GetPos(), obj.GetDirVector(),
				angle, distance,
				(float)Mathf.Max((int)data.m_ColMapW, (int)data.m_ColMapH),
				colChkBit);
		}

		public CObject GetNearObject(ObjectType type1, ObjectType type2,
			UnityEngine.Vector3 pos, float distance, float col_size,
			uint colChkBit)
		{
			// Passing no object, a zero direction and 360 degrees turns off self-exclusion and the
			// cone test. This makes it a plain nearest-within-radius search around pos.
			return GetNearObject(type1, type2, null,
				pos, Telvefen.Lib.Work.Vector3.GetZero(),
				360.0f, distance, col_size,
				colChkBit);
		}

		public CObject GetNearObject(ObjectType type1, ObjectType type2,
			CObject obj, Vector3 pos, Vector3 dir, 
			float angle, float distance, float col_size,
			uint colChkBit)
		{
			CMap map = CMap.GetInstance();
			if (map == null) return null;

			// angle is in degrees; 360 or more disables the cone test below.
			float rad_angle = Lib.Utility.DegToRad(angle);
			float dist, dist_get;
			// Distances are compared squared to avoid square roots. dist_get starts at distance²
			// and shrinks to each accepted candidate's distance, so later candidates must be at
			// least as close. An equal distance still replaces, so among ties the last one scanned
			// wins. Example: distance 10 gives 100; a target at offset (6,8) scores 100 and is
			// accepted, then one at (3,4) scoring 25 replaces it.
			dist_get = dist = (distance * distance);
			Vector2 dir2 = s_Work_Vec2_1;
			Vector3 dir3 = s_Work_Vec3_1;
			Vector3 pos1 = pos;
			Vector3 pos2;
			CObject found_obj = null;
			CObject tmp_obj = null;
			CObject end;
			float dot;
			CObjectList objlist;

			// type1
			objlist = m_ObjListData[(int)type1].m_List;
			end = objlist.end();
			tmp_obj = objlist.begin();
			for (; tmp_obj != end; tmp_obj = tmp_obj.m_Next)
			{
				// Skips the searcher itself and any object that is ending or dead.
				if (tmp_obj == obj) continue;
				if (tmp_obj.IsEnd()) continue;
				if (tmp_obj.IsDead()) continue;

				pos2 = tmp_obj.GetPos();
				dir3.x = pos2.x - pos1.x;
				dir3.y = pos2.y - pos1.y;
				// z is zeroed, so distance and the cone test are measured in the XY plane.
				dir3.z = 0;
				dist = dir3.sqrMagnitude;
				if(dist > dist_get) continue;

				if (angle < 360.0f)
				{
					Telvefen.Lib.Math.Vector2.GetDirectionVector(ref dir2, pos1, pos2);
					// The angle between the search direction and the offset to the target.
					// float.MaxValue marks an angle that could not be computed; other values pass
					// through AdjustRadian before the test against ±rad_angle.
					dot = Telvefen.Lib.Math.Vector3.GetVectorAngleRad(dir, dir3);
					if(dot == float.MaxValue)
					{
						continue;
					}
					dot = Telvefen.Lib.Utility.AdjustRadian(dot);
					if(-rad_angle > dot || dot > rad_angle)
					{
						continue;
					}
				}

				// A blocked line from pos1 to pos2, of width col_size and using map bits
				// colChkBit, rejects the target. The out value overwrites dir3, which is rebuilt
				// for the next candidate.
				if(map.CheckThroughCollision(out dir3, pos1, pos2, 
					col_size, 
					colChkBit))
				{
					continue;
				}

				found_obj = tmp_obj;
				dist_get = dist;
			}

			// type2
			if (type2 != ObjectType.Invalid)
			{
				// The second type continues from the same dist_get, so the result is the nearest
				// over both types.
				objlist = m_ObjListData[(int)type2].m_List;
				end = objlist.end();
				tmp_obj = objlist.begin();
				for (; tmp_obj != end; tmp_obj = tmp_obj.m_Next)
				{
					if (tmp_obj == obj) continue;
					if (tmp_obj.IsEnd()) continue;
					if (tmp_obj.IsDead()) continue;

					pos2 = tmp_obj.GetPos();
					dir3.x = pos2.x - pos1.x;
					dir3.y = pos2.y - pos1.y;
					dir3.z = 0;
					dist = dir3.sqrMagnitude;
					if (dist > dist_get) continue;

					if (angle < 360.0f)
					{
						Telvefen.Lib.Math.Vector3.GetDirectionVector(ref dir3, pos1, pos2);
						dot = Telvefen.Lib.Math.Vector3.GetVectorAngleRad(dir, dir3);
						if(dot == float.MaxValue)
						{
							continue;
						}
						dot = Telvefen.Lib.Utility.AdjustRadian(dot);
						if (-rad_angle > dot || dot > rad_angle)
						{
							continue;
						}
					}

					if (map.CheckThroughCollision(out dir3, pos1, pos2, col_size, colChkBit))
					{
						continue;
					}

					found_obj = tmp_obj;
					dist_get = dist;
				}
			}

			return found_obj;
		}

		public CObjectArray GetNearObjectsAllay(ObjectType type, CObject obj, float distance, uint colChkBit)
		{
			CDBObjectData data = obj.GetObjectData();
			return GetNearObjectsAllay(type, ObjectType.Invalid,
				obj, obj.GetPos(), distance, 
				(float)Mathf.Max((int)data.m_ColMapW, (int)data.m_ColMapH),
				colChkBit);
		}

		/// <summary>
		/// Applies the same distance and line-of-sight filters as GetNearObject, but without the
		/// dead check or cone, and collects every qualifying object. Returns null when there is no
		/// map.
		/// </summary>
		public CObjectArray GetNearObjectsAllay(ObjectType type1, ObjectType type2, CObject obj, Vector3 pos, float distance, float col_size, uint colChkBit)
		{
			CMap map = CMap.GetInstance();
			if (map == null) return null;

			float dist_get = distance * distance;
			float dist;
			Vector2 dir2 = s_Work_Vec2_1;
			Vector3 dir3 = s_Work_Vec3_1;
			Vector3 pos1 = pos;
			Vector3 pos2;
			CObject tmp_obj = null;
			CObject end;
			CObjectList objlist;

			// ObjectArray初期化
			CObjectArray ary = s_ObjectAllay;
			// The returned array is the shared static buffer. Clearing it here overwrites any
			// earlier result from this method or GetObjectArrayFromObjectSubType.
			ary.Clear();

			// type1
			objlist = m_ObjListData[(int)type1].m_List;
			end = objlist.end();
			tmp_obj = objlist.begin();
			for (; tmp_obj != end; tmp_obj = tmp_obj.m_Next)
			{
				if (tmp_obj == obj) continue;
				if (tmp_obj.IsEnd()) continue;

				pos2 = tmp_obj.GetPos();
				dir2.x = pos2.x - pos1.x;
				dir2.y = pos2.y - pos1.y;
				dist = dir2.sqrMagnitude;
				if (dist > dist_get) continue;

				if (map.CheckThroughCollision(out dir3, pos1, pos2, col_size, colChkBit))
				{
					continue;
				}

				ary.AddObject(tmp_obj);
			}

			// type2
			if (type2 != ObjectType.Invalid)
			{
				objlist = m_ObjListData[(int)type2].m_List;
				end = objlist.end();
				tmp_obj = objlist.begin();
				for (; tmp_obj != end; tmp_obj = tmp_obj.m_Next)
				{
					if (tmp_obj == obj) continue;
					if (tmp_obj.IsEnd()) continue;

					pos2 = tmp_obj.GetPos();
					dir2.x = pos2.x - pos1.x;
					dir2.y = pos2.y - pos1.y;
					dist = dir2.sqrMagnitude;
					if (dist > dist_get) continue;

					if (map.CheckThroughCollision(out dir3, pos1, pos2, col_size, colChkBit))
					{
						continue;
					}

					ary.AddObject(tmp_obj);
				}
			}

			return ary;
		}

		/// <summary>
		/// For each object of the type, takes the angle between that object's own movement
		/// direction and the direction from obj to it, skipping those beyond rad. The first
		/// qualifying object for which RAND_BS(0, 100) gives 50 or more is returned at once. If
		/// none does, the first qualifying object is used, and null if nothing qualifies. Ended
		/// objects are not filtered out.
		/// </summary>
		public CObject GetRandomObject(ObjectType type, CObject obj, float rad)
		{
			float dot;
			Vector3 dir;
			Vector3 dir_work = s_Work_Vec3_1;
			CObject tmp_obj = null;
			CObject found_obj = null;
			CObject firstfound_obj = null;
			CObject end;
			CObjectList objlist = m_ObjListData[(int)type].m_List;

			end = objlist.end();
			tmp_obj = objlist.begin();
			for (; tmp_obj != end; tmp_obj = tmp_obj.m_Next)
			{
				dir = tmp_obj.GetMoveDirVector();
				Telvefen.Lib.Math.Vector3.GetDirectionVector(ref dir_work, obj.GetPos(), tmp_obj.GetPos());
				dot = Telvefen.Lib.Math.Vector3.GetVectorAngleLightRad(dir, dir_work);

				if (dot > rad) continue;
				if (firstfound_obj == null)
				{
					firstfound_obj = tmp_obj;
				}

				float num = Utility.RAND_BS(0, 100);
				if (num >= 50.0f)
				{
					found_obj = tmp_obj;
					break;
				}
			}

			if (found_obj == null)
			{
				found_obj = firstfound_obj;
			}

			return found_obj;
		}

		public CObjectArray GetObjectArrayFromObjectSubType(ObjectType type, ObjectSubType sub_type)
		{
			CObjectList objlist = m_ObjListData[(int)type].m_List;
			CObject obj = null;
			CObject end = objlist.end();

			// ObjectArray初期化
			CObjectArray ary = s_ObjectAllay;
			// Shared static buffer again, cleared before filling.
			ary.Clear();

			obj = objlist.begin();
			for (; obj != end; obj = obj.m_Next)
			{
				if (obj.GetObjectSubType() == sub_type)
				{
					ary.AddObject(obj);
				}
			}

			return ary;
		}

		/// <summary>
		/// Asks every other object in the new and main lists of all types to drop its reference to
		/// obj; stock objects are not visited. Returns at once when obj has neither references nor
		/// referrers.
		/// </summary>
		public void ReleaseReferenceAll(CObject obj)
		{
			if (obj.GetReferencedCount() == 0 && obj.GetReferenceCount() == 0)
			{
				return;
			}

			CObject tmp;
			CObject end;
			CObjectList objlist;

			for (int i = 0; i < m_ObjListData.Length; i++ )
			{
				// loop
				objlist = m_ObjListData[i].m_List_New;
				end = objlist.end();
				for (tmp = objlist.begin(); tmp != end; tmp = tmp.m_Next)
				{
					if(tmp != obj)
					{
						tmp.ReleaseReference(obj);
					}
				}

				objlist = m_ObjListData[i].m_List;
				end = objlist.end();
				for (tmp = objlist.begin(); tmp != end; tmp = tmp.m_Next)
				{
					if(tmp != obj)
					{
						tmp.ReleaseReference(obj);
					}
				}
			}
		}

		/// <summary>
		/// Applies to every main-list object of the type, ended or not. Each gets SetCharaDir(Down)
		/// and then StartBound with the given power, gravity rate and count.
		/// </summary>
		public void StartTurnOverAction(ObjectType type, float bound_power, float gravity_rate, int bound_num)
		{
			CObjectList objlist = m_ObjListData[(int)type].m_List;
			CObject tmp_obj = null;
			CObject end = objlist.end();

			tmp_obj = objlist.begin();
			for (; tmp_obj != end; tmp_obj = tmp_obj.m_Next)
			{
				tmp_obj.SetCharaDir(CharaDir.Down, true);
				tmp_obj.StartBound(bound_power, gravity_rate, bound_num);
			}
		}

		/// <summary>
		/// Delivers ev_id to every main-list object of the type, with obj passed along and 0 as the
		/// third argument. Objects still in the new list do not receive it.
		/// </summary>
		public void SendEvent(ObjectType type, ObjectEventId ev_id, CObject obj)
		{
			CObjectList objlist = m_ObjListData[(int)type].m_List;
			CObject tmp_obj = null;
			CObject end = objlist.end();

			tmp_obj = objlist.begin();
			for (; tmp_obj != end; tmp_obj = tmp_obj.m_Next)
			{
				tmp_obj.ProcEvent(ev_id, obj, 0);
			}
		}

		public CObject_Item DropItemSimple(Vector3 pos, ObjectId obj_id, ItemId item_id, int range, bool bRndPos)
		{
			float x = 0;
			float y = 0;
			CObject_Item dropItem = null;

			// Random launch: a radius comes from RAND_MM(range/2, range) and a random angle
			// rotates the unit vector (1,0). Both components are truncated to int and halved to
			// give the move vector. Example: range 10, radius 8 and angle 0 give speed (8,0) and
			// move vector (4,0). Without bRndPos, or with range 0 or less, the item does not move.
			if(bRndPos)
			{
				int spdX = 0;
				int spdY = 0;
				if (range > 0)
				{
					// Integer truncation: range 5 gives min 2.
					int min = (int)((float)(range) * 0.5f);
					int max = range;

					float range_x = (float)(Utility.RAND_MM(min, max));
					float angle_x = Utility.RAND_F_BS(0, 360.0f);
					Vector2 tmp_vec2 = Telvefen.Lib.Work.Vector2.work1;

					tmp_vec2.x = 1.0f;
					tmp_vec2.y = 0.0f;
					Telvefen.Lib.Math.Vector2.Rotate(ref tmp_vec2, Utility.DegToRad(angle_x));
					Telvefen.Lib.Math.Vector2.Normalize(ref tmp_vec2);

					spdX = (int)(tmp_vec2.x * range_x);
					spdY = (int)(tmp_vec2.y * range_x);
				}
				x = (float)(spdX) * 0.5f;
				y = (float)(spdY) * 0.5f;
			}

			// A valid item ID goes through AddItem; otherwise obj_id is used with AddObject. Both
			// use priority 1000 and no delay, and both yield null when the Item stock is empty.
			if (item_id != ItemId.Invalid)
			{
				dropItem = AddItem(item_id, 1000, 0.0f);
			}
			else
			{
				dropItem = (CObject_Item)AddObject(ObjectType.Item, obj_id, 1000, 0.0f);
			}

			if (dropItem != null)
			{
				dropItem.SetPos(pos.x, pos.y);
				dropItem.SetMoveVector(x, y);
			}

			return dropItem;
		}

		public CObject_Item DropItemEnemy(Vector3 pos, ItemId item_id, int range, bool bRndPos)
		{
			// The item choice depends on the current map and difficulty from play data. A null
			// result from ItemUtility means nothing drops and null is returned.
			CPlayData pdata = CPlayData.GetInstance();
			MapId mapId = pdata.GetMapId();
			DifficultyType diffType = pdata.GetDifficultyType();
			CItemData item_data = ItemUtility.GetEnemyDropItem(item_id, mapId, diffType);

			if (item_data == null)
			{
				return null;
			}

			CObject_Item dropItem = DropItemSimple(
				pos, 
				ObjectId.ITEM_COMMON,
				item_data.GetItemId(),
				range,
				bRndPos);

			if (dropItem != null)
			{
				// The item data is attached after DropItemSimple returns, so after OnInit has
				// already run.
				dropItem.SetItemData(item_data);
			}

			return dropItem;
		}

		public CObject_Item DropItemMap(Vector3 pos, int range, bool bRndPos, ItemDropType dropType, DropItemLv dlLv)
		{
			// Same flow as DropItemEnemy, but the item is chosen by drop type and level through
			// GetMapDropItem.
			CPlayData pdata = CPlayData.GetInstance();
			MapId mapId = pdata.GetMapId();
			DifficultyType diffType = pdata.GetDifficultyType();
			CItemData item_data = ItemUtility.GetMapDropItem(mapId, diffType, dropType, dlLv);

			if (item_data == null)
			{
				return null;
			}

			CObject_Item dropItem = DropItemSimple(
				pos,
				ObjectId.ITEM_COMMON,
				item_data.GetItemId(),
				range,
				bRndPos);

			if (dropItem != null)
			{
				dropItem.SetItemData(item_data);
			}

			return dropItem;
		}

		/// <summary>
		/// Same flow as DropItemMap, with the item coming from GetMapExDropItem.
		/// </summary>
		public CObject_Item DropExItemMap(Vector3 pos, int range, bool bRndPos, ItemDropType dropType, DropItemLv diLv)
		{
			CPlayData pdata = CPlayData.GetInstance();
			MapId mapId = pdata.GetMapId();
			DifficultyType diffType = pdata.GetDifficultyType();
			CItemData item_data = ItemUtility.GetMapExDropItem(mapId, diffType, dropType, diLv);

			if (item_data == null)
			{
				return null;
			}

			CObject_Item dropItem = DropItemSimple(
				pos,
				ObjectId.ITEM_COMMON,
				item_data.GetItemId(),
				range,
				bRndPos);

			if (dropItem != null)
			{
				dropItem.SetItemData(item_data);
			}

			return dropItem;
		}

		// -------------------------------

		private static CObjectMan s_Instance = null;

		/// <summary>
		/// Null before OnInit and after OnExit.
		/// </summary>
		public static CObjectMan GetInstance()
		{
			return s_Instance;
		}

		// -------------------------------

		public void SetParentTask(CTask task)
		{
			// Only stored and returned by GetParentTask.
			m_ParentTask = task;
		}

		public CTask GetParentTask()
		{
			return m_ParentTask;
		}

		/// <summary>
		/// Holds the value from the most recent OnUpdate.
		/// </summary>
		public int GetReleaseReferenceWaitObjNum()
		{
			return m_ReleaseReferenceWaitObjNum;
		}

		/// <summary>
		/// Takes the head of the stock list and moves it to the new list without any
		/// initialisation; returns null when stock is empty. Callers other than AddObject and
		/// AddItem must set the object up themselves before OnUpdate promotes it and calls OnStart.
		/// </summary>
		public CObject AddObjectOnly(ObjectType type)
		{
			CObject obj = null;
			CObjectList objlist_stock = m_ObjListData[(int)type].m_List_Stock;
			CObjectList objlist_new = m_ObjListData[(int)type].m_List_New;

			if (objlist_stock.begin() != objlist_stock.end())
			{
				obj = objlist_stock.begin();
				objlist_stock.RemoveObject(obj);
				objlist_new.AddObject(obj);
			}

			return obj;
		}

		/// <summary>
		/// obj1 is the attacker, filtered by force and attack validity; obj2 is the target,
		/// filtered by end state, force, damage validity and IsAttackableObject. A force of Invalid
		/// means no force filter, and bCheckValid false drops both validity checks. On overlap the
		/// target receives damage before the attacker is notified. The scan then continues, so one
		/// attacker can hit several targets in a frame; ended attackers are not skipped.
		/// </summary>
		private void CheckCollision_AttackVsDamage(
			ObjectType type1, ObjectForce force1,
			ObjectType type2, ObjectForce force2,
			bool bCheckValid)
		{
			bool bObj1Force = (force1 != ObjectForce.Invalid);
			bool bObj2Force = (force2 != ObjectForce.Invalid);
			Vector3 vec = s_Work_Vec3_1;
			CObject obj1;
			CObject obj2;
			CObject end1;
			CObject end2;
			CObjectList objlist1 = null;
			CObjectList objlist2 = null;

			objlist1 = m_ObjListData[(int)type1].m_List;
			end1 = objlist1.end();
			objlist2 = m_ObjListData[(int)type2].m_List;
			end2 = objlist2.end();

			for (obj1 = objlist1.begin(); obj1 != end1; obj1 = obj1.m_Next)
			{
				if (bObj1Force && obj1.GetObjectForce() != force1)
				{
					continue;
				}
				if (bCheckValid && !obj1.IsValidColision_Attack())
				{
					continue;
				}

				CCollisionData col = obj1.GetCollision_Chara();
				for (obj2 = objlist2.begin(); obj2 != end2; obj2 = obj2.m_Next)
				{
					if (obj2.IsEnd()) continue;
					if (bObj2Force && obj2.GetObjectForce() != force2)
					{
						continue;
					}
					if (bCheckValid && !obj2.IsValidColision_Damage())
					{
						continue;
					}
					if (!obj1.IsAttackableObject(obj2))
					{
						continue;
					}

					if (obj2.CheckCollision_Chara(ref vec, col))
					{
						obj2.OnReceivedDamage(vec, obj1, obj1.GetAttackData());
						obj1.OnGivenDamage(vec, obj2, 
							obj1.GetAttackData(), 
							obj2.GetDamageData());
					}
				}
			}
		}

		/// <summary>
		/// Both sides must pass the damage-validity check, and ended objects on either side are
		/// skipped. Once a hit ends obj1, its inner scan stops, so it cannot hit further targets
		/// that frame.
		/// </summary>
		private void CheckCollision_DamageVsDamage(
			ObjectType type1, ObjectForce force1,
			ObjectType type2, ObjectForce force2,
			bool bCheckValid)
		{
			bool bObj1Force = (force1 != ObjectForce.Invalid);
			bool bObj2Force = (force2 != ObjectForce.Invalid);
			Vector3 vec = s_Work_Vec3_1;
			CObject obj1;
			CObject obj2;
			CObject end1;
			CObject end2;
			CObjectList objlist1 = null;
			CObjectList objlist2 = null;

			objlist1 = m_ObjListData[(int)type1].m_List;
			end1 = objlist1.end();
			objlist2 = m_ObjListData[(int)type2].m_List;
			end2 = objlist2.end();

			for (obj1 = objlist1.begin(); obj1 != end1; obj1 = obj1.m_Next) {
				if (obj1.IsEnd()) continue;
				if (bObj1Force && obj1.GetObjectForce() != force1)
				{
					continue;
				}
				if (bCheckValid && !obj1.IsValidColision_Damage())
				{
					continue;
				}
		
				CCollisionData col = obj1.GetCollision_Chara();
				for (obj2 = objlist2.begin(); obj2 != end2; obj2 = obj2.m_Next)
				{
					if (obj2.IsEnd()) continue;
					if (bObj2Force && obj2.GetObjectForce() != force2)
					{
						continue;
					}
					if (bCheckValid && !obj2.IsValidColision_Damage())
					{
						continue;
					}

					if (obj2.CheckCollision_Chara(ref vec, col))
					{
						obj2.OnReceivedDamage(vec, obj1, obj1.GetAttackData());
						obj1.OnGivenDamage(vec, obj2,
							obj1.GetAttackData(), obj2.GetDamageData());
						if (obj1.IsEnd())
						{
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Tests obj2's map collision against obj1's character collision shape; on a hit obj1 is
		/// shifted by vec and told through OnCollideMap. Unlike the other pair tests, ended obj2
		/// are not skipped.
		/// </summary>
		private void CheckCollision_DamageVsMap(
			ObjectType type1, ObjectForce force1,
			ObjectType type2, ObjectForce force2,
			bool bCheckValid)
		{
			bool bObj1Force = (force1 != ObjectForce.Invalid);
			bool bObj2Force = (force2 != ObjectForce.Invalid);
			Vector3 vec = s_Work_Vec3_1;
			CObject obj1;
			CObject obj2;
			CObject end1;
			CObject end2;
			CObjectList objlist1 = null;
			CObjectList objlist2 = null;

			objlist1 = m_ObjListData[(int)type1].m_List;
			end1 = objlist1.end();
			objlist2 = m_ObjListData[(int)type2].m_List;
			end2 = objlist2.end();

			for (obj1 = objlist1.begin(); obj1 != end1; obj1 = obj1.m_Next)
			{
				if (obj1.IsEnd()) continue;
				if (bObj1Force && obj1.GetObjectForce() != force1)
				{
					continue;
				}
				if (bCheckValid && !obj1.IsValidColision_Damage())
				{
					continue;
				}

				CCollisionData col = obj1.GetCollision_Chara();
				for (obj2 = objlist2.begin(); obj2 != end2; obj2 = obj2.m_Next)
				{
					if (bObj2Force && obj2.GetObjectForce() != force2)
					{
						continue;
					}
					if (bCheckValid && !obj2.IsValidColision_Damage())
					{
						continue;
					}

					if (obj2.CheckCollision_Map(ref vec, col))
					{
						obj1.SetPosDiff(vec);
						obj1.OnCollideMap(vec);
					}
				}
			}
		}

		private void CheckCollision_Map(ObjectType type, ObjectForce force, bool bCheckValid, uint colChkBit)
		{
			CMap map = CMap.GetInstance();
			if (map == null) return;

			bool bObjForce = (force != ObjectForce.Invalid);
			uint chkBit = colChkBit;
			Vector3 vec = s_Work_Vec3_1;
			CObject obj, end;
			CObjectList objlist = null;

			objlist = m_ObjListData[(int)type].m_List;
			for (end = objlist.end(), obj = objlist.begin(); obj != end; obj = obj.m_Next) {
				if (bObjForce && obj.GetObjectForce() != force)
				{
					continue;
				}
				if (bCheckValid && !obj.IsValidColision_Map())
				{
					continue;
				}
				// colChkBit 0 means the bits are chosen per object: Both|Ground when its data
				// enables ground collision, otherwise Both.
				if (colChkBit == 0)
				{
					if (obj.GetObjectData().m_bEnableGroundCollision)
					{
						chkBit = (uint)(MapCheckBit.Both | MapCheckBit.Ground);
					}
					else
					{
						chkBit = (uint)MapCheckBit.Both;
					}
				}

				CCollisionData col = obj.GetCollision_Map();
				float col_size;
				Vector3 pos_cur = obj.GetPos();
				Vector3 pos_prev = obj.GetPosPrev();
				CDBObjectData data = obj.GetObjectData();

				// An unmoved object has no sweep segment, so a previous position one
				// movement-direction step behind is built. If any component of the movement
				// direction is zero, the facing direction is used instead.
				if (pos_cur == pos_prev)
				{
					Vector3 dir_move = obj.GetMoveDirVector();
					if(dir_move.x == 0 || dir_move.y == 0 || dir_move.z == 0)
					{
						dir_move = obj.GetDirVector();
					}

					pos_prev = s_Work_Vec3_2;
					pos_prev.x = pos_cur.x - dir_move.x;
					pos_prev.y = pos_cur.y - dir_move.y;
				}

				// The sweep width is half the larger of the map-collision width and height, times
				// the base scale. Example: W 16, H 24 and scale 1 give 12.
				col_size = (data.m_ColMapW > data.m_ColMapH ? data.m_ColMapW : data.m_ColMapH);
				col_size *= data.m_BaseScale * 0.5f;

				if(map.CheckThroughCollision(out vec, pos_prev, pos_cur, 
					col_size, 
					chkBit))
				{
					Vector2 vec2 = s_Work_Vec2_1;
					vec2.x = pos_cur.x - pos_prev.x;
					vec2.y = pos_cur.y - pos_prev.y;
					Telvefen.Lib.Math.Vector2.Normalize(ref vec2);

					// vec from the sweep is used as a map position. The correction is that
					// position minus the current one, pulled back by col_size along the normalised
					// movement. Example: moving in +x with col_size 12, current x 100 and a hit at
					// x 90 give a correction of 90 - 100 - 12 = -22.
					vec.x = vec.x - pos_cur.x;
					vec.y = vec.y - pos_cur.y;
					vec.x = vec.x - (vec2.x * col_size);
					vec.y = vec.y - (vec2.y * col_size);

					obj.SetPosDiff(vec);
					obj.OnCollideMap(vec);
				}

				// The overlap test runs even after a sweep hit, so one object can get two
				// corrections and two OnCollideMap calls in a single pass.
				if (map.CheckCollision(ref vec, obj, col, chkBit))
				{
					obj.SetPosDiff(vec);
					obj.OnCollideMap(vec);
				}
			}

		}

		// -------------------------------

		private class CObjectListData
		{
			/// <summary>
			/// Holds the main, new and stock lists for one object type; m_StockMax is the count
			/// passed to the latest CreateStockList.
			/// </summary>
			public CObjectList m_List;
			public CObjectList m_List_New;
			public CObjectList m_List_Stock;
			public int m_StockMax;
		}
	}
}
