////////////////////////////////////////////////////////////////
// database_achievement.cs
// 実績用テーブル
////////////////////////////////////////////////////////////////

namespace Telvefen.Lib{
	/// <summary>
	/// 実績テーブル
	/// </summary>
	public class CDBAchievementData{
		public SpriteDataId             m_SprDataId_Icon        =SpriteDataId.Invalid;      // 表示アイコン
		public TextId                   m_TextId_Name           = TextId.Invalid;           // 実績の名前
		public TextId                   m_TextId_Info           = TextId.Invalid;           // 実績説明
		public short                    m_Param                 = -1;                       // 達成条件値

		/// <summary>
		/// Reads one 8-byte record as four consecutive signed 16-bit values from offset: icon, name
		/// text, info text, then the condition value.
		/// </summary>
		public CDBAchievementData( CDatabase db, byte[] bytes, int offset ){
			short iconId        = Utility.BytesToS16( bytes, offset );      offset += 2;
			short nameTextId    = Utility.BytesToS16( bytes, offset );      offset += 2;
			short infoTextId    = Utility.BytesToS16( bytes, offset );      offset += 2;
			short param         = Utility.BytesToS16( bytes, offset );      offset += 2;

			// The casts do no range check, so any stored number becomes the enum value with that
			// number.
			m_SprDataId_Icon    = (SpriteDataId)iconId;
			m_TextId_Name       = (TextId)nameTextId;
			m_TextId_Info       = (TextId)infoTextId;
			m_Param             = param;
		}
		// データサイズを返す
		protected int GetDataSize(){ return 2 + 2 + 2 + 2 ; }		// short系4ショート
	}
}
