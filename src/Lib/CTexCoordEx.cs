/*
 * Extends CTexCoord with a four-element Vector2 array; Clear only defers to the base.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	public class CTexCoordEx : CTexCoord
	{
		public Vector2[] m_UV = new Vector2[4];

		public CTexCoordEx()
		{
			Clear();
		}

		public override void	Clear()
		{
			base.Clear();
		}
	}
}
