/*
 * Gathers static helpers: byte packing and reading, a small multiplicative random generator, wrap
 * and clamp functions, angle conversion, color packing and debug logging. OnInit should run first,
 * because it seeds the generator from the clock and sets the path that OutputLog writes to. The
 * debug methods carry Conditional attributes, so their calls, argument expressions included, drop
 * out of builds that lack the matching symbol.
 */
using System;
using System.Diagnostics;
using UnityEngine;

namespace Telvefen.Lib
{
	public class Utility
	{
		public Utility()
		{
		}

		/// <summary>
		/// Generator state, seeded in OnInit and updated by every GetRandRate call.
		/// </summary>
		private static long		m_RndVal = 0;
		public const long		RND_MAGIC_NO = 2557891637;
		public const long		RND_MAX_VALUE = 16777215;

		/// <summary>
		/// Shared Vector4 that RGBA fills; callers get a copy because Vector4 is a struct.
		/// </summary>
		private static Vector4	m_Color;

		private static string	m_FilePathLog = null;

		public static void	OnInit()
		{
			m_RndVal = DateTime.Now.Ticks;
			m_FilePathLog = GetSaveDataDirectoryPath() + "/DebugLog.txt";
		}
		//!< Wç(x, y, 0)É‚µã°‚é 
		public static void	ConvPos(ref Vector3 rPos, float x, float y)
		{
			// Stores the negated y and zeroes z; (3, 4) becomes (3, -4, 0).
			rPos.x = x;
			rPos.y = -y;
			rPos.z = 0;
		}

		//!< ªWğÏ··é(y¸) 
		public static void	ConvPos(ref Vector3 rPos)
		{
			rPos.y = -rPos.y; // y
			rPos.z = 0;
		}
		
		//!< ªWğÏ··é(y¸) 
		public static void	ConvPos(ref Vector2 rPos)
		{
			rPos.y = -rPos.y; // y
		}
		
		//!< ZLq:BytesğlÉÏ· 
		public static int	BytesToS32(byte[] bytes, int offset)
		{
			// BitConverter reads in the platform's byte order, which matches the ToBytes writers
			// below only on little-endian machines.
			return BitConverter.ToInt32(bytes, offset);
		}
		public static uint	BytesToU32(byte[] bytes, int offset)
		{
			return BitConverter.ToUInt32(bytes, offset);
		}
		public static short	BytesToS16(byte[] bytes, int offset)
		{
			return BitConverter.ToInt16(bytes, offset);
		}
		public static ushort	BytesToU16(byte[] bytes, int offset)
		{
			return BitConverter.ToUInt16(bytes, offset);
		}
		public static sbyte	BytesToS8(byte[] bytes, int offset)
		{
			// Reinterprets the byte as signed, so 0xFF reads as -1.
			return (sbyte)(bytes[offset] & 0xff);
		}
		public static byte	BytesToU8(byte[] bytes, int offset)
		{
			return (byte)(bytes[offset] & 0xff);
		}
		public static float	BytesToF32(byte[] bytes, int offset)
		{
			return BitConverter.ToSingle(bytes, offset);
		}
		

		public static void	S8ToBytes(byte[] bytes, int offset, sbyte val)
		{
			bytes[offset + 0] = (byte)((val >> 0) & 0xff);
		}
		
		public static void	U8ToBytes(byte[] bytes, int offset, byte val)
		{
			bytes[offset + 0] = (byte)((val >> 0) & 0xff);
		}
		
		public static void	S16ToBytes(byte[] bytes, int offset, short val)
		{
			bytes[offset + 0] = (byte)((val >> 0) & 0xff);
			bytes[offset + 1] = (byte)((val >> 8) & 0xff);
		}
		
		public static void	U16ToBytes(byte[] bytes, int offset, ushort val)
		{
			bytes[offset + 0] = (byte)((val >> 0) & 0xff);
			bytes[offset + 1] = (byte)((val >> 8) & 0xff);
		}
		
		public static void	S32ToBytes(byte[] bytes, int offset, int val)
		{
			// Writes the low byte first; 0x12345678 stores 78 56 34 12 from offset through
			// offset+3.
			bytes[offset + 0] = (byte)((val >>  0) & 0xff);
			bytes[offset + 1] = (byte)((val >>  8) & 0xff);
			bytes[offset + 2] = (byte)((val >> 16) & 0xff);
			bytes[offset + 3] = (byte)((val >> 24) & 0xff);
		}
		
