/*
 * Holds one player's whole game state: play timers, best results per stage and difficulty,
 * per-phase results for the current stage, progress, counters, skills, action slots, items, money,
 * shop flags, event variables, unlocks and achievement states. One instance is kept in a static
 * field and reached through GetInstance after CreateInstance. The C# constructor allocates
 * nothing, so Clear (or SetupNewGame, which calls it) must run before any array-backed member is
 * used. Stage, map and phase lookups depend on MapId values for one stage being contiguous,
 * starting at the stage's first phase. Result ranks and stage progress are compared by their enum
 * ordinals.
 */
using UnityEngine;

namespace Telvefen {
/*----------------------------------------------------------------------------*/
//!<  プレイデータクラス
/*----------------------------------------------------------------------------*/

// プレイデータクラス
public class CPlayData {



	/*--------------------------------------------------*/
	//! @name member variable
	//@{

	//! 時間データ
	private float		m_PlayTime_Total;			// トータルプレイ時間
	/// <summary>
	/// Area and phase timers both stop while m_bGamePause is set, but the total timer does not.
	/// </summary>
	private float		m_PlayTime_Area;			// エリアプレイ時間
	/// <summary>
	/// Reset at each map start by Clear_StartMap, while the area timer is reset only at stage
	/// start.
	/// </summary>
	private float		m_PlayTime_Phase;			// フェーズプレイ時間
	/// <summary>
	/// Active flags are read by AddPlayTime; they are switched on only by the matching request
	/// flag, never directly.
	/// </summary>
	private bool		m_bAddPlayTime_Total;		// トータルプレイ時間加算フラグ
	private bool		m_bAddPlayTime_Area;		// エリアプレイ時間加算フラグ
	private bool		m_bAddPlayTime_Phase;		// フェーズプレイ時間加算フラグ
	/// <summary>
	/// Request flags delay turning a timer on until the end of the next AddPlayTime call, so the
	/// frame that asks for timing adds no time.
	/// </summary>
	private bool		m_bRequestAddPlayTime_Total;	// トータルプレイ時間加算リクエストフラグ
	private bool		m_bRequestAddPlayTime_Area;		// エリアプレイ時間加算リクエストフラグ
	private bool		m_bRequestAddPlayTime_Phase;	// フェーズプレイ時間加算リクエストフラグ
	/// <summary>
	/// Sum of the limit times of the current map and the later phases of its stage, in the same
	/// units as m_PlayTime_Area; GetRestTime subtracts the area time from it.
	/// </summary>
	private float		m_TotalLimitTime;			// トータルリミット時間

	// セーブ用成績データ
	public class CSaveResultData {
		public ushort	m_RecordTime;				// 記録時間
		public ResultRank	m_ResultRank;			// ランク
	}

	/// <summary>
	/// Indexed [stage, difficulty]; every cell is created once in Constructor and reset in place by
	/// Clear, never replaced.
	/// </summary>
	private CSaveResultData[,]	m_SaveResultData;	// 成績データ

	// ステージごとに一時的！成績データ
	public class CTempResultData {
		public int		m_Time;						// クリアタイム
		public bool		m_bClear;					// クリア成否
		public bool		m_bOnRegularTime;			// 時間内成否
		public bool		m_bDestroyAllEnemy;			// 敵殲滅成否
	}

	/// <summary>
	/// Indexed by phase number within the current stage; eight slots, so the stage phase count read
	/// by GetStageResultRank must not exceed eight.
	/// </summary>
	private CTempResultData[]	m_TempResultData;	// 一時的！成績データ

	// プレイ情報
	private StageId		m_StageId;					// ステージID
	/// <summary>
	/// Default used until SetStageId or SetMapId runs; GetPhaseNo and Clear_StartStage read it.
	/// </summary>
	private MapId		m_MapId = MapId.S1A1P1;		// マップID
	private DifficultyType	m_DiffType;				// 難易度

	// カウンタ
	private int			m_EnemyDestroyCount;		// エネミー討伐数
	/// <summary>
	/// Running totals survive the per-map and per-stage clears and are passed to the achievement
	/// checks on each increment.
	/// </summary>
	private int			m_TotalEnemyDestroyCount;	// 累計エネミー討伐数
	private int			m_TreasureBoxOpenCount;		// 宝箱ゲット数
	private int			m_TotalTreasureBoxOpenCount;// 累計宝箱ゲット数
	private int			m_TotalHerbDropCount;		// 累計消費アイテムドロップ数

	// ステージ進行状態
	private StageId		m_StageProgress				// ステージ進行状態
							= StageId.Invalid;


	// ポーズ
	private bool		m_bGamePause;				// ゲームポーズ


	// イベント
	private bool		m_bEventSkip;				// イベントスキップモード

	// プレイヤー情報
	private CPlayerStatusData
						m_PlayerStatusData;			// プレイヤー状態データ
	private CPlayerActionData[]
						m_ActionData;				// プレイアクションデータ
	private bool[]		m_bAcquiredSkill;			// スキル取得状態

	// アイテム情報
	private CItemList	m_ItemList_Globe;			// アイテムリスト・オーブ＆ブレス
	private CItemList	m_ItemList_Stone;			// アイテムリスト・ジェム
	private int[]		m_ExpendItemHaveNum;		// 消費アイテム所持数
	private bool[]		m_bGetExpendItem;			// 消費アイテム取得フラグ
	private bool[]		m_bGetItemFlag;				// アイテム取得フラグ（一度でも取ったことがあるかどうか）
	private bool		m_bEnableAutoLockOn = true;	// 自動ロックオン有効／無効
	/// <summary>
	/// Only raised by AddItem, never lowered there; Clear puts it back to 1.
	/// </summary>
	private int			m_MaxStoneSlotNum = 1;		// 一番多数所有しているオーブ・ブレスの石スロット数
	/// <summary>
	/// Starts true, is set false by Clear and true again at the end of SetupNewGame;
	/// GetGameProgress reports NewGame while it holds.
	/// </summary>
	private bool		m_bNewGame = true;			// 新規ゲームかどうかフラグ

	// ショップ情報
	private bool[]		m_bNewShopLineupItem;		// ショップラインナップアイテム新着フラグ
	/// <summary>
	/// Shop lineup count remembered at save time; Clear sets it to the count valid at that moment.
	/// </summary>
	private int			m_SaveShopLineupNum;		// 販売アイテム数（セーブ用）

	// 所持金
	private int			m_Money;					// お金

	// イベント用変数データ
	private EventVariableValue[]
						m_EventVariable;			// 変数値

	// 解禁情報
	private bool[]		m_bUnlock;					// 解禁情報フラグ

	// その他情報
	private bool		m_bInit;					// データ初期化済みフラグ

	// アチーブメント情報
	private Lib.AchievementState[] 
						m_AchievementState;			// アチーブメントの達成・報酬取得状態

	//@}

	static private CPlayData	s_Instance = null;				// インスタンス

	//---------------------------------------------------------

	// コンストラクタ
	public CPlayData() {

	}


	// コンストラクタ
   	public void Constructor() {
		// 成績データ初期化
		m_SaveResultData	= new CSaveResultData[(int)StageId.Num, (int)DifficultyType.Num];
		// Allocates every array once; sizes come from the enum Num members and database record
		// counts, so an index cast from any of those enums must stay below Num.
		for (int i = 0; i < m_SaveResultData.GetLength(0); i++) {
			for (int k = 0; k < m_SaveResultData.GetLength(1); k++) {
				m_SaveResultData[i, k] = new CSaveResultData();
			}
		}
		// 一時的成績データ初期化
		m_TempResultData	= new CTempResultData[8];
		for (int i = 0; i < m_TempResultData.Length; i++) {
			m_TempResultData[i] = new CTempResultData();
		}
		// プレイヤー状態データ初期化
		m_PlayerStatusData	= new CPlayerStatusData();
		// プレイアクションデータ初期化
		m_ActionData	= new CPlayerActionData[(int)ActionGrade.Num];
		for (int i = 0; i < m_ActionData.Length; i++) {
			m_ActionData[i]	= new CPlayerActionData();
		}
		// スキル取得状態データ初期化
		m_bAcquiredSkill	= new bool[(int)SkillId.Num];
		for (int i = 0; i < m_bAcquiredSkill.Length; i++) {
			m_bAcquiredSkill[i]	= false;
		}
		// アイテム情報初期化
		m_ItemList_Globe		= new CItemList();
		m_ItemList_Stone		= new CItemList();
		// Seven consumable slots, indexed by ExpendItemId; GetItemKindNum also reports 7 for
		// consumables, so both sizes change together.
		m_ExpendItemHaveNum		= new int[7];
		m_bGetExpendItem		= new bool[7];
		// 158 is also the loop bound in IsCompleteItemType; any ItemId cast to int must stay below
		// it.
		m_bGetItemFlag			= new bool[158];

		// ショップ情報初期化
		m_bNewShopLineupItem	= new bool [11 * CDBParam.GetDatabaseRecordNum(CDBParam.Type.ShopData)];
		m_SaveShopLineupNum		= 0;

		// イベント用変数データ初期化
		m_EventVariable			= new EventVariableValue[(int)EventVariableId.Num];
		for (int i = 0; i < m_EventVariable.Length; i++) {
			m_EventVariable[i]	= EventVariableValue.None;
		}

		// 解禁情報初期化
		m_bUnlock				= new bool[(int)UnlockId.Num];
		for (int i = 0; i < m_bUnlock.Length; i++) {
			m_bUnlock[i]		= false;
		}

		// アチーブメント情報初期化
		m_AchievementState		= new Lib.AchievementState[(int)AchievementId.Num];
		for (int i = 0; i < m_AchievementState.Length; i++) {
			m_AchievementState[i]	= Lib.AchievementState.Lock;
		}

	}

