// Stand-in for the Unity engine's application, screen, time and log: values that the host program
// sets or reads (the data folder, the frame clock, the window size, whether Quit was called).
using System;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath = "";

		/// <summary>True once the game has called Quit (read by the host).</summary>
		public static bool isQuitRequested { get; private set; }

		public static void Quit()
		{
			isQuitRequested = true;
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 540;
		public static bool fullScreen;

		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.fullScreen = fullscreen;
		}
	}

	public static class Time
	{
		/// <summary>Seconds of the host's frame clock.</summary>
		public static float realtimeSinceStartup;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void Break()
		{
		}
	}
}
