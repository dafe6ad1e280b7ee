/*
 * Keeps a fixed pool of sprites and a table of sprite lists, one per SpriteListId slot, each with
 * the texture or texture handle and resource category it was created with. OnInit must run before
 * any other member, because the pools and slots are created there. Callers get a free sprite
 * through a round-robin search, reset it with OnStart and attach it to a list. Each frame,
 * OnUpdate advances every pooled sprite, and OnRender asks each list to draw and totals the count.
 * Lists are removed by id, category, handle or texture, and the single shared instance is reached
 * through the static accessors.
 */
using UnityEngine;
using System;
namespace Telvefen.Lib
{
	public class CSpriteMan {
		// -------------------------------------
		// 定数
		// -------------------------------------
		public const int SPR_LIST_NUM = 128;			// スプライトリストの最大数
		/// <summary>
		/// Sizes the simple pool that OnInit builds; GetUsableSprite_Simple checks at most this
		/// many slots before giving up with null.
		/// </summary>
		public const int SPR_SMP_NUM = 7168;			// Simpleスプライトの最大数
		public const int SPR_TRL_NUM = 64;			// Trailスプライトの最大数
		public const int SPR_PLY_NUM = 64;			// Polygonスプライトの最大数

		// -------------------------------------
		// 構造体定義
		// -------------------------------------
		// リストデータ
		class SpriteListData : IDisposable {
			public CSpriteList		m_SprList = null;	// スプライトリスト
			public int				m_ResCtg = -1;		// 使用リソースカテゴリ
			public int				m_hTex = -1;		// テクスチャハンドル
			public Texture2D		m_Tex = null;		// テクスチャ

			public SpriteListData() {
			}

			/// <summary>
			/// Shuts the list down through OnExit and puts every key back to its empty value.
			/// </summary>
			public void Dispose() {
				if(m_SprList != null) {
					m_SprList.OnExit();
					m_SprList = null;
				}
				m_ResCtg = -1;
				m_hTex = -1;
				m_Tex = null;
			}
		};

		// -------------------------------------
		// メンバ変数
		// -------------------------------------
		private SpriteListData[]	m_List;				// リスト配列
		private CSpriteSimple [ ]	m_Spr_Smp;			// シンプルスプライト配列
		/// <summary>
		/// Slot where the next free-sprite search starts; it is moved just past the last slot
		/// handed out, so searches rotate through the pool.
		/// </summary>
		private int					m_SearchIndex_Smp = 0;	// 空きシンプルスプライト探索開始位置
		private CSpriteTrail [ ]	m_Spr_Trl;			// トレイルスプライト配列
		private int					m_SearchIndex_Trl = 0;	// 空きトレイルスプライト探索開始位置
		private int					m_DrawSpriteNum;	// 描画したスプライトの総数
		private bool				m_bInit = false;	// レンダラー管理用初期化済みフラグ
		// -------------------------------------
		// 静的メンバ変数
		// -------------------------------------
		static private CSpriteMan	s_Instance = null;



		// =====================================
		// メンバ関数
		// =====================================



		// コンストラクタ
		public CSpriteMan() {
		}

		// 初期化処理
		public void OnInit() {

			int			i;

			// リストデータ配列
			m_List = new SpriteListData[48];
			for(i = 0; i < m_List.Length; i++) {
				m_List[i] = null;
			}
			// シンプルスプライト作成
			m_Spr_Smp = new CSpriteSimple[SPR_SMP_NUM];
			// Every sprite object is built here once and afterwards only reused, handed out by the
			// free-slot search.
			for(i = 0; i < m_Spr_Smp.Length; i++) {
				m_Spr_Smp[i] = new CSpriteSimple();
			}
			// 軌跡付きスプライト作成
			m_Spr_Trl = new CSpriteTrail[SPR_TRL_NUM];
			for(i = 0; i < m_Spr_Trl.Length; i++) {
				m_Spr_Trl[i] = new CSpriteTrail(SPR_TRL_NUM);
			}
			// 初期化済みフラグオン
			m_bInit = true;
		}