	// プレイデータクリア
	public void Clear() {
		// Constructor runs only on the first Clear, so later clears reuse the same arrays and
		// objects and reset them in place.
		if (!m_bInit) {
			Constructor();
			m_bInit = true;
		}

		// プレイ位置をリセット
		SetStageProgress(StageId.S1A1);

		// 時間データリセット
		ClearPlayTimeAll();
		m_bAddPlayTime_Total		= false;
		m_bAddPlayTime_Area			= false;
		m_bAddPlayTime_Phase		= false;
		m_bRequestAddPlayTime_Total	= false;
		m_bRequestAddPlayTime_Area	= false;
		m_bRequestAddPlayTime_Phase	= false;
		m_TotalLimitTime			= 0f;

		// ステージの成績をクリア
		for (int i = 0; i < m_SaveResultData.GetLength(0); i++) {
			for (int k = 0; k < m_SaveResultData.GetLength(1); k++) {
				// ushort.MaxValue means no record yet; SetRecordTime keeps only a strictly smaller
				// time, so any real time replaces it.
				m_SaveResultData[i, k].m_RecordTime = ushort.MaxValue;
				// RankD is the reset value; IsPlayedStage and IsClearedStage both return false for
				// it.
				m_SaveResultData[i, k].m_ResultRank = ResultRank.RankD;
			}
		}

		// ステージの一時的成績をクリア
		ClearTempResultData();

		// スキル取得状態をリセット
		for (int i = 0; i < m_bAcquiredSkill.Length; i++) {
			m_bAcquiredSkill[i] = false;
		}
		// These four level-1 skills are the ones SetupNewGame assigns to grades G1 to G4, so they
		// must be marked acquired here.
		m_bAcquiredSkill[(int)SkillId.MagicRay_Lv1]		= true;
		m_bAcquiredSkill[(int)SkillId.FireBall_Lv1]		= true;
		m_bAcquiredSkill[(int)SkillId.IceNeedle_Lv1]	= true;
		m_bAcquiredSkill[(int)SkillId.ThunderBolt_Lv1]	= true;


		// アイテムリストをクリア
		m_ItemList_Globe.Clear();
		m_ItemList_Stone.Clear();
		for (int i = 0; i < m_ExpendItemHaveNum.Length; i++) {
			m_ExpendItemHaveNum[i]	= 0;
		}
		for (int i = 0; i < m_bGetExpendItem.Length; i++) {
			m_bGetExpendItem[i]		= false;
		}
		m_MaxStoneSlotNum			= 1;
		for (int i = 0; i < m_bGetItemFlag.Length; i++) {
			m_bGetItemFlag[i]		= false;
		}

		// ショップ情報クリア
		for (int i = 0; i < m_bNewShopLineupItem.Length; i++) {
			// Every shop lineup entry starts marked as new after a reset.
			m_bNewShopLineupItem[i]	= true;
		}
		// Snapshots the number of lineups valid now, which gives the later comparison against
		// GetShopLineupNum a base.
		m_SaveShopLineupNum			= GetShopLineupNum();

		// 所持金をゼロにする
		m_Money = 0;

		// カウンタクリア
		m_EnemyDestroyCount			= 0;
		// Totals are reset here only; Clear_StartMap and Clear_StartStage leave them alone.
		m_TotalEnemyDestroyCount	= 0;
		m_TreasureBoxOpenCount		= 0;
		m_TotalTreasureBoxOpenCount	= 0;
		m_TotalHerbDropCount		= 0;

		// ポーズを解除
		m_bGamePause	= false;

		// イベントスキップ設定を解除
		m_bEventSkip	= false;

		/* イベント用変数データクリア */
		for (int i = 0; i < m_EventVariable.Length; i++) {
			// Event variables go back to None, so no event boots until SetupNewGame or other code
			// sets EnableBoot.
			m_EventVariable[i]	= EventVariableValue.None;
		}

		/* 解禁情報クリア */
		for (int i = 0; i < m_bUnlock.Length; i++) {
			m_bUnlock[i]		= false;
		}

		/* 新規ゲームフラグを無効にする */
		m_bNewGame					= false;


		/* プレイヤーステータスクリア */
		m_PlayerStatusData.Clear();

		/* ステータス計算 */
		CalcPlayerParam();
	}

	// エリアのプレイデータをクリア
	public void Clear_StartStage() {
		/* プレイヤーステータス初期化 */
		ResetPlayerParam();

		// エリアプレイ時間をクリア
		ClearPlayTime_Area();

		// 制限時間をセットする
		SetTotalLimitTime(GetMapId());
		
		// ステージの一時的成績をクリア
		ClearTempResultData();

		// 消費アイテムドロップカウンタクリア
		ClearHerbDropCount();
	}

	// フェーズのプレイデータをクリア
	public void Clear_StartMap() {
		// エネミー討伐カウンタクリア
		ClearEnemyDestroyCount();

		// 宝箱ゲットカウンタをクリア
		ClearTreasureBoxOpenCount();

		// フェーズプレイ時間をクリア
		ClearPlayTime_Phase();
	}

	// プレイデータを新規ゲーム用にセットアップ
	public void SetupNewGame() {

		// クリア
		Clear();

		// プレイ位置をセット
		SetStageProgress(StageId.S1A1);

		// 初期装備をセット
		CItemData	work	= CItemData.GetWork();
		// The shared work item is cleared and given the starter globe before EquipGlobe takes it.
		CPlayerStatusData	player	= GetPlayerStatusData();
		work.Clear();
		work.SetItemId(ItemId.Globe_01_C);
		player.EquipGlobe(work);

		// プレイヤーアクションデータをセット
		SetActionType(ActionGrade.G1, ActionType.Square);
		SetSkillId(ActionGrade.G1, SkillId.MagicRay_Lv1);
		SetActionType(ActionGrade.G2, ActionType.Cross);
		SetSkillId(ActionGrade.G2, SkillId.FireBall_Lv1);
		SetActionType(ActionGrade.G3, ActionType.Triangle);
		SetSkillId(ActionGrade.G3, SkillId.IceNeedle_Lv1);
		SetActionType(ActionGrade.G4, ActionType.Circle);
		SetSkillId(ActionGrade.G4, SkillId.ThunderBolt_Lv1);

		// ハーブ3個追加
		CItemData	ei_herb	= new CItemData();
		ei_herb.SetItemId(ItemId.Expend_Herb);
		// Each AddItem call on a consumable adds one to its count, which is capped at 9, so three
		// calls give three herbs.
		for (int i = 0; i < 3; i++) {
			AddItem(ei_herb);
		}

		// お金追加
		AddMoney(300);

		// イベント起動判断用変数データをセット
		SetEventVariable(EventVariableId.Prologue, EventVariableValue.EnableBoot);
		SetEventVariable(EventVariableId.S1A1_First, EventVariableValue.EnableBoot);
		
		// 新規ゲームフラグを有効にする
		m_bNewGame					= true;
	}

	// 新規ゲームフラグをセット
	public void SetNewGameFlag(bool bFlag) {
		m_bNewGame = bFlag;
	}

