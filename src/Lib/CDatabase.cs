/*
 * Parses a binary table image loaded from a Unity text resource. The image holds a 16-byte header,
 * then a record size and count for each database, then each database's records back to back, then
 * a string table. ProcOpened walks that layout once to work out each database's byte offset and
 * where the string table starts. The getters then hand out offsets and sizes into the raw image,
 * which callers read themselves, and GetString reads a zero-terminated UTF-8 string at an offset
 * relative to the string table.
 */
using System;
using System.Text;
using UnityEngine;
using Math = Telvefen.Lib.Math;

namespace Telvefen.Lib {

	public class CDatabase {
		// レコード１行目のオフセット
		public const int RECORD_TOP_OFFSET = 16;

		private byte[] m_Image;

		private long m_ImageSize;
		private Header m_Header;
		private EachData[] m_EachData;
		private int m_StringOffset;

		public CDatabase() {

		}

		public void Open( string filename ) {

			// 初期化処理
			TextAsset txt = Resources.Load( filename ) as TextAsset	;
			m_Image = txt.bytes;
			m_ImageSize = m_Image.Length;

			// 読み込み済み処理
			ProcOpened();
		}

		public void Close() {
			// 開放処理
			m_Image = null;
		}

		// Header.DBNum
		public int GetDatabaseNum() {
			return m_Header.m_DBNum;
		}

		// ファイルイメージの先頭アドレス
		public byte[] GetImage() {
			return m_Image;
		}

		// レコードのサイズを取得
		public int GetRecordSize( int db_no ) {
			return m_EachData[ db_no ].m_RecordSize;
		}

		// レコードの個数を取得
		public int GetRecordNum( int db_no ) {
			return m_EachData[ db_no ].m_RecordNum;
		}

		// レコードのオフセットを取得
		public int GetImageOffset( int db_no ) {
			return m_EachData[ db_no ].m_Offset;
		}

		// 一文字ずつ処理しているが以前と進度があまり変わらない
		public void GetString( out string dst, int offset ) {
			int i;
			int j;
			
			
			// バッファを作成する
			// バッファの文字数を数える
			int size = 0;
			// If no zero byte follows, the string runs to the end of the image.
			long end = m_ImageSize;
			i = m_StringOffset + offset;
			while( i < end ) {
				if( m_Image[ i ] == 0 ) {
					break;
				}
				i++;
				size++;
			}

			// バイト列を生成する
			byte[] dst_byte = new byte[ size ];
			
			// バイト列にデータを入れ込む
			i = m_StringOffset + offset;
			j = 0;
			while( i < end ) {
				if( m_Image[ i ] == 0 ) {
					break;
				}
				dst_byte[ j ] = m_Image[ i ];
				i++;
				j++;
			}

			// 出力処理
			dst = Encoding.UTF8.GetString( dst_byte );

		}

		// ファイルを読み込んだ後の処理
		public void ProcOpened() {
			// ヘッダーとデータ領域のサイズを取り出す
			int pos = 0;
			// Open calls this after loading; m_Image must already hold the file.
			m_Header = new Header();
			m_Header.m_Identifier = ( int )Utility.BytesToU32( m_Image, pos ); pos += 4;
			m_Header.m_Version = ( int )Utility.BytesToU32( m_Image, pos ); pos += 4;
			m_Header.m_DBNum = ( int )Utility.BytesToU32( m_Image, pos ); pos += 4;
			pos += 4;	// リザーブスキップ

			m_EachData = new EachData[ m_Header.m_DBNum ];

			// 各データベースのレコードの個数とサイズ
			for( int i = 0; i < m_EachData.Length; i++ ) {
				m_EachData[ i ] = new EachData();
				m_EachData[ i ].m_RecordSize = ( int )Utility.BytesToU32( m_Image, pos ); pos += 4;
				m_EachData[ i ].m_RecordNum = ( int )Utility.BytesToU32( m_Image, pos ); pos += 4;
			}
			// データベースのオフセットを算出する
			for( int i = 0; i < m_EachData.Length; i++ ) {
				// Offsets accumulate from the end of the size table. With 2 databases the records
				// start at 16 + 2 × 8 = 32, and if database 0 has 10 records of 8 bytes, database
				// 1 starts at 112.
				m_EachData[ i ].m_Offset = pos;
				pos += m_EachData[ i ].m_RecordSize * m_EachData[ i ].m_RecordNum;
			}
			// 文字列テーブルのオフセット
			// この時点で位置がともっているので一致している
			m_StringOffset = pos;
		}

		// ヘッダー
		private class Header {
			public int m_Identifier;		// 識別子
			public int m_Version;			// バージョン
			public int m_DBNum;				// データベースの個数 
		}

		// それぞれのデータ
		private class EachData {
			public int m_RecordSize;		// レコードのサイズ
			public int m_RecordNum;			// レコードの個数
			public int m_Offset;			// イメージ０からのオフセット
		}
	}
}