		// 終了処理
		public void OnExit() {

			// Returns early before OnInit or on a second call; the lists in m_List are not touched
			// here and are released through the Delete methods.
			if(!m_bInit) {
				return;
			}

			int			i;
			// シンプルスプライト削除
			if(m_Spr_Smp != null) {
				for(i = 0; i < m_Spr_Smp.Length; i++) {
					m_Spr_Smp[i] = null;
				}
				m_Spr_Smp = null;
			}

			// 軌跡付きスプライト削除
			if(m_Spr_Trl != null) {
				for(i = 0; i < m_Spr_Trl.Length; i++) {
					m_Spr_Trl[i] = null;
				}
				m_Spr_Trl = null;
			}

			// 初期化済みフラグオフ
			m_bInit = false;
		}

		// メイン処理
		public void OnUpdate() {

			int		i;
			int		num;

			// Every pooled sprite is updated, used or not; CSpriteSimple.OnUpdate returns at once
			// for a sprite not in use.
			num = m_Spr_Smp.Length;
			for(i = 0; i < num; i++) {
				m_Spr_Smp[i].OnUpdate();
			}

			num = m_Spr_Trl.Length;
			for(i = 0; i < num; i++) {
				m_Spr_Trl[i].OnUpdate();
			}
		}

		// 描画処理
		public void OnRender() {
			
			int		i;

			// 描画スプライト数初期化
			m_DrawSpriteNum = 0;

			// 各レンダラーの描画処理
			for(i = 0; i < m_List.Length; i++) {
				if(m_List[i] != null) {
					// Each list's OnRender returns how many sprites it drew, and the counts are
					// summed over the slots in order.
					m_DrawSpriteNum += m_List[i].m_SprList.OnRender(true);
				}
			}
		}

		// スプライトリストの描画データをクリアする
		public void ClearSpriteRenderList() {
			int		i;

			for(i = 0; i < m_List.Length; i++) {
				if(m_List[i] != null) {
					m_List[i].m_SprList.ClearSpriteRenderList();
				}
			}
		}
		// スプライトリスト作成
		public void CreateSpriteList(int ctg, SpriteListId sl_id, CCameraMan.Type c_type, CSpriteList.Type type, string filename, int num_spr) {
			int			hTex = -1;
			// An empty file name skips the lookup and leaves the handle at -1.
			if(filename.Length > 0) {
				hTex = CTextureMan.GetInstance().GetTexHandleFromFileName(filename);
			}
			CreateSpriteList(ctg, sl_id, c_type, type, hTex, num_spr);
		}
		// ( テクスチャ指定 )
		public void CreateSpriteList(int ctg, SpriteListId sl_id, CCameraMan.Type c_type, CSpriteList.Type type, int hTex, int num_spr ) {

			CSpriteList		list = new CSpriteList();
			// Depth comes from the id through CalcPosZFromSpriteListId, so the same id always gets
			// the same z.
			list.OnInit(sl_id, c_type, type, hTex, num_spr, CalcPosZFromSpriteListId(sl_id));
			SpriteListData	list_data = new SpriteListData();
			list_data.m_SprList = list;
			list_data.m_ResCtg = ctg;
			list_data.m_hTex = hTex;

			// Stored at the slot equal to the id, which is where GetSpriteListFromSpriteListId and
			// DeleteSpriteList look.
			m_List[(int)sl_id] = list_data;
		}
		// ( 外部読みテクスチャの指定 )
		public void CreateSpriteList(int ctg, SpriteListId sl_id, CCameraMan.Type c_type, CSpriteList.Type type, Texture2D tex, int num_spr) {

			CSpriteList		list = new CSpriteList();
			list.OnInit(sl_id, c_type, type, tex, num_spr, CalcPosZFromSpriteListId(sl_id));
			SpriteListData	list_data = new SpriteListData();
			list_data.m_SprList = list;
			list_data.m_ResCtg = ctg;
			// Texture-based lists keep m_hTex at -1 and are matched through m_Tex.
			list_data.m_Tex = tex;

			m_List[(int)sl_id] = list_data;
		}

