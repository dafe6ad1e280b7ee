/*
 * Shared library constants: sentinel values for an invalid id, index, handle or time, frame-rate
 * figures, angle constants and a colour table.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	/*
	========================================
	ライブラリ用定義クラス
	========================================
	*/
	public class LibDef
	{
		/*
		========================================
		定数定義
		========================================
		*/
		public const int	INT_MIN				=	int.MinValue;							// int型の最小値
		public const int	INT_MAX				=	int.MaxValue;							// int型の最大値
		public const float	FLOAT_MIN			=	float.MaxValue;
		public const float	FLOAT_MAX			=	float.MaxValue;							// float型の最大値

		public const int	MAX_PATH			=	260;

		/// <summary>
		/// Most invalid markers are -1, but resource ids and texture numbers use 0, so callers must
		/// test against the named constant rather than a literal.
		/// </summary>
		public const int	INVALID_ID			=	-1;										// 無効なＩＤ
		public const int	INVALID_NO			=	-1;										// 無効なNo
		public const int	INVALID_INDEX		=	-1;										// 無効なインデックス
		public const int	INVALID_PARAM		=	-1;										// 無効なパラメータ
		public const int	INVALID_RES_ID		=	0;										// 無効なリソースＩＤ
		public const int	INVALID_TEX_NO		=	0;										// 無効なテクスチャNo
		public const int	INVALID_TEX_HANDLE	=	-1;										// 無効なテクスチャハンドル
		public const int	INVALID_SOUND_HANDLE=	-1;										// 無効なサウンドハンドル
		/// <summary>
		/// float.MaxValue marks an invalid float, time or angle; the script engine uses the same
		/// value for a stopped timer.
		/// </summary>
		public const float	INVALID_FLOAT_VALUE	=	float.MaxValue;							// 無効なfloat値
		public const float	INVALID_TIME		=	float.MaxValue;							// 無効な時間

		public const float	INVALID_RADIAN		=	float.MaxValue;							// 無効な角度

		/// <summary>
		/// -1 as a count means no limit.
		/// </summary>
		public const int	UNLIMITED			=	-1;										// 無制限
		public const int	RENDER_BUFFER_NUM	=	1;										// レンダーバッファ数
		public const int	PRIORITY_DEFAULT	=	1000;									// デフォルト優先度

		public const float	PI_TWO				=	Mathf.PI*2.0f;							// 2π
		public const float	PI					=	Mathf.PI;								// π
		public const float	PI_HALF				=	Mathf.PI/2.0f;							// 1/2π

		public const float	FPS_30F_F			=	30;										// 30fps
		public const float	FRAME_TIME_30F_F	=	(1.0f/FPS_30F_F);						// 30fpsの時のフレーム時間
		/// <summary>
		/// Rounded to whole milliseconds by adding 0.5 before the cast: 1000/30 = 33.33, plus 0.5
		/// is 33.83, truncated to 33.
		/// </summary>
		public const long	FRAME_TIME_30F_MS	=	(long)((1000.0f/FPS_30F_F)+0.5f);		// 30fpsの時のフレーム時間
		public const float	FPS_60F_F			=	60;										// 60fps
		public const float	FRAME_TIME_60F_F	=	(1.0f/FPS_60F_F);						// 60fpsの時のフレーム時間
		/// <summary>
		/// Same rounding: 1000/60 = 16.67, plus 0.5 is 17.17, giving 17.
		/// </summary>
		public const long	FRAME_TIME_60F_MS	=	(long)((1000.0f/FPS_60F_F)+0.5f);		// 60fpsの時のフレーム時間

		/// <summary>
		/// Colours use 0 to 255 per channel with alpha last, not the 0 to 1 range of Unity's Color.
		/// These are static fields rather than readonly ones, so assigning to one changes it for
		/// every user.
		/// </summary>
		public static Vector4	COLOR_WHITE			=	new Vector4( 255.0f, 255.0f, 255.0f, 255.0f );	// 白
		public static Vector4	COLOR_LIGHT_WHITE	=	new Vector4( 224.0f, 224.0f, 224.0f, 255.0f );	// 白(明)
		public static Vector4	COLOR_DARK_WHITE	=	new Vector4( 192.0f, 192.0f, 192.0f, 255.0f );	// 白(暗)
		public static Vector4	COLOR_BLACK			=	new Vector4(   0.0f,   0.0f,   0.0f, 255.0f );	// 黒
		public static Vector4	COLOR_GRAY			=	new Vector4( 128.0f, 128.0f, 128.0f, 255.0f );	// 灰
		public static Vector4	COLOR_LIGHT_GRAY	=	new Vector4( 160.0f, 160.0f, 160.0f, 255.0f );	// 灰(明)
		public static Vector4	COLOR_DARK_GRAY		=	new Vector4(  80.0f,  80.0f,  80.0f, 255.0f );	// 灰(暗)
		public static Vector4	COLOR_RED			=	new Vector4( 255.0f,   0.0f,   0.0f, 255.0f );	// 赤
		public static Vector4	COLOR_LIGHT_RED		=	new Vector4( 255.0f, 160.0f, 160.0f, 255.0f );	// 赤(明)
		public static Vector4	COLOR_DARK_RED		=	new Vector4( 255.0f,  64.0f,  64.0f, 255.0f );	// 赤(暗)
		public static Vector4	COLOR_BLUE			=	new Vector4(   0.0f,   0.0f, 255.0f, 255.0f );	// 青
		public static Vector4	COLOR_LIGHT_BLUE	=	new Vector4(  96.0f, 160.0f, 255.0f, 255.0f );	// 青(明)
		public static Vector4	COLOR_DARK_BLUE		=	new Vector4(   0.0f,  32.0f, 160.0f, 255.0f );	// 青(暗)
		public static Vector4	COLOR_GRAY_BLUE		=	new Vector4(   0.0f,   0.0f, 128.0f, 255.0f );	// 灰青
		public static Vector4	COLOR_GRAY_LIGHT_BLUE=	new Vector4(  48.0f,  80.0f, 128.0f, 255.0f );	// 灰青(明)
		public static Vector4	COLOR_GRAY_DARK_BLUE=	new Vector4(   0.0f,  16.0f,  80.0f, 255.0f );	// 灰青(暗)
		public static Vector4	COLOR_YELLOW		=	new Vector4( 255.0f, 255.0f,   0.0f, 255.0f );	// 黄
		public static Vector4	COLOR_LIGHT_YELLOW	=	new Vector4( 255.0f, 255.0f, 128.0f, 255.0f );	// 黄(明)
		public static Vector4	COLOR_DARK_YELLOW	=	new Vector4( 160.0f, 160.0f,   0.0f, 255.0f );	// 黄(暗)
	}
}
