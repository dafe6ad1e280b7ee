/*
 * Builds num CTexCoord objects in a public array and calls Set with 0, 0, 1, 1 on each.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	public class CTexCoordArray
	{
		public CTexCoord[] uv;
		public CTexCoordArray(int num)
		{
			uv = new CTexCoord[num];
			for(int i = 0; i < uv.Length; i++)
			{
				uv[i] = new CTexCoord();
				uv[i].Set(0.0f, 0.0f, 1.0f, 1.0f);
			}
		}
	}
}
