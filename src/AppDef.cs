/*
 * Holds the game's shared constants and a few static colour values, grouped by topic: version
 * strings, save layout, direction codes and values, frame timing, resource categories, fades,
 * screen resolution, sound and volume ranges, input repeat, item ids, difficulty, money and score
 * limits, play-time caps, death penalty types, the movable area and phase limits. Many values are
 * computed from earlier ones, so changing a base such as FPS_F, FADE_TIME_HALF or
 * APP_RESOLUTION_W_F moves every value built on it. The save sizes fit the slot count: 128 common
 * plus 3 × 1152 per file is 3584 of the 4096 total. Volume steps run 0–10 with a default of 8. The
 * four COLOR_ values are static fields rather than const, so any code that assigns one changes it
 * for all readers.
 */
using Telvefen.Lib;
using UnityEngine;

namespace Telvefen
{
    /// <summary>
    /// Derived values, worked out: BASE_FRAME_TIME_MS is (long)(1000 / 30) = 33 after truncation,
    /// while FRAME_TIME_MS is written directly as 17, the 16.7 ms of 60 fps rounded up. FPS_RATE =
    /// 30 / 60 = 0.5. FADE_FRAME_HALF = (int)(60 × 0.1) = 6 and FADE_FRAME = 12. The movable
    /// margins are 20 left, 960 − 930 = 30 right, 20 top and 540 − 530 = 10 bottom, giving x 20, y
    /// 20, w 910, h 510. MONEY_MAX and SCORE_MAX are 99,999,999. PLAY_TIME_MAX_TOTAL is 359,999,
    /// that is 99:59:59 as h:m:s, and the area and phase caps are 3,599.
    /// </summary>
    public class AppDef
    {
        /// <summary>
        /// Display version string. APP_VERSION_TEST below carries the same number with a fourth
        /// field added.
        /// </summary>
        public const string APP_VERSION = "Ver 1.1.4";
        /// <summary>
        /// Written out separately, not built from APP_VERSION, so the two literals have to be
        /// edited together to stay in step.
        /// </summary>
        public const string APP_VERSION_TEST = "Ver 1.1.4.0";
        /// <summary>
        /// PASSWORD and SALT are public const strings, so any assembly that reads them compiles the
        /// literal into itself and must be rebuilt when either value changes.
        /// </summary>
        public const string PASSWORD = "YOUR_PASSWORD_HERE";
        public const string SALT = "YOUR_SALT_HERE";

        /// <summary>セーブデータバージョン</summary>
        public const uint SAVE_DATA_VER = 0x16051001;
        /// <summary>セーブデータ数</summary>
        public const int SAVE_DATA_NUM = 3;

        /// <summary>方向種別：無効</summary>
        public const int DIR_TYPE_INVALID = -1;
        /// <summary>方向種別：左</summary>
        public const int DIR_TYPE_LEFT = 0;
        /// <summary>方向種別：右</summary>
        public const int DIR_TYPE_RIGHT = 1;
        /// <summary>方向種別：上</summary>
        public const int DIR_TYPE_UP = 2;
        /// <summary>方向種別：下</summary>
        public const int DIR_TYPE_DOWN = 3;
        /// <summary>方向種別数</summary>
        public const int DIR_TYPE_NUM = 4;

        /// <summary>方向値：なし</summary>
        public const float DIR_VALUE_NONE = 0.0f;
        /// <summary>方向値：左</summary>
        public const float DIR_VALUE_LEFT = -1.0F;
        /// <summary>方向値：右</summary>
        public const float DIR_VALUE_RIGHT = +1.0f;
        /// <summary>方向値：上</summary>
        public const float DIR_VALUE_UP = -1.0f;
        /// <summary>方向値：下</summary>
        public const float DIR_VALUE_DOWN = +1.0f;

        /// <summary>基本FPS</summary>
        public const float BASE_FPS_F = 30.0F;
        /// <summary>基本フレーム秒数</summary>
        public const float BASE_FRAME_TIME_F = 1.0F / BASE_FPS_F;
        /// <summary>基本フレーム秒数(ms)</summary>
        public const long BASE_FRAME_TIME_MS = (long)(1000 / BASE_FPS_F); 
        /// <summary>FPS</summary>
        public const float FPS_F = 60.0F;
        /// <summary>フレーム秒数</summary>
        public const float FRAME_TIME_F = 1.0F / FPS_F;
        /// <summary>フレーム秒数(ms)</summary>
        public const long FRAME_TIME_MS = 17;
        /// <summary>フレームレート</summary>
        public const float FPS_RATE = BASE_FPS_F / FPS_F;

        /// <summary>読み込み待機時間</summary>
        public const float LOAD_WAIT_TIME = 0.1F;

