// Stand-in for the Unity engine's resources and assets: Resources.Load reads the game's Resources
// folder (Resources.root): NAME.bytes as a TextAsset, the size of NAME.png as a Texture2D, the
// length of NAME.wav as an AudioClip; null when the file is missing, as Unity answers.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; private set; }

		public TextAsset(byte[] bytes)
		{
			this.bytes = bytes;
		}
	}

	public static class Resources
	{
		/// <summary>The folder that Load reads (set by the host).</summary>
		public static string root = "Resources";

		public static Object Load(string path)
		{
			return Load(path, typeof(TextAsset));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(root, path);
			Object obj = null;
			if (systemTypeInstance == typeof(Texture2D))
			{
				obj = LoadPng(file + ".png");
			}
			else if (systemTypeInstance == typeof(AudioClip))
			{
				if (File.Exists(file + ".wav"))
				{
					obj = LoadWav(file + ".wav");
				}
			}
			else if (File.Exists(file + ".bytes"))
			{
				obj = new TextAsset(File.ReadAllBytes(file + ".bytes"));
			}
			if (obj != null)
			{
				obj.name = Path.GetFileName(path);
			}
			return obj;
		}

		// A WAV's length: the size of its data chunk over the byte rate of its fmt chunk.
		private static AudioClip LoadWav(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			int byteRate = 0;
			int dataSize = 0;
			for (int pos = 12; pos + 8 <= b.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(b, pos, 4);
				int size = BitConverter.ToInt32(b, pos + 4);
				if (id == "fmt " && pos + 20 <= b.Length)
				{
					byteRate = BitConverter.ToInt32(b, pos + 16);
				}
				else if (id == "data")
				{
					dataSize = size;
				}
				pos += 8 + size + (size & 1);
			}
			AudioClip clip = new AudioClip();
			clip.length = byteRate > 0 ? (float)dataSize / byteRate : 0.0f;
			return clip;
		}

		// A PNG's width and height are the first two big-endian words of its IHDR chunk.
		private static Texture2D LoadPng(string file)
		{
			if (!File.Exists(file))
			{
				return null;
			}
			byte[] head = new byte[24];
			using (FileStream fs = File.OpenRead(file))
			{
				if (fs.Read(head, 0, head.Length) < head.Length)
				{
					return null;
				}
			}
			int w = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
			int h = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
			return new Texture2D(w, h, TextureFormat.ARGB32, false);
		}
	}
}
