// Plain stand-in for Unity 4's WWW downloads and asset-bundle cache. The web server is a plain
// stand-in too: a folder (UNITY_WWW_ROOT, else the "www" folder beside the program) holds the files
// by host and path, and a download takes the time a slow link would (half a second plus 64 KB/s).
// Cached downloads are kept in UNITY_CACHE_DIR, else "unity-cache" under the temp folder.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Caching
	{
		internal static string Folder {
			get {
				string dir = System.Environment.GetEnvironmentVariable("UNITY_CACHE_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "unity-cache") : dir;
			}
		}

		internal static string PathOf(string url, int version) {
			return Path.Combine(Folder, Uri.EscapeDataString(url) + "." + version);
		}

		public static bool IsVersionCached(string url, int version) { return File.Exists(PathOf(url, version)); }
	}

	public class WWW
	{
		const float LATENCY = 0.5f;
		const float BYTES_PER_SECOND = 65536f;

		public string url { get; private set; }
		readonly int cacheVersion;
		readonly byte[] data;
		readonly string failure;
		readonly float start;
		readonly float duration;
		bool stored;

		static string ServerFolder {
			get {
				string dir = System.Environment.GetEnvironmentVariable("UNITY_WWW_ROOT");
				return string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "www") : dir;
			}
		}

		WWW(string url, int version) {
			this.url = url;
			cacheVersion = version;
			start = Time.time;
			if (version >= 0 && Caching.IsVersionCached(url, version)) {
				data = File.ReadAllBytes(Caching.PathOf(url, version));
				return;
			}
			Uri uri;
			string file = Uri.TryCreate(url, UriKind.Absolute, out uri) ? Path.Combine(ServerFolder, uri.Host + uri.AbsolutePath) : null;
			if (file != null && File.Exists(file)) {
				data = File.ReadAllBytes(file);
				duration = LATENCY + data.Length / BYTES_PER_SECOND;
			}
			else {
				failure = "404 Not Found";
				duration = LATENCY;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }

		public float progress { get { return duration <= 0f ? 1f : Mathf.Clamp01((Time.time - start) / duration); } }

		public bool isDone {
			get {
				if (progress < 1f) return false;
				if (!stored && failure == null && cacheVersion >= 0) {
					stored = true;
					Directory.CreateDirectory(Caching.Folder);
					File.WriteAllBytes(Caching.PathOf(url, cacheVersion), data);
				}
				return true;
			}
		}

		public string error { get { return isDone ? failure : null; } }
	}
}
