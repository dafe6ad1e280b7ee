/*
 * SoundType values index CSoundMan's master volume array; Num gives its length.
 */
namespace Telvefen.Lib {
	// サウンド種別
	public enum SoundType {
		Invalid = -1,
		Bgm = 0,		// ＢＧＭ
		Se,				// ＳＥ
		Num,
	}

	public class SoundDef {

		public SoundDef() {

		}
	}
}
