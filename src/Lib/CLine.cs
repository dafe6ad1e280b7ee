/*
 * Holds four public floats, x0, y0, x1 and y1, with no methods.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	// @HNXg·ü
	public class CLine
	{
		public float x0;
		public float y0;
		public float x1;
		public float y1;
	}
}