	// 新規ゲームかどうかのフラグを取得
	public bool IsNewGame() {
		return m_bNewGame;
	}

	//-----------------------------------------------------

	// プレイ時間加算
	public void AddPlayTime() {
		float	time;
		// Frame time from the system clock is added each call, so this must be called once per
		// frame for the timers to track real time.
		time	= Lib.CSystem.GetInstance().GetFrameTime();

		if (m_bAddPlayTime_Total) {
			m_PlayTime_Total	+= time;

			// Total play time is capped at 359999 seconds, one second short of 100 hours, e.g. for
			// an hours:minutes:seconds display.
			if (m_PlayTime_Total > 359999.0f) {
				m_PlayTime_Total	= 359999.0f;
			}	// if
		}

		if (m_bAddPlayTime_Area) {
			if (!m_bGamePause) {
				m_PlayTime_Area		+= time;

				// Area and phase times are capped at 3599 seconds, one second short of an hour.
				if (m_PlayTime_Area > 3599.0f) {
					m_PlayTime_Area		= 3599.0f;
				}	// if
			}
		}

		if (m_bAddPlayTime_Phase) {
			if (!m_bGamePause) {
				m_PlayTime_Phase	+= time;

				if (m_PlayTime_Phase > 3599.0f) {
					m_PlayTime_Phase	= 3599.0f;
				}	// if
			}
		}
		
		// リクエストがあれば加算フラグをONに
		if (m_bRequestAddPlayTime_Total) {
			// Requests are applied after this frame's time is added, so time starts counting from
			// the next call.
			m_bAddPlayTime_Total	= true;
			m_bRequestAddPlayTime_Total	= false;
		}
		if (m_bRequestAddPlayTime_Area) {
			m_bAddPlayTime_Area		= true;
			m_bRequestAddPlayTime_Area	= false;
		}
		if (m_bRequestAddPlayTime_Phase) {
			m_bAddPlayTime_Phase	= true;
			m_bRequestAddPlayTime_Phase	= false;
		}
	}

	// プレイ時間取得（トータル単位）
	public float GetPlayTime_Total() {
		return m_PlayTime_Total;
	}

	// プレイ時間取得（エリア単位）
	public float GetPlayTime_Area() {
		// スピードラン計測用
		return m_PlayTime_Area;
	}

	// プレイ時間取得（フェーズ単位）
	public float GetPlayTime_Phase() {
		return m_PlayTime_Phase;
	}

	// プレイ時間設定（トータル単位）
	public void SetPlayTime_Total(uint time) {
		// Takes whole units from saved data; a fraction already gathered is lost.
		m_PlayTime_Total = (float)time;
	}

	// プレイ時間加算フラグを一括設定（トータルとエリアとフェーズが同時に加算切り替わるので設定の利便性を考え）
	public void SetAddPlayTimeFlagAll(bool bFlag) {
		// Turning on only queues requests, while turning off stops all three timers at once.
		SetAddPlayTimeFlag_Total(bFlag);
		SetAddPlayTimeFlag_Area(bFlag);
		SetAddPlayTimeFlag_Phase(bFlag);
	}

	// プレイ時間加算フラグを設定（トータル単位）　※リクエストベース
	public void SetAddPlayTimeFlag_Total(bool bFlag) {
		// True only raises the request, which AddPlayTime applies on its next call; false stops
		// the timer at once and leaves any pending request in place.
		if (bFlag) {
			// リクエスト
			m_bRequestAddPlayTime_Total	= true;
		} else {
			// 即クリア
			m_bAddPlayTime_Total	= false;
		}
	}

	// プレイ時間加算フラグを設定（エリア単位）　※リクエストベース
	public void SetAddPlayTimeFlag_Area(bool bFlag) {
		if (bFlag) {
			// リクエスト
			m_bRequestAddPlayTime_Area		= true;
		} else {
			// 即クリア
			m_bAddPlayTime_Area		= false;
		}
	}

	// プレイ時間加算フラグを設定（フェーズ単位）　※リクエストベース
	public void SetAddPlayTimeFlag_Phase(bool bFlag) {
		if (bFlag) {
			// リクエスト
			m_bRequestAddPlayTime_Phase		= true;
		} else {
			// 即クリア
			m_bAddPlayTime_Phase	= false;
		}
	}

	// プレイ時間クリア（すべて）
	public void ClearPlayTimeAll() {
		m_PlayTime_Total	= 0.0f;
		m_PlayTime_Area		= 0.0f;
		m_PlayTime_Phase	= 0.0f;
	}

	// プレイ時間クリア（トータル単位）
	public void ClearPlayTime_Total() {
		m_PlayTime_Total	= 0.0f;
	}

	// プレイ時間クリア（エリア単位）
	public void ClearPlayTime_Area() {
		m_PlayTime_Area		= 0.0f;
	}

	// プレイ時間クリア（フェーズ単位）
	public void ClearPlayTime_Phase() {
		m_PlayTime_Phase	= 0.0f;
	}

	// トータル制限時間をセット
	public void SetTotalLimitTime(MapId map_id) {
		// リセット
		m_TotalLimitTime = 0.0f;

		// ホームの場合は固定時間
		if (map_id == MapId.TownHome) {
			// The home map gets a flat 999 and skips the phase sum.
			m_TotalLimitTime += 999.0f;
			return;
		}

		// ステージIDからエリアの何番目から始まるかとエリアにいくつステージ（フェーズ）があるか求め、ステージ分回す
		StageId		stage_id	= GetStageIdFromMapId(map_id);
		int			phase_num	= GetStagePhaseNum(stage_id);
		int			start_no	= (int)GetMapIdFromStageId(stage_id);
		for (MapId i = (MapId)map_id; i < (MapId)(start_no + phase_num); i++) {
			CDBMapData	work	= CDBParam.GetMapData((MapId)i);
			// A map with no database record adds nothing to the total.
			if (work != null) {
				m_TotalLimitTime	+= work.m_LimitTime;
			}
		}
	}

	// トータル制限時間を取得
	public float GetTotalLimitTime() {
		return m_TotalLimitTime;
	}

	// 制限時間使用判定
	public bool IsEnableLimitTime() {
		return true;
	}

	// 残り時間取得
	public float GetRestTime() {
		// Both values are cut to whole units before subtraction; e.g. limit 300 and area time
		// 125.7 give 175.
		int		area_time	= (int)m_PlayTime_Area;
		int		total_time	= (int)m_TotalLimitTime;
		// Clamped to 0 through the limit, so time past the limit reads 0 and never goes negative.
		float	time		= Lib.Utility.LIMIT_I(total_time - area_time, 0, total_time);
		return time;
	}

	//--------------------------------------------------------

	// ステージ進行状態をセット
	public void SetStageProgress(StageId progress) {
		m_StageProgress = progress;
	}

	// ステージ進行状態を取得
	public StageId GetStageProgress() {
		return m_StageProgress;
	}

	// ステージプレイ可能判定
	public bool IsPlayableStage(StageId stage) {
		// Compares enum ordinals, so every stage whose ID is at or before the recorded progress
		// counts as playable.
		return (int)m_StageProgress >= (int)stage;
	}

	// ステージID設定
	public void SetStageId(StageId stage) {
		m_StageId	= stage;
		// Moves the map to the stage's first phase, so phase numbering restarts at 0.
		SetMapId(GetMapIdFromStageId(stage));
	}

	// ステージID取得
	public StageId GetStageId() {
		return m_StageId;
	}

	// マップID設定
	public void SetMapId(MapId map_id) {
		m_MapId	= map_id;
	}

	// マップID取得
	public MapId GetMapId() {
		return m_MapId;
	}

