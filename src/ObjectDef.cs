/*
 * Holds fixed tuning numbers for objects and players: gravity, attack conversion factors, damage
 * randomness and floor rates, knockback scaling, HP and MP bounds with starting values, recovery
 * timing, low-HP warning thresholds and enemy dash speed. Most player multipliers come as MIN and
 * MAX pairs, often with a BASE or DEFAULT between them. All members are compile-time constants, so
 * the class only groups values and keeps no state.
 */
using UnityEngine;

namespace Telvefen {
	/// <summary>
	/// HP and MP defaults equal their minimums of 200, so a new player starts at the lowest bound
	/// of the 200 to 999 range. With PLAYER_MP_ADD_INTERVAL of 50, a maximum of 200 divides evenly
	/// into four steps, which reach full exactly; 999 does not divide by 50. The dash rates are 1.5
	/// times the walk rates: base 1.5 against 1, minimum 0.75 against 0.5, maximum 4.5 against 3.
	/// The red warning threshold of 0.1 lies below the yellow one of 0.25, so red covers the lower
	/// HP band.
	/// </summary>
	public class ObjectDef {
		// オブジェクトのシリアル番号の最大値.
		public const int SERIAL_NO_MAX = 9999;
		
		// 重力.
		public const float GRAVITY_POWER = 0.8f;
		
		// 攻撃力から物理攻撃力または魔法攻撃力に変換する際の係数.
		public const float ATTACK_CONVATE_RATE = 0.5f;

		// 攻撃力から物理攻撃力または魔法攻撃力に変換する際の加算値(スキル倍率用).
		public const float ATTACK_CONVATE_VALUE_SKILL = 50f;

		// ダメージの最低何パーセントをランダムとするか.
		public const float DAMAGE_RANDOM_RATE_BASE = 0.1f;

		// ダメージの最低何パーセントをダメージとするか.
		public const float DAMAGE_BASE_RATE = 0.5f;

		// 無効な指定.
		public const int INVALID_WEIGHT = 0;

		// 吹っ飛び移動処理の縦方向の吹っ飛びベクトル調整係数
		public const float BLOW_MOVE_VECTOR_DOWN_RATE = 0.7f;

		// プレイヤーのHPの最小値
		public const int PLAYER_HP_MIN = 200;
		// プレイヤーのHPの最大値
		public const int PLAYER_HP_MAX = 999;
		// プレイヤーのHP初期値
		public const int PLAYER_HP_DEFAULT = 200;

		// プレイヤーのMPの最小値
		public const int PLAYER_MP_MIN = 200;
		// プレイヤーのMPの最大値
		public const int PLAYER_MP_MAX = 999;
		// プレイヤーのMP初期値
		public const int PLAYER_MP_DEFAULT = 200;

		// プレイヤーのMPの補充はMAX値がこの値で割り切れる場合このMP増加で全快する
		public const int PLAYER_MP_ADD_INTERVAL = 50;

		// プレイヤーのHP,MP補充のウェイト時間(秒)
		public const float PLAYER_RECOVERY_WAIT_TIME_DEFAULT = 0.6f;

		// 回復開始準備加速度の回復増加時間.
		public const float RECOVERY_ACC_TIME_BEGIN = 2f;

		// 回復停止準備加速度の増加時間.
		public const float RECOVERY_ACC_TIME_END = 4f;

		// 準備加速度が1増えたときに回復時間をどのくらい欠けるか.
		public const float RECOVERY_VALUE_ADD = 1.5f;

		// プレイヤーのMP消費量の軽減倍率の最小値
		public const float PLAYER_USE_MP_RATE_MIN = 0f;
		// プレイヤーのMP消費量の減少倍率の最大値
		public const float PLAYER_USE_MP_RATE_MAX = 2f;

		// プレイヤーのダメージ倍率の最小値
		public const float PLAYER_DAMAGE_RATE_MIN = 0f;
		// プレイヤーのダメージ倍率の最大値
		public const float PLAYER_DAMAGE_RATE_MAX = 2f;

		// プレイヤーの歩き移動速度倍率
		public const float PLAYER_WALK_SPEED_RATE_BASE = 1f;

		// プレイヤーの歩き移動速度倍率の最小値
		public const float PLAYER_WALK_SPEED_RATE_MIN = 0.5f;

		// プレイヤーの歩き移動速度倍率の最大値
		public const float PLAYER_WALK_SPEED_RATE_MAX = 3f;

		// プレイヤーの走り移動速度倍率
		public const float PLAYER_DASH_SPEED_RATE_BASE = 1.5f;

		// プレイヤーの走り移動速度倍率の最小値
		public const float PLAYER_DASH_SPEED_RATE_MIN = 0.75f;

		// プレイヤーの走り移動速度倍率の最大値
		public const float PLAYER_DASH_SPEED_RATE_MAX = 4.5f;

		// プレイヤーのスキル攻撃力倍率の最小値
		public const float PLAYER_SKILL_RATE_MIN = 0.5f;

		// プレイヤーのスキル攻撃力倍率の最大値
		public const float PLAYER_SKILL_RATE_MAX = 5f;

		// プレイヤーの属性攻撃倍率の最小値
		public const float PLAYER_ELEMENT_RATE_MIN = 0.5f;

		// プレイヤーの属性攻撃倍率の最大値
		public const float PLAYER_ELEMENT_RATE_MAX = 3f;

		// プレイヤーのチャージ時間加算倍率の最小値
		public const float PLAYER_ADD_CHARGE_TIME_RATE_MIN = 1f;

		// プレイヤーのチャージ時間加算倍率の最大値
		public const float PLAYER_ADD_CHARGE_TIME_RATE_MAX = 2f;

		// プレイヤーのリロード時間倍率の最小値
		public const float PLAYER_RELOAD_TIME_RATE_MIN = 0.5f;

		// プレイヤーのリロード時間倍率の最大値
		public const float PLAYER_RELOAD_TIME_RATE_MAX = 2f;

		// プレイヤーのドロップ上昇の最小値
		public const int PLAYER_ADD_HERB_DROP_RND_VALUE_MIN = 0;

		// プレイヤーのドロップ上昇の最大値
		public const int PLAYER_ADD_HERB_DROP_RND_VALUE_MAX = 100;

		// プレイヤーの瀕死演出を行う閾値(黄色)
		public const float PLAYER_DYING_RATE_YELLOW = 0.25f;
		// プレイヤーの瀕死演出を行う閾値(赤)
		public const float PLAYER_DYING_RATE_RED = 0.1f;

		// Enemyの走り移動速度倍率
		public const float ENEMY_DASH_SPEED_RATE_BASE = 1.5f;
	}
}
