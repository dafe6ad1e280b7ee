/*
 * Holds one shared constant, DEFAULT, whose value is minus one.
 */
using UnityEngine;

namespace Telvefen {
	public class ScriptDef {
		public const int DEFAULT = (-1);
	}
}
