// Plain stand-in for the Unity 4 engine: Time, Input (fed by the host), Screen, Application,
// PlayerPrefs (kept in a file), Debug and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static int renderedFrameCount { get { return frameCount; } }
		public static float timeScale = 1f;

		internal static void Reset() { time = 0f; frameCount = 0; deltaTime = 0f; }

		internal static void Advance() {
			frameCount++;
			// Each frame lasts a fixed 1/60 s scaled by timeScale, so at timeScale 0.5 deltaTime
			// is about 0.00833; Unity measures the real time the frame took.
			deltaTime = timeScale / 60f;
			time += deltaTime;
		}
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> buttons = new HashSet<string>();
		static readonly HashSet<string> frameButtons = new HashSet<string>();
		internal static string typed = string.Empty;

		public static string inputString { get; private set; }
		/// <summary>There is no mouse: the pointer rests at the middle of the screen.</summary>
		public static Vector3 mousePosition { get { return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); } }
		public static int touchCount { get { return 0; } }

		internal static void Reset() { axes.Clear(); buttons.Clear(); frameButtons.Clear(); typed = string.Empty; inputString = string.Empty; }

		internal static void NextFrame() {
			frameButtons.Clear();
			frameButtons.UnionWith(buttons);
			inputString = typed;
			typed = string.Empty;
		}

		/// <summary>
		/// An axis the host never set reads as 0 here; Unity throws ArgumentException for an axis
		/// name not set up in the Input Manager, and GetButton does likewise for a button.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static bool GetButton(string buttonName) { return frameButtons.Contains(buttonName); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor,
		IPhonePlayer, PS3, XBOX360, Android, NaCl, LinuxPlayer, FlashPlayer, MetroPlayerX86, MetroPlayerX64,
		MetroPlayerARM, WP8Player, BB10Player, BlackBerryPlayer, TizenPlayer, PSP2, PS4, XboxOne
	}

	public static class Application
	{
		/// <summary>
		/// Always LinuxPlayer in this stub, whatever the machine; Unity reports the platform
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		static void Print(string line) { Host.Output.Add(line); }

		public static void OpenURL(string url) { Print("OpenURL: " + url); }

		public static void ExternalCall(string functionName, params object[] args) {
			Print("ExternalCall: " + functionName + "(" + string.Join(", ", Array.ConvertAll(args, a => a is string ? "\"" + a + "\"" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")");
		}

		public static void Quit() { Print("Quit"); Host.QuitRequested = true; }
	}

	/// <summary>Kept in a file: the path comes from UNITY_PLAYERPREFS, else playerprefs.txt in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath {
			get {
				string p = System.Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(p) ? "playerprefs.txt" : p;
			}
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(loadedFrom)) {
						foreach (string line in File.ReadAllLines(loadedFrom)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
					}
				}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\t", "\\t").Replace("\r", "\\r"); }

		static string Unescape(string s) {
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					b.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		/// <summary>
		/// Every Set writes the whole file at once here, while Unity keeps changes in memory until
		/// Save or a normal quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static void Save() {
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values) b.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(loadedFrom));
			Directory.CreateDirectory(dir);
			File.WriteAllText(loadedFrom, b.ToString());
		}

		public static void SetInt(string key, int value) { Set(key, "i" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }

		static string Get(string key, char type) {
			string v;
			return Values.TryGetValue(key, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
		}

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { string v = Get(key, 's'); return v ?? defaultValue; }
	}

	/// <summary>Logs go to standard error, so standard output stays the host's screen.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); Host.Errors.Add(Convert.ToString(message)); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); Host.Errors.Add(exception.ToString()); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