		// スプライトリスト作成
		public void CreateSpriteListBg(int ctg, SpriteListId sl_id, CCameraMan.Type c_type, CSpriteList.Type type, Texture2D tex, int num_spr) {

			// Same slot and key handling as the Texture2D overload, but the stored list is a
			// CSpriteListBg, held through the CSpriteList field.
			CSpriteListBg		list = new CSpriteListBg();
			list.OnInit(sl_id, c_type, type, tex, num_spr, CalcPosZFromSpriteListId(sl_id));
			SpriteListData	list_data = new SpriteListData();
			list_data.m_SprList = list;
			list_data.m_ResCtg = ctg;
			list_data.m_Tex = tex;

			m_List[(int)sl_id] = list_data;
		}

		// スプライトリスト削除
		public void DeleteSpriteList(SpriteListId sl_id) {
			if(m_List[(int)sl_id] != null) {
				// Dispose runs OnExit on the list before the slot is cleared; an empty slot is
				// ignored.
				m_List[(int)sl_id].Dispose();
				m_List[(int)sl_id] = null;
			}
		}

		// スプライトリストの削除 ( リソースカテゴリから )
		public void DeleteSpriteListFromResCtg(int ctg) {

			int		i;

			for(i = 0; i < m_List.Length; i++) {
				// Every list tagged with this category is removed, so one call can clear several
				// slots.
				if(m_List[i] != null && m_List[i].m_ResCtg == ctg) {
					m_List[i].Dispose();
					m_List[i] = null;
				}
			}
		}

		// スプライトリストの削除 ( テクスチャハンドルから )
		public void DeleteSpriteListFromTexHandle(int hTex) {

			int		i;

			for(i = 0; i < m_List.Length; i++) {
				// Lists created from a Texture2D keep m_hTex at -1, so passing -1 removes those as
				// well.
				if(m_List[i] != null && m_List[i].m_hTex == hTex) {
					m_List[i].Dispose();
					m_List[i] = null;
				}
			}
		}

		// スプライトリストの削除 ( テクスチャから )
		public void DeleteSpriteListFromTex(Texture2D tex) {

			int		i;

			for(i = 0; i < m_List.Length; i++) {
				// Lists created from a handle keep m_Tex null, so passing null removes those as
				// well.
				if(m_List[i] != null && m_List[i].m_Tex == tex) {
					m_List[i].Dispose();
					m_List[i] = null;
				}
			}
		}

		// 使用可能なシンプルスプライトを取得 ( テクスチャから )
		public CSpriteSimple GetUsableSimpleFromTex(Texture2D tex, int idx) {

			// The free sprite is taken first; if the list lookup then fails, the sprite is
			// returned without OnStart and without a list.
			CSpriteSimple	sprite = GetUsableSprite_Simple();
			if(sprite != null) {
				CSpriteList list = GetSpriteListFromTex(tex, idx);
				if(list != null) {
					// OnStart resets the sprite before the list is attached, and the list must be
					// in place before any texture-coordinate setter, since those read the list's
					// texture size.
					sprite.OnStart();
					sprite.SetSpriteList(list);
				}
			}
			return sprite;
		}
		public CSpriteSimple GetUsableSimpleFromTex(Texture2D tex) {
			return GetUsableSimpleFromTex(tex, 0);
		}

		// 使用可能なシンプルスプライトを取得 ( スプライトリストIDから )
		public CSpriteSimple GetUsableSimpleFromSpriteListId(SpriteListId sl_id) {

			CSpriteSimple	sprite = GetUsableSprite_Simple();
			if(sprite != null) {
				CSpriteList list = GetSpriteListFromSpriteListId(sl_id);
				if(list != null) {
					sprite.OnStart();
					sprite.SetSpriteList(sl_id);
				}
			}
			return sprite;
		}

