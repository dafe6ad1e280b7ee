/*
 * Gathers static hooks for achievement-related game events: damage received, enemy kills, opened
 * treasure boxes, gathering, item pickup and stage clear. Every method body shown is empty, so
 * calling any of them has no effect.
 */
using UnityEngine;
using Telvefen.Lib;

namespace Telvefen
{	
	/*
	 * 実績関連のユーティリティクラス.
	 */
    public class CAchievementUtility
    {
        /// <summary>
        /// The instance constructor keeps no state; every other member is static and can be called
        /// without an instance.
        /// </summary>
        public CAchievementUtility()
        { }

		/*
		 * エネミーを倒したイベント処理.
		 */
		public static void OnEventReceivedDamage(CObject obj, CAttackData atk_data, CDamageData dmg_data)
		{
		}

		/*
		 * 倒したエネミー数を加算するイベント処理.
		 */
		public static void OnEventIncEnemyDestroyCount(int num)
		{
		}
		
		/*
		 * 開けた宝箱数を加算するイベント処理.
		 */
		public static void OnEventIncTreasureBoxOpenCount(int num)
		{
		}

		/*
		 * 採取数を加算するイベント処理.
		 */
		public static void OnEventIncHerbDropCount(int num)
		{
		}

		/*
		 * プレイヤーが武器を入手した時のイベント.
		 */
		public static void OnEventAddItem(CItemData itemdata)
		{
		}

		/*
		 * ステージのクリア時のイベント処理.
		 */
		public static void OnEventStageClear()
		{
		}
    }
}
