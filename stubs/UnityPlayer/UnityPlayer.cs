// Stand-in for the Unity player (the host), not the engine itself: it lays out the scene that the
// game looks up, sends the MonoBehaviour messages as Unity does, and runs a fixed 1/60 s frame
// clock as fast as it can, with the input of each frame taken from an input script.
//
// UnityPlayer [--frames N] [--input FILE] [--data DIR] [--resources DIR]
// Frames count from 1; it ends on Application.Quit or after frame N (default 3600).
// Input script, one event a line at frame F (blank lines and # lines are ignored):
//   F key K          K (a KeyCode name) down at frame F, up the next frame
//   F hold K N       K down for N frames
//   F axis NAME V    Input.SetAxis(NAME, V) from frame F on
//   F click X Y      left mouse button down at F at mouse position X Y, up the next frame
//   F focus off|on   OnApplicationFocus(false/true) at frame F, before Update
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Telvefen;
using Telvefen.Lib;
using UnityEngine;

namespace UnityPlayer
{
	public static class Program
	{
		private const float FRAME_TIME = 1.0f / 60.0f;

		private sealed class ScriptEvent
		{
			public int frame;
			public string kind;
			public KeyCode key;
			public int count;
			public string name;
			public float x;
			public float y;
			public bool on;
		}

		private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		private static readonly HashSet<MonoBehaviour> s_Started = new HashSet<MonoBehaviour>();
		private static int s_Frame;

		public static int Main(string[] args)
		{
			int frames = 3600;
			string inputFile = null;
			string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".telvefen");
			string resourcesDir = null;
			for (int i = 0; i < args.Length; i++)
			{
				string value = (i + 1 < args.Length) ? args[i + 1] : null;
				if (args[i] == "--frames" && value != null && int.TryParse(value, out frames) && frames >= 0)
				{
					i++;
				}
				else if (args[i] == "--input" && value != null)
				{
					inputFile = value;
					i++;
				}
				else if (args[i] == "--data" && value != null)
				{
					dataDir = value;
					i++;
				}
				else if (args[i] == "--resources" && value != null)
				{
					resourcesDir = value;
					i++;
				}
				else
				{
					Console.Error.WriteLine("usage: UnityPlayer [--frames N] [--input FILE] [--data DIR] [--resources DIR]");
					return 2;
				}
			}

			List<ScriptEvent> events = new List<ScriptEvent>();
			if (inputFile != null)
			{
				string error = ReadInputScript(inputFile, events);
				if (error != null)
				{
					Console.Error.WriteLine(error);
					return 2;
				}
			}

			Application.persistentDataPath = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(Application.persistentDataPath);
			Application.systemLanguage = SystemLanguage.English;
			if (resourcesDir == null)
			{
				resourcesDir = FindResources(AppContext.BaseDirectory) ?? FindResources(Directory.GetCurrentDirectory());
			}
			if (resourcesDir != null)
			{
				Resources.root = Path.GetFullPath(resourcesDir);
			}
			else
			{
				Console.Error.WriteLine("note: no src/Resources found above " + AppContext.BaseDirectory + " or the current directory; Resources.root stays " + Resources.root);
			}

			// The scene: the cameras that the game finds by name, then the entry point. The map
			// camera draws into a texture of CMapBuilder's TEX_SIZE, and its behaviour comes after
			// the Camera so that GetComponent<MonoBehaviour>() finds it.
			GameObject main = new GameObject("Camera_Main");
			main.AddComponent<Camera>();
			main.AddComponent<CCameraMain>();
			GameObject map = new GameObject("Camera_Map");
			map.AddComponent<Camera>().targetTexture = new RenderTexture(1024, 1024, 24);
			map.AddComponent<CCameraRenderTexture>();
			GameObject device = new GameObject("Camera_Device");
			device.AddComponent<Camera>();
			GameObject entry = new GameObject("EntryPoint");
			entry.AddComponent<CEntryPoint>();

			Time.realtimeSinceStartup = 0.0f;
			List<MonoBehaviour> first = Behaviours();
			foreach (MonoBehaviour b in first)
			{
				Send(b, "Awake");
			}
			foreach (MonoBehaviour b in first)
			{
				Send(b, "OnApplicationFocus", true);
			}
			foreach (MonoBehaviour b in first)
			{
				if (b.enabled)
				{
					s_Started.Add(b);
					Send(b, "Start");
				}
			}

			string how = "frames";
			while (true)
			{
				if (Application.isQuitRequested)
				{
					how = "quit";
					break;
				}
				if (s_Frame >= frames)
				{
					break;
				}
				s_Frame++;
				RunFrame(events);
			}
			Console.WriteLine("ended: " + how + " at frame " + s_Frame);
			return 0;
		}

