/*
 * Encrypts and decrypts a byte range with RijndaelManaged, using a key and IV derived from a
 * password by PBKDF2 with a fixed salt and 1000 iterations. The same password always yields the
 * same key and IV, which is what lets Decrypt reverse Encrypt. Either method returns null when the
 * transform throws a CryptographicException.
 */
using System.Security.Cryptography;
using System.Text;

namespace Telvefen.Lib {
	public class CEncrypt {

		public CEncrypt() {

		}

		// 暗号化
		public static byte[] Encrypt( byte[] src, int offset, int size, string password ) {

			byte[] dst = null;

			// 暗号化処理実行
			RijndaelManaged p = new RijndaelManaged();

			byte[] key;
			byte[] iv;
			GenerateKeyFromPassword(
				out key,
				out iv,
				password,
				p.KeySize,
				p.BlockSize );

			p.Key = key;
			p.IV = iv;

			// 暗号器の作成
			ICryptoTransform e = p.CreateEncryptor();

			try {
				// 暗号化
				dst = e.TransformFinalBlock( src, offset, size );
			} catch( CryptographicException ) {
			}

			e.Dispose();

			return dst;
		}

		// 復号
		public static byte[] Decrypt( byte[] src, int offset, int size, string password ) {

			byte[] dst = null;

			// 復号処理
			RijndaelManaged p = new RijndaelManaged();

			byte[] key;
			byte[] iv;
			GenerateKeyFromPassword(
				out key,
				out iv,
				password,
				p.KeySize,
				p.BlockSize );

			p.Key = key;
			p.IV = iv;

			// 暗号器の作成
			ICryptoTransform d = p.CreateDecryptor();

			try {
				// 復号
				dst = d.TransformFinalBlock( src, offset, size );
			}catch( CryptographicException ) {
			}

			d.Dispose();

			return dst;
		}

		private static void GenerateKeyFromPassword( out byte[] dst_key, out byte[] dst_iv, string password, int size_key, int size_block ) {
			// http://msdn.microsoft.com/ja-jp/library/system.security.cryptography.rfc2898derivebytes.aspx

			byte[] salt = Encoding.UTF8.GetBytes( "SALT_PLACEHOLDER" );

			var deriveBytes = new Rfc2898DeriveBytes( password, salt ) ;
			deriveBytes.IterationCount = 1000;

			// Key and IV come from one derived byte stream: with the default 256-bit key and
			// 128-bit block, the first 32 bytes become the key and the next 16 the IV.
			dst_key = deriveBytes.GetBytes( size_key / 8 );
			dst_iv = deriveBytes.GetBytes( size_block / 8 );
		}
	}
}