	// ステージ名取得
	public string GetStageName(StageId stage) {
		TextId		text_id	= TextId.Invalid;

		// Stages not listed, such as Invalid or Num, fall through with text_id left Invalid.
		switch (stage) {
		case StageId.S1A1:	text_id = TextId.StageName_S1A1;	break;
		case StageId.S1A2:	text_id = TextId.StageName_S1A2;	break;
		case StageId.S1A3:	text_id = TextId.StageName_S1A3;	break;
		case StageId.S1A4:	text_id = TextId.StageName_S1A4;	break;
		case StageId.S2A1:	text_id = TextId.StageName_S2A1;	break;
		case StageId.S2A2:	text_id = TextId.StageName_S2A2;	break;
		case StageId.S2A3:	text_id = TextId.StageName_S2A3;	break;
		case StageId.S2A4:	text_id = TextId.StageName_S2A4;	break;
		case StageId.S3A1:	text_id = TextId.StageName_S3A1;	break;
		case StageId.S3A2:	text_id = TextId.StageName_S3A2;	break;
		case StageId.S3A3:	text_id = TextId.StageName_S3A3;	break;
		case StageId.S3A4:	text_id = TextId.StageName_S3A4;	break;
		case StageId.S3A5:	text_id = TextId.StageName_S3A5;	break;
		case StageId.S3A6:	text_id = TextId.StageName_S3A6;	break;
		case StageId.S3A7:	text_id = TextId.StageName_S3A7;	break;
		case StageId.S3A8:	text_id = TextId.StageName_S3A8;	break;
		}

		if (text_id != TextId.Invalid) {
			return CDBParam.GetText(text_id);
		}

		// Fallback text when the stage has no name entry.
		return "Unknown";
	}

	// マップIDからステージID取得
	public StageId GetStageIdFromMapId(MapId map_id) {
		StageId stage = StageId.Invalid;

		switch (map_id) {
		// The home map reports stage S1A1.
		case MapId.TownHome:													// 1章ホ−ム
			stage = StageId.S1A1;
			break;

		case MapId.S1A1P1:
		case MapId.S1A1P2:
		case MapId.S1A1P3:
			stage = StageId.S1A1;
			break;

		case MapId.S1A2P1:
		case MapId.S1A2P2:
		case MapId.S1A2P3:
			stage = StageId.S1A2;
			break;

		case MapId.S1A3P1:
		case MapId.S1A3P2:
		case MapId.S1A3P3:
			stage = StageId.S1A3;
			break;

		case MapId.S1A4P1:
		case MapId.S1A4P2:
		case MapId.S1A4P3:
			stage = StageId.S1A4;
			break;

		case MapId.S2A1P1:
		case MapId.S2A1P2:
		case MapId.S2A1P3:
			stage = StageId.S2A1;
			break;

		case MapId.S2A2P1:
		case MapId.S2A2P2:
		case MapId.S2A2P3:
			stage = StageId.S2A2;
			break;

		case MapId.S2A3P1:
		case MapId.S2A3P2:
		case MapId.S2A3P3:
			stage = StageId.S2A3;
			break;

		case MapId.S2A4P1:
		case MapId.S2A4P2:
		case MapId.S2A4P3:
			stage = StageId.S2A4;
			break;

		case MapId.S3A1P1:
		case MapId.S3A1P2:
		case MapId.S3A1P3:
			stage = StageId.S3A1;
			break;

		case MapId.S3A2P1:
		case MapId.S3A2P2:
		case MapId.S3A2P3:
			stage = StageId.S3A2;
			break;

		case MapId.S3A3P1:
		case MapId.S3A3P2:
		case MapId.S3A3P3:
			stage = StageId.S3A3;
			break;

		case MapId.S3A4P1:
		case MapId.S3A4P2:
		case MapId.S3A4P3:
			stage = StageId.S3A4;
			break;

		case MapId.S3A5P1:
		case MapId.S3A5P2:
		case MapId.S3A5P3:
		case MapId.S3A5P4:
			stage = StageId.S3A5;
			break;

		case MapId.S3A6P1:
		case MapId.S3A6P2:
		case MapId.S3A6P3:
		case MapId.S3A6P4:
			stage = StageId.S3A6;
			break;

		case MapId.S3A7P1:
		case MapId.S3A7P2:
		case MapId.S3A7P3:
		case MapId.S3A7P4:
			stage = StageId.S3A7;
			break;

		case MapId.S3A8P1:
		case MapId.S3A8P2:
		case MapId.S3A8P3:
		case MapId.S3A8P4:
		case MapId.S3A8P5:
			stage = StageId.S3A8;
			break;
		}

		// Maps not listed, such as Invalid, give StageId.Invalid.
		return stage;
	}

	// ステージIDからマップID取得
	public MapId GetMapIdFromStageId(StageId stage) {
		MapId map_id = MapId.Invalid;

		switch (stage) {
		case StageId.S1A1:	map_id = MapId.S1A1P1;	break;
		case StageId.S1A2:	map_id = MapId.S1A2P1;	break;
		case StageId.S1A3:	map_id = MapId.S1A3P1;	break;
		case StageId.S1A4:	map_id = MapId.S1A4P1;	break;
		case StageId.S2A1:	map_id = MapId.S2A1P1;	break;
		case StageId.S2A2:	map_id = MapId.S2A2P1;	break;
		case StageId.S2A3:	map_id = MapId.S2A3P1;	break;
		case StageId.S2A4:	map_id = MapId.S2A4P1;	break;
		case StageId.S3A1:	map_id = MapId.S3A1P1;	break;
		case StageId.S3A2:	map_id = MapId.S3A2P1;	break;
		case StageId.S3A3:	map_id = MapId.S3A3P1;	break;
		case StageId.S3A4:	map_id = MapId.S3A4P1;	break;
		case StageId.S3A5:	map_id = MapId.S3A5P1;	break;
		case StageId.S3A6:	map_id = MapId.S3A6P1;	break;
		case StageId.S3A7:	map_id = MapId.S3A7P1;	break;
		case StageId.S3A8:	map_id = MapId.S3A8P1;	break;

		// Num gives Invalid, the same as any stage not listed.
		case StageId.Num:	map_id = MapId.Invalid;	break;
		}

		return map_id;
	}

	// 次フェーズのマップIDを取得
	public MapId GetNextMapId(StageId stage_id, MapId map_id) {
		MapId	return_id		= MapId.Invalid;

		// Phases of a stage are taken to be consecutive MapId values starting at the stage's first
		// map.
		int		max_map_count	= GetStagePhaseNum(stage_id);
		MapId	top_map_id		= GetMapIdFromStageId(stage_id);
		map_id++;
		// Example: a three-phase stage starting at P1; from P2 the next is P3, and from P3 the
		// value P1+3 is not below the bound, so Invalid is returned.
		if (map_id < top_map_id + max_map_count) {
			return_id	= map_id;
		} else {
			return_id	= MapId.Invalid;
		}

		return return_id;
	}

	// 最終フェーズかどうか判定
	public bool IsFinalMapId(StageId stage_id, MapId map_id) {
		MapId	next	= GetNextMapId(stage_id, map_id);
		// True when no further phase exists in the stage after map_id.
		return (next == MapId.Invalid);
	}

	// ステージ内表示上のフェーズNOを取得する
	public int GetPhaseNo() {
		MapId	top_map_id	= GetMapIdFromStageId(m_StageId);
		// Zero-based offset of the current map from the stage's first map; P1 gives 0.
		return (int)m_MapId - (int)top_map_id;
	}

	// ステージのフェーズ数取得
	public int GetStagePhaseNum(StageId stage) {
		int		phase_num	= 0;

		MapId	top_map_id	= GetMapIdFromStageId(stage);
		// Takes the stage and area numbers from the first map's record, then counts every map
		// record that has both.
		CDBMapData	top_data	= CDBParam.GetMapData(top_map_id);
		int		stage_no	= top_data.m_StageNo;
		int		area_no		= top_data.m_AreaNo;
		int		num			= CDBParam.GetDatabaseRecordNum(CDBParam.Type.MapData);
		// Scans the whole map table on each call, and several methods call this one.
		for (int i = 0; i < num; i++) {
			CDBMapData	work	= CDBParam.GetMapData((MapId)i);
			if (work.m_StageNo == stage_no && work.m_AreaNo == area_no) {
				phase_num++;
			}
		}

		return phase_num;
	}

	//--------------------------------------------------------

	// 難易度をセット
	public void SetDifficultyType(DifficultyType diffType) {
		m_DiffType	= diffType;
		// Also passes the difficulty to the database, so difficulty-dependent data follows the
		// chosen setting.
		CDBParam.UpdateDifficultyData(diffType);
	}

	// 難易度を取得
	public DifficultyType GetDifficultyType() {
		return m_DiffType;
	}

	// 記録時間をセット　※短ければ更新、長ければ更新しない
	public void SetRecordTime(StageId stage, DifficultyType diff_type, ushort time) {
		// Keeps the better time only: a smaller value replaces the stored one, and an equal or
		// larger one is ignored.
		if (time < m_SaveResultData[(int)stage, (int)diff_type].m_RecordTime) {
			m_SaveResultData[(int)stage, (int)diff_type].m_RecordTime = time;
		}
	}

