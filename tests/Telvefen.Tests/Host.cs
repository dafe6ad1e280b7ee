using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;

namespace Telvefen.Tests
{
	/// <summary>
	/// Runs the host program (stubs/UnityPlayer) over the game in a load context of its own, so
	/// that each run starts with fresh singletons, and reaches into that run's game state after it.
	/// </summary>
	public sealed class GameRun
	{
		public static readonly string RepoDir = FindRepo();
		public static string ResourcesDir { get { return Path.Combine(RepoDir, "src", "Resources"); } }

		private static readonly object s_Lock = new object();
		private readonly AssemblyLoadContext m_Context;

		/// <summary>What the run printed.</summary>
		public string Output { get; private set; }
		/// <summary>The data folder (Application.persistentDataPath) of the run.</summary>
		public string DataDir { get; private set; }

		private GameRun(string dataDir)
		{
			DataDir = dataDir;
			m_Context = new Context();
		}

		/// <summary>
		/// Runs the program for at most the given frames, with an input script of the given lines,
		/// over the data folder (a new one when null).
		/// </summary>
		public static GameRun Start(int frames, string dataDir = null, params string[] input)
		{
			dataDir = dataDir ?? NewDataDir();
			GameRun run = new GameRun(dataDir);
			string script = Path.Combine(dataDir, "..", Path.GetFileName(dataDir) + ".input");
			File.WriteAllLines(script, input);
			lock (s_Lock)
			{
				TextWriter outWas = Console.Out;
				TextWriter errWas = Console.Error;
				StringWriter text = new StringWriter();
				Console.SetOut(text);
				Console.SetError(text);
				try
				{
					Assembly player = run.m_Context.LoadFromAssemblyName(new AssemblyName("UnityPlayer"));
					MethodInfo main = player.GetType("UnityPlayer.Program").GetMethod("Main");
					main.Invoke(null, new object[] { new[] { "--frames", frames.ToString(), "--data", dataDir, "--resources", ResourcesDir, "--input", script } });
				}
				finally
				{
					Console.SetOut(outWas);
					Console.SetError(errWas);
				}
				run.Output = text.ToString();
			}
			return run;
		}

		public static string NewDataDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "telvefen-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>The last line the host printed: how the run ended and at which frame.</summary>
		public string Ending
		{
			get
			{
				string[] lines = Output.Trim().Split('\n');
				return lines[lines.Length - 1].Trim();
			}
		}

		/// <summary>Calls a static method of a game type (full name) in this run.</summary>
		public object Static(string typeName, string method, params object[] args)
		{
			Type type = Type(typeName);
			return Invoke(type, null, method, args);
		}

		/// <summary>Calls an instance method of an object of this run.</summary>
		public object Call(object target, string method, params object[] args)
		{
			return Invoke(target.GetType(), target, method, args);
		}

		/// <summary>The GetInstance() of a game singleton in this run.</summary>
		public object Instance(string typeName)
		{
			return Static(typeName, "GetInstance");
		}

		/// <summary>A field, private or not, of an object of a run; the screens keep their state private.</summary>
		public static object Field(object obj, string name)
		{
			for (Type t = obj.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					return f.GetValue(obj);
				}
			}
			throw new ArgumentException("no field " + name);
		}

		public Type Type(string typeName)
		{
			foreach (Assembly a in m_Context.Assemblies)
			{
				Type t = a.GetType(typeName);
				if (t != null)
				{
					return t;
				}
			}
			throw new ArgumentException("no type " + typeName);
		}

		// Arguments of the test's own enum types are passed as the run's types by name.
		private object Invoke(Type type, object target, string method, object[] args)
		{
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != method || ps.Length != args.Length)
				{
					continue;
				}
				object[] conv = new object[args.Length];
				bool ok = true;
				for (int i = 0; i < args.Length && ok; i++)
				{
					Type pt = ps[i].ParameterType;
					if (args[i] is Enum && pt.IsEnum)
					{
						ok = pt.Name == args[i].GetType().Name;
						conv[i] = ok ? Enum.Parse(pt, args[i].ToString()) : null;
					}
					else
					{
						ok = args[i] == null || pt.IsInstanceOfType(args[i]) || (pt.IsPrimitive && args[i].GetType().IsPrimitive);
						conv[i] = (args[i] != null && pt.IsPrimitive) ? Convert.ChangeType(args[i], pt) : args[i];
					}
				}
				if (ok)
				{
					return m.Invoke(target, conv);
				}
			}
			throw new ArgumentException("no method " + type.Name + "." + method);
		}

		private static string FindRepo()
		{
			string dir = AppContext.BaseDirectory;
			while (dir != null && !File.Exists(Path.Combine(dir, "src", "Telvefen.csproj")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			return dir;
		}

		// Loads the host, the game and the engine stand-in anew; everything else is shared.
		private sealed class Context : AssemblyLoadContext
		{
			public Context() : base(isCollectible: true)
			{
			}

			protected override Assembly Load(AssemblyName name)
			{
				if (name.Name == "UnityPlayer" || name.Name == "Telvefen" || name.Name == "UnityEngine")
				{
					return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
				}
				return null;
			}
		}
	}

	/// <summary>Input script lines that the stage tests share.</summary>
	internal static class Keys
	{
		// From the start: stage 1, 2 or 3 of the menu (Down once per stage past the first, then
		// Return).
		public static List<string> Menu(int stage)
		{
			var lines = new List<string>();
			for (int i = 1; i < stage; i++)
			{
				lines.Add((200 + 20 * (i - 1)) + " key DownArrow");
			}
			lines.Add("240 key Return");
			return lines;
		}

		// Presses of the key half a second apart, from the given frame.
		public static IEnumerable<string> Shots(int from, int count, string key = "Z")
		{
			for (int i = 0; i < count; i++)
			{
				yield return (from + 30 * i) + " key " + key;
			}
		}
	}
}
