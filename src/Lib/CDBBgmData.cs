/*
 * Builds one BGM entry from a table row. The row holds two 16-bit string references, then a 4-byte
 * float volume. The references are turned into text through the database's string table.
 */
namespace Telvefen.Lib{
	/// <summary>
	/// BGMデータ要素
	/// </summary>
	public class CDBBgmData{
		public float        m_Volume =        1.0f;             // 音量
		#region ◆テーブルに直値でなく文字列参照で入っている値を扱う要素
		public string       m_DefineString =  string.Empty;     // 定義文字列
		public string       m_FileName =      string.Empty;     // ファイル名
		#endregion
		public	CDBBgmData( CDatabase db, byte[] bytes, int offset ){
			// These two values are positions in the database's string data, not text; GetString
			// resolves them once the volume has been read.
			int defineStrPtr =                          Utility.BytesToS16( bytes, offset );       offset += 2;
			int fileNameStrPtr =                        Utility.BytesToS16( bytes, offset );       offset += 2;
			m_Volume =                                  Utility.BytesToF32( bytes, offset );       offset += 4;
			db.GetString( out m_DefineString, defineStrPtr );
			db.GetString( out m_FileName, fileNameStrPtr );
		}
	}
}
