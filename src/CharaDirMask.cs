/*
 * Four single-bit direction flags, combined with bitwise OR into direction sets.
 */
using UnityEngine;

namespace Telvefen {
	public class CharaDirMask {
		/// <summary>
		/// Negative, so it lies outside every flag combination, which spans 0 to 15.
		/// </summary>
		public const int Invalid = -1;
		public const int None = 0;
		public const int Down = 1 << 0; // 1
		public const int Left = 1 << 1; // 2
		public const int Right = 1 << 2; // 4
		public const int Up = 1 << 3; // 8
		public const int All = (Down | Left | Right | Up);// 0x000F
	}
}
