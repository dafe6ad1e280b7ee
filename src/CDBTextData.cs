/*
 * Reads a 32-bit text id from the record and keeps the database string it names.
 */
using Telvefen.Lib;

namespace Telvefen
{
	public class CDBTextData
	{
		public string m_Text = string.Empty;
		
		public CDBTextData(CDatabase db, byte[] bytes, int offset)
		{
			int textId = Utility.BytesToS32(bytes, offset); offset += 4;
			db.GetString(out m_Text, textId);
		}
	}
}