        /// <summary>リソースカテゴリ：無効</summary>
        public const int RES_CTG_INVALID = -1;
        /// <summary>リソースカテゴリ：システム</summary>
        public const int RES_CTG_SYSTEM = 0;
        /// <summary>リソースカテゴリ：メイン</summary>
        public const int RES_CTG_MAIN = 1;
        /// <summary>リソースカテゴリ：サブ</summary>
        public const int RES_CTG_SUB = 2;
        /// <summary>リソースカテゴリ：拡張</summary>
        public const int RES_CTG_EX = 3;
        /// <summary>リソースカテゴリ：フォント</summary>
        public const int RES_CTG_FONT = 4;
        /// <summary>リソースカテゴリ数</summary>
        public const int RES_CTG_NUM = 5;

        /// <summary>フレーム値：半分フェード時間</summary>
        public const float FADE_TIME_HALF = 0.1F;
        /// <summary>フレーム値：半分フェードフレーム</summary>
        public const int FADE_FRAME_HALF = (int)(FPS_F * FADE_TIME_HALF);
        /// <summary>フレーム値：フェード時間</summary>
        public const float FADE_TIME = FADE_TIME_HALF * 2.0F;
        /// <summary>フレーム値：フェードフレーム</summary>
        public const int FADE_FRAME = (int)(FPS_F * FADE_TIME); 
        /// <summary>スライド時間</summary>
        public const float SLIDE_TIME = 0.05F;
        /// <summary>スライドレート</summary>
        public const float SLIDE_RATE = 0.3F;

        /// <summary>アプリの画面解像度(w)</summary>
        public const float APP_RESOLUTION_W_F = 960.0F;
        /// <summary>アプリの画面解像度(h)</summary>
        public const float APP_RESOLUTION_H_F = 540.0F;
        /// <summary>アプリの画面解像度(w)</summary>
        public const int APP_RESOLUTION_W = (int)APP_RESOLUTION_W_F;
        /// <summary>アプリの画面解像度(h)</summary>
        public const int APP_RESOLUTION_H = (int)APP_RESOLUTION_H_F;
        /// <summary>アプリの画面解像度(w_half)</summary>
        public const int APP_RESOLUTION_W_HALF = APP_RESOLUTION_W / 2;
        /// <summary>アプリの画面解像度(h_half)</summary>
        public const int APP_RESOLUTION_H_HALF = APP_RESOLUTION_H / 2;

        /// <summary>BGM数</summary>
        public const int SND_RES_NUM_BGM = 2;
        /// <summary>SE数</summary>
        public const int SND_RES_NUM_SE = 48;
        /// <summary>再生数</summary>
        public const int SND_PLY_NUM = 48;
        /// <summary>デフォルトボリューム</summary>
        public const int DEFAULT_VOLUME = 8;
        /// <summary>ボリューム(最小)</summary>
        public const int VOLUME_MIN = 0;
        /// <summary>ボリューム(最大)</summary>
        public const int VOLUME_MAX = 10;
        /// <summary>ボリュームレート(最小)</summary>
        public const float VOLUME_RATE_MIN = 0.0F;
        /// <summary>ボリュームレート(最大)</summary>
        public const float VOLUME_RATE_MAX = 1.0F;

        /// <summary>カラー：ノーマル</summary>
        public static Vector4 COLOR_NORMAL = LibDef.COLOR_WHITE;
        /// <summary>カラー：無効</summary>
        public static Vector4 COLOR_INVALID = LibDef.COLOR_GRAY;
        /// <summary>カラー：アクティブ</summary>
        public static Vector4 COLOR_ACTIVE = LibDef.COLOR_WHITE;
        /// <summary>カラー：非アクティブ</summary>
        public static Vector4 COLOR_INACTIVE = LibDef.COLOR_LIGHT_GRAY;

        /// <summary>リピート開始時間</summary>
        public const float ONREPEAT_START_TIME = 0.3F;
        /// <summary>リピート間隔時間</summary>
        public const float ONREPEAT_INTERVAL_TIME = 0.13F;

        /// <summary>タッチスライド: 有効範囲</summary>
        public const float TOUCH_SLIDE_MIN = 10.0F;

        /// <summary>項目ID開始</summary>
        public const int ITEM_ID_TOP = 10000;
        /// <summary>項目ID間隔</summary>
        public const int ITEM_ID_INTERVAL = 10;
        /// <summary>項目ID間隔: ローカルテキストタイトル</summary>
        public const int ITEM_ID_LOCAL_TEXT_TITLE = 0;
        /// <summary>項目ID間隔: ローカルテキストInfo</summary>
        public const int ITEM_ID_LOCAL_TEXT_INFO = ITEM_ID_LOCAL_TEXT_TITLE + 1;
        /// <summary>項目ID間隔: ローカルチェックボックス</summary>
        public const int ITEM_ID_LOCAL_CHECK_BOX = ITEM_ID_LOCAL_TEXT_INFO + 1;

        /// <summary>セーブデータサイズ:すべて</summary>
        public const int SAVE_DATA_SIZE_ALL = 4096;
        /// <summary>セーブデータサイズ:共通</summary>
        public const int SAVE_DATA_SIZE_COMMON = 128;
        /// <summary>セーブデータサイズ:ファイル</summary>
        public const int SAVE_DATA_SIZE_FILE = 1152;

