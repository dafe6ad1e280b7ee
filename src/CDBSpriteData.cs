/*
 * Parses one 20-byte sprite record: a sprite list id, one skipped byte, two flip flags, then eight
 * 16-bit texture and display values. The id and flags are converted after reading.
 */
using Telvefen.Lib;

namespace Telvefen
{
	public class CDBSpriteData
	{
		public short m_TexU;
		public short m_TexV;
		public short m_TexW;
		public short m_TexH;
		public short m_DispW;
		public short m_DispH;
		public short m_OffsetX;
		public short m_OffsetY;
		public bool m_bFlipH;
		public bool m_bFlipV;
		public SpriteListId m_SprListId = SpriteListId.Invalid;
		
		public CDBSpriteData(CDatabase db, byte[] bytes, int offset)
		{
			// Advances two bytes, so byte 1 is never read; the flip flags sit at bytes 2 and 3.
			sbyte spriteLstID = Utility.BytesToS8(bytes, offset); offset += 2;
			sbyte flipH = Utility.BytesToS8(bytes, offset); ++offset;
			sbyte flipV = Utility.BytesToS8(bytes, offset); ++offset;
			// The texture rectangle, display size and offset fill bytes 4 to 19 in this order.
			m_TexU = Utility.BytesToS16(bytes, offset); offset += 2;
			m_TexV = Utility.BytesToS16(bytes, offset); offset += 2;
			m_TexW = Utility.BytesToS16(bytes, offset); offset += 2;
			m_TexH = Utility.BytesToS16(bytes, offset); offset += 2;
			m_DispW = Utility.BytesToS16(bytes, offset); offset += 2;
			m_DispH = Utility.BytesToS16(bytes, offset); offset += 2;
			m_OffsetX = Utility.BytesToS16(bytes, offset); offset += 2;
			m_OffsetY = Utility.BytesToS16(bytes, offset); offset += 2;

			m_SprListId = (SpriteListId)(spriteLstID);
			// Any nonzero byte means flipped.
			m_bFlipH = (flipH != 0);
			m_bFlipV = (flipV != 0);
		}
	}
}