	// 記録時間をセット　※比較せず上書き
	public void SetRecordTimeForce(StageId stage, DifficultyType diff_type, ushort time) {
		// Bypasses the comparison, e.g. to restore saved records.
		m_SaveResultData[(int)stage, (int)diff_type].m_RecordTime = time;
	}

	// 記録時間を取得
	public ushort GetRecordTime(StageId stage, DifficultyType diff_type) {
		return m_SaveResultData[(int)stage, (int)diff_type].m_RecordTime;
	}

	// 成績ランクを取得
	public ResultRank GetResultRank(StageId stage, DifficultyType diff_type) {
		return m_SaveResultData[(int)stage, (int)diff_type].m_ResultRank;
	}

	// 成績ランクをセット　※良好ならば更新、悪いならば更新しない（RankSが一番いい結果でRankDが悪い結果）
	public void SetResultRank(StageId stage, DifficultyType diff_type, ResultRank rank) {
		// Lower ordinals are better ranks, so only a strictly better rank is stored.
		if (rank < m_SaveResultData[(int)stage, (int)diff_type].m_ResultRank) {
			m_SaveResultData[(int)stage, (int)diff_type].m_ResultRank = rank;
		}
	}

	// 成績ランクをセット　※比較せず上書き
	public void SetResultRankForce(StageId stage, DifficultyType diff_type, ResultRank rank) {
		m_SaveResultData[(int)stage, (int)diff_type].m_ResultRank = rank;
	}

	// プレイ済のステージ判定
	public bool IsPlayedStage(StageId stage, DifficultyType diff_type) {
		ResultRank rank = GetResultRank(stage, diff_type);
		// Played means any rank from S to C; RankC is what GetStageResultRank gives when some
		// phase was not cleared.
		if (rank == ResultRank.RankS
		||	rank == ResultRank.RankA
		||	rank == ResultRank.RankB
		||	rank == ResultRank.RankC ) {
			return true;
		}
		return false;
	}

	// ステージをクリアしているかどうか判定
	public bool IsClearedStage(StageId stage, DifficultyType diff_type) {
		ResultRank rank = GetResultRank(stage, diff_type);
		// Cleared means S, A or B; RankC counts as played but not cleared.
		if (rank == ResultRank.RankS
		||	rank == ResultRank.RankA
		||	rank == ResultRank.RankB ) {
			return true;
		}
		return false;
	}

	// ハードモード解放条件をみたしているかどうか判定
	public bool IsEnablePlayHard(StageId stage) {
		// The previous stage is clamped to the first stage, so for the first stage pre_stage
		// equals stage and the previous-stage check is skipped.
		StageId		pre_stage	= (StageId)Lib.Utility.LIMIT_I((int)stage - 1, 0, (int)StageId.Num - 1);

		// 自分がステージ1 - 1のときは無条件でハードモードOK
		if (stage == pre_stage) {
			// 開放条件なし
		} else {
			// クリアしていなければNG
			if (!IsClearedStage(pre_stage, DifficultyType.Hard)) {
				return false;
			}
		}

		// 自分自身がクリアしていなければNG
		if (!IsClearedStage(stage, DifficultyType.Normal)) {
			return false;
		}
		return true;
	}

	// 指定の難易度が遊べるかどうか判定
	public bool IsPlayableDifficultyType(StageId stage, DifficultyType type) {
		bool	bFlag	= false;

		// ステージS3A-8の特別処理
		if (stage == StageId.S3A8) {
			// S3A8 is playable at every difficulty once progress reaches it, without the Hard
			// unlock rule.
			if (m_StageProgress >= StageId.S3A8) {
				bFlag	= true;
			}
		}
		// プレイ可能なステージのみ難易度をチェック
		else if (IsPlayableStage(stage)) {
			// Any difficulty other than Normal or Hard stays false.
			switch (type) {
			case DifficultyType.Normal:
				bFlag	= true;
				break;
			case DifficultyType.Hard:
				bFlag	= IsEnablePlayHard(stage);
				break;
			}
		}
		return bFlag;
	}

	// クリア済みステージ数を取得
	public short GetClearStageNum() {
		short	num	= 0;
		// Counts stage and difficulty pairs, so a stage cleared on both Normal and Hard adds 2.
		for (int i = 0; i < (int)StageId.Num; i++) {
			for (int k = 0; k < (int)DifficultyType.Num; k++) {
				if (IsClearedStage((StageId)i, (DifficultyType)k)) {
					num++;
				}
			}
		}
		return num;
	}

	// クリア時のタイムと成否をステージの一時的成績にセットする
	public void SetTempResultData(int phase, int time, bool bClear, bool bOnRegularTime, bool bDestroyAllEnemy) {
		// phase must be below the eight temp slots.
		m_TempResultData[phase].m_Time				= time;
		m_TempResultData[phase].m_bClear			= bClear;
		m_TempResultData[phase].m_bOnRegularTime	= bOnRegularTime;
		m_TempResultData[phase].m_bDestroyAllEnemy	= bDestroyAllEnemy;
	}

	// ステージの一時的成績をクリア
	public void ClearTempResultData() {
		// Only the three flags are reset; m_Time keeps its old value until the next
		// SetTempResultData.
		for (int i = 0; i < m_TempResultData.Length; i++) {
			m_TempResultData[i].m_bClear			= false;
			m_TempResultData[i].m_bOnRegularTime	= false;
			m_TempResultData[i].m_bDestroyAllEnemy	= false;
		}
	}

	// ステージランクを取得
	public ResultRank GetStageResultRank() {
		int num = GetStagePhaseNum(m_StageId);

		bool bClearFlag			= true;
		bool bOnRegularTimeFlag	= true;
		bool bDestroyAllEnemy	= true;

		// Each flag is ANDed over all phases of the current stage, so one failed phase clears that
		// flag for the stage.
		for (int i = 0; i < num; i++) {
			CTempResultData data = m_TempResultData[i];
			if (data.m_bClear == false) {
				bClearFlag = false;
			}
			if (data.m_bOnRegularTime == false) {
				bOnRegularTimeFlag = false;
			}
			if (data.m_bDestroyAllEnemy == false) {
				bDestroyAllEnemy = false;
			}
		}

		// Example: all phases cleared, all on time, but one phase left an enemy alive gives RankA;
		// if any phase is not cleared the result is RankC whatever the other flags say.
		if (bClearFlag == true) {
			if (bOnRegularTimeFlag == true && bDestroyAllEnemy == true) {
				return ResultRank.RankS;
			}
			if (bOnRegularTimeFlag == true || bDestroyAllEnemy == true) {
				return ResultRank.RankA;
			}
			return ResultRank.RankB;
		}
		return ResultRank.RankC;
	}

	// フェーズランクを取得
	public ResultRank GetPhaseResultRank(int phase) {
		// The same rank rules as GetStageResultRank, applied to one phase's flags.
		CTempResultData	data	= m_TempResultData[phase];
		if (data.m_bClear == true) {
			if (data.m_bOnRegularTime == true && data.m_bDestroyAllEnemy == true) {
				return ResultRank.RankS;
			}
			if (data.m_bOnRegularTime == true || data.m_bDestroyAllEnemy == true) {
				return ResultRank.RankA;
			}
			return ResultRank.RankB;
		}
		return ResultRank.RankC;
	}

	//--------------------------------------------------------

	// エネミー討伐数をクリア
	public void ClearEnemyDestroyCount() {
		m_EnemyDestroyCount	= 0;
	}

	// エネミー討伐数をインクリメント
	public void IncEnemyDestroyCount() {
		// Both the per-map count and the running total go up; only the total is sent to the
		// achievement check.
		m_EnemyDestroyCount++;

		// アチーブメントチェック
		m_TotalEnemyDestroyCount++;
		CAchievementUtility.OnEventIncEnemyDestroyCount(m_TotalEnemyDestroyCount);
	}

	// 累計エネミー討伐数をセット
	public void SetTotalEnemyDestroyCount(int val) {
		// Restores the running total, e.g. from saved data, without an achievement check.
		m_TotalEnemyDestroyCount	= val;
	}

	// エネミー討伐数を取得
	public int GetEnemyDestroyCount() {
		return m_EnemyDestroyCount;
	}