        /// <summary>難易度: 無し</summary>
        public const int DIFFICULTY_INVALID = -1;
        /// <summary>難易度: かんたん</summary>
        public const int DIFFICULTY_EASY = 0;
        /// <summary>難易度: ふつう</summary>
        public const int DIFFICULTY_NORMAL = 1;
        /// <summary>難易度: むずかしい</summary>
        public const int DIFFICULTY_HARD = 2;
        /// <summary>難易度: 数</summary>
        public const int DIFFICULTY_NUM = 3;

        /// <summary>所持銭: 最低値</summary>
        public const int MONEY_MIN = 0 * 100 * 100;
        /// <summary>所持銭: 最高値</summary>
        public const int MONEY_MAX = 999999 * 100 + 99;

        /// <summary>スコア: 最低値</summary>
        public const int SCORE_MIN = 0 * 100 * 100;
        /// <summary>スコア: 最高値</summary>
        public const int SCORE_MAX = 999999 * 100 + 99;

        /// <summary>ハイスコア数</summary>
        public const int HIGH_SCORE_NUM = 10;

        /// <summary>プレイ時間: 総合最大</summary>
        public const float PLAY_TIME_MAX_TOTAL = 99 * (60 * 60) + 59 * 60 + 59;
        /// <summary>プレイ時間: エリア最大</summary>
        public const float PLAY_TIME_MAX_AREA = 59 * 60 + 59;
        /// <summary>プレイ時間: フェイズ最大</summary>
        public const float PLAY_TIME_MAX_PHASE = 59 * 60 + 59;

        /// <summary>主人公デス時ペナルティ種別 : なし </summary>
        public const int DEATH_PENALTY_TYPE_NONE = 0;
        /// <summary>主人公デス時ペナルティ種別 : HP半分に戻る </summary>
        public const int DEATH_PENALTY_TYPE_MP_HALF = 1;
        /// <summary>主人公デス時ペナルティ種別 : 1つ指定鍵を失くす </summary>
        public const int DEATH_PENALTY_TYPE_DROP_1 = 2;
        /// <summary>主人公デス時ペナルティ種別 : 2つ指定鍵を失くす </summary>
        public const int DEATH_PENALTY_TYPE_DROP_2 = 3;

        /// <summary>移動可能範囲のサイズ：(左)</summary>
        public const int MOVABLE_AREA_SIZE_L = 20;
        /// <summary>移動可能範囲のサイズ：(右)</summary>
        public const int MOVABLE_AREA_SIZE_R = APP_RESOLUTION_W - 930;
        /// <summary>移動可能範囲のサイズ：(上)</summary>
        public const int MOVABLE_AREA_SIZE_U = 20;
        /// <summary>移動可能範囲のサイズ：(下)</summary>
        public const int MOVABLE_AREA_SIZE_D = APP_RESOLUTION_H - 530;

        /// <summary>移動可能範囲：(左)</summary>
        public const int MOVABLE_AREA_LEFT = MOVABLE_AREA_SIZE_L;
        /// <summary>移動可能範囲：(右)</summary>
        public const int MOVABLE_AREA_RIGHT = APP_RESOLUTION_W - MOVABLE_AREA_SIZE_R;
        /// <summary>移動可能範囲：(上)</summary>
        public const int MOVABLE_AREA_TOP = MOVABLE_AREA_SIZE_U;
        /// <summary>移動可能範囲：(下)</summary>
        public const int MOVABLE_AREA_BOTTOM = APP_RESOLUTION_H - MOVABLE_AREA_SIZE_D;
        /// <summary>移動可能範囲 : X</summary>
        public const int MOVABLE_AREA_X = MOVABLE_AREA_LEFT;
        /// <summary>移動可能範囲 : Y</summary>
        public const int MOVABLE_AREA_Y = MOVABLE_AREA_TOP;
        /// <summary>移動可能範囲 : W</summary>
        public const int MOVABLE_AREA_W = MOVABLE_AREA_RIGHT - MOVABLE_AREA_LEFT;
        /// <summary>移動可能範囲 : H</summary>
        public const int MOVABLE_AREA_H = MOVABLE_AREA_BOTTOM - MOVABLE_AREA_TOP;

        /// <summary>
        /// Sits one below PHASE_MIN, so it cannot collide with a valid phase number in the range
        /// 0–999.
        /// </summary>
        public const int INVALID_PHASE = -1;
        /// <summary>
        /// Lowest phase number. Together with PHASE_MAX it allows 1000 distinct phases.
        /// </summary>
        public const int PHASE_MIN = 0;
        /// <summary>
        /// Highest phase number, inclusive.
        /// </summary>
        public const int PHASE_MAX = 999;
        /// <summary>
        /// Lower bound of the phase time range, kept as a float to match PHASE_TIME_MAX.
        /// </summary>
        public const float PHASE_TIME_MIN = 0.0F;
        /// <summary>
        /// Upper bound of the phase time range. It is a float, unlike the integer phase numbers
        /// above.
        /// </summary>
        public const float PHASE_TIME_MAX = 99.0F;
    }
} // namespace Telvefen
