/*
 * Adds a float, thick, to the four coordinates inherited from CLine.
 */
using System;
using UnityEngine;
using Math = Telvefen.Lib.Math;
using Work = Telvefen.Lib.Work;

namespace Telvefen.Lib
{
	//!< Wìð\³ü^ü«
	public class CCapsule : CLine
	{
		public float	thick;				//!< ¾³
	}
}