		// 使用可能なトレイルスプライトを取得 ( スプライトリストIDから )
		public CSpriteTrail GetUsableTrailFromSpriteListId(SpriteListId sl_id) {

			CSpriteTrail	sprite = GetUsableSprite_Trail();
			if(sprite != null) {
				CSpriteList list = GetSpriteListFromSpriteListId(sl_id);
				if(list != null) {
					sprite.OnStart();
					sprite.SetSpriteList(sl_id);
				}
			}
			return sprite;
		}

		// 使用可能なシンプルスプライトを取得 (スプライトリストIDとスプライトIDから)
		public CSpriteSimple GetUsableSimpleFromSpriteListId(SpriteListId sl_id, SpriteDataId sd_id) {
			// Sprite-data settings come after the list is attached, because SetFromSpriteDataId
			// sets texture coordinates and those are divided by the attached list's texture size.
			CSpriteSimple	sprite = this.GetUsableSimpleFromSpriteListId(sl_id);
			// Returns null if the simple pool is exhausted.
			if(sprite != null) {
				sprite.SetFromSpriteDataId(sd_id);
			}
			return sprite;
		}

		// 使用可能なスプライトを取得 (スプライトIDから)
		public CSpriteSimple GetUsableSimpleFromSpriteDataId(SpriteDataId sd_id) {
			// An unknown data id returns null before any sprite is taken from the pool.
			CDBSpriteData	sprData = CDBParam.GetSpriteData(sd_id);
			if(sprData == null) {
				return null;
			}

			// A null sprite from an exhausted pool is returned as is.
			return this.GetUsableSimpleFromSpriteListId(sprData.m_SprListId, sd_id);
		}

		// 使用可能なトレイルスプライトを取得 (スプライトIDから)
		public CSpriteTrail GetUsableTrailFromSpriteDataId(SpriteDataId sd_id) {
			CDBSpriteData	sprData = CDBParam.GetSpriteData(sd_id);
			if(sprData == null) {
				return null;
			}

			// Only the list id is taken from the sprite data; unlike the simple variant, no
			// sprite-data settings are applied to the trail.
			return GetUsableTrailFromSpriteListId(sprData.m_SprListId);
		}

		// スプライトリスト取得 ( テクスチャハンドルから )
		public CSpriteList	GetSpriteListFromTexHandle(int hTex, int idx) {

			int		i;
			int		num = 0;

			// Matches are counted in slot order and idx picks the nth one. With matching lists in
			// slots 3 and 7, idx 0 returns slot 3's list and idx 1 returns slot 7's; any larger
			// idx gives null.
			for(i = 0; i < m_List.Length; i++) {
				if(m_List[i] != null &&m_List[i].m_hTex == hTex) {
					if(idx == num) {
						return m_List[i].m_SprList;
					}
					num++;
				}
			}
			return null;
		}

		// スプライトリスト取得 ( テクスチャから )
		public CSpriteList GetSpriteListFromTex(Texture2D tex, int idx) {

			int		i;
			int		num = 0;

			// Same nth-match rule as the handle lookup, comparing Texture2D references.
			for(i = 0; i < m_List.Length; i++) {
				if(m_List[i] != null && m_List[i].m_Tex == tex) {
					if(idx == num) {
						return m_List[i].m_SprList;
					}
					num++;
				}
			}
			return null;
		}

		// スプライトリストを取得 ( スプライトリストIDから )
		public CSpriteList GetSpriteListFromSpriteListId(SpriteListId slid) {
			if(m_List[(int)slid] != null) {
				return m_List[(int)slid].m_SprList;
			}
			return null;
		}

		// 使用可能なシンプルスプライトの数を取得
		public int GetUsableSpriteNum_Simple() {

			int		num = 0;
			int		i;

			// Scans the whole pool on each call, all 7168 slots.
			for(i = 0; i < m_Spr_Smp.Length; i++) {
				if(!m_Spr_Smp[i].IsUsed()) {
					num++;
				}
			}
			return num;
		}

