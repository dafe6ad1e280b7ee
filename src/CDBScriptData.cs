/*
 * Parses one 24-byte script command record: a 16-bit command code, seven 16-bit parameters, a
 * float time and a 32-bit text id. It then looks up the text through the database.
 */
using Telvefen.Lib;

namespace Telvefen
{
	public class CDBScriptData
	{
		public float m_Time;
		public ScriptCommand m_Cmd = ScriptCommand.Invalid;
		/// <summary>
		/// Seven slots, one for each of the seven reads in the constructor.
		/// </summary>
		public short[] m_Param = new short[7];
		public string m_Text;
		
		public CDBScriptData(CDatabase db, byte[] bytes, int offset)
		{
			short cmd = Utility.BytesToS16(bytes, offset); offset += 2;
			m_Param[0] = Utility.BytesToS16(bytes, offset); offset += 2;
			m_Param[1] = Utility.BytesToS16(bytes, offset); offset += 2;
			m_Param[2] = Utility.BytesToS16(bytes, offset); offset += 2;
			m_Param[3] = Utility.BytesToS16(bytes, offset); offset += 2;
			m_Param[4] = Utility.BytesToS16(bytes, offset); offset += 2;
			m_Param[5] = Utility.BytesToS16(bytes, offset); offset += 2;
			m_Param[6] = Utility.BytesToS16(bytes, offset); offset += 2;
			m_Time = Utility.BytesToF32(bytes, offset); offset += 4;
			int textId = Utility.BytesToS32(bytes, offset); offset += 4;

			// The cast does not check the command range; the text lookup needs no more bytes.
			m_Cmd = (ScriptCommand)cmd;
			db.GetString(out m_Text, textId);
		}
	}
}