		public static void	U32ToBytes(byte[] bytes, int offset, uint val)
		{
			bytes[offset + 0] = (byte)((val >>  0) & 0xff);
			bytes[offset + 1] = (byte)((val >>  8) & 0xff);
			bytes[offset + 2] = (byte)((val >> 16) & 0xff);
			bytes[offset + 3] = (byte)((val >> 24) & 0xff);
		}
		
		public static void	F32ToBytes(byte[] bytes, int offset, float val)
		{
			byte[] wk;
			// GetBytes returns a new 4-byte array in platform order, which is then copied into the
			// buffer.
			wk = System.BitConverter.GetBytes(val);

			bytes[offset + 0] = wk[0];
			bytes[offset + 1] = wk[1];
			bytes[offset + 2] = wk[2];
			bytes[offset + 3] = wk[3];
		}
		
		// @Ş«•Î¨ÛöFºm®ªÀ—ÌÀÔ««ğ‰ü  ex.RAND_BS(1160 + (450 - 180) / 2, (450 - 180) / 2 - 1)
		public static int	RAND_BS(int val_base, int val_size)
		{
			// Adds up to val_size to val_base; base 10, size 4 and rate 0.5 give 12.
			float	rate = GetRandRate();
			return	val_base + (int)((float)val_size * rate);
		}

		// @Ş«•Î¨ÛöFºm®ªÀ—ÌÀÔ««ğ‰ü  ex.RAND_MM(min, max)
		public static int	RAND_MM(int min, int max)
		{
			float	rate = GetRandRate();
			// The +1 lets max be reached; min 3, max 5 and rate 0.5 give 3 + (int)1.5 = 4.
			return	min + (int)((float)(max - min + 1) * rate);
		}

		// @Ş«•Î¨ÛöFºm®ªÀ—ÌÀÔ««ğ‰ü  ex.RAND_BS(1160 + (450 - 180) / 2, (450 - 180) / 2 - 1)
		public static float	RAND_F_BS(float val_base, float val_size)
		{
			return	val_base + ((float)val_size  * GetRandRate());
		}

		// @Ş«•Î¨ÛöFºm®ªÀ—ÌÀÔ««ğ‰ü  ex.RAND_MM(min, max)
		public static float	RAND_F_MM(float min, float max)
		{
			// Scales max - min by the rate, so results run from min up to max.
			return	min + ((float)(max - min)  * GetRandRate());
		}

		//!< [ÇŞ³©^¼læ¾(0‚ªe1‚ğÚİÄ‚é)
		public static float	GetRandRate()
		{
			// Multiplies the state, keeps its low 24 bits and divides by 16777215, which gives a
			// value from 0 to 1. A state of 0 stays 0 on every call.
			m_RndVal *= RND_MAGIC_NO;
			m_RndVal &= RND_MAX_VALUE;

			return (float)m_RndVal / (float)RND_MAX_VALUE;
		}
		
		public static float	AdjustRadian(float rad)
		{
			// Brings rad into the range -π to π by whole turns; 4 becomes about -2.283, and
			// exactly -π is kept.
			if(rad > (float)System.Math.PI)
			{
				for(; rad > (float)System.Math.PI; rad -= (float)(System.Math.PI * 2.0f)) {}
			}
			else if(rad <= (float)-System.Math.PI)
			{
				for(; rad < (float)-System.Math.PI; rad += (float)(System.Math.PI * 2.0f)) {}
			}
			return rad;
		}

		public static int LOOP_I(int val, int min, int max)
		{
			// 1n(ÀsðİÄ‚çÅŠÔ\«ª‚é)
			if(min == max)		{return min;}
			while(true)
			{
				// Wraps into the inclusive range, so one step past max lands on min; with min 0
				// and max 9, 11 becomes 1 and -1 becomes 9.
				if(val < min)		{val = max - (min - val) + 1;}
				else if(val > max)	{val = min + (val - max) - 1;}
				else				{break;}
			}

			return val;
		}