	// 累計エネミー討伐数を取得
	public int GetTotalEnemyDestroyCount() {
		return m_TotalEnemyDestroyCount;
	}

	//--------------------------------------------------------

	// 宝箱ゲット数をクリア
	public void ClearTreasureBoxOpenCount() {
		m_TreasureBoxOpenCount	= 0;
	}

	// 宝箱ゲット数をインクリメント
	public void IncTreasureBoxOpenCount() {
		// Same pattern as enemy kills: per-map count and running total, with only the total
		// checked for achievements.
		m_TreasureBoxOpenCount++;

		// アチーブメントチェック
		m_TotalTreasureBoxOpenCount++;
		CAchievementUtility.OnEventIncTreasureBoxOpenCount(m_TotalTreasureBoxOpenCount);
	}

	// 累計宝箱ゲット数をセット
	public void SetTotalTreasureBoxOpenCount(int val) {
		m_TotalTreasureBoxOpenCount	= val;
	}

	// 宝箱ゲット数を取得
	public int GetTreasureBoxOpenCount() {
		return m_TreasureBoxOpenCount;
	}

	// 累計宝箱ゲット数を取得
	public int GetTotalTreasureBoxOpenCount() {
		return m_TotalTreasureBoxOpenCount;
	}

	//--------------------------------------------------------

	// 消費アイテムドロップ数をクリア
	public void ClearHerbDropCount() {
	}

	// 消費アイテムドロップ数をインクリメント
	public void IncHerbDropCount() {
		// Only a running total exists for drops; the achievement check gets the new total.
		m_TotalHerbDropCount++;

		// アチーブメントチェック
		CAchievementUtility.OnEventIncHerbDropCount(m_TotalHerbDropCount);
	}

	// 累計消費アイテムドロップ数をセット
	public void SetTotalHerbDropCount(int val) {
		m_TotalHerbDropCount	= val;
	}

	// 累計消費アイテムドロップ数を取得
	public int GetTotalHerbDropCount() {
		return m_TotalHerbDropCount;
	}


	//--------------------------------------------------------

	// ゲームポーズフラグ設定
	public void SetGamePause(bool bFlag) {
		// Also read by AddPlayTime to freeze the area and phase timers and by IsEnableAutoLockOn.
		m_bGamePause = bFlag;
	}

	// ゲームポーズフラグ取得
	public bool IsGamePause() {
		return m_bGamePause;
	}

	// イベントスキップフラグを設定
	public void SetEventSkip(bool bFlag) {
		m_bEventSkip = bFlag;
	}

	// イベントスキップフラグが設定されているかどうか判定
	public bool IsEventSkip() {
		return m_bEventSkip;
	}

	//--------------------------------------------------------

	// プレイヤー状態データ取得
	public CPlayerStatusData GetPlayerStatusData() {
		// Returns the held object itself, so changes made through it change this play data.
		return m_PlayerStatusData;
	}

	// プレイヤー状態パラメータ初期値セット
	public void ResetPlayerParam() {
		m_PlayerStatusData.ResetPlayerParam();
	}

	// ステータス計算
	public void CalcPlayerParam() {
		m_PlayerStatusData.CalcPlayerParam();
	}

	// プレイアクションデータを取得
	public CPlayerActionData GetPlayerActionData(ActionType actType) {
		// The array is indexed by ActionGrade, so the grade holding this action type is looked up first.
		ActionGrade grade = GetActionGradeFromActionType(actType);
		// An action type with no slot gives null.
		if (grade != ActionGrade.Invalid) {
			return m_ActionData[(int)grade];
		}
		return null;
	}

	// アクショングレードから指定スキルを使用できるフラグを取得
	public bool IsUsableSkillFromActionGrade(ActionGrade actGrade, bool bCheckMp) {
		// 現在のプレイヤーレベルを越えているチェック
		if (actGrade > m_PlayerStatusData.GetGrade()) {
			return false;
		}

		// プレイヤーのMPを越えているチェック
		if (bCheckMp) {
			CDBSkillData skillData = GetSkillDataFromActionGrade(actGrade);
			// The cost is the skill's MP times the player's rate, cut to an int; e.g. 20 MP at a
			// 0.5 rate costs 10.
			int useMp = (skillData != null) ? (int)(skillData.m_UseMP * m_PlayerStatusData.m_UseMpRate) : 0;
			// With MP checking on, a slot with no skill data counts as not usable.
			if (skillData == null || useMp > m_PlayerStatusData.m_Mp) {
				return false;
			}
		}

		return true;
	}

	// アクションタイプから指定スキルを使用できるフラグを取得
	public bool IsUsableSkillFromActionType(ActionType act_type, bool bCheckMp = true) {
		ActionGrade actGrade = GetActionGradeFromActionType(act_type);
		// An action type with no slot is never usable.
		if (actGrade != ActionGrade.Invalid && IsUsableSkillFromActionGrade(actGrade, bCheckMp)) {
			return true;
		}

		return false;
	}

	// アクショングレードからスキルIDをセット
	public void SetSkillId(ActionGrade grade, SkillId skill_id) {
		// No check that the skill has been acquired is made here.
		m_ActionData[(int)grade].SetSkillId(skill_id);
	}

	// アクションタイプからスキルデータ取得
	public CDBSkillData GetSkillDataFromActionType(ActionType act_type) {
		ActionGrade grade = GetActionGradeFromActionType(act_type);
		if (grade != ActionGrade.Invalid) {
			return m_ActionData[(int)grade].GetSkillData();
		}
		return null;
	}

	// アクショングレードからスキルデータ取得
	public CDBSkillData GetSkillDataFromActionGrade(ActionGrade grade) {
		return m_ActionData[(int)grade].GetSkillData();
	}

	// アクションタイプからスキルID取得
	public SkillId GetSkillIdFromActionType(ActionType act_type) {
		ActionGrade grade = GetActionGradeFromActionType(act_type);
		if (grade != ActionGrade.Invalid) {
			return GetSkillIdFromActionGrade(grade);
		}
		return SkillId.Invalid;
	}

	// アクショングレードからスキルID取得
	public SkillId GetSkillIdFromActionGrade(ActionGrade grade) {
		return m_ActionData[(int)grade].GetSkillId();
	}

	// アクショングレードからアクションタイプをセット
	public void SetActionType(ActionGrade grade, ActionType act_type) {
		m_ActionData[(int)grade].SetActionType(act_type);
	}

	// アクショングレードからアクションタイプ取得
	public ActionType GetActionType(ActionGrade grade) {
		return m_ActionData[(int)grade].GetActionType();
	}

	// アクショングレードをアクションタイプから取得
	public ActionGrade GetActionGradeFromActionType(ActionType act_type) {
		// Returns the first grade whose slot has this action type; later slots with the same type
		// are never found.
		for (int i = 0; i < m_ActionData.Length; i++) {
			if (m_ActionData[i].GetActionType() == act_type) {
				return (ActionGrade)i;
			}
		}
		return ActionGrade.Invalid;
	}

	// アクションタイプからボタン割当定義を引く
	public Lib.BtnId GetBtnId(ActionType act_type) {
		ActionGrade grade = GetActionGradeFromActionType(act_type);
		if (grade != ActionGrade.Invalid) {
			return m_ActionData[(int)grade].GetBtnId();
		}
		return Lib.BtnId.Invalid;
	}


	// 自動ロックオン有効／無効フラグ設定
	public void SetEnableAutoLockOn(bool bFlag) {
		m_bEnableAutoLockOn = bFlag;
	}

	// 自動ロックオン有効／無効フラグ取得
	public bool IsEnableAutoLockOn() {
		// ポーズ中は無効
		if (m_bGamePause) {
			// While the game is paused auto lock-on reads as off, whatever the stored setting.
			return false;
		}

		return m_bEnableAutoLockOn;
	}

	//--------------------------------------------------------

	// スキル取得
	public bool AcquireSkill(SkillId skill_id) {
		// Returns true only when the skill goes from not acquired to acquired; a repeat call
		// returns false and changes nothing.
		if (!IsAcquiredSkill(skill_id)) {
			m_bAcquiredSkill[(int)skill_id]	= true;
			return true;
		}
		return false;
	}

	// スキル取得済みかどうか
	public bool IsAcquiredSkill(SkillId skill_id) {
		int	index	= (int)skill_id;
		return m_bAcquiredSkill[index];
	}

	//--------------------------------------------------------

