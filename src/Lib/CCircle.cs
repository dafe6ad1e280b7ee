/*
 * Holds three public floats, x, y and r; copy overwrites all three from src.
 */
using UnityEngine;

namespace Telvefen.Lib
{
	//!< º~ì<Wğ\·³  
	public class CCircle
	{
		public float	x;					//!<  S_Wility.x 
		public float	y;					//!<  S_Wility.y 
		public float	r;					//!< ¼a 

		public void copy(CCircle src)
		{
			x = src.x;
			y = src.y;
			r = src.r;
		}
	}
}
