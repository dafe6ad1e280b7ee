/*
 * Wraps a fixed array of num zeroed Vector2 values. Clear zeroes them in place, and Dispose drops
 * the array, after which a call to Clear throws a NullReferenceException.
 */
using System;

using UnityEngine;

namespace Telvefen.Lib
{
	public class CVector2Array : IDisposable
	{
		public Vector2[] vec;

		public CVector2Array(int num)
		{
			vec = new Vector2[num];
			for(int i = 0; i < vec.Length; i++)
			{
				vec[i] = new Vector2(0.0f, 0.0f);
			}
		}

		public void Dispose()
		{
			vec = null;
		}

		public void Clear()
		{
			for(int i = 0; i < vec.Length; i++)
			{
				vec[i].x = 0.0f;
				vec[i].y = 0.0f;
			}
		}
	}
}