		// 使用可能な軌跡スプライトの数を取得
		public int GetUsableSpriteNum_Trail() {

			int		num = 0;
			int		i;

			for(i = 0; i < m_Spr_Trl.Length; i++) {
				if(!m_Spr_Trl[i].IsUsed()) {
					num++;
				}
			}
			return num;
		}

		// 描画したスプライトの総数を取得
		public int GetRenderSpriteNum() {
			return m_DrawSpriteNum;
		}

		// スプライトリストIDを指定して、このIDに属するスプライトの数を取得
		public int GetSpriteNum(SpriteListId slid) {
			CSpriteList		list = GetSpriteListFromSpriteListId(slid);
			if(list != null) {
				return list.GetSpriteNum();
			}
			return 0;
		}

		// スプライトリストIDを指定して、描画したスプライトの数を取得
		public int GetRenderSpriteNum(SpriteListId slid) {
			CSpriteList		list = GetSpriteListFromSpriteListId(slid);
			if(list != null) {
				return list.GetRenderSpriteNum();
			}
			return 0;
		}


		// 使用可能なシンプルスプライトの取得
		private CSpriteSimple GetUsableSprite_Simple() {

			// Round-robin search: it starts at the saved index, wraps at the end and checks each
			// slot at most once.
			int		index = m_SearchIndex_Smp;
			int		i;

			CSpriteSimple	sprite = null;

			for(i = 0; i < m_Spr_Smp.Length; i++) {

				// 使われていたら
				if(m_Spr_Smp[index].IsUsed()) {
					index++;
					if(index >= m_Spr_Smp.Length) {
						index = 0;
					}
				}
				// 空いていたら
				else {
					sprite = m_Spr_Smp[index];

					// The next search starts just past this slot, so a freed slot near the start
					// is reused only after the search wraps. Handing out slot 7167 sets the start
					// back to 0.
					m_SearchIndex_Smp = index + 1;
					if(m_SearchIndex_Smp >= m_Spr_Smp.Length) {
						m_SearchIndex_Smp = 0;
					}

					break;
				}
			}

			// Null here means that every slot was in use.
			return sprite;
		}

		// 使用可能な軌跡スプライトの取得
		private CSpriteTrail GetUsableSprite_Trail() {

			// Same round-robin search as the simple pool, over the trail pool.
			int		index = m_SearchIndex_Trl;
			int		i;

			CSpriteTrail	sprite = null;

			for(i = 0; i < m_Spr_Trl.Length; i++) {

				// 使われていたら次へ
				if(m_Spr_Trl[index].IsUsed()) {
					index++;
					if(index >= m_Spr_Trl.Length) {
						index = 0;
					}
				}
				// 空いていたら
				else {
					sprite = m_Spr_Trl[index];

					m_SearchIndex_Trl = index + 1;
					if(m_SearchIndex_Trl >= m_Spr_Trl.Length) {
						m_SearchIndex_Trl = 0;
					}

					break;
				}
			}

			return sprite;
		}
		
		// spritelistidから表示のZ感度を作る
		private float CalcPosZFromSpriteListId(SpriteListId sl_id) {
			// Each id step moves 0.05 further below -2, so id 0 gives -2.00 and id 10 gives -2.50.
			return -2.00f - ((int)sl_id * 0.05f);
		}

		// =====================================
		// 静的メンバ関数
		// =====================================

		// インスタンス生成
		static public void CreateInstance() {
			// Replaces any stored instance; OnInit still has to be called on the new one before
			// use.
			s_Instance = new CSpriteMan();
		}

		// インスタンス存在チェック
		static public bool IsExistInstance() {
			return s_Instance != null;
		}

		// インスタンス取得
		static public CSpriteMan GetInstance() {
			return s_Instance;
		}


	}
}