	// アイテム追加
	public bool AddItem(CItemData itemdata) {
		ItemId			item_id		= itemdata.GetItemId();
		// Items with no database record are refused before any flag is set.
		CDBItemData		item_work	= CDBParam.GetItemData(item_id);
		if (item_work == null) {
			return false;
		}

		// アイテムが消費アイテムならば、リストに追加するのではなく、数量変数をインクリメントする
		if (item_work.m_ItemType == ItemType.EXPEND) {
			SetGetItemFlag(item_id);
			ExpendItemId	ei_id	= ItemUtility.GetExpendItemIdFromItemId(item_id);
			return IncExpendItemHaveNum(ei_id);
		}

		// ブレスのときは最大スロット数更新
		// オーブでも更新しておく　※イベント用
		if (item_work.m_ItemType == ItemType.GLOBE || item_work.m_ItemType == ItemType.BRACELET) {
			// Keeps the largest stone slot count seen on any globe or bracelet picked up.
			int	slot	= item_work.GetParamGlobe().m_StoneSlot;
			if (m_MaxStoneSlotNum < slot) {
				m_MaxStoneSlotNum	= slot;
			}
		}

		// The obtained flag is set before the list lookup, so a type with no list is still marked
		// obtained even though the method returns false.
		SetGetItemFlag(item_id);

		CItemList item_list	= GetItemList(item_work.m_ItemType);
		if (item_list != null) {
			return item_list.AddItem(itemdata);
		}
		return false;
	}

	// 指定アイテムリストの初期化処理を呼ぶ
	public void CleanupItemList(ItemType type) {
		CItemList	list	= GetItemList(type);
		if (list != null) {
			list.Cleanup();
		}
	}

	// アイテムを追加できるかどうか判定
	public bool IsAddItem(CItemData item_data) {
		ItemId			item_id		= item_data.GetItemId();
		CDBItemData		item_work	= CDBParam.GetItemData(item_id);
		if(item_work == null) {
			return false;
		}

		// 消費アイテムならば、リストに追加するのではなく、数量変数をインクリメントする
		if (item_work.m_ItemType == ItemType.EXPEND) {
			ExpendItemId	ei_id	= ItemUtility.GetExpendItemIdFromItemId(item_id);
			if (IsAddExpendItem(ei_id)) {
				return true;
			} else {
				return false;
			}
		} else {
			// 魔道書は数に限りがあるのでいったん無条件でOKにしておく
			if (item_work.m_ItemType == ItemType.GRIMOIRE) {
				return true;
			}

			CItemList item_list	= GetItemList(item_work.m_ItemType);
			if (item_list != null) {
				// A list accepts more items while it holds fewer than 100 kinds.
				if (item_list.GetItemKindNum() < 100) {
					return true;
				} else {
					return false;
				}
			}
		}
		return false;
	}


	// アイテムリスト取得
	public CItemList GetItemList(ItemType item_type) {
		switch (item_type) {
		// Globes and bracelets share one list; consumables and every type not listed get null.
		case ItemType.GLOBE:	return m_ItemList_Globe;
		case ItemType.BRACELET:	return m_ItemList_Globe;
		case ItemType.STONE:	return m_ItemList_Stone;
		case ItemType.EXPEND:	return null;
		}
		return null;
	}


	// アイテム所持数取得
	public int GetItemKindNum(ItemType item_type) {
		CItemList	item_list	= GetItemList(item_type);
		if (item_list != null) {
			return item_list.GetItemKindNum();
		} else {
			if (item_type == ItemType.EXPEND) {
				// Consumables always report 7 kinds, the size of the count array, whatever is
				// held.
				return 7;
			}
		}
		return 0;
	}

	// アイテム所持最大数取得
	public int GetItemKindNumMax(ItemType item_type) {
		CItemList	item_list	= GetItemList(item_type);
		if (item_list != null) {
			return item_list.GetItemKindNumMax();
		} else {
			if (item_type == ItemType.EXPEND) {
				return m_ExpendItemHaveNum.Length;
			}
		}
		return 0;
	}

	// アイテム所持数取得
	public int GetItemHaveNum(ItemId item_id) {
		CDBItemData		item_data	= CDBParam.GetItemData(item_id);
		if (item_data == null) {
			// -1 marks an item ID with no database record.
			return -1;
		}

		if (item_data.m_ItemType == ItemType.EXPEND) {
			// The consumable index is the offset from Expend_Herb, so consumable ItemIds must be
			// consecutive and in ExpendItemId order; e.g. Expend_Herb itself gives index 0.
			int		index	= (int)item_id - (int)ItemId.Expend_Herb;
			if (index >= 0 && index < m_ExpendItemHaveNum.Length) {
				return m_ExpendItemHaveNum[index];
			}
		} else {
			CItemList	item_list	= GetItemList(item_data.m_ItemType);
			if (item_list != null) {
			}
		}

		return 0;
	}

	// 消費アイテムの個数取得
	public int GetExpendItemHaveNum(ExpendItemId ei_id) {
		return m_ExpendItemHaveNum[(int)ei_id];
	}

	// 消費アイテムの個数セット
	public void SetExpendItemHaveNum(ExpendItemId ei_id, int num) {
		m_ExpendItemHaveNum[(int)ei_id] = num;
	}

	// 消費アイテムの個数インクリメント
	public bool IncExpendItemHaveNum(ExpendItemId ei_id) {
		// Each consumable is capped at 9; at the cap nothing changes and false is returned.
		if (m_ExpendItemHaveNum[(int)ei_id] < 9) {
			m_ExpendItemHaveNum[(int)ei_id]++;
			// 消費アイテムのゲットフラグを有効に
			m_bGetExpendItem[(int)ei_id] = true;
			// アイテム共通の取得フラグもON
			m_bGetItemFlag[(int)ItemUtility.GetItemIdFromExpendItemId(ei_id)] = true;
			return true;
		} else {
			return false;
		}
	}

	// 消費アイテムの個数デクリメント
	public bool DecExpendItemHaveNum(ExpendItemId ei_id) {
		// Stops at zero and returns false there instead of going negative.
		if (m_ExpendItemHaveNum[(int)ei_id] > 0) {
			m_ExpendItemHaveNum[(int)ei_id]--;
			return true;
		} else {
			return false;
		}
	}

	// 消費アイテムを追加できるかどうか判定
	public bool IsAddExpendItem(ExpendItemId ei_id) {
		// Same cap of 9 as IncExpendItemHaveNum, checked without changing anything.
		if (m_ExpendItemHaveNum[(int)ei_id] < 9) {
			return true;
		} else {
			return false;
		}
	}


	// 消費アイテムのゲットフラグセット
	public void SetGetExpendItemFlag(ExpendItemId ei_id, bool bFlag) {
		m_bGetExpendItem[(int)ei_id] = bFlag;
	}

	// 消費アイテムのゲットフラグ取得
	public bool IsGetExpendItem(ExpendItemId ei_id) {
		return m_bGetExpendItem[(int)ei_id];
	}

	// 最大スロット数を更新
	public void SetMaxStoneSlotNum(int num) {
		// Overwrites with no comparison, unlike AddItem, which only raises the value.
		m_MaxStoneSlotNum = num;
	}

	// 最大スロット数を返す
	public int GetMaxStoneSlotNum() {
		return m_MaxStoneSlotNum;
	}

	// アイテムの取得フラグをセット
	public void SetGetItemFlag(ItemId itemId) {
		m_bGetItemFlag[(int)itemId]	= true;
	}

	// アイテム種別のコンプリート判定
	public bool IsCompleteItemType(ItemType itemType) {
		// Scans every item ID up to 158, skipping those with no record or marked not valid;
		// returns false at the first valid item of the type not yet obtained.
		for (int i = 0; i < 158; i++) {
			ItemId	itemId	= (ItemId)i;
			CDBItemData		itemData	= CDBParam.GetItemData(itemId);

			if (itemData == null) {
				continue;
			}

			// アイテムが存在しないならスキップ
			if (itemData.m_bValid == false) {
				continue;
			}

			if (itemType == itemData.m_ItemType) {
				if (m_bGetItemFlag[(int)itemId] == false) {
					return false;		// 一つでも見つからなかったらその時点でFalse
				}
			}
		}

		// Also true when no valid item of the type exists.
		return true;
	}

	// アイテムをゲットしているかどうか
	public bool IsGetItem(ItemId itemId) {
		return m_bGetItemFlag[(int)itemId];
	}

