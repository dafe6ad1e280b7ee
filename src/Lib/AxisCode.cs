/*===========================================================================*/
/*!
 *  @file       AxisCode.cs
 *  @brief      入力軸コード定義.
 *  
 */
/*===========================================================================*/
namespace Telvefen.Lib
{
	public enum AxisCode
	{
		/// <summary>
		/// None is 0, so a default AxisCode means the input is unassigned.
		/// </summary>
		None = 0,       //!< 未割当て

		AxisMainX_Plus, //!< 軸: アナログスティック左 右
		AxisMainX_Minus,//!< 軸: アナログスティック左 左
		AxisMainY_Plus, //!< 軸: アナログスティック左 下
		AxisMainY_Minus,//!< 軸: アナログスティック左 上
		Axis3_Plus,     //!< 軸: アナログスティック右 右
		Axis3_Minus,    //!< 軸: アナログスティック右 左
		Axis4_Plus,     //!< 軸: アナログスティック右 下
		Axis4_Minus,    //!< 軸: アナログスティック右 上
		Axis5_Plus,     //!< 軸: 十字キー 右
		Axis5_Minus,    //!< 軸: 十字キー 左
		Axis6_Plus,     //!< 軸: 十字キー 下
		Axis6_Minus,    //!< 軸: 十字キー 上
		/// <summary>
		/// The trigger reports only its upper limit when pressed, so only the Plus code is produced
		/// by pressing it.
		/// </summary>
		Axis7_Plus,     //!< 軸: L2トリガ ※上限(キー押下時)のみ
		Axis7_Minus,    //!< 軸: L2トリガ
		Axis8_Plus,     //!< 軸: R2トリガ ※上限(キー押下時)のみ
		Axis8_Minus,    //!< 軸: R2トリガ

		Num,            //!< 定義総数
	};
}
