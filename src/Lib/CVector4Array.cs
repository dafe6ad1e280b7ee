/*
 * Wraps a fixed array of num Vector4 values, all created as zero.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	public class CVector4Array
	{
		public Vector4[] vec;

		public CVector4Array(int num)
		{
			vec = new Vector4[num];
			for(int i = 0; i < vec.Length; i++)
			{
				vec[i] = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
			}
		}
	}
}
