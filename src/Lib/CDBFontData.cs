/*
 * Decodes one glyph of a custom font from a 12-byte record: character code, texture U and V, then
 * six one-byte fields for offsets and sizes. The stored U is shifted by the U offset, so m_TexU
 * already points at the first used texel column, while V is kept as stored.
 */
namespace Telvefen.Lib{
	/// <summary>
	/// カスタムフォントデータ要素
	/// </summary>
	public class CDBFontData{
		public ushort       m_Code;                                          // 文字コード
		public ushort       m_TexU;                                          // 転送テクスチャ上の座標Ｕ
		public ushort       m_TexV;                                          // 転送テクスチャ上の座標Ｖ
		public byte         m_DispW;                                         // 表示上の幅
		public byte         m_DispH;                                         // 表示上の高さ
		public byte         m_TexW;                                          // テクスチャ上の幅
		public byte         m_TexH;                                          // テクスチャ上の高さ
		public byte         m_OffsetU;                                       // テクスチャ上の開始座標オフセット
		public sbyte        m_OffsetX;                                       // 表示開始座標オフセット
		// データテーブルの読み込みと収納
		public	CDBFontData( CDatabase db, byte[] bytes, int offset ){
			m_Code =       Utility.BytesToU16( bytes, offset );       offset += 2;
			ushort u =     Utility.BytesToU16( bytes, offset );       offset += 2;
			ushort v =     Utility.BytesToU16( bytes, offset );       offset += 2;
			// The reads follow the record order, which differs from the field order in the class:
			// U offset, X offset, texture width, texture height, display width, display height.
			m_OffsetU =     Utility.BytesToU8( bytes, offset );       offset += 1;
			m_OffsetX =      Utility.BytesToS8( bytes, offset );      offset += 1;
			m_TexW =        Utility.BytesToU8( bytes, offset );       offset += 1;
			m_TexH =        Utility.BytesToU8( bytes, offset );       offset += 1;
			m_DispW =       Utility.BytesToU8( bytes, offset );       offset += 1;
			m_DispH =       Utility.BytesToU8( bytes, offset );       offset += 1;
			// For example, u=100 and m_OffsetU=3 give m_TexU=103; the sum is cast back to ushort,
			// so a total above 65535 wraps.
			m_TexU = (ushort)( u + m_OffsetU );
			m_TexV = v;
		}
	}
}
