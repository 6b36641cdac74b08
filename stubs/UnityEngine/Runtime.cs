// Engine stand-in for UnityEngine's static services: Time, Screen, Application, Debug, SystemInfo, Resources (see README.md).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
	/// <summary>A fixed 60 frames a second; deltaTime is 1/60 s scaled by timeScale.</summary>
	public static class Time {
		internal static float s_Time;
		internal static int s_FrameCount;
		public static float timeScale = 1f;
		public static float deltaTime { get { return timeScale / 60f; } }
		public static float time { get { return s_Time; } }
	}

	public struct Resolution {
		public int width, height;
	}

	/// <summary>A 640x1136 portrait phone screen.</summary>
	public static class Screen {
		public const int width = 640;
		public const int height = 1136;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public enum SystemLanguage { English, Japanese, Unknown }

	public static class Application {
		internal static string s_LevelName = "";
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get { return s_LevelName; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		/// <summary>At the end of the frame: see Engine.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		/// <summary>Nothing is opened: the address is printed.</summary>
		public static void OpenURL(string url) { Engine.Print("OpenURL " + url); }
		public static void Quit() { Engine.QuitRequested = true; Engine.Print("Quit"); }
	}

	public static class Debug {
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
	}

	public static class SystemInfo {
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		/// <summary>Stable for the machine: a hash of its name.</summary>
		public static string deviceUniqueIdentifier { get {
			using(MD5 md5 = MD5.Create()) {
				byte[] h = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
				return BitConverter.ToString(h).Replace("-", "").ToLowerInvariant();
			}
		} }
	}

	/// <summary>No asset files here: each load answers a blank placeholder named after its path (a prefab is
	/// an empty GameObject named as its file, whose children and components are served on request).
	/// The same path and type give the same asset.</summary>
	public static class Resources {
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static T Load<T>(string path) where T: Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance) {
			if(systemTypeInstance == typeof(Object)) systemTypeInstance = typeof(GameObject);
			string key = systemTypeInstance.FullName + ":" + path;
			Object o;
			if(s_Cache.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
			o = Make(path, systemTypeInstance);
			if(o != null) s_Cache[key] = o;
			return o;
		}
		public static T[] LoadAll<T>(string path) where T: Object {
			T one = Load<T>(path);
			return one == null ? new T[0] : new T[] { one };
		}
		public static Object GetBuiltinResource(Type type, string path) { return Load(path, type); }
		internal static void Clear() { s_Cache.Clear(); }

		static Object Make(string path, Type t) {
			if(t == typeof(GameObject)) {
				int slash = path.LastIndexOf('/');
				return new GameObject(path.Substring(slash + 1), true, true);
			}
			if(t == typeof(Sprite)) return new Sprite(path);
			if(t == typeof(Texture2D) || t == typeof(Texture)) { Texture2D tex = new Texture2D(2, 2); tex.name = path; return tex; }
			if(t == typeof(AudioClip)) return new AudioClip(path);
			if(t == typeof(Font)) return new Font(path);
			if(t == typeof(Material)) return new Material(path);
			return null;
		}
	}
}
