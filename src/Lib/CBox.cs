/*
 * Stores a box as x, y, w and h with cached half sizes. Calc recomputes w_half and h_half, so call
 * it after changing w or h; Copy already does this.
 */
using System;
using UnityEngine;
using Math = Telvefen.Lib.Math;
using Work = Telvefen.Lib.Work;

namespace Telvefen.Lib
{
	public class CBox
	{
		public float	x;				//!< x
		public float	y;				//!< y
		public float	w;
		public float	h;
		public float	w_half;			//!< ½ªÌ 
		public float	h_half;			//!< ½ªÌ 

		public void	Clear()
		{
			x	= 0;
			y	= 0;
			w	= 0;
			h	= 0;
			w_half	= 0;
			h_half	= 0;
		}

		public void	Copy(CBox src)
		{
			x	= src.x;
			y	= src.y;
			w	= src.w;
			h	= src.h;
			Calc();
		}

		public void	Calc()
		{
			w_half	= w * 0.5f;
			h_half	= h * 0.5f;
		}
	}
}
