/*
 * Loads an AudioClip from Unity Resources by path; a missing asset yields null.
 */
using UnityEngine;

namespace Telvefen.Lib {
	public class SoundUtility {

		public SoundUtility() {

		}

		public static AudioClip GetAudioClip( string filename ) {
			AudioClip clip = Resources.Load< AudioClip >( filename );
			return clip;
		}

	};
}