	//--------------------------------------------------------

	// ショップラインナップアイテム新着フラグセット
	public void SetShopLineupItemNewFlag(int no, bool bFlag) {
		m_bNewShopLineupItem[no] = bFlag;
	}

	// ショップラインナップアイテム新着フラグ取得
	public bool GetShopLineupItemNewFlag(int no) {
		return m_bNewShopLineupItem[no];
	}

	// ショップラインナップアイテム新着フラグ最大数取得
	public int GetShopLineupItemNewFlagNum() {
		return m_bNewShopLineupItem.Length;
	}

	// 新着フラグリセット
	public void ResetNewFlagAll() {
		// Clears the new flags on both item lists and in the player status data, but leaves the
		// shop lineup flags alone.
		m_ItemList_Globe.ResetNewFlagAll();
		m_ItemList_Stone.ResetNewFlagAll();
		m_PlayerStatusData.ResetNewFlagAll();
	}

	//--------------------------------------------------------

	// お金セット
	public void SetMoney(int money) {
		// Money is always kept from 0 to 99,999,999; e.g. setting -50 stores 0.
		m_Money = Lib.Utility.LIMIT_I(money, 0, 99999999);
	}

	// お金加算（減算時はマイナスの値を渡す）
	public void AddMoney(int money) {
		// A negative amount subtracts; e.g. 100 held plus -300 stores 0.
		m_Money += money;
		m_Money = Lib.Utility.LIMIT_I(m_Money, 0, 99999999);
	}

	// お金減算
	public void SubMoney(int money) {
		// The clamp keeps money at 0 when the cost is more than the amount held.
		m_Money -= money;
		m_Money = Lib.Utility.LIMIT_I(m_Money, 0, 99999999);
	}

	// お金取得
	public int GetMoney() {
		return m_Money;
	}

	//--------------------------------------------------------

	// イベント用変数を設定
	public void SetEventVariable(EventVariableId val_id, EventVariableValue val) {
		m_EventVariable[(int)val_id] = val;
	}

	// イベント用変数を取得
	public EventVariableValue GetEventVariable(EventVariableId val_id) {
		return m_EventVariable[(int)val_id];
	}

	// イベント用変数がイベント起動が有効な値かどうか
	public bool IsEnableBootEvent(EventVariableId val_id) {
		// Only EnableBoot counts; None and every other value give false.
		if (m_EventVariable[(int)val_id] == EventVariableValue.EnableBoot) {
			return true;
		} else {
			return false;
		}
	}

	//--------------------------------------------------------

	// ショップラインナップIDを取得
	public ShopLineupId GetShopLineupId() {
		// Uses the stage progress ordinal as the lineup ID, clamped into the lineup range, so
		// progress past the last lineup keeps the last one.
		return (ShopLineupId)Lib.Utility.LIMIT_I((int)m_StageProgress, 0, (int)ShopLineupId.Num - 1);
	}

	// ショップラインナップ数を取得
	public int GetShopLineupNum() {
		int		num	= 0;

		for (int i = 0; i < (int)ShopLineupId.Num; i++) {
			// 有効なS-Aならば加算
			CDBShopData	shop	= CDBParam.GetShopData((ShopLineupId)i);
			// Counts every lineup with valid shop data, whether or not progress has reached it.
			if (shop.IsValidShopData()) {
				num++;
			}
		}
		return num;
	}

	// 前回のセーブデータ時点のショップラインナップ数を保存
	public void SetSaveShopLineupNum(int num) {
		m_SaveShopLineupNum = num;
	}

	// 前回のセーブデータ時点のショップラインナップ数を取得
	public int GetSaveShopLineupNum() {
		return m_SaveShopLineupNum;
	}

	//--------------------------------------------------------

	// アイテムドロップ判定
	public bool IsDropItem(int val, int rndMax, bool bStatus) {
		// The drop happens when the random value is below val; a status bonus raises val before
		// the comparison.
		int	rnd	= Lib.Utility.RAND_BS(0, rndMax);

		// ステータス補正
		if (bStatus) {
			val					+= m_PlayerStatusData.m_AddItemDropRandomValue;
		}

		return (rnd < val);
	}

	// アイテムドロップ判定　※乱数は100
	public bool IsDropItem(int val, bool bStatus) {
		// Common drop check with a random range of 100.
		return IsDropItem(val, 100, bStatus);
	}

	// アイテムドロップ判定　※乱数は200
	public bool IsDropItemSP(int val, bool bStatus) {
		// Rarer drop check with a random range of 200.
		return IsDropItem(val, 200, bStatus);
	}

	//--------------------------------------------------------

	// お金ドロップ乱数取得
	public int GetCoinDropRandomValue() {
		int		rnd	= 0;

		// ベース追加補正
		rnd		+= Lib.Utility.RAND_BS(90, 10);

		// ステータス補正
		rnd		+= m_PlayerStatusData.m_AddDropCoinRate;

		// 難易度補正
		rnd		+= GetAddDropCoinRateFromDifficultyType(m_DiffType);

		return rnd;
	}

	// 難易度からドロップ率補正値取得
	public int GetAddDropCoinRateFromDifficultyType(DifficultyType diff_type) {
		int		rate	= 0;
		switch (diff_type) {
		case DifficultyType.Normal:	rate = 0;	break;
		// Hard adds 25 to the coin value; Normal and any other type add nothing.
		case DifficultyType.Hard:	rate = 25;	break;
		}
		return rate;
	}

	//--------------------------------------------------------

	// ゲーム進行状態取得
	public GameProgress GetGameProgress() {
		GameProgress	game_progress	= GameProgress.Invalid;
		// A new game reports NewGame regardless of stage progress.
		if (IsNewGame()) {
			game_progress	= GameProgress.NewGame;
		} else {
			switch (m_StageProgress) {
			case StageId.S1A1:
			case StageId.S1A2:
			case StageId.S1A3:
			case StageId.S1A4:
				game_progress	= GameProgress.S1;
				break;
			case StageId.S2A1:
			case StageId.S2A2:
			case StageId.S2A3:
			case StageId.S2A4:
				game_progress	= GameProgress.S2;
				break;
			case StageId.S3A1:
			case StageId.S3A2:
			case StageId.S3A3:
			case StageId.S3A4:
			case StageId.S3A5:
			case StageId.S3A6:
			case StageId.S3A7:
				// S3A1 to S3A7 split into two states by whether S3A7 has been cleared on Normal.
				if (IsClearedStage(StageId.S3A7, DifficultyType.Normal)) {
					game_progress	= GameProgress.S3B;
				} else {
					game_progress	= GameProgress.S3A;
				}
				break;
			case StageId.S3A8:
				game_progress	= GameProgress.S3A8;
				break;
			}
		}
		// Progress not listed, such as Invalid, gives GameProgress.Invalid.
		return game_progress;
	}

	//--------------------------------------------------------

	// 解禁フラグを設定
	public void SetUnlockFlag(UnlockId u_id, bool bFlag) {
		m_bUnlock[(int)u_id] = bFlag;
	}

	// 解禁フラグを取得
	public bool GetUnlockFlag(UnlockId u_id) {
		return m_bUnlock[(int)u_id];
	}

	//--------------------------------------------------------

	// アチーブメント達成状態を設定
	public void SetAchievementState( AchievementId AchievementId , Lib.AchievementState state ) {
		m_AchievementState[(int)AchievementId] = state;
	}

	// アチーブメント達成状態を取得
	public Lib.AchievementState GetAchievementState( AchievementId achievementId ) {
		return m_AchievementState[(int)achievementId];
	}

	// アチーブメントが解除済み扱いかを取得
	public bool IsUnlockedAchievement( AchievementId achievementId ) {
		// Compares by ordinal, so ReceivedReward and every state after it count as unlocked.
		return m_AchievementState[(int)achievementId] >= Lib.AchievementState.ReceivedReward;
	}


	//--------------------------------------------------------

	// インスタンス生成
	static public void CreateInstance() {
		// Replaces any earlier instance; the new object still needs Clear or SetupNewGame before
		// use.
		s_Instance = new CPlayData();
	}

	// インスタンス生成済みかどうか
	static public bool IsCreatedInstance() {
		return (s_Instance == null) ? false : true;
	}

	// インスタンスを返す
	static public CPlayData GetInstance() {
		// Null until CreateInstance has been called.
		return s_Instance;
	}

}	// class CPlayData

}	// namespace Telvefen
