/*
 * Reads a 32-bit text id from the record and keeps the database string it names.
 */
using Telvefen.Lib;

namespace Telvefen
{
	// 召喚／MP回復ステータス付与テーブル
	public class CDBSpStatusData
	{
		public string m_Info = string.Empty;
		
		public CDBSpStatusData(CDatabase db, byte[] bytes, int offset)
		{
			int textId = Utility.BytesToS32(bytes, offset); offset += 4;
			db.GetString(out m_Info, textId);
		}
	}
}
