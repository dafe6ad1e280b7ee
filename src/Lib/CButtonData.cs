using UnityEngine;

namespace Telvefen.Lib
{
	/// <summary>
	/// A plain data holder per button. The timers and flags mirror the hold and repeat state of a
	/// touch.
	/// </summary>
	public class CButtonData
	{
		//入力の種類
		public InputType m_InputType = InputType.Invalid;
		
		//タッチの場合
		public int m_TouchID = -1;//!< タッチID

		//連続判定
		public int m_InputState;//!<入力状態
		/// <summary>
		/// The hit area is valid only when this is set; the box and the circle are alternative
		/// shapes.
		/// </summary>
		public bool m_bSet;//!<領域設定されているか

		public bool m_bValid = true;//!< 判定有効か

		public bool m_bDebugDraw;//!<デバッグ描画を行うかどうか

		//押された判定
		public float m_OnTimer;//!<押された時間
		public float m_OnTimerPrev;//!<押された時間(一つ前のフレームのデータ保存)
		public float m_OnRepeatTimer;//!<押された時間（リピート用）
		public bool m_bOnRepeat;//!<リピート設定

		//続けて押された判定
		public int m_ContinuousCount;//!<続けて判定されている回数
		public float m_ContinuousTimer;//!<続けて判定の時間計測
		public float m_ContinuousValidTimer;//!<続けて押された判定の制限
		public bool m_bContinuousInput;//!<続けて判定しているか

		//押す範囲設定
		public CBox m_Area_Box;
		public CCircle m_Area_Circle;
	}
}
