/*
 * Wraps a fixed array of num zeroed Vector3 values. clear sets the components in place, because
 * indexing a struct array yields the element itself, not a copy.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	public class CVector3Array
	{
		public Vector3[] vec;

		public CVector3Array(int num)
		{
			vec = new Vector3[num];
			for(int i = 0; i < vec.Length; i++)
			{
				vec[i] = new Vector3(0.0f, 0.0f, 0.0f);
			}
		}

		//!< ^[e 
		public void	clear()
		{
			for(int i = 0; i < vec.Length; i++)
			{
				vec[i].x = 0.0f;
				vec[i].y = 0.0f;
				vec[i].z = 0.0f;
			}
		}
	}
}