		private static void RunFrame(List<ScriptEvent> events)
		{
			int f = s_Frame;
			Time.realtimeSinceStartup = f * FRAME_TIME;

			List<KeyCode> held = new List<KeyCode>();
			bool mouse = false;
			foreach (ScriptEvent e in events)
			{
				if (e.kind == "hold" && f >= e.frame && f < e.frame + e.count)
				{
					held.Add(e.key);
				}
				else if (e.kind == "axis" && f == e.frame)
				{
					Input.SetAxis(e.name, e.x);
				}
				else if (e.kind == "click" && f == e.frame)
				{
					Input.mousePosition = new Vector3(e.x, e.y, 0.0f);
					mouse = true;
				}
			}
			Input.SetFrame(held, mouse);

			List<MonoBehaviour> behaviours = Behaviours();
			foreach (ScriptEvent e in events)
			{
				if (e.kind == "focus" && f == e.frame)
				{
					foreach (MonoBehaviour b in behaviours)
					{
						Send(b, "OnApplicationFocus", e.on);
					}
				}
			}

			// A behaviour added since the last frame gets Awake and Start before its first Update.
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.enabled && s_Started.Add(b))
				{
					Send(b, "Awake");
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.enabled)
				{
					Send(b, "Update");
				}
			}

			foreach (GameObject o in new List<GameObject>(GameObject.All))
			{
				Camera camera = o.GetComponent<Camera>();
				if (camera == null || camera.enabled == false)
				{
					continue;
				}
				List<MonoBehaviour> onCamera = new List<MonoBehaviour>();
				foreach (Component c in o.Components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.enabled)
					{
						onCamera.Add(b);
					}
				}
				foreach (MonoBehaviour b in onCamera)
				{
					Send(b, "OnPreRender");
				}
				foreach (MonoBehaviour b in onCamera)
				{
					Send(b, "OnPostRender");
				}
			}
		}

		// Every MonoBehaviour in the scene, in the order made.
		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject o in new List<GameObject>(GameObject.All))
			{
				foreach (Component c in o.Components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null)
					{
						list.Add(b);
					}
				}
			}
			return list;
		}

		// Calls the message if the behaviour's class or a base class declares it, public or not;
		// an exception from it is printed with its stack, and the frames go on.
		private static void Send(MonoBehaviour b, string message, params object[] args)
		{
			Type type = b.GetType();
			string cacheKey = type.FullName + "." + message;
			MethodInfo method;
			if (!s_Methods.TryGetValue(cacheKey, out method))
			{
				Type[] types = new Type[args.Length];
				for (int i = 0; i < args.Length; i++)
				{
					types[i] = args[i].GetType();
				}
				BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
				{
					method = t.GetMethod(message, flags, null, types, null);
				}
				s_Methods[cacheKey] = method;
			}
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(b, args);
			}
			catch (TargetInvocationException ex)
			{
				Console.WriteLine("exception in " + type.Name + "." + message + " at frame " + s_Frame + ":");
				Console.WriteLine(ex.InnerException.ToString());
			}
		}

		// The first folder, from start upwards, that holds src/Resources.
		private static string FindResources(string start)
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string candidate = Path.Combine(d.FullName, "src", "Resources");
				if (Directory.Exists(candidate))
				{
					return candidate;
				}
			}
			return null;
		}

		// Reads the input script into events; returns an error message, or null.
		private static string ReadInputScript(string file, List<ScriptEvent> events)
		{
			if (!File.Exists(file))
			{
				return file + ": no such file";
			}
			string[] lines = File.ReadAllLines(file);
			for (int n = 0; n < lines.Length; n++)
			{
				string line = lines[n].Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				ScriptEvent e = new ScriptEvent();
				bool ok = w.Length >= 2 && int.TryParse(w[0], out e.frame) && e.frame >= 1;
				if (ok)
				{
					e.kind = w[1];
					switch (w[1])
					{
						case "key":
							e.kind = "hold";
							e.count = 1;
							ok = w.Length == 3 && Enum.TryParse(w[2], false, out e.key);
							break;
						case "hold":
							ok = w.Length == 4 && Enum.TryParse(w[2], false, out e.key) && int.TryParse(w[3], out e.count) && e.count >= 1;
							break;
						case "axis":
							e.name = (w.Length == 4) ? w[2] : null;
							ok = w.Length == 4 && float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out e.x);
							break;
						case "click":
							ok = w.Length == 4 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out e.x) && float.TryParse(w[3], NumberStyles.Float, CultureInfo.InvariantCulture, out e.y);
							break;
						case "focus":
							ok = w.Length == 3 && (w[2] == "on" || w[2] == "off");
							e.on = (w.Length == 3 && w[2] == "on");
							break;
						default:
							ok = false;
							break;
					}
				}
				if (!ok)
				{
					return file + ":" + (n + 1) + ": can't read '" + line + "'";
				}
				events.Add(e);
			}
			return null;
		}
	}
}
