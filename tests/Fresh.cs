using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test body as a new start of the program would: the game's and the stand-ins' assemblies
/// are loaded anew (so their static state begins fresh), with their own PlayerPrefs file, asset
/// cache and master-server folder. The body must be a lambda that captures nothing.
/// </summary>
public static class Fresh
{
	static readonly string[] own = { "UnityEngine", "Plugins", "Game", "Example", "Tests" };

	class Context : AssemblyLoadContext
	{
		public Context() : base(true) { }

		protected override Assembly Load(AssemblyName name) {
			return Array.IndexOf(own, name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
		}
	}

	public static string NewFolder() {
		string dir = Path.Combine(Path.GetTempPath(), "cardmatch-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Points the stand-ins' files at a new folder, as a first start on a new machine.</summary>
	public static string NewMachine() {
		string dir = NewFolder();
		System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(dir, "prefs.txt"));
		System.Environment.SetEnvironmentVariable("UNITY_CACHE_DIR", Path.Combine(dir, "cache"));
		System.Environment.SetEnvironmentVariable("UNITY_MASTERSERVER_DIR", Path.Combine(dir, "masterserver"));
		return dir;
	}

	public static void Run(Action body) {
		NewMachine();
		Restart(body);
	}

	/// <summary>Runs the body as another start on the same machine (the same files).</summary>
	public static void Restart(Action body) {
		Context context = new Context();
		try {
			MethodInfo m = body.Method;
			Type type = context.LoadFromAssemblyName(new AssemblyName("Tests")).GetType(m.DeclaringType.FullName);
			MethodInfo fresh = type.GetMethod(m.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			fresh.Invoke(fresh.IsStatic ? null : Activator.CreateInstance(type, true), null);
		}
		catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally {
			context.Unload();
		}
	}
}
