/*
 * Builds one sound-effect entry from a 12-byte row: string references for the define name and the
 * file name, a category, a channel count and a float volume. The two references are resolved
 * through the database's string table.
 */
namespace Telvefen.Lib{
	/// <summary>
	/// SEデータ要素
	/// </summary>
	public class CDBSeData{
		public short        m_ChannelNum;                                           // 再生を試みるチャンネル数
		public SeCategory   m_Category =                   SeCategory.Invalid;      // SE属性
		public float        m_Volume =                                1.0f;         // 音量
		#region ◆テーブルに直値でなく文字列参照で入っている値を扱う要素
		public string       m_DefineString =           string.Empty;               // 定義文字列
		public string       m_FileName =               string.Empty;               // ファイル名
		#endregion
		public	CDBSeData( CDatabase db, byte[] bytes, int offset ){
			int defineStrPtr =                          Utility.BytesToS16( bytes, offset );       offset += 2;
			int fileNameStrPtr =                        Utility.BytesToS16( bytes, offset );       offset += 2;
			// The category is read as a 16-bit value and cast to SeCategory only at the end, with
			// no range check.
			short category =                            Utility.BytesToS16( bytes, offset );       offset += 2;
			m_ChannelNum =                              Utility.BytesToS16( bytes, offset );       offset += 2;
			m_Volume =                                  Utility.BytesToF32( bytes, offset );       offset += 4;
			db.GetString( out m_DefineString, defineStrPtr );
			db.GetString( out m_FileName, fileNameStrPtr );
			m_Category = (SeCategory)category;
		}
	}
}