		public static float LOOP_F(float val, float min, float max)
		{
			// 1n(ÀsðİÄ‚çÅŠÔ\«ª‚é)
			if(min == max)		{return min;}

			while(true)
			{
				// Uses the same inclusive wrap as LOOP_I, still stepping by whole units; with min
				// 0 and max 9, 10.5 becomes 0.5.
				if(val < min)		{val = max - (min - val) + 1;}
				else if(val > max)	{val = min + (val - max) - 1;}
				else				{break;}
			}

			return val;
		}

		public static int LIMIT_I(int val, int min, int max)
		{
			// Clamps to min and max; when min exceeds max, the result is min if val < min and max
			// otherwise.
			val = (val < min) ? min : ((val > max) ? max : val);
			return val;
		}

		public static float LIMIT_F(float val, float min, float max)
		{
			val = (val < min) ? min : ((val > max) ? max : val);
			return val;
		}

		public static int SCROLL_I(int val, int min, int max)
		{
			// Wraps into the half-open range [min, max) by whole spans; with min 0 and max 360,
			// 370 becomes 10 and 360 becomes 0.
			int		d = max - min;

			while(true)
			{
				if(val < min)		{val += d;}
				else if(val >= max)	{val -= d;}
				else				{break;}
			}
			return val;
		}

		public static float SCROLL_F(float val, float min, float max)
		{
			float	d = max - min;

			while(true)
			{
				if(val < min)		{val += d;}
				else if(val >= max)	{val -= d;}
				else				{break;}
			}
			return val;
		}

		public static float DegToRad(float deg)
		{
			return deg * (float)System.Math.PI / 180.0f;
		}
		
		public static float RadToDeg(float rad)
		{
			return rad * 180.0f / (float)System.Math.PI;
		}

		public static Vector4 RGBA(float r, float g, float b, float a)
		{
			m_Color.x = r;
			m_Color.y = g;
			m_Color.z = b;
			m_Color.w = a;
			return m_Color;
		}

		//!< f[^ÛÌpX 
		public static string GetSaveDataDirectoryPath()
		{
			// Unity's per-application writable data folder; OnInit builds the log file path from
			// it.
			return Application.persistentDataPath;//!< ÌX
			
		}

#region DebugŒn½Ö”
		[Conditional("DEBUG")]
		public static void Break()
		{
			// Debug.Break pauses the editor, and then a message is logged.
			UnityEngine.Debug.Break();
			Utility.DebugOutput("BreaÉnB‚EEE");
		}

		//!< ´İÙÁº°Ù 
		[Conditional("DEBUG")]
		public static void Break(string msg)
		{
			Utility.DebugOutput(msg);
			Utility.Break();
		}
		
		[Conditional("DEBUG")]
		public static void Break(string msg, int val)
		{
			// The int is shown as the character with that code, so 65 prints A.
			Utility.DebugOutput(msg, ((char)val).ToString());
			Utility.Break();
		}

		[Conditional("DEBUG")]
		public static void Break(string msg, string msg2)
		{
			Utility.DebugOutput(msg, msg2);
			Utility.Break();
		}

		//!< ±­·
		[Conditional("DEBUG")]
		public static void Assert(
			bool b // !< &Ñ²áŞÚÌªÀsã°¡½¸g[
		)
		{
			if(!b)
			{
				Utility.Break();
			}
		}

		[Conditional("DEBUG")]
		public static void Assert(
			bool b,					// !< &Ñ²áŞÚÌªÀsã°¡½¸g[
			string msg
		)
		{
			if(!b)
			{
			Utility.Break(msg);
			}
		}
		
		[Conditional("DEBUG")]
		public static void DebugOutput(string msg)
		{
			UnityEngine.Debug.Log(msg);
		}

		[Conditional("DEBUG")]
		public static void DebugOutput(string msg1, string msg2)
		{
			// Logs msg1 followed by msg2 in parentheses, as in a(b).
			UnityEngine.Debug.Log(msg1 + "(" + msg2 + ")");
		}

		// @ONr[hÉÄoO·Ä
		[Conditional("RELEASE_TEST")]
		[Conditional("DEBUG")]
		public static void OutputLog(string msg)
		{
			// Opens the file at m_FilePathLog, writes msg and closes the file again on each call.
			CFile		file = new CFile();

			file.Open(CFile.AccessType.TextWriteAdd, m_FilePathLog);
			file.Write(msg);
			file.Close();
		}
		
		public static void Sleep(
			int ms //!< x~bŠliñÔj
		)
		{
		}
#endregion
	}
}
